using System;
using System.Collections.Generic;
using System.Net.Http;
using Strongbox;

namespace DesktopAgents
{
	/// <summary>
	/// Builds the web service clients on HttpClients from the handler pool, addressed at INexusSettings.ApiUri.
	/// </summary>
	public class NexusClientFactory : INexusClientFactory
	{
		protected const string HttpClientName = "Nexus";
		protected const string DefaultScheme = "Bearer";

		/// <summary>
		/// Keys are the client interfaces. CreateClient&lt;T&gt; must be called with the interface
		/// type, and a new client needs an entry here or the call throws NotSupportedException.
		/// </summary>
		protected static readonly IReadOnlyDictionary<Type, Func<HttpClient, NexusApiClient>> Clients = new Dictionary<Type, Func<HttpClient, NexusApiClient>>
		{
			[typeof(IConnectionsClient)] = httpClient => new ConnectionsClient(httpClient),
			[typeof(IInstallersClient)] = httpClient => new InstallersClient(httpClient),
			[typeof(IArtifactsClient)] = httpClient => new ArtifactsClient(httpClient),
			[typeof(IJobsClient)] = httpClient => new JobsClient(httpClient),
		};

		public NexusClientFactory(INexusSettings nexusSettings, IHttpHandlerPool httpHandlerPool)
		{
			Settings = nexusSettings ?? throw new ArgumentNullException(nameof(nexusSettings));
			HttpHandlerPool = httpHandlerPool ?? throw new ArgumentNullException(nameof(httpHandlerPool));
		}

		protected INexusSettings Settings { get; set; }

		protected IHttpHandlerPool HttpHandlerPool { get; set; }

		public T CreateClient<T>(string accessToken = null, string scheme = null)
		{
			if (!Clients.TryGetValue(typeof(T), out var create))
			{
				throw new NotSupportedException($"There is no web service client for {typeof(T).Name}.");
			}

			// Each call gets a new HttpClient from the pool under the "Nexus" name. For an ApiUri
			// with path /v1, the base becomes .../v1/ and jobs/{jobId}/events resolves under /v1;
			// without the slash, the v1 segment would be replaced.
			var httpClient = HttpHandlerPool.CreateClient(HttpClientName);
			// The trailing slash keeps the API path when the clients' relative routes are resolved.
			httpClient.BaseAddress = new Uri(Settings.ApiUri.ToString().TrimEnd('/') + "/");

			var client = create(httpClient);
			// A null access token leaves the client anonymous, and the scheme defaults to Bearer.
			client.SetAuthorization(accessToken, scheme ?? DefaultScheme);
			// The cast goes through object because create returns NexusApiClient. It holds because
			// each entry builds a class that implements its key.
			return (T)(object)client;
		}
	}
}
