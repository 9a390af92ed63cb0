/*
 * Command-line entry point. PowerArgs picks an action from the first argument and binds the rest
 * to that action's argument class, and Main turns the outcome into an exit code. Every action
 * calls StartServices on its arguments to set up logging and an Autofac scope, then resolves what
 * it needs from that scope. Embedding runs the COM server, and Connect hands a URL's host to a
 * locally running application over IPC. The other two actions add or remove QuickBooks file-event
 * subscriptions and a company menu item, catching and logging their own failures.
 */
using Autofac;
using DesktopAgents;
using DesktopAgents.QBW;
using DesktopAgents.QBW.Subscriptions;
using DesktopAgents.Services;
using DesktopAgents.UI;
using DesktopAgents.UI.Win32;
using DesktopAgents.WinApi;
using PowerArgs;
using Serilog;
using Strongbox.QBW.Types;
using System;
using System.Threading.Tasks;

namespace MilaVo.QuickBooks
{
    public class Program
    {
        #region Arguments

        /// <summary>
        /// HelpHook makes -? or --help print the generated usage; actions marked OmitFromUsageDocs
        /// stay out of it.
        /// </summary>
        [ArgShortcut("?"), ArgShortcut("--help"), ArgShortcut(ArgShortcutPolicy.ShortcutsOnly), ArgDescription("Shows this help."), HelpHook]
        public bool Help { get; set; }

        #endregion

        /// <summary>
        /// STAThread puts the main thread in a single-threaded COM apartment before any action
        /// runs.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // InvokeAction parses args, matches the first one to an ArgActionMethod and calls it
            // with the bound argument object. Returning 0 only means that call finished, including
            // actions that logged a failure and returned normally.
            try
            {
                // Parse the input arguments
                Args.InvokeAction<Program>(args);

                // Everything was OK
                return 0;
            }
            catch (ArgException argEx)
            {
                // Show the user the error
                Console.WriteLine("Incorrect program arguments. Use '--help' for usage.");
                Console.WriteLine(argEx.Message);

                // Bad arguments return 1, so callers can tell a usage error from success by exit
                // code.
                return 1;
            }
            catch (Exception ex)
            {
                // A generic exception occured
                Log.Logger.Error(ex, "A general program error occured. Shutting down.");

                // The log entry above is only written if StartServices already set Log.Logger,
                // since Serilog's default logger is silent. With a console attached the details go
                // to it; otherwise a message box shows the exception type, message and stack
                // trace.
                if (DesktopAgents.WinApi.ConsoleUtil.ConsoleIsAttached())
                {
                    Console.WriteLine("An error occurred.");
                    Console.WriteLine(ex.Message);
                    Console.Write(ex.StackTrace);
                }
                else
                {
                    // MessageBox is constructed directly, because Main holds no container to
                    // resolve IMessageBox from.
                    new MessageBox(null).Error(
                        $"{BuildConfig.Instance.QBAppName} encountered a problem and will shutdown." +
                        $"\n\nException Type:{ex.GetType().FullName}" +
                        $"\nException Message:{ex.Message}" +
                        $"\nException Stacktrace:{ex.StackTrace}",
                        BuildConfig.Instance.QBAppName);
                }

                // Unexpected failures exit with 13804, distinct from 0 for success and 1 for
                // argument errors.
                return 13804;
            }
            finally
            {
                // Logger will do cleanup actions upon program exit
                Log.CloseAndFlush();
            }
        }

        [ArgActionMethod, ArgShortcut("-embedding"), ArgShortcut(ArgShortcutPolicy.ShortcutsOnly)]
        [ArgDescription("Application started as COM out-of-proc server. Not intended for direct consumption."), OmitFromUsageDocs]
        public void Embedding(ProgramArguments args)
        {
            // StartServices(true) also registers the UI services, so the Redux store, the
            // auto-activated ReminderService and the IStartable registrations exist while the COM
            // server runs. The container is disposed only after Run returns.
            using (ILifetimeScope servicesScope = args.StartServices(true))
            {
                ILogger log = servicesScope.Resolve<ILogger>().ForContext<Program>().ForContext("MethodName", "Embedding");
                log.Information("Executing action {MethodName} with {@args}", nameof(Embedding), args);

                ComServer comServer = servicesScope.Resolve<ComServer>();

                comServer.Run();
            }
        }

