using Newtonsoft.Json;

namespace Strongbox.Dto
{
    /// <summary>
    /// Error body of a 404 answer from the web service.
    /// </summary>
    public class NotFound
    {
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
