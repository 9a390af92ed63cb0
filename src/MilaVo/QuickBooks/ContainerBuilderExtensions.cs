/*
 * Two extension methods register services into an Autofac builder and return the same builder so
 * calls chain. AddCoreServices covers logging, caching, settings, the QuickBooks COM server,
 * connection and subscription managers, IPC and job processing. AddUIServices adds the status
 * icon, event handlers, HTTP, reminder, update and Redux store services on top.
 * ProgramArguments.StartServices always calls the first and calls the second only when asked, then
 * builds the container and returns a child scope. SingleInstance registrations are shared by the
 * whole container, InstancePerLifetimeScope ones are created once per scope, and
 * InstancePerDependency ones are new on each resolve.
 */
using Autofac;
using DesktopAgents;
using DesktopAgents.Services;
using DesktopAgents.Services.Implementation;
using DesktopAgents.UI;
using DesktopAgents.UI.Win32;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using Serilog;
using Strongbox;
using Strongbox.Agents;
using MilaVo.QuickBooks.Handlers;
using System;

namespace MilaVo.QuickBooks
{
    public static class ContainerBuilderExtensions
    {
        public static ContainerBuilder AddCoreServices(this ContainerBuilder builder, ILogger logger)
        {
            // Each lifetime scope gets its own logger, derived from the one passed in and tagged
            // with a fresh ScopeId Guid, so log entries from one scope share that tag.
            _ = builder
                .Register<ILogger>(s => logger.ForContext("ScopeId", Guid.NewGuid()))
                .AsImplementedInterfaces()
                .InstancePerLifetimeScope();

            // RegisterInstance under the static type IOptions<MemoryCacheOptions> supplies the
            // options that MemoryCache's constructor asks for.
            _ = builder
                .RegisterInstance(Options.Create(new MemoryCacheOptions()));

            _ = builder
                .RegisterType<MemoryCache>()
                .AsImplementedInterfaces()
                .SingleInstance();

            _ = builder
                .RegisterType<AppSettings>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Registered AsSelf because Program.Embedding resolves the concrete ComServer type.
            _ = builder
                .RegisterType<DesktopAgents.QBW.Subscriptions.ComServer>()
                .AsSelf()
                .SingleInstance();

            _ = builder
                .RegisterType<DesktopAgents.QBW.QBConnectionManager>()
                .AsImplementedInterfaces()
                .SingleInstance();

            _ = builder
                .RegisterType<DesktopAgents.QBW.SubscriptionManager>()
                .AsImplementedInterfaces()
                .SingleInstance();

            _ = builder
                .RegisterType<Services.ReminderSettingsStore>()
                .As<Services.IReminderSettingsStore>()
                .SingleInstance();

            _ = builder
                .RegisterType<Services.ConnectionService>()
                .As<Services.IConnectionService>()
                .SingleInstance();

            _ = builder
                .RegisterType<IPCServerFactory>()
                .As<IIPCServerFactory>()
                .SingleInstance();

            // With InstancePerDependency, every resolve, such as the one in Program.Connect, gets
            // a new client.
            _ = builder
                .RegisterType<IPCClient>()
                .As<IIPCClient>()
                .InstancePerDependency();

            _ = builder
                .RegisterType<Helpers.BrowserLauncher>()
                .AsImplementedInterfaces()
                .SingleInstance();

            _ = builder
                .RegisterType<NexusClientFactory>()
                .As<INexusClientFactory>()
                .SingleInstance();

            _ = builder
                .RegisterType<JobListener>()
                .As<IJobListener>()
                .SingleInstance();

            // Unlike the singletons around it, the job processor is created once per lifetime
            // scope.
            _ = builder
                .RegisterType<DesktopAgents.QBW.JobProcessor>()
                .AsImplementedInterfaces()
                .InstancePerLifetimeScope();

            _ = builder
                .RegisterType<Strongbox.Services.Implementation.MacroExpander>()
                .As<Strongbox.Services.IMacroExpander>()
                .SingleInstance();

            _ = builder
                .RegisterType<MessageBox>()
                .As<IMessageBox>()
                .SingleInstance();

            return builder;
        }

