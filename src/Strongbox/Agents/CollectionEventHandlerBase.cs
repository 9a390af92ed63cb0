/*
 * Turns the lifecycle callbacks of a data collection job into DataCollectionEvent objects and
 * passes each one to the abstract Handle, which a subclass implements to deliver them. Each
 * callback first calls CreateBaseEvent to copy identifiers from the request. Most callbacks then
 * copy counters and progress from the shared DataCollectionState through
 * UpdateEventFromProcessingState, and finally set the event name, description, states and a JSON
 * text body. The artifact error, result and timeout callbacks look up the artifact's descriptor
 * among the state's completed artifacts, so the artifact must be recorded in the state before they
 * are raised. The artifact-started callback builds a new descriptor with Map instead.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using Strongbox.Services.Implementation;
using Serilog;

namespace Strongbox.Agents
{
    public abstract class CollectionEventHandlerBase :
        ServiceBase,
        ICollectionEventHandler
    {
        /// <summary>
        /// Every event built in this class ends up here. Each callback returns this task directly,
        /// so when the event completes and how failures surface is up to the subclass.
        /// </summary>
        protected internal abstract Task Handle(DataCollectionEvent collectionEvent);

        public CollectionEventHandlerBase(ILogger logger = null) : base (logger)
        {
        }

        /// <summary>
        /// Uses the fixed ArtifactError name. Processing and completion states are not set, so they
        /// keep the defaults from CreateBaseEvent: InProgress and Pending. SerializeObject turns a
        /// missing descriptor into the JSON text null, not a null reference.
        /// </summary>
        public virtual Task OnArtifactError(Guid artifactId, string description, DataCollectionRequest collectionRequest, DataCollectionState state)
        {
            var collectionEvent = CreateBaseEvent(collectionRequest);
            UpdateEventFromProcessingState(collectionEvent, state);
            collectionEvent.EventName = Events.DataCollection.Artifact.Error;
            collectionEvent.Description = description;
            // Throws if the artifact id appears twice in the bag; with no match the body is null.
            collectionEvent.Body = JsonConvert.SerializeObject(
                state.CompletedArtifacts
                .Where(d => d.ArtifactId == artifactId)
                .Cast<ArtifactDescriptor?>()
                .SingleOrDefault());

            return Handle(collectionEvent);
        }

        /// <summary>
        /// The caller picks the event name, for example Events.DataCollection.Artifact.Available or
        /// NoData. The state must not be null here: UpdateEventFromProcessingState tolerates null,
        /// but CompletedArtifacts is read directly below.
        /// </summary>
        public virtual Task OnArtifactResult(Guid artifactId, string eventName, string eventDescription, DataCollectionRequest collectionRequest, DataCollectionState state)
        {
            var collectionEvent = CreateBaseEvent(collectionRequest);
            UpdateEventFromProcessingState(collectionEvent, state);
            collectionEvent.EventName = eventName;
            collectionEvent.Description = eventDescription;
            collectionEvent.Body = JsonConvert.SerializeObject(
                state.CompletedArtifacts
                .Where(d => d.ArtifactId == artifactId)
                .Cast<ArtifactDescriptor?>()
                .SingleOrDefault());

            return Handle(collectionEvent);
        }

        /// <summary>
        /// The descriptor is built from the requested item with available set to false, not looked
        /// up in the state. requestedItem must not be null, because the description reads it before
        /// Map can check it.
        /// </summary>
        public virtual Task OnArtifactStarted(
            Guid artifactId,
            RequestedItem requestedItem,
            DataCollectionRequest collectionRequest,
            DataCollectionState state,
            Dictionary<string, string> metadata = null)
        {
            var collectionEvent = CreateBaseEvent(collectionRequest);
            UpdateEventFromProcessingState(collectionEvent, state);
            collectionEvent.EventName = Events.DataCollection.Artifact.Started;
            collectionEvent.Description = $"Collection of artifact '{requestedItem.ConfigurationItemName}' has started.";
            collectionEvent.Body = JsonConvert.SerializeObject(
                Map(artifactId, requestedItem, available: false, metadata));

            return Handle(collectionEvent);
        }

        /// <summary>
        /// This builds the same body as the error and result callbacks, from the descriptor already
        /// in the state. Only the event name and description differ.
        /// </summary>
        public virtual Task OnArtifactTimeout(Guid artifactId, string description, DataCollectionRequest collectionRequest, DataCollectionState state)
        {
            var collectionEvent = CreateBaseEvent(collectionRequest);
            UpdateEventFromProcessingState(collectionEvent, state);
            collectionEvent.EventName = Events.DataCollection.Artifact.TimedOut;
            collectionEvent.Description = description;
            collectionEvent.Body = JsonConvert.SerializeObject(
                state.CompletedArtifacts
                .Where(d => d.ArtifactId == artifactId)
                .Cast<ArtifactDescriptor?>()
                .SingleOrDefault());

            return Handle(collectionEvent);
        }

        /// <summary>
        /// The counters come from the state first, and then both states are overridden to Complete
        /// and Aborted. StringEnumConverter writes the reason into the body by member name, for
        /// example "Cancelled".
        /// </summary>
        public virtual Task OnCollectionAborted(string description, DataCollectionAbortedReasonCode reason, DataCollectionRequest collectionRequest, DataCollectionState state)
        {
            var collectionEvent = CreateBaseEvent(collectionRequest);
            UpdateEventFromProcessingState(collectionEvent, state);
            collectionEvent.EventName = Events.DataCollection.Completion.Aborted;
            collectionEvent.Description = description;
            collectionEvent.ProcessingState = DataCollectionProcessingState.Complete;
            collectionEvent.CompletionState = DataCollectionCompletionState.Aborted;
            collectionEvent.Body = JsonConvert.SerializeObject(new DataCollectionAbortedEventBody {
                ReasonCode = reason
            });

            return Handle(collectionEvent);
        }

        /// <summary>
        /// Does not call UpdateEventFromProcessingState. It sets pending to 0 and progress to 100
        /// whatever the counts are. The body lists every descriptor in the bag, in the bag's own
        /// order. The state must not be null.
        /// </summary>
        public virtual Task OnCollectionDone(DataCollectionRequest collectionRequest, DataCollectionState state)
        {
            var collectionEvent = CreateBaseEvent(collectionRequest);
            collectionEvent.EventName = Events.DataCollection.Completion.Done;
            collectionEvent.Description = $"The job '{collectionRequest.JobConfigurationName}' has completed.";
            collectionEvent.Body = JsonConvert.SerializeObject(
                new CollectionDoneEventBody() {
                    Artifacts = state.CompletedArtifacts.ToList()
                });
            collectionEvent.PendingArtifacts = 0;
            collectionEvent.AvailableArtifacts = state.AvailableArtifacts;
            collectionEvent.FailedArtifacts = state.FailedArtifacts;
            collectionEvent.EstimatedProgress = 100d;
            collectionEvent.ProcessingState = DataCollectionProcessingState.Complete;
            collectionEvent.CompletionState = DataCollectionCompletionState.Done;

            return Handle(collectionEvent);
        }

        /// <summary>
        /// Counts every artifact as failed. With Total 5, Available 3 and Failed 1, the event
        /// reports 5 failed, 0 available, 0 pending and progress 100. A null state gives 0 failed.
        /// The Body is left null, so the JSON omits it.
        /// </summary>
        public virtual Task OnCollectionFailed(string description, DataCollectionRequest collectionRequest, DataCollectionState state = default)
        {
            var collectionEvent = CreateBaseEvent(collectionRequest);
            UpdateEventFromProcessingState(collectionEvent, state);
            collectionEvent.EventName = Events.DataCollection.Completion.Failed;
            collectionEvent.Description = description;
            collectionEvent.ProcessingState = DataCollectionProcessingState.Complete;
            collectionEvent.CompletionState = DataCollectionCompletionState.Failed;
            collectionEvent.FailedArtifacts = state?.TotalArtifacts ?? default;
            collectionEvent.AvailableArtifacts = default;
            collectionEvent.PendingArtifacts = default;
            collectionEvent.EstimatedProgress = 100d;

            return Handle(collectionEvent);
        }

        /// <summary>
        /// No state exists yet, so pending is the number of requested items, for example 4 items
        /// give 4 pending at 0% progress. A null JobRequestItems throws here.
        /// </summary>
        public virtual Task OnCollectionStarted(DataCollectionRequest collectionRequest)
        {
            var collectionEvent = CreateBaseEvent(collectionRequest);
            collectionEvent.EventName = Events.DataCollection.Started;
            collectionEvent.Description = $"The job '{collectionRequest.JobConfigurationName}' has started.";
            collectionEvent.Body = null;
            collectionEvent.PendingArtifacts = collectionRequest.JobRequestItems.Count;
            collectionEvent.AvailableArtifacts = 0;
            collectionEvent.FailedArtifacts = 0;
            collectionEvent.EstimatedProgress = 0.0d;
            collectionEvent.ProcessingState = DataCollectionProcessingState.InProgress;
            collectionEvent.CompletionState = DataCollectionCompletionState.Pending;

            return Handle(collectionEvent);
        }

        /// <summary>
        /// Only the states are overridden. With a null state the counters stay at 0, and
        /// EstimatedProgress stays null, so the JSON leaves it out.
        /// </summary>
        public virtual Task OnCollectionTimedOut(string description, DataCollectionRequest collectionRequest, DataCollectionState state = default)
        {
            var collectionEvent = CreateBaseEvent(collectionRequest);
            UpdateEventFromProcessingState(collectionEvent, state);
            collectionEvent.EventName = Events.DataCollection.Completion.TimedOut;
            collectionEvent.Description = description;
            collectionEvent.ProcessingState = DataCollectionProcessingState.Complete;
            collectionEvent.CompletionState = DataCollectionCompletionState.TimedOut;

            return Handle(collectionEvent);
        }

        /// <summary>
        /// Each call generates a new Id, so no two events share one. The states are left at their
        /// first enum members, InProgress and Pending, the counts at 0 and the progress at null.
        /// </summary>
        protected virtual DataCollectionEvent CreateBaseEvent(DataCollectionRequest collectionRequest)
        {
            return new DataCollectionEvent {
                Id = Guid.NewGuid(),
                DatasourceId = collectionRequest.DatasourceId,
                DatasetId = collectionRequest.DatasetId,
                DatasetName = collectionRequest.DatasetName,
                ConnectionId = collectionRequest.ConnectionId,
                DatasourceNameId = collectionRequest.DatasourceNameId,
                EntityId = collectionRequest.EntityId,
                JobId = collectionRequest.JobId,
                JobConfigurationId = collectionRequest.JobConfigurationId,
                JobConfigurationVersion = collectionRequest.JobConfigurationVersion,
                Timestamp = DateTimeOffset.UtcNow
            };
        }

        /// <summary>
        /// Throws ArgumentNullException for a null item. Tags and metadata are assigned by
        /// reference, so the descriptor shares those collections with its caller.
        /// </summary>
        protected internal virtual ArtifactDescriptor Map(
            Guid artifactId,
            RequestedItem requestedItem,
            bool available,
            Dictionary<string, string> metadata = null)
        {
            Logger.ForContext("MethodName", nameof(Map));

            if (requestedItem == null)
            {
                throw new ArgumentNullException(nameof(requestedItem), $"Null requestedItem encountered when createing ArtifactDescriptor.");
            }

            return new ArtifactDescriptor
            {
                ArtifactId = artifactId,
                ConfigId = requestedItem.ConfigurationItemId,
                ConfigName = requestedItem.ConfigurationItemName,
                OfferingId = requestedItem.OfferingId,
                OfferingName = requestedItem.OfferingName,
                NameId = requestedItem.NameId,
                Tags = requestedItem.Tags,
                Available = available,
                Metadata = metadata
            };
        }

        /// <summary>
        /// Does nothing for a null state. The pending count comes from the state's derived
        /// PendingArtifacts, not from the values just copied.
        /// </summary>
        protected virtual void UpdateEventFromProcessingState(DataCollectionEvent collectionEvent, DataCollectionState state)
        {
            if (state != null)
            {
                collectionEvent.AvailableArtifacts = state.AvailableArtifacts;
                collectionEvent.FailedArtifacts = state.FailedArtifacts;

                var processed = collectionEvent.AvailableArtifacts + collectionEvent.FailedArtifacts;
                // Example: 2 available and 1 failed out of 4 gives floor(3/4*100) = 75. When
                // processed equals the total, including 0 of 0, the result is 100, so a zero total
                // does not reach the division.
                var progress = processed == state.TotalArtifacts ? 100 : (int)Math.Floor(((double)processed / state.TotalArtifacts) * 100);
                collectionEvent.PendingArtifacts = state.PendingArtifacts;
                collectionEvent.EstimatedProgress = progress;
            }
        }
    }

    /// <summary>
    /// Body of the done event: the completed descriptors under "artifacts". A null list is written
    /// as null, because no NullValueHandling is set.
    /// </summary>
    public struct CollectionDoneEventBody
    {
        [JsonProperty("artifacts")]
        public List<ArtifactDescriptor> Artifacts;
    }


}
