// Stand-in for the web service: what it holds in memory (pending sign-ins, connections with their
// metadata and work queues, jobs with the artifacts and events received, installer releases) and
// the RSA key that signs the access tokens it grants.
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading.Channels;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json.Linq;

namespace StrongboxApi;

public class Connection
{
    public Guid Id { get; init; }
    public string EntityId { get; init; }
    public string DatasetId { get; init; }
    public string DatasourceNameId { get; init; }
    public JObject Metadata { get; init; }
    public Channel<JObject> WorkQueue { get; } = Channel.CreateUnbounded<JObject>();
}

public class Job
{
    public Guid Id { get; init; }
    public Guid ConnectionId { get; init; }
    public List<JObject> Artifacts { get; } = new();
    public List<JObject> Events { get; } = new();
}

public class StandInState
{
    /// <summary>Audience and scope the agent's LocalHostAuthorizer checks in a token.</summary>
    public const string Audience = "strongbox.connect";
    public const string Scope = "desktopapplications.connect";

    private readonly RSA _rsa = RSA.Create(2048);
    private readonly SigningCredentials _signingCredentials;
    private readonly RsaSecurityKey _publicKey;

    public StandInState(string entityId, TimeSpan longPollDuration)
    {
        EntityId = entityId;
        LongPollDuration = longPollDuration;
        var keyId = Guid.NewGuid().ToString("N");
        _signingCredentials = new SigningCredentials(new RsaSecurityKey(_rsa) { KeyId = keyId }, SecurityAlgorithms.RsaSha256);
        _publicKey = new RsaSecurityKey(_rsa.ExportParameters(false)) { KeyId = keyId };
    }

    /// <summary>The one user who signs in through this stand-in's sign-in page.</summary>
    public string EntityId { get; }

    public TimeSpan LongPollDuration { get; }

    public TimeSpan TokenLifetime { get; } = TimeSpan.FromHours(1);

    /// <summary>Code challenge of a finished sign-in → the connection its verifier redeems.</summary>
    public ConcurrentDictionary<string, Connection> SignIns { get; } = new();

    public ConcurrentDictionary<Guid, Connection> Connections { get; } = new();

    public ConcurrentDictionary<Guid, Job> Jobs { get; } = new();

    /// <summary>Data source name id → { latestVersion, minimumVersion, downloadUrl }.</summary>
    public ConcurrentDictionary<string, JObject> Releases { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// A signed JWT for one connection: the connection id in "cid", the scope, and the signed-in user
    /// as the actor ("actort", an unsigned JWT whose sub is the entity id).
    /// </summary>
    public string IssueToken(string issuer, Connection connection)
    {
        var handler = new JwtSecurityTokenHandler();
        var actor = handler.WriteToken(new JwtSecurityToken(claims: new[] { new Claim("sub", connection.EntityId) }));
        var now = DateTime.UtcNow;
        return SignToken(issuer, Audience, new[]
        {
            new Claim("sub", connection.Id.ToString()),
            new Claim("cid", connection.Id.ToString()),
            new Claim("scope", Scope),
            new Claim("actort", actor),
        }, now, now.Add(TokenLifetime));
    }

    /// <summary>
    /// A JWT of the given issuer, audience, claims and lifetime signed with this stand-in's key
    /// (its kid is in the jwks), e.g. for a test of the tokens the agent's local listener accepts.
    /// </summary>
    public string SignToken(string issuer, string audience, IEnumerable<Claim> claims, DateTime notBefore, DateTime expires)
        => new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(issuer, audience, claims, notBefore, expires, _signingCredentials));

    /// <summary>The connection a valid token was granted for; null for a missing, forged or expired token.</summary>
    public Guid? ConnectionOf(string issuer, string token)
    {
        if (string.IsNullOrEmpty(token))
            return null;

        var handler = new JwtSecurityTokenHandler { MapInboundClaims = false };
        try
        {
            var principal = handler.ValidateToken(token, new TokenValidationParameters
            {
                ValidIssuer = issuer,
                ValidAudience = Audience,
                IssuerSigningKey = _publicKey,
            }, out _);
            return Guid.TryParse(principal.FindFirst("cid")?.Value, out var id) ? id : null;
        }
        catch (Exception ex) when (ex is SecurityTokenException || ex is ArgumentException)
        {
            return null;
        }
    }

    public JObject Jwks()
    {
        var parameters = _publicKey.Parameters;
        return JObject.FromObject(new
        {
            keys = new[]
            {
                new
                {
                    kty = "RSA",
                    use = "sig",
                    alg = SecurityAlgorithms.RsaSha256,
                    kid = _publicKey.KeyId,
                    n = Base64UrlEncoder.Encode(parameters.Modulus),
                    e = Base64UrlEncoder.Encode(parameters.Exponent),
                },
            },
        });
    }
}
