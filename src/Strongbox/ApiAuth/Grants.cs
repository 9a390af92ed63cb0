/*
 * Grant type values: the standard client-credentials value and a URI-style extension grant.
 */
namespace Strongbox.ApiAuth
{
    public static class Grants
    {
        public const string ClientCredentials = "client_credentials";
        public const string DelegatedToken = "https://auth.vault.example/extension_grants#delegated_token";
    }
}
