/*
 * Round-trips values through Json.NET, using the IsoCalendarDateConverter and
 * IsoTimestampConverter attributes and Optional<string> properties, and checks both the written
 * JSON and what is read back.
 */
using Newtonsoft.Json;
using Strongbox;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

public class JsonConvertersTests
{
    private class Dates
    {
        [JsonConverter(typeof(IsoCalendarDateConverter))]
        public DateTime Day { get; set; }

        [JsonConverter(typeof(IsoTimestampConverter))]
        public DateTimeOffset At { get; set; }
    }

    private class Files
    {
        public Optional<string> Open { get; set; }
        public Optional<string> Closed { get; set; }
    }

    [Fact]
    public void Calendar_dates_drop_the_time_and_timestamps_keep_fraction_and_offset()
    {
        // A leap day at 23:30 with a -5 hour offset, so the calendar date must not roll over and
        // the offset must survive the round trip.
        var value = new Dates
        {
            Day = new DateTime(2024, 2, 29, 23, 30, 0),
            At = new DateTimeOffset(2024, 2, 29, 23, 30, 15, 250, TimeSpan.FromHours(-5)),
        };

        var json = JsonConvert.SerializeObject(value);
        Assert.Equal("{\"Day\":\"2024-02-29\",\"At\":\"2024-02-29T23:30:15.2500000-05:00\"}", json);

        // Left to the converters (no DateParseHandling), the offset is read back as written.
        var back = JsonConvert.DeserializeObject<Dates>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })!;
        // Only the date comes back, at midnight, because the 23:30 time was dropped when it was
        // written.
        Assert.Equal(new DateTime(2024, 2, 29), back.Day);
        Assert.Equal(value.At, back.At);
        Assert.Equal(value.At.Offset, back.At.Offset);
    }

    [Fact]
    public void An_optional_reads_back_as_written_when_set_empty_or_null()
    {
        // A set Optional is written as an object with HasValue and Value, while a null property is
        // written as JSON null.
        var json = JsonConvert.SerializeObject(new Files { Open = new Optional<string>("company.qbw"), Closed = null });
        Assert.Equal("{\"Open\":{\"HasValue\":true,\"Value\":\"company.qbw\"},\"Closed\":null}", json);

        var back = JsonConvert.DeserializeObject<Files>(json)!;
        Assert.Equal("company.qbw", back.Open.Value);
        Assert.Null(back.Closed);
        // An object with HasValue false and no Value reads back as an Optional that has no value.
        Assert.False(JsonConvert.DeserializeObject<Files>("{\"Open\":{\"HasValue\":false}}")!.Open.HasValue);
    }
}
