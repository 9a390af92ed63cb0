using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DesktopAgents
{
	public interface IInstallersClient
	{
		/// <summary>
		/// GET installers/{datasourceNameId}/updates?version=..&amp;variant=..: whether a newer installer exists.
		/// </summary>
		Task<NexusResponse<UpdateCheckResult>> CheckForUpdateAsync(string datasourceNameId, string currentVersion, string appVariant, CancellationToken cancellationToken = default(CancellationToken));
	}

	/// <summary>
	/// Members map to the camelCase JSON names. A field the service leaves out stays null or false.
	/// </summary>
	public class UpdateCheckResult
	{
		[JsonProperty("latestVersion")]
		public string LatestVersion { get; set; }

		[JsonProperty("updateRequired")]
		public bool UpdateRequired { get; set; }

		[JsonProperty("updateAvailable")]
		public bool UpdateAvailable { get; set; }

		[JsonProperty("downloadUrl")]
		public string DownloadUrl { get; set; }
	}

	public class InstallersClient : NexusApiClient, IInstallersClient
	{
		public InstallersClient(HttpClient httpClient) : base(httpClient)
		{
		}

		public Task<NexusResponse<UpdateCheckResult>> CheckForUpdateAsync(string datasourceNameId, string currentVersion, string appVariant, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The path segment goes through Uri.EscapeDataString, which escapes '/' and throws on
			// a null id. The query values go through WebUtility.UrlEncode, where a null becomes an
			// empty value and a space becomes '+'.
			var url = $"installers/{Uri.EscapeDataString(datasourceNameId)}/updates?version={WebUtility.UrlEncode(currentVersion)}&variant={WebUtility.UrlEncode(appVariant)}";
			// A GET carries no content, so null is passed as the body.
			return SendAsync<UpdateCheckResult>(HttpMethod.Get, url, null, cancellationToken);
		}
	}
}
