using System;

namespace MilaVo.QuickBooks
{
    /// <summary>
    /// The commands the program registers and executes by id: the status icon menu shows the
    /// ones included in it, in their sort order.
    /// </summary>
    public static class Commands
    {
        public static readonly CommandDescriptor ConnectOrSyncOpenCompanyFile = new CommandDescriptor(
            new Guid("e94ceab0-0da2-4c9c-919a-6172e5850159"), "Sync Company File", true, 1);

        public static readonly CommandDescriptor OpenReminderSettingsDialog = new CommandDescriptor(
            new Guid("6f05e6bd-facd-4508-9d4e-8e3c10da4ab1"), "Reminder Settings", true, 2);

        /// <summary>
        /// Run on every company file open; not shown in the menu.
        /// </summary>
        public static readonly CommandDescriptor ReadLastSyncedTimestamp = new CommandDescriptor(
            new Guid("72b7ac57-8fcc-45f3-9ebb-12749b013644"), "Read Last Synced Timestamp", false);
    }
}
