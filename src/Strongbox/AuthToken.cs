using Newtonsoft.Json;

namespace Strongbox
{
    /// <summary>
    /// A bearer access token granted by the web service; sent as "Authorization: Bearer {AccessToken}".
    /// </summary>
    public class AuthToken
    {
        [JsonProperty("accessToken")]
        public string AccessToken { get; set; }
    }
}
