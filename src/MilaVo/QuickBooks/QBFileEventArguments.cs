/*
 * Arguments for QBFileEvents: a required action at position 1 (-a or --action) and optional
 * subscriber ids at position 2 (-s or --subscriber-ids), comma-separated as in the usage examples.
 */
using PowerArgs;
using System;
using System.Collections.Generic;

namespace MilaVo.QuickBooks
{
    public class QBFileEventArguments : ProgramArguments
    {
        [ArgRequired, ArgPosition(1), ArgShortcut("a"), ArgShortcut("--action"), ArgShortcut(ArgShortcutPolicy.ShortcutsOnly)]
        public QBSubscriptionAction Action { get; set; }

        [ArgPosition(2), ArgShortcut("s"), ArgShortcut("--subscriber-ids"), ArgShortcut(ArgShortcutPolicy.ShortcutsOnly)]
        public List<Guid> SubscriberIds { get; set; }
    }
}
