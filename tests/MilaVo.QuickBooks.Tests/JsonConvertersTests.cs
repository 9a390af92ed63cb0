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

    [Fact]
    public void Calendar_dates_drop_the_time_and_timestamps_keep_fraction_and_offset()
    {
        var value = new Dates
        {
            Day = new DateTime(2024, 2, 29, 23, 30, 0),
            At = new DateTimeOffset(2024, 2, 29, 23, 30, 15, 250, TimeSpan.FromHours(-5)),
        };

        var json = JsonConvert.SerializeObject(value);
        Assert.Equal("{\"Day\":\"2024-02-29\",\"At\":\"2024-02-29T23:30:15.2500000-05:00\"}", json);

        // Left to the converters (no DateParseHandling), the offset is read back as written.
        var back = JsonConvert.DeserializeObject<Dates>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })!;
        Assert.Equal(new DateTime(2024, 2, 29), back.Day);
        Assert.Equal(value.At, back.At);
        Assert.Equal(value.At.Offset, back.At.Offset);
    }
}
