/*
 * A start and end DateTime, both required in JSON. Nothing here checks that start comes before
 * end.
 */
using System;
using Newtonsoft.Json;

namespace Strongbox.Agents
{
    public class DateRange
    {
        [JsonProperty("start", Required = Newtonsoft.Json.Required.Always)]
        public DateTime Start { get; set; }

        [JsonProperty("end", Required = Newtonsoft.Json.Required.Always)]
        public DateTime End { get; set; }
    }
}
