using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Strongbox.Dto;

namespace DesktopAgents
{
	/// <summary>
	/// Sends one call to the web service: JSON answers on 2xx, NexusException types otherwise
	/// (400 as NexusException&lt;BadRequest&gt;, 404 as NexusException&lt;NotFound&gt;).
	/// </summary>
	public abstract class NexusApiClient : INexusApiClient
	{
		protected NexusApiClient(HttpClient httpClient)
		{
			HttpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
		}

		protected HttpClient HttpClient { get; set; }

		protected AuthenticationHeaderValue Authorization { get; set; }

		public void SetAuthorization(string token, string scheme)
		{
			// A null or empty token clears the header, so later calls go without credentials. The
			// scheme is used only when there is a token.
			Authorization = string.IsNullOrEmpty(token) ? null : new AuthenticationHeaderValue(scheme, token);
		}

		protected async Task<NexusResponse<TResult>> SendAsync<TResult>(HttpMethod method, string relativeUrl, HttpContent content, CancellationToken cancellationToken)
		{
			// relativeUrl resolves against HttpClient.BaseAddress. Disposing the request disposes
			// its content too, so a content object serves one call only.
			using (var request = new HttpRequestMessage(method, relativeUrl) { Content = content })
			{
				// The header is set on each request rather than on the client's default headers. A
				// null Authorization sends no header.
				request.Headers.Authorization = Authorization;
				request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

				// ResponseContentRead buffers the whole body before this returns, so the read
				// below works on data already in memory.
				using (var response = await HttpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false))
				{
					var status = (int)response.StatusCode;
					var body = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

					if (response.IsSuccessStatusCode)
					{
						// An empty or whitespace success body, as with 204, yields
						// default(TResult), which is null for reference types.
						var result = string.IsNullOrWhiteSpace(body) ? default(TResult) : JsonConvert.DeserializeObject<TResult>(body);
						return new NexusResponse<TResult>(status, result);
					}

					var message = $"The web service answered {method} {relativeUrl} with status {status}.";
					// Newtonsoft ignores unknown members, so any JSON object on a 400 gives a
					// NexusException<BadRequest>. A non-JSON body falls through to the plain
					// NexusException.
					if (status == (int)HttpStatusCode.BadRequest && TryRead<BadRequest>(body, out var badRequest))
						throw new NexusException<BadRequest>(message, status, body, badRequest, null);
					if (status == (int)HttpStatusCode.NotFound && TryRead<NotFound>(body, out var notFound))
						throw new NexusException<NotFound>(message, status, body, notFound, null);
					// Every exception keeps the raw body and the status, even when the body could
					// not be typed.
					throw new NexusException(message, status, body, null);
				}
			}
		}

		/// <summary>
		/// An error body that is not JSON (a proxy's HTML page) leaves the plain NexusException.
		/// </summary>
		private static bool TryRead<T>(string body, out T value)
		{
			try
			{
				value = JsonConvert.DeserializeObject<T>(body);
				// A body of JSON null deserializes to null and counts as unreadable.
				return value != null;
			}
			catch (JsonException)
			{
				// Only JsonException is caught; any other failure propagates out of SendAsync.
				value = default(T);
				return false;
			}
		}

		/// <summary>
		/// Serializes with default JsonConvert settings, so names follow the members or their
		/// JsonProperty attributes. The body is encoded as UTF-8.
		/// </summary>
		protected static HttpContent JsonContent(object value, string mediaType = "application/json")
		{
			return new StringContent(JsonConvert.SerializeObject(value), System.Text.Encoding.UTF8, mediaType);
		}
	}
}
