/*
 * Sends HTTP requests to the local listener on PreferredPort, using the web app's origin and a
 * bearer token from WebStandIn. The first test covers the CORS preflight, rejected requests, and
 * how /ack and /register map connection request ids to ports. The second walks through /auth,
 * sign-in and /connect into a synced job while the sync lock is held. The last gives
 * ILocalHostAuthorizer tokens with chosen audience, scope and actor claims, a broken signature and
 * machine keys.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Security.Claims;
using Microsoft.Extensions.DependencyInjection;
using MilaVo.QuickBooks.Services;
using Newtonsoft.Json.Linq;
using StrongboxApi;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

/// <summary>
/// The local listener the web app calls on 127.0.0.1, from the program's container, with tokens of
/// the web stand-in. The IPC server (named kernel objects, Windows only) is a double that hands the
/// test its responder.
/// </summary>
[Collection(QuickBooksStandInCollection.Name)]
public class ConnectionListenerTests : IAsyncLifetime
{
    private readonly HttpClient _http = new();
    private ConnectKit _kit;
    private WebStandIn _web => _kit.Web;
    private ILocalHostAuthorizer _authorizer;
    /// <summary>
    /// Access token from signing in to WebStandIn, sent by default on requests.
    /// </summary>
    private string _token;

    private string Origin => _web.BaseUrl;

    public async Task InitializeAsync()
    {
        _kit = await ConnectKit.StartAsync();
        _authorizer = _kit.Services.Resolve<ILocalHostAuthorizer>();
        _kit.Services.Resolve<IConnectionListener>().Listen();
        _token = (await _web.SignInAsync()).AccessToken;
    }

    public async Task DisposeAsync()
    {
        _http.Dispose();
        await _kit.DisposeAsync();
    }

    /// <summary>
    /// A null origin means the web app's own origin. A token of "" sends the signed-in token, null
    /// sends no Authorization header, and any other value is sent as given.
    /// </summary>
    private Task<HttpResponseMessage> SendAsync(HttpMethod method, string pathAndQuery, string origin = null, string token = "")
    {
        var request = new HttpRequestMessage(method, $"http://127.0.0.1:{_kit.Settings.PreferredPort}{pathAndQuery}");
        request.Headers.Add("Origin", origin ?? Origin);
        if (token != null) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token == "" ? _token : token);
        return _http.SendAsync(request);
    }

    private async Task<JObject> GetJsonAsync(string pathAndQuery)
    {
        var response = await SendAsync(HttpMethod.Get, pathAndQuery);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JObject.Parse(await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Answers_preflight_CORS_auth_and_unknown_requests_and_maps_connection_requests_to_ports()
    {
        var preflight = new HttpRequestMessage(HttpMethod.Options, $"http://127.0.0.1:{_kit.Settings.PreferredPort}/ack");
        preflight.Headers.Add("Origin", Origin);
        preflight.Headers.Add("Access-Control-Request-Method", "GET");
        preflight.Headers.Add("Access-Control-Request-Headers", "authorization");
        // The preflight answers 204 and echoes the allowed origin, allows only GET as the method,
        // and lists Authorization among the allowed headers.
        var answer = await _http.SendAsync(preflight);
        Assert.Equal(HttpStatusCode.NoContent, answer.StatusCode);
        Assert.Equal(Origin, answer.Headers.GetValues("Access-Control-Allow-Origin").Single());
        Assert.Equal("GET", answer.Headers.GetValues("Access-Control-Allow-Methods").Single());
        Assert.Contains("Authorization", answer.Headers.GetValues("Access-Control-Allow-Headers").Single());

        // Each request has a single fault: 403 for another origin, 401 for no token, 404 for an
        // unknown path and 405 for POST on a known path.
        Assert.Equal(HttpStatusCode.Forbidden, (await SendAsync(HttpMethod.Get, "/ack?crid=a", origin: "https://elsewhere.example")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await SendAsync(HttpMethod.Get, "/ack?crid=a", token: null)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await SendAsync(HttpMethod.Get, "/nothing")).StatusCode);
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await SendAsync(HttpMethod.Post, "/ack?crid=a")).StatusCode);

        // A Connect started by the browser reaches this (primary) instance over IPC; the web app
        // then learns the port that owns the connection request.
        Assert.Equal(_kit.Settings.AppId, _kit.Services.IPC.ServerId);
        // Calling the IPC responder directly delivers a Connect message; it registers CRID-1 and
        // the lookup uses crid-1, so request ids match regardless of case.
        Assert.True(((ConnectionRequestMessageResponse)_kit.Services.IPC.Responder(new ConnectionRequestMessage("CRID-1"))).Success);
        var ack = await GetJsonAsync("/ack?crid=crid-1");
        Assert.Equal(_kit.Settings.Version, (string)ack["installedVersion"]);
        Assert.False((bool)ack["multipleInstancesRunning"]);
        Assert.Equal(_kit.Settings.PreferredPort, (int)ack["userPortNumber"]);

        // A secondary instance registers its own port for a connection request.
        Assert.Equal(HttpStatusCode.NoContent, (await SendAsync(HttpMethod.Get, $"/register?sid={Guid.NewGuid()}&crid=crid-2&port=5555")).StatusCode);
        // A register request without sid is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await SendAsync(HttpMethod.Get, "/register?crid=crid-3&port=5555")).StatusCode);
        ack = await GetJsonAsync("/ack?crid=crid-2");
        Assert.True((bool)ack["multipleInstancesRunning"]);
        Assert.Equal(5555, (int)ack["userPortNumber"]);
        // An unknown crid still answers 200, with a null port.
        Assert.Equal(JTokenType.Null, (await GetJsonAsync("/ack?crid=unknown"))["userPortNumber"].Type);
    }

    [Fact]
    public async Task Auth_then_connect_returns_the_dataset_and_syncs_the_queued_job()
    {
        // /connect before any /auth is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await SendAsync(HttpMethod.Get, "/connect")).StatusCode);

        var challenge = (string)(await GetJsonAsync("/auth"))["codeChallenge"];
        // The web app binds the challenge to the signed-in user.
        await _web.OpenSignInPageAsync(challenge);
        var jobId = await _web.QueueJobAsync(await _web.ConnectionOfCompanyFileAsync());

        // While another connect or sync run holds the lock, the sync /connect starts waits for it.
        await _kit.Service.AsyncLock.WaitAsync();
        // /connect answers with the dataset at once while the lock is held, but two seconds later
        // the job still has no events, so the sync it started is waiting for the lock.
        Assert.Equal("company.xml", (string)(await GetJsonAsync("/connect"))["datasetId"]);
        await Task.Delay(TimeSpan.FromSeconds(2));
        Assert.Empty(await _web.JobAsync(jobId, "events"));
        _kit.Service.AsyncLock.Release();

        // After the lock is released the waiting sync runs; polling until Done avoids a fixed
        // wait.
        await Wait.UntilAsync(async () => (await _web.JobAsync(jobId, "events")).Any(e => (string)e["eventName"] == Strongbox.Agents.Events.DataCollection.Completion.Done),
            "The job was not done in time.");
        Assert.Contains("<AccountQueryRs", (string)Assert.Single(await _web.JobAsync(jobId, "artifacts"))["content"]);
    }

    [Fact]
    public async Task The_authorizer_takes_a_stand_in_token_for_the_connect_scope_with_an_actor_or_the_machine_key()
    {
        var standIn = _web.Server.Services.GetRequiredService<StandInState>();
        var issuer = _web.BaseUrl + "/identity/";
        var actor = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler().WriteToken(
            new System.IdentityModel.Tokens.Jwt.JwtSecurityToken(claims: new[] { new Claim("sub", "someone") }));
        // Each token is signed by StandInState with the issuer under the base URL's /identity/
        // path and is valid for five minutes.
        Claim scope = new("scope", StandInState.Scope), actorClaim = new("actort", actor);
        bool Authorized(string header, out string entityId) =>
            _authorizer.IsAuthorized(new Dictionary<string, string> { ["Authorization"] = header }, out entityId);
        string Token(string audience, params Claim[] claims) =>
            "Bearer " + standIn.SignToken(issuer, audience, claims, DateTime.UtcNow, DateTime.UtcNow.AddMinutes(5));

        // An accepted token carries the connect audience, the connect scope and an actort claim,
        // and the entity id is the sub of the actor token; extra scopes do no harm.
        Assert.True(Authorized(Token(Strongbox.ApiAuth.Audiences.StrongboxConnect, scope, actorClaim), out var entityId));
        Assert.Equal("someone", entityId);
        Assert.True(Authorized(Token(Strongbox.ApiAuth.Audiences.StrongboxConnect, new Claim("scope", "connections.read"), scope, actorClaim), out _));
        // Each refused token lacks one of the three: the right audience, the connect scope or the
        // actor claim.
        Assert.False(Authorized(Token("talvinia.connect", scope, actorClaim), out _));
        Assert.False(Authorized(Token(Strongbox.ApiAuth.Audiences.StrongboxConnect, new Claim("scope", "connections.read"), actorClaim), out _));
        Assert.False(Authorized(Token(Strongbox.ApiAuth.Audiences.StrongboxConnect, scope), out _));
        // Changing the last two characters of the real token breaks its signature, so it is
        // refused.
        Assert.False(Authorized("Bearer " + _token[..^2] + (_token.EndsWith("AA") ? "BB" : "AA"), out _));

        var machineKey = new HttpRequestMessage();
        _authorizer.AuthorizeViaMachineKey(machineKey);
        // The header written by AuthorizeViaMachineKey is accepted with no entity id, while a
        // MachineKey header with any other key is refused.
        Assert.True(Authorized(machineKey.Headers.Authorization.ToString(), out entityId));
        Assert.Null(entityId);
        Assert.False(Authorized("MachineKey " + Convert.ToBase64String(new byte[32]), out _));
    }
}
