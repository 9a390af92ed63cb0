/*
 * Arguments for the menu-extension action: a required action at position 1, optional
 * comma-separated subscriber ids at position 2, and an elevation-restart flag at position 3.
 */
using PowerArgs;
using System;
using System.Collections.Generic;

namespace MilaVo.QuickBooks
{
    public class QBUIMenuExtensionArguments : ProgramArguments
    {
        [ArgRequired, ArgPosition(1), ArgShortcut("a"), ArgShortcut("--action"), ArgShortcut(ArgShortcutPolicy.ShortcutsOnly)]
        public QBUIMenuExtensionAction Action { get; set; }
        
        /// <summary>
        /// OmitFromUsageDocs keeps this flag out of the help output, and only the
        /// --elevation-restart form is recognised.
        /// </summary>
        [OmitFromUsageDocs, ArgPosition(3), ArgShortcut("--elevation-restart"), ArgShortcut(ArgShortcutPolicy.ShortcutsOnly)]
        public bool IsElevatedRestart { get; set; }
        
        [ArgPosition(2), ArgShortcut("s"), ArgShortcut("--subscriber-ids"), ArgShortcut(ArgShortcutPolicy.ShortcutsOnly)]
        public List<Guid> SubscriberIds { get; set; }
    }
}
