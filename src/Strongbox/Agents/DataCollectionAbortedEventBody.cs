/*
 * JSON body of an aborted collection: a required reason code, written as its member name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Strongbox.Agents
{
    public class DataCollectionAbortedEventBody
    {
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("reasonCode", Required = Newtonsoft.Json.Required.Always)]
        public DataCollectionAbortedReasonCode ReasonCode { get; set; }
    }
}
