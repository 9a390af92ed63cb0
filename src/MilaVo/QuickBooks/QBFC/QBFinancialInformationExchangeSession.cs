namespace MilaVo.QuickBooks.QBFC
{
    /// <summary>
    /// A session with QuickBooks through its financial information exchange (QBFC) COM library, as
    /// IQuickBooksFinancialInformationExchangeGateway.StartSession returns it. Nothing in the
    /// program uses a member of it.
    /// </summary>
    public class QBFinancialInformationExchangeSession
    {
    }
}