        [ArgActionMethod, ArgDescription("Application started via URL protocol (from web browser). Not intended for direct consumption."), OmitFromUsageDocs] 
        public async Task Connect(ConnectArguments args)
        {
            using (ILifetimeScope servicesScope = args.StartServices(true))
            {
                ILogger log = servicesScope.Resolve<ILogger>().ForContext<Program>().ForContext("MethodName", "Connect");
                log.Information("Executing action {MethodName} with {@args}", nameof(Connect), args);

                if (Uri.TryCreate(args.Url, UriKind.Absolute, out var url))
                {
                    var settings = servicesScope.Resolve<IQBAppSettings>();
                    var ipcClient = servicesScope.Resolve<IIPCClient>();
                    var messageBox = servicesScope.Resolve<IMessageBox>();

                    ConnectionRequestMessageResponse response = null;

                    // The request is addressed with settings.AppId. The loop ends when a send
                    // succeeds or the user cancels, and each OK click waits 3000 ms before trying
                    // again, with no limit on the number of retries.
                    while (!ipcClient.TrySendRequest(settings.AppId, new ConnectionRequestMessage(url.Host), out response))
                    {
                        log.Warning("Unable to communicate with the local server application. Prompting the user to open a quickbooks company file so it will be launched.");

                        if (messageBox.QuestionOkCancel(
                            "We weren't able to connect to your QuickBooks company file.\n\n" +
                            "Please open the company file that you would like to connect and then click Ok.\n\n" +
                            "If the issue persists, please reach out to our support team for help.",
                            "Unable to connect to company file"))
                        {
                            log.Information("The user clicked ok, implying they have opened their company file. Will re-attempt to communicate with the server.");
                            await Task.Delay(3000);
                            // Retry the connection
                            continue;
                        }
                        else
                        {
                            log.Information("The user cancelled the attempt to signal the local application server.");
                        }

                        break;
                    }

                    // Only a reply with Success true counts. A cancelled attempt may leave
                    // response null, which the ?. check also reports as failure.
                    if (response?.Success == true)
                    {
                        log.Information("Successfully communicated with the locally running application.");
                    }
                    else
                    {
                        log.Error("Failed to communicate with the locally running application.");
                    }

                    // Returning here skips the invalid-URI error below; neither path changes the
                    // exit code.
                    return;
                }

                log.Error("Invalid program argument. Expected a valid URI.");
            }
        }