        /// <summary>
        /// Only runs when StartServices is passed true, which in Program means Embedding and
        /// Connect; the file-event and menu actions build without these registrations.
        /// </summary>
        public static ContainerBuilder AddUIServices(this ContainerBuilder builder)
        {
            _ = builder
                .RegisterType<CommandsService>()
                .AsImplementedInterfaces()
                .SingleInstance();

            _ = builder
                .RegisterType<JobEventHandler>()
                .As<ICollectionEventHandler>()
                .SingleInstance();

            _ = builder
                .RegisterType<QBFaultHandler>()
                .As<DesktopAgents.QBW.IQBFaultHandler>()
                .SingleInstance();

            _ = builder
                .RegisterType<Services.QBCompanyFileService>()
                .AsImplementedInterfaces()
                .SingleInstance();

            _ = builder
                .RegisterType<ConnectOrSyncService>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // A default-constructed configuration, shared as one instance because that is
            // Autofac's default for RegisterInstance.
            _ = builder
                .RegisterInstance(new HttpHandlerPoolConfiguration());

            _ = builder
                .RegisterType<HttpHandlerPool>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // WithParameter binds null to the constructor parameter named retryTimeSpans. The
            // match is by name, so renaming that parameter would stop this binding from applying.
            _ = builder
                .RegisterType<LocalHostAuthorizer>()
                .WithParameter("retryTimeSpans", null)
                .AsImplementedInterfaces()
                .SingleInstance();

            _ = builder
                .RegisterType<Services.Implementation.ConnectionListener>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // AutoActivate constructs the service as soon as the container is built, not at first
            // resolve. AsSelf additionally lets it be resolved by its concrete type.
            _ = builder
                .RegisterType<ReminderService>()
                .AsSelf()
                .AsImplementedInterfaces()
                .SingleInstance()
                .AutoActivate();

            _ = builder
                .RegisterType<UpdateService>()
                .As<IUpdateService>()
                .SingleInstance();

            _ = builder
                .RegisterType<QBUIExtensionSubscriptionEventHandler>()
                .AsImplementedInterfaces()
                .SingleInstance();

            _ = builder
                .RegisterType<QBUISubscriptionEventHandler>()
                .AsImplementedInterfaces()
                .SingleInstance();

            _ = builder
                .RegisterType<QBHttpListenerOnFileOpenCloseEventHandler>()
                .AsImplementedInterfaces()
                .SingleInstance();

            _ = builder
                .RegisterType<QBDataSubscriptionEventHandler>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Register the store for redux functionality
            var initialState = new Redux.ApplicationState();

            // The store is built from ApplicationReducer.Reduce and a default-constructed
            // ApplicationState, and one instance serves every resolve of its interfaces.
            _ = builder
                .RegisterInstance(new global::Redux.Store<Redux.ApplicationState>(Redux.ApplicationReducer.Reduce, initialState))
                .AsImplementedInterfaces()
                .SingleInstance();

            // Registered as IStartable, so Autofac resolves it and calls Start when the container
            // is built, without any explicit resolve.
            _ = builder
                .RegisterType<Redux.ObserverRegistrationManager>()
                .As<IStartable>()
                .InstancePerLifetimeScope();

            // Register the observers
            _ = builder
                .RegisterType<Redux.StatusIconObserver>()
                .As<IObserver<Redux.ApplicationState>>()
                .SingleInstance();

            // Register the Windows specific classes
            _ = builder
                .RegisterType<StatusIcon>()
                .As<IStatusIcon>()
                .SingleInstance();

            // InstancePerDependency, so each resolve gets a new dialog.
            _ = builder
                .RegisterType<ModalDialog>()
                .As<IModalDialog>()
                .InstancePerDependency();

            return builder;
        }
    }
}
