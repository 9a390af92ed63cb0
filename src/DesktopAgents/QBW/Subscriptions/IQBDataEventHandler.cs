using Strongbox.QBW.Types;

namespace DesktopAgents.QBW.Subscriptions
{
    /// <summary>
    /// Receives the list and transaction change events QuickBooks delivers.
    /// </summary>
    public interface IQBDataEventHandler
    {
        void Receive(DataEvent dataEvent);
    }
}
