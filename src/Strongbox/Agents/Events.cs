/*
 * Central string constants for event names. The auth events carry failure reasons, and the data
 * collection events are grouped into job start, per-artifact outcomes and job completion. The
 * handler base emits Started, Artifact.Error, Artifact.Started, Artifact.TimedOut and the four
 * Completion names itself. The other artifact names can be passed to OnArtifactResult as its
 * eventName.
 */
namespace Strongbox.Agents
{
    public static class Events
    {
        public static class Auth
        {
            public const string AuthFailed = "AuthFailed";
            public const string AuthRevoked = "AuthRevoked";
            public const string AuthStarted = "AuthStarted";
            public const string AuthSucceeded = "AuthSucceeded";

            /// <summary>
            /// Each value equals its member name. These are the values
            /// AuthFailedEventBody.FailureReason expects.
            /// </summary>
            public static class FailureReasons
            {
                public const string AuthRequestTokenAlreadyUsed = "AuthRequestTokenAlreadyUsed";
                public const string AuthRequestTokenExpired = "AuthRequestTokenExpired";
                public const string DatasourceError = "DatasourceError";
                public const string DatasourceUnresponsive = "DatasourceUnresponsive";
                public const string InsufficientUserPermissions = "InsufficientUserPermissions";
                public const string InternalError = "InternalError";
                public const string UserCancelled = "UserCancelled";
                public const string UserMustCompletePrerequisites = "UserMustCompletePrerequisites";
            }
        }

        public static class DataCollection
        {
            /// <summary>
            /// The emitted value differs from the C# name, for example Started becomes
            /// "JobRequestStarted", so search for the value string when tracing events.
            /// </summary>
            public const string Started = "JobRequestStarted";
            /// <summary>
            /// No method of the handler base emits this name.
            /// </summary>
            public const string Enqueued = "JobRequestQueued";

            public static class Artifact
            {
                /// <summary>
                /// All artifact event values start with "Artifact", and the completion values start
                /// with "JobRequest".
                /// </summary>
                public const string AuthError = "ArtifactAuthError";
                public const string Available = "ArtifactAvailable";
                public const string DatasourceError = "ArtifactDatasourceError";
                public const string DatasourceUnavailable = "ArtifactDatasourceUnavailable";
                public const string Error = "ArtifactError";
                public const string NoData = "ArtifactNoData";
                public const string Started = "ArtifactStarted";
                public const string TimedOut = "ArtifactTimedOut";
            }

            public static class Completion
            {
                public const string Aborted = "JobRequestAborted";
                public const string Done = "JobRequestDone";
                public const string Failed = "JobRequestFailed";
                public const string TimedOut = "JobRequestTimedOut";
            }
        }
    }
}
