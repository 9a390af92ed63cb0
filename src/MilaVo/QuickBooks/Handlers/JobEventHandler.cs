/*
 * Turns data-collection job events into store actions. Lifecycle events map to started, complete,
 * aborted, failed or timed-out actions, and artifact and completion events become progress through
 * CreateSmoothedProgress. That method caps the estimate and drops values not above the last one
 * cached for the job. Otherwise it dispatches the whole-number steps in between, with a pause
 * after each. A per-instance semaphore runs these progress calls one at a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MilaVo.QuickBooks.Redux;
using Microsoft.Extensions.Caching.Memory;
using Redux;
using Serilog;
using Strongbox.Agents;

namespace MilaVo.QuickBooks.Handlers
{
    public class JobEventHandler : CollectionEventHandlerBase, ICollectionEventHandler
    {
        /// <summary>
        /// Admits one holder at a time. CreateSmoothedProgress holds it across its whole run,
        /// including the delays between steps, so a second progress event waits until the first has
        /// finished dispatching.
        /// </summary>
        protected SemaphoreSlim AsyncLock = new SemaphoreSlim(1);

        public JobEventHandler(IStore<ApplicationState> store, IMemoryCache memoryCache, ILogger logger = null) : base(logger)
        {
            Store = store ?? throw new ArgumentNullException(nameof(store));
            MemoryCache = memoryCache ?? throw new ArgumentNullException(nameof(memoryCache));
        }
        protected IMemoryCache MemoryCache { get; set; }
        protected IStore<ApplicationState> Store { get; set; }

        protected internal override async Task Handle(DataCollectionEvent jobEvent)
        {
            const string MethodName = nameof(Handle);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            IAction actionForStore = null;

            switch (jobEvent.EventName)
            {
                case Events.DataCollection.Started:
                    actionForStore = new JobStarted(jobEvent.JobId);
                    break;
                case Events.DataCollection.Artifact.AuthError:
                case Events.DataCollection.Artifact.DatasourceError:
                case Events.DataCollection.Artifact.DatasourceUnavailable:
                case Events.DataCollection.Artifact.Error:
                case Events.DataCollection.Artifact.NoData:
                case Events.DataCollection.Artifact.TimedOut:
                case Events.DataCollection.Artifact.Available:
                    // Every kind of artifact outcome reports progress. A missing estimate counts
                    // as 0, and the value is held at 98 so only the Done event can reach 100.
                    actionForStore = await CreateSmoothedProgress(jobEvent.JobId, jobEvent.EstimatedProgress ?? 0, 98);
                    break;
                case Events.DataCollection.Completion.Done:
                    // For the final progress, gather all intermediates and dispatch immediately.
                    Store.Dispatch(await CreateSmoothedProgress(jobEvent.JobId,
                        jobEvent.EstimatedProgress.HasValue ? jobEvent.EstimatedProgress.Value : 100, 100));
                    // Success only when no artifacts are pending or failed. This action is
                    // dispatched after the final progress dispatched just above.
                    actionForStore = new JobComplete(jobEvent.JobId, jobEvent.PendingArtifacts == 0 &&
                                                                     jobEvent.FailedArtifacts == 0);
                    break;
                case Events.DataCollection.Completion.Aborted:
                    actionForStore = new JobAborted(jobEvent.JobId);
                    break;
                case Events.DataCollection.Completion.Failed:
                    actionForStore = new JobFailed(jobEvent.JobId);
                    break;
                case Events.DataCollection.Completion.TimedOut:
                    actionForStore = new JobTimedOut(jobEvent.JobId);
                    break;
                case Events.DataCollection.Artifact.Started:
                    // start is not interesting.
                    break;
                default:
                    log.Warning("Unhandled job event of type {JobEventName}.", jobEvent.EventName);
                    break;
            }

            if (actionForStore != null)
            {
                Store.Dispatch(actionForStore);
            }

            // Checked for any event name, including unhandled ones, and after the event's own
            // action, so JobEventsFinished is the last action this call dispatches.
            if (jobEvent.ProcessingState == DataCollectionProcessingState.Complete)
            {
                Store.Dispatch(new JobEventsFinished(jobEvent.JobId));
            }
        }

        private string CacheKey(Guid jobId) => $"JOB_PROGRESS_{jobId}";

        /// <summary>
        /// Delay between stepped progress dispatches. It is static, so a change applies to every
        /// instance.
        /// </summary>
        internal static int ProgressIntervalMs = 100;
        private async Task<IAction> CreateSmoothedProgress(Guid jobId, double estimatedProgress, double capMaxProgressTo)
        {
            const string MethodName = nameof(CreateSmoothedProgress);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            await AsyncLock.WaitAsync();
            try
            {
                try
                {
                    var lastProgress = 0.0;

                    // Progress can be reported higher than wanted, so it is capped here.
                    estimatedProgress = Math.Min(estimatedProgress, capMaxProgressTo);

                    var key = CacheKey(jobId);
                    // A missing entry leaves lastProgress at 0. When the cached value already
                    // equals or exceeds the capped estimate, null is returned, so progress is
                    // never repeated or moved backwards.
                    if (MemoryCache.TryGetValue(key, out lastProgress) && lastProgress >= estimatedProgress)
                    {
                        return null;
                    }

                    // The capped estimate becomes the new last value for an hour. Once the entry
                    // expires, the next event steps up from 0 again.
                    MemoryCache.Set(key, estimatedProgress, TimeSpan.FromHours(1));

                    // Example: last 10 and estimate 14.5 dispatches 11, 12, 13 and 14, each
                    // followed by a delay, then returns 14.5. Last 10 and estimate 10.8 dispatches
                    // no steps and returns 10.8.
                    if (estimatedProgress - lastProgress > 1)
                    {
                        // We have to do this in ints for start value to end value.
                        for (double intermediate = lastProgress + 1; intermediate < estimatedProgress; intermediate++)
                        {
                            var prog = new JobProgress(jobId, intermediate);
                            Store.Dispatch(prog);
                            await Task.Delay(ProgressIntervalMs);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while stepping is logged and swallowed, and the final progress is
                    // still returned.
                    log.Warning(ex, "Failed to publish intermediate/smoothed progress.");
                }

                return new JobProgress(jobId, estimatedProgress);
            }
            finally
            {
                // Released even when the method returns early with null.
                AsyncLock.Release();
            }
        }
    }


}
