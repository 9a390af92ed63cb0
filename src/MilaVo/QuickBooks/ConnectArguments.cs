/*
 * Arguments for the Connect action: one required URL, given by position or with -u or --url.
 */
using PowerArgs;

namespace MilaVo.QuickBooks
{
    public class ConnectArguments : ProgramArguments
    {
        [ArgRequired, ArgPosition(1), ArgShortcut("u"), ArgShortcut("--url"), ArgShortcut(ArgShortcutPolicy.ShortcutsOnly)]
        public string Url { get; set; }
    }
}
