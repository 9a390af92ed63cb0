using System;
using System.Threading;
using Serilog;

namespace DesktopAgents.Services.Implementation
{
    /// <summary>
    /// Sends one request to the IPC server of a server id and reads its reply. The server's shared
    /// memory and events must already exist; the client only opens them.
    /// </summary>
    public class IPCClient : IPCBase, IIPCClient
    {
        public IPCClient(ILogger logger = null) : base(logger)
        {
        }

        public bool TrySendRequest<T>(string serverId, object message, out T response) where T : class
        {
            var log = this.Logger.ForContext("MethodName", nameof(TrySendRequest));

            response = null;

            try
            {
                using (var sharedMemory = this.OpenSharedMemory(serverId))
                using (var serverListeningEvent = EventWaitHandle.OpenExisting(ServerListeningEventName(serverId)))
                using (var chunkReadEvent = EventWaitHandle.OpenExisting(ChunkReadEventName(serverId)))
                using (var chunkWrittenEvent = EventWaitHandle.OpenExisting(ChunkWrittenEventName(serverId)))
                {
                    // The server sets this once per message it is ready for; taking it gives this
                    // client the shared memory until the reply is read.
                    if (!serverListeningEvent.WaitOne(RESPONSE_TIMEOUT_MS))
                    {
                        log.Warning("The server did not become ready to receive a message in time.");
                        return false;
                    }

                    this.WriteChunks(message, sharedMemory, chunkWrittenEvent, chunkReadEvent);

                    if (!chunkWrittenEvent.WaitOne(RESPONSE_TIMEOUT_MS))
                    {
                        log.Warning("The server did not respond in time.");
                        return false;
                    }

                    response = this.ReadChunks<T>(sharedMemory, chunkWrittenEvent, chunkReadEvent);

                    return response != null;
                }
            }
            catch (Exception e)
            {
                log.Information(e, "Unable to send the request to the server {serverId}.", serverId);
                return false;
            }
        }
    }
}
