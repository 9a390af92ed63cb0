using Strongbox.QBW.Types;

namespace DesktopAgents.QBW.Subscriptions
{
    /// <summary>
    /// Receives the clicks on this application's menu items in QuickBooks.
    /// </summary>
    public interface IQBUIExtensionEventHandler
    {
        void Receive(UIExtensionEvent uiExtensionEvent);
    }
}
