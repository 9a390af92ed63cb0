using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace DesktopAgents
{
	public interface IArtifactsClient
	{
		/// <summary>
		/// PUT jobs/{jobId}/artifacts/{artifactId}?jobItemConfigId=..&amp;jobItemConfigName=..: uploads one
		/// artifact's content (the qbXML responses) as the request body.
		/// </summary>
		Task<NexusResponse> UploadArtifactAsync(Guid jobId, Guid artifactId, Guid jobItemConfigId, string jobItemConfigName, Stream content, CancellationToken cancellationToken = default(CancellationToken));
	}

	public class ArtifactsClient : NexusApiClient, IArtifactsClient
	{
		public ArtifactsClient(HttpClient httpClient) : base(httpClient)
		{
		}

		public async Task<NexusResponse> UploadArtifactAsync(Guid jobId, Guid artifactId, Guid jobItemConfigId, string jobItemConfigName, Stream content, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Only the config name is URL-encoded. The Guids print in their default hyphenated
			// form, which contains no characters that need escaping in a path or query.
			var url = $"jobs/{jobId}/artifacts/{artifactId}?jobItemConfigId={jobItemConfigId}&jobItemConfigName={WebUtility.UrlEncode(jobItemConfigName)}";
			// Disposing the request after sending also disposes this content and, with it, the
			// caller's stream, so the stream cannot be reused once the call returns.
			var body = new StreamContent(content);
			body.Headers.ContentType = new MediaTypeHeaderValue("text/xml") { CharSet = "utf-8" };
			// The answer body is parsed as an untyped object. Callers get the status and should
			// not rely on the result.
			return await SendAsync<object>(HttpMethod.Put, url, body, cancellationToken).ConfigureAwait(false);
		}
	}
}
