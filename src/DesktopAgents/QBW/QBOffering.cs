/*
 * The request type is read leniently: an unknown or integer value falls back to the enum default.
 */
using Newtonsoft.Json;

namespace DesktopAgents.QBW
{
    public class QBOffering
    {
        [JsonConverter(typeof(DefaultValueEnumConverter))]
        public QBRequestType RequestType { get; set; }
    }
}
