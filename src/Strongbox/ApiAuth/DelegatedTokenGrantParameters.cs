/*
 * Request parameter key names as string constants; the Audiences and Scopes members hold the
 * singular keys audience and scope.
 */
namespace Strongbox.ApiAuth
{
    public static class DelegatedTokenGrantParameters
    {
        public const string ActorId = "actor_id";
        public const string Audiences = "audience";
        public const string GrantType = "grant_type";
        public const string MaxLifetime = "max_lifetime";
        public const string Scopes = "scope";
        public const string SubjectToken = "subject_token";
    }
}
