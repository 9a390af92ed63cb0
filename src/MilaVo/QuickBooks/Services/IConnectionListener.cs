using Autofac;
using DesktopAgents.Common;
using Newtonsoft.Json;
using Serilog;
using Serilog.Events;
using Strongbox.Serilog;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks.Services
{
    /// <summary>
    /// Starts and stops the local HTTP listener that receives connection requests.
    /// </summary>
    public interface IConnectionListener
    {
        /// <summary>
        /// Stats a new Http listener process on a seperate thread.
        /// </summary>
        void Listen();

        /// <summary>
        /// Stops the listener started by Listen.
        /// </summary>
        void Stop();
    }
}
