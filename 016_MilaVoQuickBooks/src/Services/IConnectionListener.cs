using Autofac;
using DesktopAgents.Common;
using MilaVo.QuickBooks.Redux.State.Actions;
using Newtonsoft.Json;
using Serilog;
using Serilog.Events;
using Serilog.Sinks.ApplicationInsights.TelemetryConverters;
using Strongbox.Serilog;
using Strongbox.Services.Implementation;
using Strongbox.Services.Macros;
using StrongboxConnect;
using PreActions = MilaVo.QuickBooks.Redux.State.Actions;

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
