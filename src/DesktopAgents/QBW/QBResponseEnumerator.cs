/*
 * Validates each response of a lazy sequence of QuickBooks request/response pairs as it is pulled,
 * then hands the pairs to a consumer through a blocking queue. Initialize pulls and validates the
 * first response. Complete drains the rest, stopping at the first failing validation or recorded
 * exception, and then closes the queue. MoveNext blocks on that queue until an item arrives or the
 * queue is closed, so the draining side and the consuming side can run on different threads. The
 * validation outcome, event name and description, and any caught exception stay in properties for
 * inspection afterward.
 */
using DesktopAgents;
using Serilog;
using Serilog.Events;
using Strongbox.Agents;
using Strongbox.Services.Implementation;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Enumerates response streams with their requests while also reporting the validation outcome of
    /// the responses seen.
    /// </summary>
    internal interface IQBResponseEnumerator : IEnumerator<(string request, Stream response)>, IEnumerable<(string request, Stream response)>
    {
        RequestedItem RequestedItem { get; }
        string EventDescription { get; }
        string EventName { get; }
        Exception Exception { get; }
        bool ResponsesIndicateSuccess { get; }
        void Complete();
        void Initialize();
    }

    /// <summary>
    /// GetEnumerator returns this same instance, so it can be enumerated only once, and Reset is
    /// unsupported.
    /// </summary>
    internal class QBResponseEnumerator : ServiceBase, IQBResponseEnumerator
    {
        /// <summary>
        /// Set from the latest validation; once true, Complete stops pulling further responses.
        /// </summary>
        private bool _errorResponse;

        /// <summary>
        /// Uses the default QBResponseValidator; the internal overload takes any validator.
        /// </summary>
        public QBResponseEnumerator(
            Guid artifactId,
            DataCollectionRequest collectionRequest,
            RequestedItem jobRequestItem,
            IEnumerable<(string request, BstrToUtf8Stream response)> responseEnumerator,
            ILogger logger = null)
                : this(artifactId, collectionRequest, jobRequestItem, responseEnumerator, new QBResponseValidator(logger), logger)
        {
        }

        internal QBResponseEnumerator(
            Guid artifactId,
            DataCollectionRequest collectionRequest,
            RequestedItem jobRequestItem,
            IEnumerable<(string request, BstrToUtf8Stream response)> responseEnumerator,
            IQBResponseValidator responseValidator,
            ILogger logger = null)
                : base(logger)
        {
            ArtifactId = artifactId;
            CollectionRequest = collectionRequest ?? throw new ArgumentNullException(nameof(collectionRequest));
            RequestedItem = jobRequestItem ?? throw new ArgumentNullException(nameof(jobRequestItem));
            // Nothing is pulled here; the first MoveNext on the source happens in Initialize or
            // Complete.
            ResponseEnumerator = responseEnumerator?.GetEnumerator() ?? throw new ArgumentNullException(nameof(responseEnumerator));
            ResponseValidator = responseValidator ?? throw new ArgumentNullException(nameof(responseValidator));
        }

        public (string request, Stream response) Current { get; private set; }
        object IEnumerator.Current => Current;

        public string EventDescription { get; set; }
        public string EventName { get; set; }
        public Exception Exception { get; set; }
        public RequestedItem RequestedItem { get; set; }
        public bool ResponsesIndicateSuccess => !_errorResponse;

        protected internal Guid ArtifactId { get; set; }

        protected internal DataCollectionRequest CollectionRequest { get; set; }

        // We need to hold onto a copy of the enumerator so that we can detect when no more response streams are available.
        protected internal IEnumerator<(string request, BstrToUtf8Stream response)> ResponseEnumerator { get; private set; }

        protected internal IQBResponseValidator ResponseValidator { get; set; }

        /// <summary>
        /// Serializes Complete's CompleteAdding with Dispose, which nulls the queue.
        /// </summary>
        private readonly object _responseStreamsLock = new object();

        /// <summary>
        /// Unbounded queue from the producing side (Initialize/Complete) to MoveNext; each
        /// BstrToUtf8Stream is exposed as a plain Stream.
        /// </summary>
        protected internal BlockingCollection<(string request, Stream response)> ReceivedResponses { get; private set; } = new BlockingCollection<(string request, Stream response)>();

        public void Complete()
        {
            var logger = Logger.ForContext("MethodName", nameof(Complete));
            logger.Information("Completing QuickBooks response enumeration.");

            try
            {
                // A failure recorded during Initialize halts before any further pull; the finally
                // block still closes the queue so MoveNext ends once it is drained.
                if (Exception != null)
                {
                    logger.Information("An exception occured when enumerating the QuickBooks responses. Enumeration halted.");
                    return;
                }

                logger.Information("Finishing enumeration of remaining QuickBooks responses for artifact.");
                // Example: if the third response fails validation, responses 1 to 3 are already
                // queued and the fourth is never pulled. After HandleResponse records an
                // exception, the next check still advances the source once before the Exception
                // test ends the loop.
                while (ResponsesIndicateSuccess && TryEnumerateNextResponse() && Exception == null)
                {
                    HandleResponse();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "An unexpected exception was thrown when enumerating QuickBooks responses for artifact.");
                Exception = ex;
            }
            finally
            {
                logger.Information("Done enumerating QuickBooks responses for artifact.");
                // Without CompleteAdding, a Take blocked in MoveNext would never return; the null
                // check covers a queue already removed by Dispose.
                lock (_responseStreamsLock)
                {
                    ReceivedResponses?.CompleteAdding();
                }
            }
        }

        public void Dispose()
        {
            // Streams already queued are not disposed here, only the source enumerator and the
            // queue.
            ResponseEnumerator.Dispose();
            lock (_responseStreamsLock)
            {
                ReceivedResponses?.Dispose();
                ReceivedResponses = null;
            }
        }

        public IEnumerator<(string request, Stream response)> GetEnumerator() => this;
        IEnumerator IEnumerable.GetEnumerator() => this;

        public void Initialize()
        {
            var logger = Logger.ForContext("MethodName", nameof(Initialize));
            logger.Information("Initializing QuickBooks response enumerator.");
            if (TryEnumerateNextResponse())
            {
                logger.Information("Handling first QuickBooks response.");
                HandleResponse();
            }
        }

        public bool MoveNext()
        {
            var logger = Logger.ForContext("MethodName", nameof(MoveNext));

            // IsCompleted is true only once adding is closed and the queue is empty.
            if (ReceivedResponses.IsCompleted)
            {
                logger.Verbose("Done enumerating QuickBooks Response streams.");
                return false;
            }

            try
            {
                logger.Verbose("Waiting for next QuickBooks Response stream.");
                // Blocks until an item is queued; if the queue is closed and empty, Take throws
                // InvalidOperationException, which is treated below as the end of the sequence.
                Current = ReceivedResponses.Take();
                logger.Verbose("Got next QuickBooks Response stream.");

                return true;
            }
            catch (InvalidOperationException)
            {
                logger.Verbose("No more QuickBooks Response streams.");
                return false;
            }
        }

        public void Reset()
        {
            throw new NotSupportedException($"{nameof(QBResponseEnumerator)} does not support {nameof(Reset)}.");
        }

        protected internal void HandleResponse()
        {
            var logger = Logger.ForContext("MethodName", nameof(HandleResponse));

            // Reads the item the last successful TryEnumerateNextResponse moved to, so that call
            // must come first.
            var responseStreamItem = ResponseEnumerator.Current;

            try
            {
                // Validate the stream before doing anything else.
                using var validationOperation = logger
                    .ForContext("DependencyName", nameof(IQBResponseValidator))
                    .BeginTimedOperation($"Validating a QuickBooks XML response.", null, LogEventLevel.Information);
                // A false result from the validator marks an error response, which flips
                // ResponsesIndicateSuccess.
                _errorResponse = !ResponseValidator.Validate(responseStreamItem.response, RequestedItem, out var eventName, out var eventDescription);
                EventName = eventName;
                EventDescription = eventDescription;
                logger.Information("Validation executed. XML response code indicates Success={success}.", ResponsesIndicateSuccess);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to validate a QuickBooks XML response.");
                // A validator exception is wrapped and stored, not rethrown; _errorResponse keeps
                // its previous value.
                Exception = new QbwValidationException("An exception occured when validating an artifact repsonse.", ex);
            }

            // The pair is queued even when validation fails or throws, so the consumer still
            // receives that response.
            ReceivedResponses.Add((responseStreamItem.request, responseStreamItem.response));
        }

        protected internal bool TryEnumerateNextResponse()
        {
            var logger = Logger.ForContext("MethodName", nameof(TryEnumerateNextResponse));

            try
            {
                logger.Verbose("Attempting to enumerate the next QuickBooks artifact response.");
                // An exception while producing the next item is stored in Exception and reported
                // as the end of the sequence.
                return ResponseEnumerator.MoveNext();
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "Caught exception while enumerating the next QuickBooks artifact response.");
                Exception = ex;
                return false;
            }
        }
    }
}
