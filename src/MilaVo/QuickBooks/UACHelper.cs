/*
 * Ensures the program runs with administrator rights by relaunching itself through the Windows
 * elevation prompt and exiting the current process. The relaunch carries the original arguments
 * plus a marker flag. A non-elevated process that already carries that flag returns without
 * relaunching, which stops any relaunch cycle.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;

namespace MilaVo.QuickBooks
{
    public class UACHelper
    {
        public const string ElevationRestartCommandLineFlag = "--elevation-restart";

        public static void EnsureProcessElevated(string[] cliArgs = null)
        {
            if (!ProcessIsElevated())
            {
                using var elevatedProcess = new Process();

                var argsWithoutExtraFlags = Environment.GetCommandLineArgs();
                // Checks the real command line for the marker, not cliArgs.
                if (argsWithoutExtraFlags.Any(a => a == ElevationRestartCommandLineFlag))
                {
                    // We've restarted at this point and are in a loop 
                    // waiting for users to respond to aUAC prompt.
                    return;
                }

                cliArgs = cliArgs ?? argsWithoutExtraFlags;

                // The first argument is taken as the program path. Its folder becomes the working
                // directory, and a name like app.dll becomes app.exe so the shell starts the
                // executable.
                var exeDirectory = Path.GetDirectoryName(cliArgs[0]);
                var exeName = Path.GetFileName(cliArgs[0])
                    .Replace(".dll", ".exe");

                elevatedProcess.StartInfo = new ProcessStartInfo
                {
                    UseShellExecute = true,
                    FileName = exeName,
                    Verb = "runas",
                    WorkingDirectory = exeDirectory,
                };

                foreach (var cliArg in cliArgs.Skip(1))
                {
                    elevatedProcess.StartInfo.ArgumentList.Add(cliArg);
                }

                elevatedProcess.StartInfo.ArgumentList.Add(ElevationRestartCommandLineFlag);

                elevatedProcess.Start();

                // Exits with code 0 right after starting the new process, without waiting for it.
                Environment.Exit(0);
            }
        }

        public static bool ProcessIsElevated()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
