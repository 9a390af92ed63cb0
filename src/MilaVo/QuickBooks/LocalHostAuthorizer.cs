/*
 * Decides whether local requests are authorized, either by validating a bearer token against
 * signing keys fetched from the OAuth2 server's JWKS endpoint or by matching a per-machine shared
 * key stored in a file. Token validation calls back into GetSigningKey, which keeps the downloaded
 * keys in memory for CacheLifetime and downloads again through a Polly retry policy when the cache
 * is empty, expired or lacks the token's key ID. The machine key is read from or created in a
 * common file under a cross-process mutex, then held in memory for the instance's lifetime. The
 * same key is attached to outgoing requests by AuthorizeViaMachineKey and checked on inbound ones
 * by IsAuthorized, so processes on one machine agree on it through that file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using DesktopAgents;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;
using Serilog;
using Strongbox;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks
{
    public class LocalHostAuthorizer : ServiceBase, ILocalHostAuthorizer
    {
        protected const string MachineKeyAuthenticationScheme = "MachineKey";
        /// <summary>
        /// The "Global\\" prefix makes the named mutex visible across Windows sessions, so every
        /// process on the machine contends for the same lock.
        /// </summary>
        protected const string MachineKeyMutexName = "Global\\SBX_MACHINE_KEY_ACCESS";
        protected const string HttpClientName = "LocalHostAuthorizer";

        /// <summary>
        /// Keys and their expiry are replaced together as one tuple; a default tuple has null keys,
        /// which GetSigningKey treats as a cache miss.
        /// </summary>
        protected (IEnumerable<SecurityKey> keys, DateTimeOffset expirationUtc) CachedSigningKeys;
        private string _machineKey;
        /// <summary>
        /// The path sits under the common application data folder, so every user and process on the
        /// machine reads the same key file.
        /// </summary>
        protected string MachineKeyFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Pelleren\MK");

        /// <summary>
        /// Added to the download time to set the cache expiry; for example, keys fetched at 10:00
        /// are served from memory until 10:05.
        /// </summary>
        protected internal TimeSpan CacheLifetime = TimeSpan.FromMinutes(5);

        public LocalHostAuthorizer(INexusSettings nexusSettings, IHttpHandlerPool httpHandlerPool, ILogger logger = null, TimeSpan[] retryTimeSpans = null) : base(logger)
        {
            ServerSettings = nexusSettings ?? throw new ArgumentNullException(nameof(nexusSettings));
            HttpHandlerPool = httpHandlerPool ?? throw new ArgumentNullException(nameof(httpHandlerPool));
            // Issuer, audience, lifetime and signature are all checked, and signing keys come from
            // GetSigningKey by key ID rather than from a fixed list.
            TokenValidationParams = new TokenValidationParameters()
            {
                ValidateAudience = true,
                ValidAudience = Strongbox.ApiAuth.Audiences.StrongboxConnect,
                ValidateIssuerSigningKey = true,
                ValidateIssuer = true,
                ValidIssuers = new[] { CreateAbsoluteUrlForOAuth2Server(), CreateAbsoluteUrlForOAuth2Server("/") },
                NameClaimType = "name",
                RequireSignedTokens = true,
                ValidateLifetime = true,
                RequireExpirationTime = true,
                IssuerSigningKeyResolver = GetSigningKey
            };


            // Four delays mean up to five attempts in all, waiting 1+5+15+30 = 51 seconds before
            // the last failure is rethrown.
            if (retryTimeSpans == null)
                retryTimeSpans = new[]
                {
                    TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(5),
                    TimeSpan.FromSeconds(15),
                    TimeSpan.FromSeconds(30)
                };

            // Any exception, including a non-success status turned into one, is retried; the
            // callback only logs before each wait.
            DownloadSigningKeyErrorPolicy = Policy.Handle<Exception>().WaitAndRetryAsync(retryTimeSpans,
                (response, timespan, context) => { logger?.Warning("Request for signing key failed. Re-attempting after delay."); });
        }

        protected IHttpHandlerPool HttpHandlerPool { get; set; }

        protected INexusSettings ServerSettings { get; set; }

        protected TokenValidationParameters TokenValidationParams { get; set; }

        protected AsyncRetryPolicy DownloadSigningKeyErrorPolicy { get; set; }

        /// <summary>
        /// Returns true on two paths only: a valid bearer token with the required scope and an
        /// actor name identifier, which sets entityId, or a matching machine key, which leaves
        /// entityId null.
        /// </summary>
        public bool IsAuthorized(IDictionary<string, string> requestHeaders, out string entityId)
        {
            var log = Logger.ForContext("MethodName", nameof(IsAuthorized));

            entityId = null;

            // A missing header or one that does not parse as "scheme parameter" is rejected before
            // any scheme check.
            if (requestHeaders.TryGetValue("Authorization", out string headerValue) && AuthenticationHeaderValue.TryParse(headerValue, out var authenticationHeader))
            {
                if (authenticationHeader.Scheme.Equals("Bearer", StringComparison.InvariantCultureIgnoreCase))
                {
                    JwtSecurityTokenHandler securityTokenHandler = new JwtSecurityTokenHandler();

                    try
                    {
                        // ValidateToken throws on any failed check, so invalid signatures,
                        // issuers, audiences or expired tokens end in the catch below and return
                        // false.
                        var claimsPrincipal = securityTokenHandler.ValidateToken(authenticationHeader.Parameter, TokenValidationParams, out var securityToken);

                        if (claimsPrincipal == null || securityToken == null)
                        {
                            log.Warning("Token validation silently failed.");
                            return false;
                        }

                        //check for desktop applications scope; a token that lists several scopes has a scope claim for each
                        if (claimsPrincipal.Claims.Where(c => c.Type == "scope").Any(c => c.Value?.Contains("desktopapplications.connect") ?? false))
                        {
                            //need to get the entity ID for the caller

                            //we are using an actor delegation scenario where the agent is requesting on behalf of another entity
                            if (claimsPrincipal.Identity is ClaimsIdentity id && id.Actor != null)
                            {
                                // The entity ID comes from the actor identity, not from the
                                // token's subject.
                                if (id.Actor.HasClaim(c => c.Type == ClaimTypes.NameIdentifier))
                                {
                                    // If the actor holds more than one name identifier claim,
                                    // Single throws and the catch turns that into a false result.
                                    var nameIdentifierClaim = id.Actor.Claims.Where(c => c.Type == ClaimTypes.NameIdentifier).Single();
                                    entityId = nameIdentifierClaim.Value;

                                    log.Information("Inbound request is authorized for {EntityId}.", entityId);

                                    return true;
                                }
                            }
                            log.Warning("Missing expected actor identity.");
                            return false;
                        }
                        else
                        {
                            log.Warning("Missing expected scope claim.");
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        log.Warning(e, "Token validation failed.");
                        return false;
                    }
                }
                else if (authenticationHeader.Scheme.Equals(MachineKeyAuthenticationScheme, StringComparison.InvariantCultureIgnoreCase))
                {
                    // This may create the key file on first use; a header with no parameter
                    // compares null against the key and fails.
                    var result = authenticationHeader.Parameter == GetOrCreateMachineKey();
                    log.Information("The request is using the 'MachineKey' authentication scheme. ValidationResult={validationResult}", result);
                    return result;
                }
                else
                {
                    log.Warning("Unexpected authorization scheme {scheme}.", authenticationHeader.Scheme);
                    return false;
                }
            }
            else
            {
                log.Warning("Missing expected authorization header.");
                return false;
            }
        }

        public void AuthorizeViaMachineKey(HttpRequestMessage request)
        {
            var log = Logger.ForContext("MethodName", nameof(AuthorizeViaMachineKey));

            var key = GetOrCreateMachineKey();

            // Produces the same "MachineKey <key>" header that IsAuthorized checks, using the key
            // shared through the machine-wide file.
            request.Headers.Authorization = new AuthenticationHeaderValue(MachineKeyAuthenticationScheme, key);
        }

        protected string CreateAbsoluteUrlForOAuth2Server(string relativePath = null)
        {
            if (relativePath == null)
                relativePath = "";

            // Trailing slashes are trimmed from the base and leading ones from the path before
            // joining with exactly one slash; a null or "/" path both yield the base plus a single
            // "/".
            var url = ServerSettings.AuthUri.ToString().TrimEnd('/') + "/" + relativePath.TrimStart('/');
            return url;
        }

        protected internal IEnumerable<SecurityKey> GetSigningKey(string token, SecurityToken securityToken, string kid, TokenValidationParameters validationParameters)
        {
            var log = Logger.ForContext("MethodName", nameof(GetSigningKey));
            try
            {
                // The cached tuple is copied once, and every check reads that copy, so a concurrent
                // refresh only changes which key list gets used. A copy without keys, even one
                // torn by a concurrent write, counts as empty.
                var inMemoryKeys = CachedSigningKeys;

                IEnumerable<SecurityKey> validationKeys;

                // A token whose key ID is not in the cached list forces a download even while the
                // cache is fresh, which picks up rotated keys.
                if (inMemoryKeys.keys == null || DateTimeOffset.UtcNow >= inMemoryKeys.expirationUtc || !inMemoryKeys.keys.Any(k => k.KeyId == kid))
                {
                    log.Information("Signing key not cached or cache has expired. Downloading from server.");

                    //should only hapepn on startup or possibly when the signing key has changed
                    var allSigningKeys = DownloadSigningKeysAsync().GetAwaiter().GetResult();
                    // Every download restarts the expiry window, whether it came from expiry or
                    // from an unknown key ID.
                    CachedSigningKeys = (allSigningKeys, DateTimeOffset.UtcNow.Add(CacheLifetime));

                    validationKeys = allSigningKeys;
                }
                else
                {
                    //the normal scenario, using cached value
                    log.Information("Using cached signing keys list.");
                    validationKeys = inMemoryKeys.keys;
                }

                // Only keys with the token's key ID are returned; an empty result makes token
                // validation fail.
                var selectedKeys = validationKeys.Where(k => k.KeyId == kid);

                return selectedKeys;
            }
            catch (Exception ex)
            {
                // Reached only after the retry policy has given up; the exception propagates into
                // ValidateToken and IsAuthorized answers false.
                log.Error(ex, "Failed requesting signing keys after several attempts.");
                throw;
            }
        }

        protected internal async Task<IEnumerable<SecurityKey>> DownloadSigningKeysAsync()
        {
            var log = Logger.ForContext("MethodName", nameof(DownloadSigningKeysAsync));

            using (log.BeginTimedOperation("Downloading signing keys from JWKs endpoint."))
            {
                // The same client is reused for every retry attempt inside the policy.
                var httpClient = HttpHandlerPool.CreateClient(HttpClientName);

                // Thrown exceptions are retried, and a non-success status code throws, so an error
                // answer is retried too rather than parsed as a key set.
                var response = await DownloadSigningKeyErrorPolicy.ExecuteAsync(async () =>
                {
                    // A new request message is built per attempt because a sent HttpRequestMessage
                    // cannot be sent again.
                    var request = new HttpRequestMessage(HttpMethod.Get, CreateAbsoluteUrlForOAuth2Server(".well-known/jwks"));

                    log.Information("Requesting signing keys from {authUri}", request.RequestUri);

                    var response = await httpClient.SendAsync(request);

                    // Returns the response itself on success and throws on any non-success status,
                    // which triggers a retry.
                    return response.EnsureSuccessStatusCode();
                });

                // The body is expected to be a JSON object with a "keys" array.
                dynamic jwks = JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync());

                List<SecurityKey> signingKeys = new List<SecurityKey>();

                foreach (var key in jwks.keys)
                {
                    // Each key is serialized back to JSON so JsonWebKey.Create can parse it into a
                    // key that carries its KeyId.
                    signingKeys.Add(JsonWebKey.Create(JsonConvert.SerializeObject(key)));
                }

                return signingKeys;
            }
        }

        protected internal virtual string GetOrCreateMachineKey()
        {
            var log = Logger.ForContext("MethodName", nameof(GetOrCreateMachineKey));

            // Once set, the key is kept in memory and the file is never read again by this
            // instance.
            if (_machineKey == null)
            {
                log.Information("Attempting to aquire system mutex for machine key.");
                using (var mutex = new Mutex(false, MachineKeyMutexName))
                {
                    //meake sure we are the only reader/writer of key
                    var gotMutex = mutex.WaitOne(10000);
                    if (gotMutex)
                    {
                        try
                        {
                            log.Information("Mutex obtained.");
                            if (File.Exists(MachineKeyFilePath))
                            {
                                log.Information("Machine key file exists. Reading.");
                                // The file's whole text, including any trailing newline, becomes
                                // the key, so it must hold exactly the key string.
                                _machineKey = File.ReadAllText(MachineKeyFilePath);
                            }
                            else
                            {
                                log.Information("Machine key file does not exist. Creating.");
                                //machine key does not exist; create a new one and write it to disk

                                using (var randomNumber = RandomNumberGenerator.Create())
                                {
                                    // 32 random bytes encode to a 44-character Base64 string.
                                    var bytes = new byte[32];
                                    randomNumber.GetBytes(bytes);

                                    _machineKey = Convert.ToBase64String(bytes);

                                    // CreateDirectory does nothing if the folder already exists,
                                    // so this is safe on a machine where only the file is missing.
                                    Directory.CreateDirectory(Path.GetDirectoryName(MachineKeyFilePath));
                                    File.WriteAllText(MachineKeyFilePath, _machineKey);

                                    log.Information("Machine key file created and saved successfully.");
                                }
                            }
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            // Released in finally so that a failed read or write does not leave
                            // other processes waiting on the lock.
                            mutex.ReleaseMutex();
                        }
                    }
                    else
                    {
                        log.Warning("Timed out attempting to obtain system mutex for machine key file. Attempting to read file contents anyway.");
                        // The file is read without the lock, and the mutex is still disposed when
                        // the using block ends.
                        _machineKey = File.ReadAllText(MachineKeyFilePath);
                    }
                }
            }

            return _machineKey;
        }
    }
}
