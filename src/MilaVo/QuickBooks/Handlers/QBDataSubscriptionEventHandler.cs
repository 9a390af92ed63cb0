/*
 * Receives data events from a subscription and only logs each one, with its contents as structured
 * properties.
 */
using DesktopAgents.QBW.Subscriptions;
using Serilog;
using Strongbox.QBW.Types;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks.Handlers
{
    internal class QBDataSubscriptionEventHandler : ServiceBase, IQBDataEventHandler
    {
        public QBDataSubscriptionEventHandler(ILogger logger = null) : base(logger)
        {
        }

        public void Receive(DataEvent dataEvent)
        {
            const string MethodName = nameof(Receive);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            log.Information("handling a Data Event {@event}", dataEvent);
        }
    }
}
