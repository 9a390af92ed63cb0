/*
 * Checks a remote installers service for a newer version of this app and drives the update flow.
 * Each step is dispatched to the application store as checking, available, installing, deferred or
 * not available. An install opens a web page in the browser with the download address as a query
 * parameter. A required update installs after an informational box, while an optional one installs
 * only if the user answers yes. The method returns true only when that page was launched, and any
 * exception is logged and gives false.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using DesktopAgents;
using DesktopAgents.UI;
using MilaVo.QuickBooks.Helpers;
using MilaVo.QuickBooks.Redux;
using Redux;
using Serilog;
using Serilog.Context;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks
{
    public class UpdateService : ServiceBase, IUpdateService
    {
        public const string OptionalUpdateMessage = "An update is available. Would you like to install it now?";
        public const string RequiredUpdateMessage = "A required update is available. Click Ok to install it now.";

        public UpdateService(IAppInfo appInfo, INexusClientFactory nexusClientFactory, IMessageBox messageBox,
            IBrowserLauncher browserLauncher, IStore<ApplicationState> store, ILogger logger = null) : base(logger)
        {
            AppInfo = appInfo ?? throw new ArgumentNullException(nameof(appInfo));
            NexusClientFactory = nexusClientFactory ?? throw new ArgumentNullException(nameof(nexusClientFactory));
            MessageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
            BrowserLauncher = browserLauncher ?? throw new ArgumentNullException(nameof(browserLauncher));
            Store = store ?? throw new ArgumentNullException(nameof(store));
        }

        protected IAppInfo AppInfo { get; set; }

        protected IBrowserLauncher BrowserLauncher { get; set; }

        protected IMessageBox MessageBox { get; set; }

        protected INexusClientFactory NexusClientFactory { get; set; }

        protected IStore<ApplicationState> Store { get; set; }

        public async Task<bool> WillUpdateNow()
        {
            const string MethodName = nameof(WillUpdateNow);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            try
            {
                var productVersion = AppInfo.Version;
                // The installed version is attached to log entries written inside this block.
                using (LogContext.PushProperty("InstalledVersion", productVersion))
                {
                    var client = NexusClientFactory.CreateClient<IInstallersClient>();

                    NexusResponse<UpdateCheckResult> result;
                    using (log.ForContext("DependencyName", nameof(IInstallersClient)).BeginTimedOperation(
                        beginMessage: "Checking for updates.", completededMessage: null))
                    {
                        // Dispatched inside the timed block just before the request, so the store
                        // shows the check as in progress while it awaits.
                        Store.Dispatch(new CheckingForUpdates(productVersion));
                        result = await client.CheckForUpdateAsync("quickbooksdesktop", productVersion.ToString(),
                            AppInfo.AppVariant);
                    }

                    // From here on, the latest version is also on the log context.
                    using (LogContext.PushProperty("LatestVersion", result.Result.LatestVersion))
                    {
                        var allowSelfUpdate = false;

                        // If there's a required update, immediately launch the browser to install it
                        if (result.Result.UpdateRequired)
                        {
                            log.Warning("Required updates are pending.");
                            // A required update sets allowSelfUpdate before the box is shown, so
                            // the user cannot decline it. The box only informs.
                            allowSelfUpdate = true;
                            Store.Dispatch(new UpdateAvailable(productVersion, result.Result.LatestVersion,
                                result.Result.DownloadUrl, result.Result.UpdateRequired));

                            // Provide an OK to show a Required Update message and continue.
                            MessageBox.Information(RequiredUpdateMessage, AppInfo.AppName);
                        }
                        else if (result.Result.UpdateAvailable)
                        {
                            Store.Dispatch(new UpdateAvailable(productVersion, result.Result.LatestVersion,
                                result.Result.DownloadUrl, result.Result.UpdateRequired));

                            // If optional but recommended update, prompt user
                            log.Information(
                                "Updates are available. Prompting the user if they'd like to install them now.");
                            // Yes allows the install. No leaves it false and leads to
                            // UpdateDeferred below.
                            allowSelfUpdate = MessageBox.QuestionYesNo(OptionalUpdateMessage, AppInfo.AppName);
                        }

                        // Outcomes: a required update, or an optional one with yes, dispatches
                        // InstallingUpdates and returns true. An optional update with no
                        // dispatches UpdateDeferred, and no update dispatches UpdateNotAvailable,
                        // and those two return false.
                        if (allowSelfUpdate)
                        {
                            Store.Dispatch(new InstallingUpdates(productVersion, result.Result.LatestVersion,
                                result.Result.DownloadUrl, result.Result.UpdateRequired));
                            log.Information("Launching webpage to download and install the latest version of this software. Using downloadUrl={downloadUrl}",
                                result.Result.DownloadUrl);
                            // Encodes the whole download address so its own ?, & and = characters
                            // stay inside one parameter value; for example ?a=1&b=2 becomes
                            // %3Fa%3D1%26b%3D2.
                            var fullUrl = WebUtility.UrlEncode(result.Result.DownloadUrl);
                            BrowserLauncher.Launch($"https://www.lorravan.example/milavo?downloadUrl={fullUrl}");
                        }
                        else if (result.Result.UpdateAvailable)
                        {
                            // Will not self update, but show toast telling the user an update is available
                            Store.Dispatch(new UpdateDeferred(productVersion, result.Result.LatestVersion,
                                result.Result.DownloadUrl, result.Result.UpdateRequired));
                        }
                        else
                        {
                            Store.Dispatch(new UpdateNotAvailable(productVersion));
                        }

                        return allowSelfUpdate;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in the client, the request or the dialogs all end here. State already
                // dispatched, such as CheckingForUpdates, is left as it is.
                log.Error(ex, "Failed to check for updates.");
                return false;
            }
        }
    }
}