        [ArgActionMethod, ArgDescription("Subscribe or unsubscribe from QuickBooks open and close file events."), ArgExample("{ExeName} QBFileEvents subscribe", "Subscribe to the open and close file events."), ArgExample("{ExeName} QBFileEvents unsubscribe", "Unsubscribe from the open and close file events."), ArgExample("{ExeName} QBFileEvents unsubscribe --subscriber-ids 7037E3D9-5225-43E7-AC24-EC4DB97C5011,FFEBF3CF-A4FB-4C51-BA0C-50E223E85EF8", "Unsubscribe from the open and close file events using the specified subscriber ids.")]
        public async Task QBFileEvents(QBFileEventArguments args)
        {
            // StartServices(false) registers only the core services, which include the
            // subscription manager this action uses.
            using (ILifetimeScope servicesScope = args.StartServices(false))
            {
                ILogger log = servicesScope.Resolve<ILogger>().ForContext<Program>().ForContext("MethodName", nameof(QBFileEvents));
                log.Information("Executing action {MethodName} with {@args}", nameof(QBFileEvents), args);

                var config = servicesScope.Resolve<IQBSubscriptionConfig>();
                var subscriptionManager = servicesScope.Resolve<ISubscriptionManager>();

                if (args.Action == QBSubscriptionAction.Unsubscribe)
                {
                    // Without --subscriber-ids only the configured subscriber id is unsubscribed;
                    // with them, the configured id is used only if it is listed.
                    var subscriberIds = args.SubscriberIds ?? new System.Collections.Generic.List<Guid>() { config.SubscriberId };

                    foreach (var subscriberId in subscriberIds)
                    {
                        // Each id is tried on its own, so one failing unsubscribe is logged and
                        // the remaining ids are still processed.
                        try
                        {
                            await subscriptionManager.UnsubscribeFromFileEvents(subscriberId);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "Failed to unsubscribe from any existing QuickBooks file events due to an exception.");
                        }
                    }
                }
                else if (args.Action == QBSubscriptionAction.Subscribe)
                {
                    try
                    {
                        log.Information("Attempting to subscribe to company file open/close event operations.");
                        
                        // Subscribes the configured subscriber id and CLSID to both Close and Open
                        // company file events, adding or replacing any existing subscription.
                        var result = await subscriptionManager.AddOrReplaceSubscriptionToFileEvents(
                            config.SubscriberId,
                            config.CLSID,
                            CompanyFileEventOperation.Close,
                            CompanyFileEventOperation.Open);

                        // A non-Ok status code is only logged, not thrown, so the process still
                        // exits with 0.
                        if (result == QBErrorCodes.StatusCodes.Ok)
                        {
                            log.Information("Successfully subscribed to QuickBooks file events.");
                        }
                        else
                        {
                            log.Error("Failed to subscribe to QuickBooks file events. StatusCode={statusCode}.", result);
                        }

                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "Failed to subscribe to company open/close event operations due to an exception.");
                    }
                }
                else
                {
                    // Reached for any Action value other than the two handled above.
                    log.Error($"Unexpected program argument Action={args.Action}.");
                }
            }
        }

        [ArgActionMethod, ArgDescription("Add, remove or toggle the QuickBooks menu item that connects or syncs the open company file. Asks for administrator rights."), ArgExample("{ExeName} QBUIMenuExtension toggle", "Remove the menu item if QuickBooks has it, else add it."), ArgExample("{ExeName} QBUIMenuExtension add", "Add the menu item."), ArgExample("{ExeName} QBUIMenuExtension remove --subscriber-ids 7037E3D9-5225-43E7-AC24-EC4DB97C5011,FFEBF3CF-A4FB-4C51-BA0C-50E223E85EF8", "Remove the menu items of the specified subscriber ids.")]
        public async Task QBUIMenuExtension(QBUIMenuExtensionArguments args)
        {
            // Relaunches elevated (with --elevation-restart) and exits when not elevated; setting
            // the registered UI file's permissions needs administrator rights.
            UACHelper.EnsureProcessElevated();

            await ChangeUIMenuExtension(args);
        }

        /// <summary>
        /// Unlike QBUIMenuExtension, this does no elevation check, and it builds its own core-only
        /// services scope.
        /// </summary>
        internal static async Task ChangeUIMenuExtension(QBUIMenuExtensionArguments args)
        {
            using (ILifetimeScope servicesScope = args.StartServices(false))
            {
                ILogger log = servicesScope.Resolve<ILogger>().ForContext<Program>().ForContext("MethodName", nameof(QBUIMenuExtension));
                log.Information("Executing action {MethodName} with {@args}", nameof(QBUIMenuExtension), args);

                var config = servicesScope.Resolve<IQBSubscriptionConfig>();
                var subscriptionManager = servicesScope.Resolve<ISubscriptionManager>();
                // Copied into a local so Toggle can be replaced by the concrete Add or Remove
                // without changing args.
                var action = args.Action;

                if (action == QBUIMenuExtensionAction.Toggle)
                {
                    // A null Submenu means QuickBooks has no menu for the configured subscriber id.
                    var (_, submenu, _) = await subscriptionManager.GetUIMenu(config.SubscriberId);
                    // Toggle looks only at the configured subscriber id. For example, if a menu
                    // exists for it, Toggle becomes Remove, which then removes the
                    // --subscriber-ids entries instead of that id when they are given.
                    action = submenu == null ? QBUIMenuExtensionAction.Add : QBUIMenuExtensionAction.Remove;
                }

                if (action == QBUIMenuExtensionAction.Remove)
                {
                    // Uses the same default as QBFileEvents: the configured id unless
                    // --subscriber-ids was given. Each removal failure is logged and the loop
                    // continues.
                    foreach (var subscriberId in args.SubscriberIds ?? new System.Collections.Generic.List<Guid>() { config.SubscriberId })
                    {
                        try
                        {
                            await subscriptionManager.RemoveUIMenu(subscriberId);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "Failed to remove the QuickBooks menu extension due to an exception.");
                        }
                    }
                }
                else if (action == QBUIMenuExtensionAction.Add)
                {
                    // Add always uses the configured subscriber id and ignores --subscriber-ids.
                    // An exception from AddUIMenu skips the permission step.
                    try
                    {
                        // The item raises the tag QBUIExtensionSubscriptionEventHandler answers.
                        await subscriptionManager.AddUIMenu(config.SubscriberId, config.CLSID, AddToMenu.Company,
                            new MenuItem { MenuText = Commands.ConnectOrSyncOpenCompanyFile.Label, EventTag = QuickBooksEvents.Tags.ConnectOrSync });

                        // Returns a success flag and an error instead of throwing. A failure is
                        // only logged and leaves the added menu item in place.
                        var (succeeded, error) = subscriptionManager.SetFilePermissionsForRegisteredUIOnBehalfOfQuickBooks(config.SubscriberId);

                        if (!succeeded)
                        {
                            log.Error(error, "Failed to set the file permissions of the registered QuickBooks menu extension.");
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "Failed to add the QuickBooks menu extension due to an exception.");
                    }
                }
            }
        }
    }
}
