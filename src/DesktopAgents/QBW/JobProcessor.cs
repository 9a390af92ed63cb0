/*
 * Runs a data-collection job against a QuickBooks company file through the qbXML SDK. Each
 * requested item becomes one uploaded artifact, and progress is reported to event handlers. The
 * public Process builds an artifact uploader and a job event publisher from the access token. The
 * core Process then opens one SDK session, queries company and preferences once, and turns each
 * item's JSON configuration into a request via ReadJobConfigurations and ReadConfiguration. For
 * each item, CreateResponseEnumeration lazily sends one or more requests (several when SplitByDate
 * splits a report into periods), and TryUploadAndCompleteArtifact uploads them on a thread-pool
 * task while the session moves on to the next item. The shared DataCollectionState and a
 * ConcurrentBag of event tasks are written from both the session loop and the upload tasks;
 * Process awaits all uploads, then all event tasks, then publishes the done event, whether or not
 * the job failed.
 */
using Serilog;
using Serilog.Context;
using Strongbox.QBW.Types;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using Itenso.TimePeriod;
using System.Text.RegularExpressions;
using DesktopAgents.QBW.Models;
using Strongbox.Agents;
using Strongbox.Services.Implementation;
using static System.Text.RegularExpressions.Regex;
using Newtonsoft.Json;
using System.Text;
using Strongbox.Services;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Keeps only the connection manager, client factory, extra handlers and enumerator factory;
    /// each Process call creates its own state, task collections and uploader, so no per-job data
    /// lives on the instance.
    /// </summary>
    public class JobProcessor : ServiceBase,
        IJobProcessor,
        IJobProcessor<QBConnectionMeta>
    {
        /// <summary>
        /// Opening of every qbXML document built here; {SDK_VERSION} is replaced with major.minor,
        /// and the full document is this head, the request element with its requestID, the request
        /// body, then RequestTail.
        /// </summary>
        internal const string RequestHead = @"<?xml version=""1.0"" encoding=""utf-8""?>"
                       + @"<?qbxml version=""{SDK_VERSION}""?>"
                       + @"<QBXML><QBXMLMsgsRq onError=""continueOnError"">";
        /// <summary>
        /// Closes the request element and the two wrappers opened by RequestHead; {REQUEST_TYPE}
        /// must be replaced with the same name used for the opening element, so a request type X
        /// gives &lt;/X&gt;&lt;/QBXMLMsgsRq&gt;&lt;/QBXML&gt;.
        /// </summary>
        internal const string RequestTail = @"</{REQUEST_TYPE}></QBXMLMsgsRq></QBXML>";

        /// <summary>
        /// Called once per artifact with the artifact id, the job request, the item, the lazy
        /// (request XML, response stream) sequence and the logger; the public constructor supplies
        /// one that builds a QBResponseEnumerator, and the internal constructor accepts any
        /// factory.
        /// </summary>
        internal Func<Guid, DataCollectionRequest, RequestedItem, IEnumerable<(string, BstrToUtf8Stream)>, ILogger, IQBResponseEnumerator> QbResponseEnumeratorFactory;

        /// <summary>
        /// Delegates to the internal constructor with the default enumerator factory, so callers
        /// only provide the service dependencies.
        /// </summary>
        public JobProcessor(INexusClientFactory clientFactory,
            IQBConnectionManager connection,
            IEnumerable<ICollectionEventHandler> registeredHandlers,
            ILogger logger = null)
            : this(clientFactory,
                  connection,
                  registeredHandlers,
                  qbResponseEnumeratorFactory: (a, r, i, e, l) => new QBResponseEnumerator(a, r, i, e, l),
                  logger: logger)
        { }

        /// <summary>
        /// The connection, client factory and enumerator factory are required and throw on null; a
        /// null handler list becomes an empty one so the later Concat and foreach need no null
        /// check.
        /// </summary>
        internal JobProcessor(INexusClientFactory clientFactory,
            IQBConnectionManager connection,
            IEnumerable<ICollectionEventHandler> registeredHandlers,
            Func<Guid, DataCollectionRequest, RequestedItem, IEnumerable<(string, BstrToUtf8Stream)>, ILogger, IQBResponseEnumerator> qbResponseEnumeratorFactory,
            ILogger logger = null)
            : base(logger)
        {
            Connection = connection ?? throw new ArgumentNullException(nameof(connection));
            ClientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            RegisteredHandlers = registeredHandlers ?? new List<ICollectionEventHandler> { };
            QbResponseEnumeratorFactory = qbResponseEnumeratorFactory ?? throw new ArgumentNullException(nameof(qbResponseEnumeratorFactory));
        }

        protected INexusClientFactory ClientFactory { get; set; }
        protected IQBConnectionManager Connection { get; set; }
        protected IEnumerable<ICollectionEventHandler> RegisteredHandlers { get; set; }

        /// <summary>
        /// Same as the fuller overload with no fault handler; the returned DataCollectionState is
        /// discarded, so callers of this overload learn of failure only through exceptions and
        /// published events.
        /// </summary>
        public async Task Process(ConnectionAuthorization connectionAuth, ConnectionMetadata<QBConnectionMeta> connectionMetadata, DataCollectionRequest collectionRequest, CancellationToken cancellationToken = default)
        {
            await Process(connectionAuth, connectionMetadata, collectionRequest, qBFaultHandler: default, cancellationToken);
        }

        public async Task<DataCollectionState> Process(ConnectionAuthorization connectionAuth, ConnectionMetadata<QBConnectionMeta> connectionMetadata, DataCollectionRequest collectionRequest, IQBFaultHandler qBFaultHandler, CancellationToken cancellationToken = default)
        {
            // Both service clients are created per call and use the connection's access token as a
            // Bearer credential; one feeds the uploader, the other the job event publisher.
            var artifactsApi = ClientFactory.CreateClient<IArtifactsClient>(connectionAuth.AccessToken, scheme: "Bearer");
            var jobsApi = ClientFactory.CreateClient<IJobsClient>(connectionAuth.AccessToken, scheme: "Bearer");

            // The job event publisher is first in the handler sequence, and PublishEventToHandlers
            // runs handlers one at a time in order, so it receives each event before any
            // registered handler.
            return await Process(
                companyFile: connectionMetadata.Data.CompanyFilePath,
                collectionRequest: collectionRequest,
                handler: new ArtifactUploader(artifactsApi, logger: Logger),
                eventHandlers: new ICollectionEventHandler[] { new JobEventPublisher(jobsApi, logger: Logger) }.Concat(RegisteredHandlers),
                qBFaultHandler: qBFaultHandler,
                cancellationToken: cancellationToken
            );
        }

        /// <summary>
        /// Uploads one artifact, then records it as available or failed in the state and queues the
        /// matching event. The caller runs this on a thread-pool task while QuickBooks keeps
        /// producing responses. Event tasks are added to the shared bag, which the session thread
        /// adds to as well, so that Process can await them at the end.
        /// </summary>
        internal async Task TryUploadAndCompleteArtifact(Guid artifactId,
            IQBResponseEnumerator qbResponses,
            RequestedItem item,
            DataCollectionRequest collectionRequest,
            DataCollectionState state,
            IArtifactHandler handler,
            IEnumerable<ICollectionEventHandler> eventHandlers,
            ConcurrentBag<Task> publishEventTasks)
        {
            var log = Logger.ForContext("MethodName", nameof(TryUploadAndCompleteArtifact));
            log.Information("Attempting to upload the artifact to the web service.");
            // Disposing the enumerator here covers every return path below, including the early
            // returns after a failure.
            using (qbResponses)
            {
                // A throw from the upload itself ends the artifact here as failed; the
                // enumerator's own Exception is not inspected on this path.
                try
                {
                    // Defer to the artifact handler in consumer or administrator to upload the content.
                    await handler.Handle(qbResponses,
                        collectionRequest.JobId, artifactId,
                        item.ConfigurationItemId, item.ConfigurationItemName);
                }
                catch (Exception e)
                {
                    log.Error(e, "An error occured while uploading data from QuickBooks Desktop back to the web service.");
                    state.AddFailedArtifact(artifactId, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                    publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactError(artifactId, $"Failed to upload content for '{item.ConfigurationItemName}' from QuickBooks Desktop to the web service.", collectionRequest, state)));
                    return;
                }

                log.Information("Done uploading artifact back to the service. Checking for exceptions.");
                // The upload can finish without throwing even though producing a response failed;
                // that failure is held on the enumerator and classified here.
                if (qbResponses.Exception != null)
                {
                    // Cases are tried top to bottom, so the HRESULT-filtered COMException cases
                    // must stay above the catch-all Exception case. Every case marks the artifact
                    // failed; out-of-memory and SDK version errors are reported through
                    // OnArtifactResult with the ArtifactDatasourceError event name, the others
                    // through OnArtifactError.
                    switch (qbResponses.Exception)
                    {
                        case QbwValidationException e:
                            log.Error(e, "An error occured while validating the response from QuickBooks Desktop.");
                            state.AddFailedArtifact(artifactId, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                            publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactError(artifactId, $"Failed to validate the QuickBooks response for '{item.ConfigurationItemName}'.", collectionRequest, state)));
                            return;
                        case QBResponseStreamingException e:
                            log.Error(e, "An error occured while creating a stream from a QuickBooks Desktop response prior to upload.");
                            state.AddFailedArtifact(artifactId, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                            publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactError(artifactId, $"Failed to create a Stream for the QuickBooks response prior to upload during collection of '{item.ConfigurationItemName}'.", collectionRequest, state)));
                            return;
                        case COMException e when e.GetHResult() == QBErrorCodes.ComHResults.XmlRequestParseError:
                            log.Error(e, "Invalid QBXML request. QuickBooks found an error when parsing the provided XML text stream.");
                            state.AddFailedArtifact(artifactId, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                            publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactError(artifactId, $"Failed to create artifact '{item.ConfigurationItemName}' because the QBXML SDK request was malformed or otherwise invalid.", collectionRequest, state)));
                            return;
                        case COMException e when e.GetHResult() == QBErrorCodes.ComHResults.OutOfMemory:
                            log.Error(e, "QuickBooks has reported that there is not enough available memory to process the SDK request.");
                            state.AddFailedArtifact(artifactId, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                            publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactResult(artifactId, "ArtifactDatasourceError", $"Failed to create artifact '{item.ConfigurationItemName}' QuickBooks has reported that there is not enough available memory to process the SDK request.", collectionRequest, state)));
                            return;
                        case COMException e when e.GetHResult() == QBErrorCodes.ComHResults.QBXmlVersionNotSupportedOrInvalid || e.GetHResult() == QBErrorCodes.ComHResults.QBXmlVersionNotSupportedByRequestProcessor:
                            log.Error(e, "Invalid or unsupported SDK version for the SDK request.");
                            state.AddFailedArtifact(artifactId, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                            publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactResult(artifactId, "ArtifactDatasourceError", $"Failed to create artifact '{item.ConfigurationItemName}' because the SDK version used to make the request is invalid or not supported.", collectionRequest, state)));
                            return;
                        // Reached for any other exception type, and also for a COMException whose
                        // HRESULT matched none of the filters above.
                        case Exception e:
                            log.Error(e, "Artifact creation failed due to an exception.");
                            state.AddFailedArtifact(artifactId, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                            publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactError(artifactId, $"Failed to create artifact '{item.ConfigurationItemName}' because of an unexpected error.", collectionRequest, state)));
                            return;
                    }
                }

                log.Information("No exceptions during artifact collection or upload. Checking the result of validating the responses.");
                // With no exception, the enumerator's validation result alone decides available
                // versus failed; in both cases the event below carries the name and description
                // the enumerator produced.
                if (qbResponses.ResponsesIndicateSuccess)
                {
                    state.AddAvailableArtifact(artifactId, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                }
                else
                {
                    log.Warning("One or more responses from QuickBooks indicates an error.");
                    state.AddFailedArtifact(artifactId, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                }

                // Trigger possibly downstream processing and data visibility through job queue.
                log.Information("Publishing event signaling the result of collecting the artifact.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactResult(artifactId, qbResponses.EventName, qbResponses.EventDescription, collectionRequest, state: state)));
            }
        }


        
        /// <summary>
        /// An iterator: calling it runs none of its body. Each step of the returned sequence builds
        /// one qbXML document, sends it synchronously through r, and yields the request text paired
        /// with the response as a UTF-8 stream. So the split below, and any send error, happen only
        /// while the consumer enumerates, not when this method is called.
        /// </summary>
        internal protected IEnumerable<(string, BstrToUtf8Stream)> CreateResponseEnumeration(IQBRequestProcessor r,  QBArtifactRequest request)
        {
            var log = Logger.ForContext("MethodName", nameof(CreateResponseEnumeration));
            var offering = request.Offering;
            var config = request.Config;

            // A Version in the item configuration overrides the processor's default; for example
            // major 13 and minor 0 put version 13.0 into the head.
            var sdkVersion = config.Version == null ? r.DefaultSdkVersion : (config.Version.Major, config.Version.Minor);
            // The enum member's name becomes the request element's name, used for both the opening
            // tag and the tail.
            var requestType = offering.RequestType.ToString();
            var head = RequestHead.Replace("{SDK_VERSION}", $"{sdkVersion.Item1}.{sdkVersion.Item2}");

            // This is where one QB report request, if SplitByDate is configured, can be split into multiple report requests 
            // to avoid memory issues prevalent in QB 2023.

            // Split into multiple QB requests by date before handing the response streaming over to the processor.
            List<string> requestBodies;
            // Splitting only happens when SplitByDate is set and the split succeeds; if it throws,
            // the error is logged inside CreateSplitByDateReportRequests and the unsplit body is
            // sent as a single request.
            if (config.SplitByDate != null && CreateSplitByDateReportRequests(request.Config, out requestBodies))
            {
                log.Information("Artifact will be constructed from multiple QuickBooks responses corresponding to a set of requested time periods.");
            }
            else
            {
                requestBodies = new List<string> { config.RequestBody };
            }
            // Time the operation
            using (log.ForContext("DependencyName", "IQBRequestProcessor").BeginTimedOperation("Gathering artifact", warnIfExceeds: TimeSpan.FromSeconds(30)))
            {
                // The timed operation wraps the whole loop, so it measures every request for the
                // artifact and ends only when the consumer finishes or disposes the sequence.
                foreach (var requestBody in requestBodies)
                {
                    // Each document gets a fresh requestID, so the several requests of a split
                    // artifact carry distinct ids.
                    var requestId = Guid.NewGuid();
                    // Capacity adds 256 characters to the template lengths to leave room for the
                    // opening element with its type name, GUID and optional metaData attribute; it
                    // only presizes the buffer, so a longer element just makes it grow.
                    var sb = new StringBuilder(head, RequestHead.Length + requestBody.Length + RequestTail.Length + 256);

                    // With MetadataOnly false the attribute slot is empty, leaving a space before
                    // the closing bracket, which XML permits inside a start tag.
                    sb.Append($"<{requestType} requestID=\"{requestId}\" {(config.MetadataOnly ? "metaData=\"MetaDataOnly\"" : string.Empty)}>");
                    sb.Append(requestBody);
                    sb.Append(RequestTail.Replace("{REQUEST_TYPE}", requestType));

                    var xmlRequest = sb.ToString();

                    // Send it to QBD.
                    var response = r.ProcessRequest(xmlRequest);
                    log.Information("XmlStringLength={xmlResponseLength} and XmlByteCount={xmlByteCount}", response.Length / 2, response.Length);

                    // One pair per body; the next request is not sent until the consumer asks for
                    // the next element.
                    yield return (xmlRequest, response.ToUtf8Stream());
                }
            }
        }

        /// <summary>
        /// Turns one report body into several copies that differ only in their start and end date
        /// elements, one per period of PeriodMultiplier months between those dates. On success it
        /// returns true with the list. On any exception it logs, sets requestBodies to null and
        /// returns false. That covers a missing date element, an unparsable date, a start after the
        /// end and an unhandled PeriodSize.
        /// </summary>
        internal protected bool CreateSplitByDateReportRequests(QBRequestConfig config, out List<string> requestBodies)
        {
            var log = Logger.ForContext("MethodName", nameof(CreateSplitByDateReportRequests));

            var requestRetvals = new List<string>();
            try
            {
                // Extract StartDate and EndDate arguments.
                var startTime = DateTimeOffset.Parse(Match(config.RequestBody, $"< *{config.SplitByDate.StartDateArgument} *>([^<]+)<").Groups[1].Value);
                var endTime = DateTimeOffset.Parse(Match(config.RequestBody, $"< *{config.SplitByDate.EndDateArgument} *>([^<]+)<").Groups[1].Value);
                var format = config.SplitByDate.DateFormat;
                var periodMultiplier = config.SplitByDate.PeriodMultiplier;

                // Equal start and end pass this check and yield a single period.
                if (startTime > endTime)
                {
                    throw new InvalidOperationException("Expected the start time for the report artifact to be less or equal to the end time.");
                }
                log.Information("Creating multiple QB requests for time periods using StartTime={startTime}, EndTime={endTime}, DateFormat={dateFormat}, PeriodSize={periodSize}, PeriodMultiplier={periodMultiplier}",
                    startTime, endTime, format, config.SplitByDate.PeriodSize, periodMultiplier);

                switch (config.SplitByDate.PeriodSize)
                {
                    case QBRequestConfig.SplitByDateConfig.SplitPeriodSize.Day:
                        throw new NotImplementedException();
                    case QBRequestConfig.SplitByDateConfig.SplitPeriodSize.Month:
                        // Make a range that spans multiple months.
                        var timeRanges = new List<ITimeRange>();
                        // Ranges begin at the month of startTime, and each covers periodMultiplier
                        // months. Example: multiplier 2, start in month 1 and end in month 5 of
                        // one year gives ranges for months 1-2, 3-4 and 5-6. After the third, the
                        // cursor is month 7, past month 5, so the loop stops. Being a do-while, it
                        // always yields at least one range.
                        var year = startTime.Year;
                        var month = (YearMonth)startTime.Month;
                        do
                        {
                            var timeRange = new Months(year, month, periodMultiplier);
                            timeRanges.Add(timeRange);
                            // AddMonth returns both year and month, so a cursor at month 11
                            // advanced by 2 becomes month 1 of the next year, and the loop
                            // condition compares year first.
                            TimeTool.AddMonth(year, month, periodMultiplier, out year, out month);
                        }
                        while (year < endTime.Year || year == endTime.Year && (int)month <= endTime.Month);

                        // Convert date ranges to individual request bodies by replacing the from and to arguments.
                        for (int i = 0; i < timeRanges.Count; i++)
                        {
                            var timeRange = timeRanges[i];
                            // The first range starts at the configured start and the last ends at
                            // the configured end; inner boundaries come from each range's Start
                            // and End. In the example above, the bodies run from the original
                            // start to the end of month 2, from month 3 to month 4, and from month
                            // 5 to the original end, all formatted with DateFormat.
                            var startDate = (i == 0 ? startTime : timeRange.Start).ToString(format);
                            var endDate = (i == timeRanges.Count - 1 ? endTime : timeRange.End).ToString(format);

                            // Each pattern consumes the opening tag, the value and the closing tag
                            // that follows, and rewrites the whole element without inner spaces;
                            // every matching element in the body is replaced, not only the first.
                            var requestBody = Regex.Replace(
                                Regex.Replace(config.RequestBody, $"< *{config.SplitByDate.StartDateArgument} *>[^<]+<[^>]+>", $"<{config.SplitByDate.StartDateArgument}>{startDate}</{config.SplitByDate.StartDateArgument}>"),
                                $"< *{config.SplitByDate.EndDateArgument} *>[^<]+<[^>]+>", $"<{config.SplitByDate.EndDateArgument}>{endDate}</{config.SplitByDate.EndDateArgument}>");

                            requestRetvals.Add(requestBody);
                        }
                        break;
                    // This throw and the others in this switch are caught below, so the caller
                    // falls back to sending the unsplit body.
                    case QBRequestConfig.SplitByDateConfig.SplitPeriodSize.Unpecified:
                        throw new InvalidOperationException("Unspecified PeriodSize. This value is required!");
                    default:
                        throw new NotImplementedException($"Unrecognized {nameof(QBRequestConfig.SplitByDateConfig.PeriodSize)}='{config.SplitByDate.PeriodSize}'.");
                }

                requestBodies = requestRetvals;
                return true;
            }
            catch (Exception e)
            {
                log.Error(e, "Failed to create report requests split by date due to an exception.");
            }

            requestBodies = null;
            return false;
        }

        /// <summary>
        /// Shortcut for callers that already have an artifact handler and event handlers: passes an
        /// empty company file path and no fault handler, and discards the returned state.
        /// </summary>
        protected internal async Task Process(DataCollectionRequest collectionRequest, IArtifactHandler handler, IEnumerable<ICollectionEventHandler> eventHandlers, CancellationToken cancellationToken = default)
        {
            await Process(companyFile: string.Empty, collectionRequest, handler, eventHandlers, qBFaultHandler: default, cancellationToken);
        }

        protected internal async Task<DataCollectionState> Process(string companyFile, DataCollectionRequest collectionRequest, IArtifactHandler handler, IEnumerable<ICollectionEventHandler> eventHandlers, IQBFaultHandler qBFaultHandler = null, CancellationToken cancellationToken = default)
        {
            // The pushed LogContext properties below stay attached to every log event in this
            // method, including those written from upload tasks started inside it, until the using
            // scope ends.
            var log = Logger.ForContext("MethodName", nameof(Process));
            // Push log properties.
            using var queueRequestProperty = LogContext.PushProperty("JobQueueRequestId", collectionRequest.Id);
            using var jobIdProperty = LogContext.PushProperty(nameof(DataCollectionRequest.JobId), collectionRequest.JobId);
            using var jobConfigurationIdProperty = LogContext.PushProperty(nameof(DataCollectionRequest.JobConfigurationId), collectionRequest.JobConfigurationId);
            using var connectionIdProperty = LogContext.PushProperty(nameof(DataCollectionRequest.ConnectionId), collectionRequest.ConnectionId);
            using var entityIdProperty = LogContext.PushProperty(nameof(DataCollectionRequest.EntityId), collectionRequest.EntityId);
            // Arguments may still be null here, since it is only defaulted inside the try below,
            // hence the null-conditional access.
            using var jobFlagsProperty = LogContext.PushProperty("JobFlags", collectionRequest.Arguments?.Flags);

            // The total counts every requested item, including ones ReadJobConfigurations later
            // rejects and ones never reached if the job aborts.
            var state = new DataCollectionState
            {
                TotalArtifacts = collectionRequest.JobRequestItems.Count
            };

            // Upload tasks are added only by the session loop, one item at a time, so a list
            // suffices; event tasks are added both by that loop and by upload tasks running in
            // parallel, hence the concurrent bag.
            var uploadArtifactTasks = new List<Task>();
            var publishEventTasks = new ConcurrentBag<Task>();

            // Notify event handlers that the data collection and upload process initialized.
            publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionStarted(collectionRequest)));

            try
            {
                // These defaults change the caller's request object. AsOf is fixed once here, so
                // every item's macros expand against the same time, and ReadJobConfigurations
                // depends on it being set.
                collectionRequest.Arguments = collectionRequest.Arguments ?? new JobArguments { };
                collectionRequest.Arguments.AsOf = collectionRequest.Arguments.AsOf ?? DateTimeOffset.Now;


                using (log.ForContext("DependencyName", "IQBConnectionManager").BeginTimedOperation("Collecting all artifacts from QuickBooks via the SDK.", warnIfExceeds: TimeSpan.FromMinutes(10)))
                {
                    // Minimal XMLOP messages to extract configuration data once per request.
                    await Connection.UseSession(companyFile, consumeConnection: r =>
                    {
                        // Company and preferences are queried once per job and shared by every
                        // item's macro expansion; a failure here aborts the job through the
                        // catches below.
                        var company = r.ProcessRequest(new CompanyQueryRqType()).CompanyRet;
                        var preferences = r.ProcessRequest(new PreferencesQueryRqType()).PreferencesRet;

                        using var isAccountantCopyProperty = LogContext.PushProperty("AccountantCopy", company.AccountantCopy?.AccountantCopyExists);
                        using var isSampleCompanyProperty = LogContext.PushProperty(nameof(CompanyRet.IsSampleCompany), company.IsSampleCompany);

                        // ReadJobConfigurations returns a fully built list, so every item's
                        // configuration is read, and each bad item is reported, before the first
                        // artifact request is sent.
                        foreach (var requestConfig in ReadJobConfigurations(collectionRequest, state, eventHandlers, publishEventTasks, company, preferences, r.DefaultSdkVersion))
                        {
                            // A cancelled job collects no further artifacts.
                            cancellationToken.ThrowIfCancellationRequested();
                            // The artifact id is the requested item's id, the same id
                            // ReadJobConfigurations uses when it marks an item failed.
                            var artifactId = requestConfig.Item2.Id;
                            using var jobRequestItemIdProperty = LogContext.PushProperty("JobRequestItemId", requestConfig.Item2?.Id);
                            using var artifactIdProperty = LogContext.PushProperty("ArtifactId", artifactId);
                            using var offeringIdProperty = LogContext.PushProperty("OfferingId", requestConfig.Item2?.OfferingId);
                            using var offeringNameProperty = LogContext.PushProperty("OfferingName", requestConfig.Item2?.OfferingName);
                            using var jobConfigurationItemIdProperty = LogContext.PushProperty("JobConfigurationItemId", requestConfig.Item2?.ConfigurationItemId);
                            using var jobConfigurationItemNameProperty = LogContext.PushProperty("JobConfigurationItemName", requestConfig.Item2?.ConfigurationItemName);

                            // Notify event handlers that the data collection for an artifact began.
                            publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactStarted(artifactId, requestConfig.Item2, collectionRequest, state)));

                            IQBResponseEnumerator responseEnumerator;
                            try
                            {
                                // Calling the iterator runs none of its body, so this try catches
                                // failures from the enumerator factory; errors from building or
                                // sending requests surface later, when the sequence is enumerated.
                                var enumeration = CreateResponseEnumeration(r, requestConfig.Item1);
                                responseEnumerator = QbResponseEnumeratorFactory(artifactId, collectionRequest, requestConfig.Item2, enumeration, log);
                            }
                            catch (Exception e)
                            {
                                log.Error(e, "Artifact creation failed due to an exception when attempting to construct the QB Xml response enumerator.");
                                state.AddFailedArtifact(artifactId, requestConfig.Item2.ConfigurationItemId, requestConfig.Item2.ConfigurationItemName, requestConfig.Item2.OfferingId, requestConfig.Item2.OfferingName, requestConfig.Item2.NameId, requestConfig.Item2.Tags);
                                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactError(artifactId, $"Failed to create artifact '{requestConfig.Item2.ConfigurationItemName}' because of an unexpected error while constructing the QB Xml response enumerator.", collectionRequest, state)));
                                continue;
                            }

                            // Initialize runs on the session thread before the upload task is
                            // started and before Complete is called.
                            responseEnumerator.Initialize();

                            // And artifacts are uploaded in parallel. QBD will continue to return responses while we wait for the webservice to store them.
                            uploadArtifactTasks.Add(Task.Run(async () =>
                            {
                                // The upload task disposes the enumerator when it finishes; it
                                // writes to the shared state and event bag while this loop goes on
                                // to later items.
                                await TryUploadAndCompleteArtifact(artifactId, responseEnumerator, requestConfig.Item2, collectionRequest, state, handler, eventHandlers, publishEventTasks);
                            }));
                            
                            // Complete is called from the session thread after the upload task has
                            // been started, and the enumerator's Exception is read as soon as it
                            // returns.
                            responseEnumerator.Complete();

                            var comException = responseEnumerator.Exception as COMException;
                            // The rethrown exception lands in the out-of-memory catch below. That
                            // aborts the whole job instead of just this artifact.
                            if (comException != null && comException.GetHResult() == QBErrorCodes.ComHResults.OutOfMemory)
                            {
                                log.Warning(responseEnumerator.Exception, "QuickBooks ran out-of-memory while processing the Job. Skipping collection of remaining artifacts.");
                                // The upload task for this artifact was already started and is
                                // still awaited in the finally block, so its own failure handling
                                // and events still run.
                                throw responseEnumerator.Exception;
                            }
                        }
                    },
                    faultHandler: qBFaultHandler);

                }
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.AccessDenied)
            {
                // Every COMException clause below follows one shape: log, queue an
                // OnCollectionAborted event with a reason code, then rethrow. Clauses match in
                // order by HRESULT. These four access and permission failures use
                // RequiresUserInteraction; the later groups use UserActionMightBeRequired.
                log.Warning(e, "The Job failed because the user explicitly denied access for our application.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("The Job failed because the user explicitly denied access for our application. User interaction required.", DataCollectionAbortedReasonCode.RequiresUserInteraction, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.AccessNotGrantedFromUi)
            {
                log.Warning(e, "The Job failed because the user opted not to grant access for our application at this time.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("The Job failed because the user opted not to grant access for our application at this time. User interaction required.", DataCollectionAbortedReasonCode.RequiresUserInteraction, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.QuickBooksAdminMustAuthorizeApplication)
            {
                log.Warning(e, "The Job failed because our application has not yet been granted access to the company file. User interaction required.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("The Job failed because our application has not yet been granted access to the company file. User interaction required.", DataCollectionAbortedReasonCode.RequiresUserInteraction, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.UnattendedModePermissionNotGranted || e.GetHResult() == QBErrorCodes.ComHResults.UnattendedModePermissionNotGranted2 /* Unattended mode */)
            {
                log.Warning(e, "The Job failed because our application does not have permission to connect to the company file in unattended mode.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("The Job failed because our application does not have permission to connect to the company file in unattended mode. User interaction required.", DataCollectionAbortedReasonCode.RequiresUserInteraction, collectionRequest, state)));
                throw;
            }

            #region App Registration Errors
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.ApplicationNeedsToBeRegistered)
            {
                // Registration and certificate failures are logged at Error level, unlike the
                // access failures above, which log warnings.
                log.Error(e, "QuickBooks is rejecting SDK requests with an error code indicating that our application needs to be registered.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("QuickBooks is rejecting SDK requests with an error code indicating that our application needs to be registered.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.ApplicationCertificateInvalid)
            {
                log.Error(e, "QuickBooks is rejecting SDK requests because it has determined that our application certificate is invalid.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("QuickBooks is rejecting SDK requests because it has determined that our application certificate is invalid.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.ApplicationCertificateExpired)
            {
                log.Error(e, "QuickBooks is rejecting SDK requests because it has determined that our application certificate has expired.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("QuickBooks is rejecting SDK requests because it has determined that our application certificate has expired.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.ApplicationCertificateRevoked)
            {
                log.Error(e, "QuickBooks is rejecting SDK requests because it has determined that our application certificate has been revoked.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("QuickBooks is rejecting SDK requests because it has determined that our application certificate has been revoked.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            #endregion App Registration Errors

            #region Installation Errors
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.XmlSdkNotSupported || e.GetHResult() == QBErrorCodes.ComHResults.QuickBooksBasicDoesNotSupportXmlRequests)
            {
                // Two HRESULTs share this clause because both mean the SDK cannot serve requests
                // on this installation; they get one message and reason code.
                log.Error(e, "The QuickBooks XML SDK is not available for this version of QuickBooks.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("The QuickBooks XML SDK is not available for this version of QuickBooks.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.XmlSdkComponentsNotInstalled)
            {
                log.Error(e, "The QuickBooks XML SDK components are not installed on this machine.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("The QuickBooks XML SDK components are not installed on this machine.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.InstallationIncomplete)
            {
                log.Warning(e, "QuickBooks does not appear to have installed properly or an installation is currently in progress.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("QuickBooks does not appear to have installed properly or an installation is currently in progress.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            #endregion Installation Errors

            #region Connection Errors
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.ConnectionFailed)
            {
                log.Error(e, "Failed to open a connection to QuickBooks.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("Failed to open a connection to QuickBooks.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.FailedToStartQuickBooks || e.GetHResult() == QBErrorCodes.ComHResults.FailedToOpenCompanyFile)
            {
                log.Warning(e, "Failed to start QuickBooks or the associated company file. See https://help.developer.intuit.com/s/article/Troubleshooting-Could-not-start-QuickBooks.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("Failed to start QuickBooks or the associated company file.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.OutOfMemory)
            {
                // Items finished before the failure keep their entries in the state carried by the
                // abort event; items not yet reached get no entry at all.
                log.Error(e, "QuickBooks has reported that there is not enough available memory to process requests.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("QuickBooks has reported that there is not enough available memory to process requests.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.UnknownVersionForCompanyFileOrRequiresNewerVersionOfQuickBooks || e.GetHResult() == QBErrorCodes.ComHResults.CompanyFileCannotBeOpenedByInstalledVersionOfQuickBooks)
            {
                log.Warning(e, "The installed version of QuickBooks cannot be used to open the requested company file. The company file version is either unrecognized or QuickBooks must be updated.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("The installed version of QuickBooks cannot be used to open the requested company file. The company file version is either unrecognized or QuickBooks must be updated.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.FailedToOpenCompanyFile_AnotherFileIsAlreadyOpen)
            {
                log.Warning(e, "Unable to connect to the requested company file because another file is already open. User interaction required.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("Unable to connect to the requested company file because another file is already open. User interaction required.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.QuickBooksErrorAccessingCompanyFile_CanReattempt || e.GetHResult() == QBErrorCodes.ComHResults.UnexpectedError_CanReattempt)
            {
                // Both HRESULTs here are named as retryable, but this code does not retry; it
                // aborts and rethrows like the other clauses.
                log.Error(e, "An internal QuickBooks error occurred while trying to access the QuickBooks company data file.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("An internal QuickBooks error occurred while trying to access the QuickBooks company data file.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.QuickBooksStillInitializing_CanReattempt || e.GetHResult() == QBErrorCodes.ComHResults.UITimedOut)
            {
                log.Warning(e, "Timed out waiting for QuickBooks to finish initializing.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("Timed out waiting for QuickBooks to finish initializing.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.FailedToLockCompanyFile_CanReattempt)
            {
                log.Warning(e, "Failed to aquire a lock for the company file after multiple attempts.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("Failed to aquire a lock for the company file after multiple attempts.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            catch (COMException e) when (e.GetHResult() == QBErrorCodes.ComHResults.QuickBooksNotRunningAndNoCompanyFileSpecified || e.GetHResult() == QBErrorCodes.ComHResults.NoCompanyFileOpenAndNoCompanyFileSpecified)
            {
                log.Error(e, "No company file was specified and no company is currently open.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionAborted("Cannot connect to a QuickBooks company file because no company file was specified and no company file is currently open.", DataCollectionAbortedReasonCode.UserActionMightBeRequired, collectionRequest, state)));
                throw;
            }
            #endregion Connection Errors
            catch (Exception e)
            {
                // Any exception not matched above, including non-COM failures and cancellation, is
                // reported as a failed collection rather than an aborted one; it is rethrown after
                // the event is queued.
                log.Error(e, "Job failed due to an unexpected error.");
                publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionFailed("The job failed due to an unexpected error.", collectionRequest, state)));
                throw;
            }
            finally
            {
                // The finally runs on success and after every rethrow above, so an exception
                // leaves Process only after uploads and events complete. Uploads are awaited first
                // because their tasks add events to the bag; waiting on the bag earlier could miss
                // those events.
                using (log.ForContext("DependencyName", "IArtifactHandler").BeginTimedOperation("Waiting for artifact uploads to complete.", warnIfExceeds: TimeSpan.FromSeconds(15)))
                {
                    await Task.WhenAll(uploadArtifactTasks);
                }
                using (log.BeginTimedOperation("Waiting for job event publishing to complete."))
                {
                    // Task.WhenAll takes the bag's contents at this moment; by now the session
                    // loop, the catch blocks and every upload task have finished adding to it.
                    await Task.WhenAll(publishEventTasks);
                }

                // Inform event handlers that the data collection process is done.
                await PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnCollectionDone(collectionRequest, state));
            }

            // Reached only when no exception escaped; for a failed job the caller receives the
            // exception instead of the state.
            return state;
        }

        /// <summary>
        /// Runs handlers one after another, awaiting each. A handler's exception is logged with its
        /// type name and swallowed, so one failing handler does not stop the later ones, and
        /// handler failures do not reach the WhenAll in Process's finally block.
        /// </summary>
        protected async Task PublishEventToHandlers(IEnumerable<ICollectionEventHandler> handlers, Func<ICollectionEventHandler, Task> action)
        {
            var log = Logger.ForContext("MethodName", nameof(PublishEventToHandlers));
            foreach (var h in handlers)
            {
                try
                {
                    await action(h);
                }
                catch (Exception e)
                {
                    log.Error(e, "The event handler of type {Type} failed to process an event.", h.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Builds one item's request from two JSON strings on the item: OfferingMeta gives the
        /// offering, including its request type, and ConfigurationItemParameters gives the request
        /// config. The body is then macro-expanded using the job's as-of time, the company and
        /// preferences results, and the SDK version in effect. That version is the config's Version
        /// if set, else the session default. Any failure throws to ReadJobConfigurations, which
        /// marks the item failed.
        /// </summary>
        protected internal QBArtifactRequest ReadConfiguration(
            RequestedItem item, DateTimeOffset macroTime, CompanyRet company, PreferencesRet preferences, (int Major, int Minor) defaultSdkVersion
            )
        {
            var result = new QBArtifactRequest();

            result.Offering = JsonConvert.DeserializeObject<QBOffering>(item.OfferingMeta);
            result.Config = JsonConvert.DeserializeObject<QBRequestConfig>(item.ConfigurationItemParameters);

            var major = result.Config.Version == null ? defaultSdkVersion.Major : result.Config.Version.Major;
            var minor = result.Config.Version == null ? defaultSdkVersion.Minor : result.Config.Version.Minor;

            var macroExpander = new QBDMacroExpander(company, preferences, Logger);
            result.Config.RequestBody = macroExpander.Expand(result.Config.RequestBody, macroTime, (major, minor));

            return result;
        }

        /// <summary>
        /// Returns only the items that can be requested. Any item whose configuration cannot be
        /// read, or whose request type is Unsupported, is marked failed here with an error event.
        /// Such an item never reaches the SDK.
        /// </summary>
        protected List<(QBArtifactRequest, RequestedItem)> ReadJobConfigurations(DataCollectionRequest collectionRequest, DataCollectionState state, IEnumerable<ICollectionEventHandler> eventHandlers, ConcurrentBag<Task> publishEventTasks, CompanyRet company, PreferencesRet preferences, (int Major, int Minor) sdkVersion)
        {
            var log = Logger.ForContext("MethodName", nameof(ReadJobConfigurations));
            // AsOf must already have a value; Process sets it before the session starts, so Value
            // does not throw here.
            var as_of = collectionRequest.Arguments.AsOf.Value;

            var retval = new List<(QBArtifactRequest, RequestedItem)>();
            // Each item is handled on its own: a failure marks only that item failed, queues an
            // error event and moves on to the next.
            foreach (var item in collectionRequest.JobRequestItems)
            {
                // These properties are disposed at the end of each pass, so log events carry only
                // the current item's ids.
                using var jobRequestItemIdProperty = LogContext.PushProperty("JobRequestItemId", item.Id);
                using var artifactIdProperty = LogContext.PushProperty("ArtifactId", item?.Id);
                using var offeringIdProperty = LogContext.PushProperty("OfferingId", item.OfferingId);
                using var offeringNameProperty = LogContext.PushProperty("OfferingName", item.OfferingName);
                using var jobConfigurationItemIdProperty = LogContext.PushProperty("JobConfigurationItemId", item?.ConfigurationItemId);
                using var jobConfigurationItemNameProperty = LogContext.PushProperty("JobConfigurationItemName", item?.ConfigurationItemName);
                try
                {
                    var request = ReadConfiguration(item, as_of, company, preferences, sdkVersion);
                    // An Unsupported request type would produce an element named "Unsupported" in
                    // the qbXML, so the item is rejected before any request is built.
                    if (request.Offering.RequestType == QBRequestType.Unsupported)
                    {
                        // The doubled braces leave {rawConfig} as a template placeholder in the
                        // interpolated string, so the raw OfferingMeta JSON is logged as a
                        // structured property.
                        log.Error($"Artifact creation failed. Unsupported {nameof(QBOffering.RequestType)} in {{rawConfig}}.", item.OfferingMeta);

                        // We can't provide a request body in the Json Config UI. Users won't know what happened to their job->collected artifact.
                        state.AddFailedArtifact(item.Id, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                        publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactError(item.Id, $"The configuration was invalid. Unexpected {nameof(QBOffering.RequestType)} in configuration of '{item.ConfigurationItemName}'.", collectionRequest, state)));

                        continue;
                    }

                    retval.Add((request, item));
                }
                catch (Exception e)
                {
                    // Catches any failure from deserialization or macro expansion, and a null
                    // offering or config, which surfaces as a null dereference; the item id
                    // doubles as the artifact id in the failure record.
                    log.Error(e, "Artifact creation failed because configuration could not be read.");
                    state.AddFailedArtifact(item.Id, item.ConfigurationItemId, item.ConfigurationItemName, item.OfferingId, item.OfferingName, item.NameId, item.Tags);
                    publishEventTasks.Add(PublishEventToHandlers(eventHandlers, eventHandler => eventHandler.OnArtifactError(item.Id, $"Failed to read configuration for '{item.ConfigurationItemName}'.", collectionRequest, state)));
                    continue;
                }                
            }
            // Only accepted items are returned, paired with their source item, in the same order
            // as JobRequestItems.
            return retval;
        }
    }
}
