/*
 * Creates LocalHostListener instances that share the factory's logger and are already started when
 * returned.
 */
using Serilog;
using Strongbox.Services.Implementation;

namespace Strongbox
{
    public class LocalHostListenerFactory : ServiceBase, ILocalHostListenerFactory
    {
        public LocalHostListenerFactory(ILogger? logger = null) : base(logger)
        {
        }

        public ILocalHostListener CreateListener(int port, HttpRequestReceived requestHandler)
        {
            var retVal = new LocalHostListener(port, requestHandler, Logger);
            // Blocks until the server has started, and any exception from StartAsync propagates to
            // the caller.
            retVal.StartAsync().GetAwaiter().GetResult();
            return retVal;
        }

        public ILocalHostListener CreateListener(HttpRequestReceived requestHandler)
        {
            return CreateListener(port: 0, requestHandler);
        }
    }
}
