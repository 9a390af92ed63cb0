/*
 * Holds the data shapes for desktop agent connections: an auth token with connection and entity
 * ids, connection metadata serialized to JSON, a long-poll time limit and a wrapper for a dequeued
 * data collection request. The non-generic ConnectionMetadata fixes the payload type to object.
 */
using Strongbox;
using System;
using Newtonsoft.Json;
using Strongbox.Agents;

namespace DesktopAgents
{
	public class ConnectionAuthorization : AuthToken
	{
		public Guid ConnectionId { get; set; }

		public String EntityId { get; set; }
	}

	public class ConnectionMetadata : ConnectionMetadata<object>
	{
	}

	public class ConnectionMetadata<T>
	{
		/// <summary>
		/// Null Data, DatasetId, UserId and DatasetName are left out of the JSON, but ListenerState
		/// is always written, as 0 or 1.
		/// </summary>
		[JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
		public T Data { get; set; }

		[JsonProperty("datasetId", NullValueHandling = NullValueHandling.Ignore)]
		public String DatasetId { get; set; }

		[JsonProperty("userId", NullValueHandling = NullValueHandling.Ignore)]
		public String UserId { get; set; }

		[JsonProperty("datasetName", NullValueHandling = NullValueHandling.Ignore)]
		public String DatasetName { get; set; }

		[JsonProperty("listenerState")]
		public ConnectionListenerState ListenerState { get; set; }

	}

	public static class Dequeue
	{
		public static readonly TimeSpan MaxLongpollDuration = TimeSpan.FromSeconds(30);
	}

	public class QueueItemResult
	{
		public QueueItemResult() { }

		public QueueItemResult(DataCollectionRequest item)
		{
			this.Request = item;
		}

		/// <summary>
		/// True when no request was set, as with the parameterless constructor or a null item.
		/// </summary>
		public bool IsEmpty
		{
			get { return this.Request == null; }
		}

		public DataCollectionRequest Request { get; set; }
	}

	public enum ConnectionListenerState
	{
		Disabled = 0,
		Enabled = 1
	}
}
