/*
 * A named job variable. Value is an untyped object, so after deserialization it holds whatever
 * Json.NET produced, such as a string, a long or a JToken.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Strongbox.Agents
{
    public class JobVariable
    {
        [JsonProperty("name", Required = Newtonsoft.Json.Required.Always)]
        public string Name { get; set; }

        [JsonProperty("value", Required = Newtonsoft.Json.Required.Always)]
        public virtual object Value { get; set; }
    }
}
