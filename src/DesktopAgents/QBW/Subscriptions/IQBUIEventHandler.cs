using Strongbox.QBW.Types;

namespace DesktopAgents.QBW.Subscriptions
{
    /// <summary>
    /// Receives the company file open and close events QuickBooks delivers.
    /// </summary>
    public interface IQBUIEventHandler
    {
        void Receive(UIEvent uiEvent);
    }
}
