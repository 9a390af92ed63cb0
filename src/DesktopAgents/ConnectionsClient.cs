using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.JsonPatch;

namespace DesktopAgents
{
	public interface IConnectionsClient
	{
		/// <summary>
		/// POST connections/authorize: redeems the code verifier whose challenge the browser sign-in took.
		/// 200 carries the ConnectionAuthorization; 202 means the sign-in is still pending.
		/// </summary>
		Task<NexusResponse<ConnectionAuthorization>> AuthorizeAsync(string codeVerifier);

		Task<NexusResponse<ConnectionAuthorization>> AuthorizeAsync(string codeVerifier, CancellationToken cancellationToken);

		/// <summary>
		/// PATCH connections/{connectionId}/metadata with a JSON patch; answers the patched metadata.
		/// </summary>
		Task<NexusResponse<ConnectionMetadata<T>>> UpdateMetadataAsync<T>(Guid connectionId, JsonPatchDocument<ConnectionMetadata<T>> patch, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// GET connections/{connectionId}/workqueue: waits up to Dequeue.MaxLongpollDuration for the next job.
		/// </summary>
		Task<NexusResponse<QueueItemResult>> LongPollWorkQueueAsync(Guid connectionId, CancellationToken cancellationToken);
	}

	public class ConnectionsClient : NexusApiClient, IConnectionsClient
	{
		public ConnectionsClient(HttpClient httpClient) : base(httpClient)
		{
		}

		public Task<NexusResponse<ConnectionAuthorization>> AuthorizeAsync(string codeVerifier)
		{
			return AuthorizeAsync(codeVerifier, CancellationToken.None);
		}

		public Task<NexusResponse<ConnectionAuthorization>> AuthorizeAsync(string codeVerifier, CancellationToken cancellationToken)
		{
			return SendAsync<ConnectionAuthorization>(HttpMethod.Post, "connections/authorize", JsonContent(new { codeVerifier }), cancellationToken);
		}

		public Task<NexusResponse<ConnectionMetadata<T>>> UpdateMetadataAsync<T>(Guid connectionId, JsonPatchDocument<ConnectionMetadata<T>> patch, CancellationToken cancellationToken = default(CancellationToken))
		{
			return SendAsync<ConnectionMetadata<T>>(HttpMethod.Patch, $"connections/{connectionId}/metadata", JsonContent(patch, "application/json-patch+json"), cancellationToken);
		}

		public Task<NexusResponse<QueueItemResult>> LongPollWorkQueueAsync(Guid connectionId, CancellationToken cancellationToken)
		{
			return SendAsync<QueueItemResult>(HttpMethod.Get, $"connections/{connectionId}/workqueue", null, cancellationToken);
		}
	}
}
