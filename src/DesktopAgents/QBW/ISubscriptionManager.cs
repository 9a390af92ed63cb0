using Strongbox.QBW.Types;
using System;
using System.Threading.Tasks;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Adds, reads and removes this application's QuickBooks event subscriptions: the company file
    /// open/close (UI) events and the UI extension menu.
    /// </summary>
    public interface ISubscriptionManager
    {
        /// <summary>
        /// Returns the status code of the add, or "0" when an identical subscription already exists.
        /// </summary>
        Task<string> AddOrReplaceSubscriptionToFileEvents(Guid subscriberId, Guid clsid, params CompanyFileEventOperation[] operations);

        Task<string> AddSubscriptionToFileEvents(Guid subscriberId, Guid clsid, params CompanyFileEventOperation[] operations);

        Task<string> AddUIMenu(Guid subscriberId, Guid clsid, AddToMenu addToMenuType, params MenuItem[] menuItems);

        Task<CompanyFileEventOperation[]> GetSubscribedFileEvents(Guid subscriberId);

        Task<(AddToMenu, Submenu, Guid)> GetUIMenu(Guid subscriberId);

        Task RemoveUIMenu(Guid subscriberId);

        (bool, Exception) SetFilePermissionsForRegisteredUIOnBehalfOfQuickBooks(Guid subscriberId);

        Task UnsubscribeFromFileEvents(Guid subscriberId);
    }
}
