/*
 * Serves request/response exchanges from other processes over shared memory from the base class,
 * on a dedicated non-background thread. Start launches the thread and blocks until the thread
 * reports that its shared memory and named events are open, it reports a startup exception, or
 * RESPONSE_TIMEOUT_MS passes. In each loop pass the thread signals that it is listening, waits for
 * a written chunk or for cancellation, reads the message, passes it to the responder and writes
 * the reply back. Stop and Dispose share two events with the thread: one to cancel the loop and
 * one the thread sets when it ends.
 */
using System;
using System.Threading;
using Serilog;
namespace DesktopAgents.Services.Implementation
{
    public class IPCServer : IPCBase, IIPCServer
    {
        /// <summary>
        /// An int rather than a bool so Interlocked can flip it from 0 to 1 atomically; it is never
        /// reset, so an instance starts at most once.
        /// </summary>
        private int _started = 0;
        private bool _disposed = false;
        /// <summary>
        /// Created by the message thread; Stop sets it to end the loop, and the null-conditional
        /// calls in Stop skip it if the thread never created it.
        /// </summary>
        private ManualResetEvent _threadCancelledEvent;
        /// <summary>
        /// Set in the thread's finally block after the loop has ended and its handles have been
        /// disposed; Stop blocks on it with no timeout.
        /// </summary>
        private ManualResetEvent _threadEndedEvent;

        public IPCServer(ILogger logger = null) : base(logger)
        {
        }

        ~IPCServer()
        {
            // The finalizer path still runs Stop, but it leaves the events undisposed.
            Dispose(false);
        }

        public void Start(String serverId, Func<Object, Object> messageResponder)
        {
            var log = this.Logger.ForContext("MethodName", "Start");

            // A second caller fails here even when the first start later fails, because the flag
            // is never cleared.
            if (Interlocked.CompareExchange(ref _started, 1, 0) == 1)
            {
                throw new InvalidOperationException("The IPCServer has already been started.");
            }

            if (_disposed)
            {
                throw new ObjectDisposedException("IPCServer");
            }

            // These two events let the new thread report success or failure back to this waiting
            // caller.
            ManualResetEvent threadStartedEvent = new ManualResetEvent(false);
            ManualResetEvent threadStartExceptionEvent = new ManualResetEvent(false);
            var thread = new Thread(new ThreadStart(this.MessageThread(serverId, threadStartedEvent, threadStartExceptionEvent, messageResponder)))
            {
                IsBackground = false
            };
            thread.Start();
            
            WaitHandle[] handles = new ManualResetEvent[] { threadStartedEvent, threadStartExceptionEvent };
            // WaitAny returns 0 for started, 1 for a startup exception, or WaitTimeout; anything
            // but 0 throws. For example, if creating the shared memory throws, the result is 1 and
            // Start throws ApplicationException.
            var result = WaitHandle.WaitAny(handles, RESPONSE_TIMEOUT_MS);
            if (result == 0)
            {
                log.Information("Successfully started background thread.");
            }
            else
            {
                throw new ApplicationException("Failed to start background thread");
            }
        }

        /// <summary>
        /// Blocks until any message in progress is finished and the thread has released its
        /// handles.
        /// </summary>
        public void Stop()
        {
            _threadCancelledEvent?.Set();
            _threadEndedEvent?.WaitOne();
        }

        /// <summary>
        /// Returns a closure rather than running the loop, so Start can wrap it in a ThreadStart.
        /// </summary>
        private Action MessageThread(
            String serverId, 
            ManualResetEvent threadStartedEvent,
            ManualResetEvent threadStartExceptionEvent,
            Func<Object, Object> messageHandler)
        {
            var log = this.Logger.ForContext("MethodName", "MessageThread");


            return () =>
            {
                try
                {
                    _threadCancelledEvent = new ManualResetEvent(false);
                    _threadEndedEvent = new ManualResetEvent(false);

                    // The events are named from serverId, so another process opening the same
                    // names shares them; AutoReset means each Set releases a single waiter.
                    using (var sharedMemory = this.CreateSharedMemory(serverId))
                    using (var serverListeningEvent = new EventWaitHandle(false, EventResetMode.AutoReset,  ServerListeningEventName(serverId)))
                    using (var chunkReadEvent = new EventWaitHandle(false, EventResetMode.AutoReset, ChunkReadEventName(serverId)))
                    using (var chunkWrittenEvent = new EventWaitHandle(false, EventResetMode.AutoReset, ChunkWrittenEventName(serverId)))
                    {
                        // This is signalled only after every handle is open, so Start returns only
                        // once the server can receive.
                        threadStartedEvent.Set();
                        log.Information("Background thread for server is running.");

                        Boolean continueLooping = true;
                        do
                        {
                            try
                            {
                                // Readiness is announced again before each wait, after the
                                // previous reply has been written.
                                var result = serverListeningEvent.Set();
                                log.Information("The server is ready to receive a new message {result}.", result);
                                // When both events are signalled, WaitAny returns the lowest
                                // index, so a pending message is served before cancellation is
                                // noticed.
                                WaitHandle[] handles = new EventWaitHandle[] { chunkWrittenEvent, _threadCancelledEvent };
                                var waitResult = WaitHandle.WaitAny(handles);
                                if (waitResult == 0)
                                {
                                    log.Information("The server has received a message.");
                                    var message = this.ReadChunks<Object>(sharedMemory, chunkWrittenEvent, chunkReadEvent);

                                    log.Verbose("The server has read the message.");

                                    var response = messageHandler(message);

                                    log.Verbose("The server has created a response.");

                                    this.WriteChunks(response, sharedMemory, chunkWrittenEvent, chunkReadEvent);

                                    log.Information("The server has written a response.");
                                }
                                else
                                {
                                    log.Information("The server background thread has been cancelled.");
                                    continueLooping = false;
                                }
                            }
                            catch (Exception e)
                            {
                                // A failure in one exchange is logged and the loop goes on, so a
                                // bad message does not stop the server.
                                log.Error(e, "An exception occurred when attempting to receive new messages.");
                            }
                        } while (continueLooping);
                    }                
                }
                catch (Exception e)
                {
                    // Setting the exception event here lets Start stop waiting and throw; the
                    // exception ends here, because one escaping this thread would end the process.
                    log.Warning(e, "An exception occurred when attempting to run the server background thread {result}.", threadStartExceptionEvent.Set());
                }
                finally
                {
                    // Runs on every exit path, so Stop is released after cancellation and also
                    // after a startup exception.
                    log.Information("Server background thread has ended {result}", _threadEndedEvent.Set());
                }
            };
        }

        /// <summary>
        /// Stop runs on both paths, but the managed events are disposed only when disposing is
        /// true; _disposed makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                this.Stop();
                if (disposing)
                {
                    _threadCancelledEvent?.Dispose();
                    _threadEndedEvent?.Dispose();
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
    }
}
