using Newtonsoft.Json;

namespace Strongbox.Dto
{
    /// <summary>
    /// Error body of a 400 answer from the web service.
    /// </summary>
    public class BadRequest
    {
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
