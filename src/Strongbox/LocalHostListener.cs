/*
 * Hosts a Kestrel web application on the IPv4 loopback address and passes every request to a
 * caller-supplied HttpRequestReceived handler. StartAsync builds and starts the server, first
 * choosing a free port when Port is 0. Stop shuts the server down and disposes it. Both methods
 * take the same single-slot semaphore, and whether _server is null records whether a server is
 * running. After a Stop, StartAsync can run again on the Port already chosen.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Serilog;
using Strongbox.Services.Implementation;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Strongbox
{
    public class LocalHostListener : ServiceBase, ILocalHostListener
    {
        private WebApplication? _server;
        private HttpRequestReceived _requestHandler;
        /// <summary>
        /// Binding a socket to port 0 makes the operating system assign an unused port.
        /// </summary>
        private static readonly IPEndPoint DefaultLoopbackEndpoint 
            = new IPEndPoint(IPAddress.Loopback, port: 0);

        public int Port { get; private set; }

        public LocalHostListener(HttpRequestReceived requestHandler, ILogger? logger = null)
            : this(0, requestHandler, logger)
        {
        }

        /// <summary>
        /// Guards _server so that StartAsync and Stop never change it at the same time.
        /// </summary>
        private SemaphoreSlim _asyncLock = new SemaphoreSlim(1);

        public LocalHostListener(int port, HttpRequestReceived requestHandler, ILogger? logger = null) 
            : base(logger)
        {
            Port = port;
            _requestHandler = requestHandler ?? throw new System.ArgumentNullException(nameof(requestHandler));
        }

        public async Task StartAsync()
        {
            var log = Logger.ForContext("MethodName", nameof(StartAsync));

            await _asyncLock.WaitAsync();
            try
            {
                if (_server != null)
                {
                    log.Information("Server already started.");
                    return;
                }

                var builder = WebApplication.CreateBuilder();

                if (Port == 0)
                {
                    // Binds a throwaway socket to learn a free port, and Port keeps that value for
                    // later restarts.
                    Port = GetFreeTcpPort();
                }

                builder.WebHost.UseKestrel(options =>
                {
                    options.AddServerHeader = false;
                    // Lets handlers read and write the request and response bodies synchronously,
                    // which Kestrel would otherwise reject.
                    options.AllowSynchronousIO = true;
                    options.Listen(IPAddress.Loopback, Port, listenOptions =>
                    {
                    });
                });

                
                _server = builder.Build();
                // Registers OnRequest as the terminal handler for all requests. This only builds
                // the pipeline and does not start listening.
                _server.Run(this.OnRequest);

                log.Information("Attempting to start server.");
                await _server.StartAsync();
                log.Information("Server started.");
            }
            catch
            {
                // A server that failed to start is released before it is dropped.
                if (_server != null) await _server.DisposeAsync();
                _server = null;
                throw;
            }
            finally
            {
                _asyncLock.Release();
            }
        }

        public void Stop()
        {
            var log = Logger.ForContext("MethodName", nameof(Stop));

            _asyncLock.Wait();

            try
            {
                if (_server == null)
                {
                    log.Information("Server already stopped.");
                    return;
                }

                log.Information("Attempting to stop server.");
                // Blocks the caller until shutdown finishes, and a concurrent StartAsync waits on
                // the lock meanwhile.
                _server.StopAsync(CancellationToken.None).GetAwaiter().GetResult();
                _server.DisposeAsync().GetAwaiter().GetResult();
                _server = null;
                log.Information("Server stopped.");
            }
            finally
            {
                _asyncLock.Release();
            }
        }

        private static int GetFreeTcpPort()
        {
            using (var listener = new Socket(
                AddressFamily.InterNetwork, 
                SocketType.Stream, 
                ProtocolType.Tcp))
            {
                listener.Bind(DefaultLoopbackEndpoint);
                // Reads the port the operating system picked, and the socket is closed when the
                // using block ends.
                return ((IPEndPoint)listener.LocalEndPoint)!.Port;
            }
        }

        private async Task OnRequest(HttpContext context)
        {
            // Wraps each context in a new event arg and awaits the handler, so the request
            // completes only after the handler returns.
            await _requestHandler?.Invoke(this, new HttpRequestReceivedEventArg() { HttpContext = context });
        }
    }
}
