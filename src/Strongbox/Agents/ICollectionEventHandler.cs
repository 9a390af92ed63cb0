/*
 * Contract for receiving the lifecycle callbacks of a data collection, one per job or artifact
 * step, each returning a task. CollectionEventHandlerBase implements every member by building an
 * event and handling it.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Strongbox.Agents
{
    public interface ICollectionEventHandler
    {
        Task OnArtifactError(Guid artifactId, string errorDescription, DataCollectionRequest collectionRequest, DataCollectionState state);
        Task OnArtifactResult(Guid artifactId, string eventName, string eventDescription, DataCollectionRequest collectionRequest, DataCollectionState state);
        Task OnArtifactStarted(Guid artifactId, RequestedItem requestedItem, DataCollectionRequest collectionRequest, DataCollectionState state, Dictionary<string, string> metadata = null);
        Task OnArtifactTimeout(Guid artifactId, string timeoutDescription, DataCollectionRequest collectionRequest, DataCollectionState state);
        Task OnCollectionAborted(string description, DataCollectionAbortedReasonCode reason, DataCollectionRequest collectionRequest, DataCollectionState state);
        Task OnCollectionDone(DataCollectionRequest collectionRequest, DataCollectionState state);
        /// <summary>
        /// The state may be null here and in OnCollectionTimedOut. The base class then reports zero
        /// or absent counters instead of throwing.
        /// </summary>
        Task OnCollectionFailed(string description, DataCollectionRequest collectionRequest, DataCollectionState state = null);
        Task OnCollectionStarted(DataCollectionRequest collectionRequest);
        Task OnCollectionTimedOut(string description, DataCollectionRequest collectionRequest, DataCollectionState state = null);
    }
}
