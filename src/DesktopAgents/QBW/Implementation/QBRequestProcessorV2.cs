/*
 * Turns session requests into work items on a shared blocking queue, then blocks the calling
 * thread until whoever consumes that queue answers them. The typed overload serializes a request
 * object to qbXML, sends it through the raw overload and deserializes the reply. The raw overload
 * enqueues the text with a fresh wait handle and result holder, then waits on the handle or the
 * cancellation token. The queue, token and company path all come from the constructor.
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
    internal class QBRequestProcessorV2 : ServiceBase, IQBRequestProcessor
    {
        protected QBXmlSerializer Serializer = new QBXmlSerializer();

        public QBRequestProcessorV2(string companyFilePath, string[] sdkVersions, CancellationToken cancellationToken, BlockingCollection<(ManualResetEventSlim WaitHandle, string RequestText, QBConnectionManagerV2.QBXmlRequestResult)> requestQueue, ILogger logger = null)
            : base(logger)
        {
            CompanyFilePath = companyFilePath;
            // Picks the highest entry of sdkVersions that QBSDKVersions treats as supported; typed
            // requests fall back to it when no version is given.
            DefaultSdkVersion = QBSDKVersions.GetHighestSupportedVersion(sdkVersions);
            CancellationToken = cancellationToken;
            RequestQueue = requestQueue;
        }

        public string CompanyFilePath { get; private set; }
        public (int Major, int Minor) DefaultSdkVersion { get; private set; }

        protected CancellationToken CancellationToken { get; set; }

        protected BlockingCollection<(ManualResetEventSlim, string, QBConnectionManagerV2.QBXmlRequestResult)> RequestQueue { get; set; }

        public BstrStream ProcessRequest(string xmlRequest)
        {
            var logger = Logger.ForContext("MethodName", nameof(ProcessRequest));

            using (logger.ForContext("DependencyName", nameof(IQBConnectionManager))
                .BeginTimedOperation($"Processing QB XML request."))
            {
                logger.Information("SDK request XML = {qbXmlRequest}", xmlRequest);

                // The code reads this same result object after the wait, so it relies on the
                // queue's consumer filling it in before setting the handle.
                var waitHandle = new ManualResetEventSlim(false);
                var queueResult = QBXmlRequestResult.Empty;
                this.RequestQueue.Add((waitHandle, xmlRequest, queueResult));

                // Cancelling the token ends the wait with OperationCanceledException even if the
                // request is still queued or being run.
                waitHandle.Wait(CancellationToken);
                if (queueResult.Success)
                {
                    return queueResult.Response;
                }
                throw queueResult.Exception;
            }
        }

        public ResponseT ProcessRequest<RequestT, ResponseT>(RequestT request, (int Major, int Minor)? sdkVersion = null)
            where RequestT : class, IQBMessageRequest
            where ResponseT : class, IQBMessageResponse
        {
            var logger = Logger.ForContext("MethodName", nameof(ProcessRequest));

            logger.Debug("Processing QB XML request with serialization/deserialization.");

            sdkVersion = sdkVersion ?? DefaultSdkVersion;

            // A caller-supplied requestID is kept; only a missing one is replaced by a new GUID,
            // which also tags the log context below.
            request.requestID = request.requestID ?? Guid.NewGuid().ToString();

            using (Serilog.Context.LogContext.PushProperty("QBRequestId", request.requestID))
            using (Serilog.Context.LogContext.PushProperty("QBSdkVersion", sdkVersion.Value))
            {
                var xmlDoc = this.Serializer.SerializeRequest(request, sdkVersion.Value);
                using (var responseXmlDoc = this.ProcessRequest(xmlDoc))
                {
                    var response = this.Serializer.DeserializeResponse<ResponseT>(responseXmlDoc.ToString());

                    // An error severity is only logged, not thrown, so callers must inspect the
                    // status fields of the returned response themselves.
                    if (response.statusSeverity == "Error")
                    {
                        logger.Warning("Error: {statusCode} {statusMessage}", response.statusCode, response.statusMessage);
                    }

                    return response;
                }
            }
        }
    }
}
