/*
 * Configures one QuickBooks request: its body, a metadata-only flag, a version written as a
 * string, and optional date splitting with argument names, date format, period size and
 * multiplier.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace DesktopAgents.QBW
{
    public class QBRequestConfig
    {
        public bool MetadataOnly { get; set; }
        public string RequestBody { get; set; }

        [JsonConverter(typeof(VersionConverter))]
        public Version Version { get; set; }

        public SplitByDateConfig SplitByDate { get; set; }

        public class SplitByDateConfig
        {
            public string EndDateArgument { get; set; }
            public string DateFormat { get; set; } = "yyyy-MM-dd";

            /// <summary>
            /// Unlike the lenient converter, an unrecognized name here fails deserialization
            /// instead of becoming Unpecified.
            /// </summary>
            [JsonConverter(typeof(StringEnumConverter))]
            public SplitPeriodSize PeriodSize { get; set; }

            public int PeriodMultiplier = 1;
            public string StartDateArgument { get; set; }

            public enum SplitPeriodSize
            {
                Unpecified = default,
                Day,
                Month,
            }
        }
    }
}
