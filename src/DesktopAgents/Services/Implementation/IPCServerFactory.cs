using Serilog;

namespace DesktopAgents.Services.Implementation
{
    public class IPCServerFactory : IIPCServerFactory
    {
        private readonly ILogger _logger;

        public IPCServerFactory(ILogger logger = null)
        {
            _logger = logger;
        }

        /// <summary>
        /// Each server is new and not yet started.
        /// </summary>
        public IIPCServer Create()
        {
            return new IPCServer(_logger);
        }
    }
}
