/*
 * Handles COM errors from the accounting application connection. Only the error meaning a modal
 * dialog blocks the connection is acted on, by asking the user to dismiss it. The returned task is
 * already complete and carries whether the fault counts as dealt with.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using DesktopAgents.QBW;
using DesktopAgents.UI;
using Serilog;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks.Handlers
{
    public class QBFaultHandler : ServiceBase, IQBFaultHandler
    {
        public QBFaultHandler(IQBAppSettings settings, IMessageBox messageBox, ILogger logger = null) : base(logger)
        {
            AppSettings = settings ?? throw new ArgumentNullException(nameof(settings));
            MessageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
        }

        protected IQBAppSettings AppSettings { get; set; }
        protected IMessageBox MessageBox { get; set; }


        public Task<bool> Handle(COMException exception)
        {
            const string MethodName = nameof(Handle);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            var handled = false;

            // Any other HRESULT leaves handled false without prompting.
            if (exception.GetHResult() == QBErrorCodes.ComHResults.ModalDialogMustBeDismissedByUser)
            {
                log.Warning(
                    "Unable to connect to QuickBooks because there is a UI modal that needs to be dismissed by the user. Prompting the user to resolve the issue now.");
                // Going by the branches below, true means OK was clicked, and that choice becomes
                // the result.
                handled = MessageBox.QuestionOkCancel(
                    text:
                    "We are unable connect to your company file.\n\n" +
                    "Please close any open notification windows within QuickBooks, and then click Ok to continue.",
                    AppSettings.AppName);

                if (handled)
                {
                    log.Information("The user has clicked OK, implying that they closed/dismissed the window. Proceeding...");
                    // Blocks the calling thread for five seconds before returning true. This runs
                    // synchronously, so the Task is complete by the time it is returned.
                    Thread.Sleep(TimeSpan.FromSeconds(5));
                }
                else
                {
                    log.Warning("The user clicked Cancel, implying that they don't want to dismiss the window. Downstream processing will likely fail.");
                }
            }

           

            return Task.FromResult(handled);
        }
    }
}
