using Autofac;
using Serilog;
using Strongbox.Serilog;
using System;
using System.IO;

namespace MilaVo.QuickBooks
{
    /// <summary>
    /// Base for every action's arguments so StartServices can be called on any of them.
    /// </summary>
    public class ProgramArguments
    {
        /// <summary>
        /// Configures the static logger (console, and a daily file under the user's local
        /// application data) and builds the container: the core services, and the UI services too
        /// when registerUIServices is true. Disposing the returned scope disposes the container.
        /// </summary>
        public ILifetimeScope StartServices(bool registerUIServices)
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.FromLogContext()
                .Enrich.With(new InstallScopeLogEnricher(), new WindowsUsernameHashEnricher())
                .WriteTo.Console()
                .WriteTo.File(
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), BuildConfig.Instance.QBAppName, "Logs", "log-.txt"),
                    rollingInterval: RollingInterval.Day)
                .CreateLogger();

            var builder = new ContainerBuilder().AddCoreServices(Log.Logger);

            if (registerUIServices)
            {
                builder.AddUIServices();
            }

            var container = builder.Build();
            var scope = container.BeginLifetimeScope();
            scope.Disposer.AddInstanceForDisposal(container);

            return scope;
        }
    }
}
