/*
 * Supplies two Json.NET date converters that share invariant culture and kind-preserving parsing
 * and differ only in format: date-only or the round-trip "o" pattern.
 */
namespace Strongbox
{
    public class IsoCalendarDateConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
    {
        public IsoCalendarDateConverter()
        {
            // Writing drops any time of day and offset.
            this.DateTimeFormat = "yyyy-MM-dd";
            this.Culture = System.Globalization.CultureInfo.InvariantCulture;
            this.DateTimeStyles = System.Globalization.DateTimeStyles.RoundtripKind;
        }
    }
    public class IsoTimestampConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
    {
        public IsoTimestampConverter()
        {
            // "o" keeps fractional seconds and the kind marker, such as a trailing Z for UTC.
            this.DateTimeFormat = "o";
            this.Culture = System.Globalization.CultureInfo.InvariantCulture;
            this.DateTimeStyles = System.Globalization.DateTimeStyles.RoundtripKind;
        }
    }
}
