// Stand-in for the web service that the agent signs in to and takes its jobs from: an in-memory
// ASP.NET Core app on 127.0.0.1. It serves
//   the API the agent's clients call (under /api/):
//     POST  /api/connections/authorize              {"codeVerifier"} → 200 ConnectionAuthorization, 202 sign-in pending, 400
//     PATCH /api/connections/{connectionId}/metadata JSON patch → 200 metadata; 401, 403, 404, 400
//     GET   /api/connections/{connectionId}/workqueue long poll → 200 {"request": job or null}; 401, 403, 404
//     GET   /api/installers/{datasourceNameId}/updates?version=&variant= → 200 UpdateCheckResult; 400
//     PUT   /api/jobs/{jobId}/artifacts/{artifactId}?jobItemConfigId=&jobItemConfigName= body = content → 204; 401, 403, 404
//     POST  /api/jobs/{jobId}/events                 DataCollectionEvent → 202; 401, 403, 404, 400
//   the sign-in page the browser opens:  GET /signin?c={code challenge}&did={dataset id}&dni={data source name id}
//   the token keys:                      GET /identity/.well-known/jwks (AuthUri = {base}/identity, issuer {AuthUri}/)
//   and, for a person or a test:
//     POST /stand-in/connections/{connectionId}/jobs  DataCollectionRequest → 201 (queued for the work queue)
//     GET  /stand-in/connections, /stand-in/connections/{connectionId}/metadata
//     GET  /stand-in/jobs/{jobId}/artifacts, /stand-in/jobs/{jobId}/events
//     PUT  /stand-in/installers/{datasourceNameId}    {"latestVersion","minimumVersion","downloadUrl"}
// Settings (command line or environment): EntityId (the user who signs in), LongPollSeconds (30).
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.JsonPatch.Exceptions;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StrongboxApi;

