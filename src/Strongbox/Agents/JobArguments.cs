/*
 * Holds optional job inputs: named variables, an as-of time, consumer attributes and flags.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Strongbox.Agents
{
    public class JobArguments
    {
        [JsonProperty("variables", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public List<JobVariable> Variables { get; set; } = new List<JobVariable>();

        [JsonProperty("asOf", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? AsOf { get; set; }

        [JsonProperty("consumerAttributes", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> ConsumerAttributes { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Bit flags. Default is the same value as Manual (2), and Scheduled | MockDatasourceServer
        /// is 5. There is no StringEnumConverter on this property, so Json.NET writes the flags as
        /// a number.
        /// </summary>
        [Flags]
        public enum JobFlags
        {
            None = 0,
            Default = Manual,
            Scheduled = (1 << 0),
            Manual = (1 << 1),
            MockDatasourceServer = (1 << 2)
        }

        [JsonProperty("flags")]
        public JobFlags Flags { get; set; }
    }
}
