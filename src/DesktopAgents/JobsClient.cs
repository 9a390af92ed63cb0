using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Strongbox.Agents;

namespace DesktopAgents
{
	public interface IJobsClient
	{
		/// <summary>
		/// POST jobs/{jobId}/events: records one life-cycle event of a job.
		/// </summary>
		Task<NexusResponse> PostEventAsync(Guid jobId, DataCollectionEvent dataCollectionEvent, CancellationToken cancellationToken = default(CancellationToken));
	}

	public class JobsClient : NexusApiClient, IJobsClient
	{
		public JobsClient(HttpClient httpClient) : base(httpClient)
		{
		}

		public async Task<NexusResponse> PostEventAsync(Guid jobId, DataCollectionEvent dataCollectionEvent, CancellationToken cancellationToken = default(CancellationToken))
		{
			// The event serializes itself through ToJson, not JsonContent, so its own settings
			// decide the wire format. A null event throws here, before any request is made.
			var body = new StringContent(dataCollectionEvent.ToJson(), System.Text.Encoding.UTF8, "application/json");
			// The answer body is ignored; only the status and any thrown NexusException matter to
			// callers.
			return await SendAsync<object>(HttpMethod.Post, $"jobs/{jobId}/events", body, cancellationToken).ConfigureAwait(false);
		}
	}
}
