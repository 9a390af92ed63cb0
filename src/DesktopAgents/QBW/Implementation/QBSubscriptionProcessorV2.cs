/*
 * Sends subscription requests, which carry no company file path, through the same queue-and-wait
 * handoff used for session requests. The raw overload enqueues the XML text with a new wait handle
 * and result holder, then blocks until the consumer signals or the token is cancelled. The typed
 * overload fills in the SDK version and request ID, serializes with the subscription-specific
 * serializer methods and deserializes the reply.
 */
using Serilog;
using Strongbox.QBW;
using Strongbox.Services.Implementation;
using System;
using System.Collections.Concurrent;
using System.Threading;
using static DesktopAgents.QBW.Implementation.QBConnectionManagerV2;

namespace DesktopAgents.QBW.Implementation
{
    internal class QBSubscriptionProcessorV2 : ServiceBase, IQBSubscriptionsProcessor
    {
        protected QBXmlSerializer Serializer = new QBXmlSerializer();

        public QBSubscriptionProcessorV2(string[] sdkVersions, CancellationToken cancellationToken, BlockingCollection<(ManualResetEventSlim WaitHandle, string RequestText, QBConnectionManagerV2.QBXmlRequestResult)> requestQueue, ILogger logger = null)
            : base(logger)
        {
            // Same default-version rule as for session requests: the highest supported entry of
            // sdkVersions.
            DefaultSdkVersion = QBSDKVersions.GetHighestSupportedVersion(sdkVersions);
            CancellationToken = cancellationToken;
            RequestQueue = requestQueue;
        }

        public (int Major, int Minor) DefaultSdkVersion { get; private set; }

        protected CancellationToken CancellationToken { get; set; }

        protected BlockingCollection<(ManualResetEventSlim, string, QBConnectionManagerV2.QBXmlRequestResult)> RequestQueue { get; set; }

        public ResponseT ProcessRequest<RequestT, ResponseT>(RequestT request, (int Major, int Minor)? sdkVersion = null)
            where RequestT : class, IQBSubscriptionRequest
            where ResponseT : class, IQBSubscriptionResponse
        {
            var logger = Logger.ForContext("MethodName", nameof(ProcessRequest));

            logger.Information("Processing QB Subscription request with serialization/deserialization.");

            sdkVersion = sdkVersion ?? DefaultSdkVersion;

            // A missing request ID becomes a new GUID, so the log context below always has one to
            // attach.
            request.requestID = request.requestID ?? Guid.NewGuid().ToString();
            using (Serilog.Context.LogContext.PushProperty("QBRequestId", request.requestID))
            using (Serilog.Context.LogContext.PushProperty("QBSdkVersion", sdkVersion.Value))
            {
                var xmlDoc = Serializer.SerializeSubscriptionRequest<RequestT>(request, sdkVersion.Value);
                using (var responseXmlDoc = this.ProcessRequest(xmlDoc))
                {
                    // Unlike the session processor, this path neither checks nor logs the response
                    // status; it returns the response exactly as deserialized.
                    return Serializer.DeserializeSubscriptionResponse<ResponseT>(responseXmlDoc.ToString());
                }
            }
        }

        public BstrStream ProcessRequest(string xmlRequest)
        {
            var logger = Logger.ForContext("MethodName", nameof(ProcessRequest));

            using (logger.ForContext("DependencyName", nameof(IQBConnectionManager))
                .BeginTimedOperation($"Making a subscription request via the QuickBooks SDK."))
            {
                logger.Information("Subscription request = {qbXmlRequest}", xmlRequest);

                var waitHandle = new ManualResetEventSlim(false);
                var queueResult = QBXmlRequestResult.Empty;
                // Adding to a BlockingCollection that has been marked complete for adding throws
                // InvalidOperationException, so requests fail once the queue is shut down.
                this.RequestQueue.Add((waitHandle, xmlRequest, queueResult));

                // Blocks until signalled; a cancelled token throws OperationCanceledException
                // instead of returning, and queueResult is then never read.
                waitHandle.Wait(CancellationToken);
                if (queueResult.Success)
                {
                    return queueResult.Response;
                }
                throw queueResult.Exception;
            }
        }
    }


}