public static class StrongboxApiServer
{
    /// <summary>Builds the stand-in on url (e.g. http://127.0.0.1:5080) without starting it.</summary>
    public static WebApplication Build(string url, string[] args = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args ?? Array.Empty<string>(),
            ApplicationName = typeof(StrongboxApiServer).Assembly.GetName().Name,
            ContentRootPath = AppContext.BaseDirectory,
        });
        builder.WebHost.UseUrls(url);
        builder.Logging.AddFilter("Microsoft", LogLevel.Warning);

        var state = new StandInState(
            builder.Configuration["EntityId"] ?? "stand-in-user",
            TimeSpan.FromSeconds(double.Parse(builder.Configuration["LongPollSeconds"] ?? "30")));
        builder.Services.AddSingleton(state);

        var app = builder.Build();
        MapRoutes(app, state);
        return app;
    }

    /// <summary>Builds and starts the stand-in on url; stop it with StopAsync/DisposeAsync.</summary>
    public static async Task<WebApplication> StartAsync(string url, string[] args = null)
    {
        var app = Build(url, args);
        await app.StartAsync();
        return app;
    }

    private static void MapRoutes(WebApplication app, StandInState state)
    {
        app.MapGet("/identity/.well-known/jwks", () => Json(state.Jwks()));

        app.MapGet("/signin", (HttpContext ctx) =>
        {
            var challenge = ctx.Request.Query["c"].ToString();
            var datasetId = ctx.Request.Query["did"].ToString();
            var datasourceNameId = ctx.Request.Query["dni"].ToString();
            if (string.IsNullOrEmpty(challenge) || string.IsNullOrEmpty(datasetId))
                return Results.Content("<html><body><p>The sign-in link lacks its code challenge or dataset.</p></body></html>", "text/html", Encoding.UTF8, 400);

            // One connection per user, dataset and data source: signing in again reuses it.
            var connection = state.Connections.Values.FirstOrDefault(c => c.EntityId == state.EntityId && c.DatasetId == datasetId && c.DatasourceNameId == datasourceNameId);
            if (connection == null)
            {
                var id = Guid.NewGuid();
                connection = state.Connections.GetOrAdd(id, _ => new Connection
                {
                    Id = id,
                    EntityId = state.EntityId,
                    DatasetId = datasetId,
                    DatasourceNameId = datasourceNameId,
                    // Every metadata field is present, so a JSON patch may replace any of them.
                    Metadata = new JObject { ["data"] = null, ["datasetId"] = datasetId, ["userId"] = state.EntityId, ["datasetName"] = null, ["listenerState"] = 0 },
                });
            }
            state.SignIns[challenge] = connection;

            var html = $"<html><body><h1>Signed in</h1><p>{WebUtility.HtmlEncode(state.EntityId)} connected dataset {WebUtility.HtmlEncode(datasetId)} ({WebUtility.HtmlEncode(datasourceNameId)}). You can return to QuickBooks.</p></body></html>";
            return Results.Content(html, "text/html", Encoding.UTF8);
        });

        app.MapPost("/api/connections/authorize", async (HttpContext ctx) =>
        {
            var body = await ReadJsonAsync(ctx) as JObject;
            var verifier = body?.GetValue("codeVerifier", StringComparison.OrdinalIgnoreCase)?.ToString();
            byte[] verifierBytes;
            try
            {
                verifierBytes = string.IsNullOrEmpty(verifier) ? null : Base64UrlEncoder.DecodeBytes(verifier);
            }
            catch (FormatException)
            {
                verifierBytes = null;
            }
            if (verifierBytes == null || verifierBytes.Length == 0)
                return Error(400, "codeVerifier must be URL-safe base64.");

            // The sign-in page took base64url(SHA-256(verifier bytes)); until it has, the sign-in is pending.
            var challenge = Base64UrlEncoder.Encode(SHA256.HashData(verifierBytes));
            if (!state.SignIns.TryRemove(challenge, out var connection))
                return Results.StatusCode(202);

            return Json(new JObject
            {
                ["connectionId"] = connection.Id,
                ["entityId"] = connection.EntityId,
                ["accessToken"] = state.IssueToken(Issuer(ctx), connection),
            });
        });

        app.MapMethods("/api/connections/{connectionId:guid}/metadata", new[] { "PATCH" }, async (HttpContext ctx, Guid connectionId) =>
        {
            if (Authorize(ctx, state, connectionId) is IResult refused)
                return refused;

            var connection = state.Connections[connectionId];
            JsonPatchDocument patch;
            try
            {
                patch = JsonConvert.DeserializeObject<JsonPatchDocument>(await ReadBodyAsync(ctx));
            }
            catch (JsonException ex)
            {
                return Error(400, ex.Message);
            }
            if (patch == null)
                return Error(400, "A JSON patch document is required.");

            lock (connection)
            {
                try
                {
                    patch.ApplyTo(connection.Metadata);
                }
                catch (JsonPatchException ex)
                {
                    return Error(400, ex.Message);
                }
                return Json(connection.Metadata.DeepClone());
            }
        });

        app.MapGet("/api/connections/{connectionId:guid}/workqueue", async (HttpContext ctx, Guid connectionId) =>
        {
            if (Authorize(ctx, state, connectionId) is IResult refused)
                return refused;

            using var wait = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted);
            wait.CancelAfter(state.LongPollDuration);
            try
            {
                var request = await state.Connections[connectionId].WorkQueue.Reader.ReadAsync(wait.Token);
                return Json(new JObject { ["request"] = request });
            }
            catch (OperationCanceledException)
            {
                // Nothing queued within the long-poll window: an empty result.
                return Json(new JObject { ["request"] = null });
            }
        });

        app.MapGet("/api/installers/{datasourceNameId}/updates", (HttpContext ctx, string datasourceNameId) =>
        {
            var version = ctx.Request.Query["version"].ToString();
            if (!Version.TryParse(version, out var current))
                return Error(400, "version must be a version number.");

            if (!state.Releases.TryGetValue(datasourceNameId, out var release))
                return Json(new JObject { ["latestVersion"] = version, ["updateAvailable"] = false, ["updateRequired"] = false, ["downloadUrl"] = null });

            var latest = Version.Parse(release.Value<string>("latestVersion"));
            var minimum = release.Value<string>("minimumVersion") is string m && m.Length > 0 ? Version.Parse(m) : null;
            return Json(new JObject
            {
                ["latestVersion"] = latest.ToString(),
                ["updateAvailable"] = latest > current,
                ["updateRequired"] = minimum != null && current < minimum,
                ["downloadUrl"] = release.Value<string>("downloadUrl"),
            });
        });

        app.MapPut("/api/jobs/{jobId:guid}/artifacts/{artifactId:guid}", async (HttpContext ctx, Guid jobId, Guid artifactId) =>
        {
            if (AuthorizeJob(ctx, state, jobId) is IResult refused)
                return refused;

            var artifact = new JObject
            {
                ["artifactId"] = artifactId,
                ["jobItemConfigId"] = ctx.Request.Query["jobItemConfigId"].ToString(),
                ["jobItemConfigName"] = ctx.Request.Query["jobItemConfigName"].ToString(),
                ["contentType"] = ctx.Request.ContentType,
                ["content"] = await ReadBodyAsync(ctx),
            };
            var job = state.Jobs[jobId];
            lock (job.Artifacts)
                job.Artifacts.Add(artifact);
            return Results.NoContent();
        });

        app.MapPost("/api/jobs/{jobId:guid}/events", async (HttpContext ctx, Guid jobId) =>
        {
            if (AuthorizeJob(ctx, state, jobId) is IResult refused)
                return refused;

            if (await ReadJsonAsync(ctx) is not JObject jobEvent)
                return Error(400, "The body must be a job event object.");

            var job = state.Jobs[jobId];
            lock (job.Events)
                job.Events.Add(jobEvent);
            return Results.StatusCode(202);
        });

        app.MapPost("/stand-in/connections/{connectionId:guid}/jobs", async (HttpContext ctx, Guid connectionId) =>
        {
            if (!state.Connections.TryGetValue(connectionId, out var connection))
                return Error(404, $"There is no connection {connectionId}.");
            if (await ReadJsonAsync(ctx) is not JObject request)
                return Error(400, "The body must be a DataCollectionRequest object.");

            var jobId = Guid.TryParse(Property(request, "JobId")?.ToString(), out var given) && given != Guid.Empty ? given : Guid.NewGuid();
            SetProperty(request, "JobId", jobId);
            SetProperty(request, "ConnectionId", connectionId);
            if (Property(request, "Id") == null)
                SetProperty(request, "Id", Guid.NewGuid());

            state.Jobs[jobId] = new Job { Id = jobId, ConnectionId = connectionId };
            await connection.WorkQueue.Writer.WriteAsync(request);
            return Json(request, 201);
        });

        app.MapGet("/stand-in/connections", () => Json(new JArray(state.Connections.Values.Select(c => new JObject
        {
            ["connectionId"] = c.Id,
            ["entityId"] = c.EntityId,
            ["datasourceNameId"] = c.DatasourceNameId,
            ["metadata"] = c.Metadata.DeepClone(),
        }))));

        app.MapGet("/stand-in/connections/{connectionId:guid}/metadata", (Guid connectionId) =>
            state.Connections.TryGetValue(connectionId, out var c) ? Json(c.Metadata.DeepClone()) : Error(404, $"There is no connection {connectionId}."));

        app.MapGet("/stand-in/jobs/{jobId:guid}/artifacts", (Guid jobId) =>
            state.Jobs.TryGetValue(jobId, out var job) ? Json(Snapshot(job.Artifacts)) : Error(404, $"There is no job {jobId}."));

        app.MapGet("/stand-in/jobs/{jobId:guid}/events", (Guid jobId) =>
            state.Jobs.TryGetValue(jobId, out var job) ? Json(Snapshot(job.Events)) : Error(404, $"There is no job {jobId}."));

        app.MapPut("/stand-in/installers/{datasourceNameId}", async (HttpContext ctx, string datasourceNameId) =>
        {
            if (await ReadJsonAsync(ctx) is not JObject release || !Version.TryParse(release.Value<string>("latestVersion"), out _))
                return Error(400, "latestVersion must be a version number.");
            state.Releases[datasourceNameId] = release;
            return Results.NoContent();
        });
    }

    /// <summary>401 without a valid token, 404 for an unknown connection, 403 for another connection's token.</summary>
    private static IResult Authorize(HttpContext ctx, StandInState state, Guid connectionId)
    {
        var header = ctx.Request.Headers.Authorization.ToString();
        var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
        var granted = state.ConnectionOf(Issuer(ctx), token);
        if (granted == null)
            return Error(401, "A valid bearer token is required.");
        if (!state.Connections.ContainsKey(connectionId))
            return Error(404, $"There is no connection {connectionId}.");
        if (granted != connectionId)
            return Error(403, "The token was not granted for this connection.");
        return null;
    }

    private static IResult AuthorizeJob(HttpContext ctx, StandInState state, Guid jobId)
    {
        if (!state.Jobs.TryGetValue(jobId, out var job))
        {
            // An unknown job still needs a valid token before it is reported missing.
            var header = ctx.Request.Headers.Authorization.ToString();
            var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
            return state.ConnectionOf(Issuer(ctx), token) == null ? Error(401, "A valid bearer token is required.") : Error(404, $"There is no job {jobId}.");
        }
        return Authorize(ctx, state, job.ConnectionId);
    }

    /// <summary>The token issuer: {AuthUri}/ where AuthUri is this server's /identity.</summary>
    private static string Issuer(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}/identity/";

    private static JToken Property(JObject o, string name) => o.GetValue(name, StringComparison.OrdinalIgnoreCase);

    private static void SetProperty(JObject o, string name, JToken value)
    {
        var existing = o.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        if (existing != null)
            existing.Value = value;
        else
            o[name] = value;
    }

    private static JArray Snapshot(List<JObject> items)
    {
        lock (items)
            return new JArray(items.Select(i => i.DeepClone()));
    }

    private static async Task<string> ReadBodyAsync(HttpContext ctx)
    {
        using var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8);
        return await reader.ReadToEndAsync();
    }

    /// <summary>
    /// The body's JSON, with date strings kept as they were sent (their offsets too); null when the
    /// body is not one JSON value.
    /// </summary>
    private static async Task<JToken> ReadJsonAsync(HttpContext ctx)
    {
        try
        {
            using var reader = new JsonTextReader(new StringReader(await ReadBodyAsync(ctx))) { DateParseHandling = DateParseHandling.None };
            var json = JToken.ReadFrom(reader);
            return reader.Read() ? null : json;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static IResult Json(JToken value, int status = 200) =>
        Results.Content(value.ToString(Formatting.None), "application/json", Encoding.UTF8, status);

    private static IResult Error(int status, string message) => Json(new JObject { ["message"] = message }, status);
}
