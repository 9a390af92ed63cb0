/*
 * Opens a QuickBooks exchange session for an application name, optionally naming a QuickBooks
 * file, and shuts the gateway down.
 */
using MilaVo.QuickBooks.QBFC;

namespace MilaVo.QuickBooks.Services
{
    public interface IQuickBooksFinancialInformationExchangeGateway
    {
        QBFinancialInformationExchangeSession StartSession(
            string appName,
            string qbFileName = null,
            bool openOnlyIfFileIsOpen = false);
        bool ShutDown();
    }
}
