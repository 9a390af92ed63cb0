/*
 * Holds the JSON body of an authentication failure event: one required failureReason string.
 */
using Newtonsoft.Json;

namespace Strongbox.Agents
{
    /// <summary>
    /// The string is meant to match the constants in Events.Auth.FailureReasons. Nothing in this
    /// class checks that, and Json.NET rejects the value only when it is missing or null.
    /// </summary>
    public class AuthFailedEventBody
    {
        // Possible values: AuthRequestTokenAlreadyUsed
        //                          ,AuthRequestTokenExpired
        //                          ,DatasourceError
        //                          ,DatasourceUnresponsive
        //                          ,InsufficientUserPermissions
        //                          ,InternalError
        //                          ,UserCancelled
        //                          ,UserMustCompletePrerequisites 
        [JsonProperty("failureReason", Required = Newtonsoft.Json.Required.Always)]
        public string FailureReason { get; set; }
    }
}
