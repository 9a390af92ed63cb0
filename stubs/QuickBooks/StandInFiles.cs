// Stand-in for QuickBooks Desktop's request processor: where the company file and the state file
// are. QBSTUB_COMPANY_FILE names the company data file that is "open in QuickBooks" (default:
// company.xml beside this assembly; a path that does not exist means no company file is open).
// QBSTUB_STATE_FILE names the file that keeps subscriptions and DataExt values between runs
// (default: qbstub/state.xml in the temp folder).
namespace Interop.QBXMLRP2;

using System;
using System.IO;

internal static class StandInFiles
{
    public const string CompanyFileVariable = "QBSTUB_COMPANY_FILE";
    public const string StateFileVariable = "QBSTUB_STATE_FILE";

    public static string CompanyFile
    {
        get
        {
            var path = Environment.GetEnvironmentVariable(CompanyFileVariable);
            return string.IsNullOrEmpty(path)
                ? Path.Combine(Path.GetDirectoryName(typeof(StandInFiles).Assembly.Location) ?? AppContext.BaseDirectory, "company.xml")
                : Path.GetFullPath(path);
        }
    }

    public static string StateFile
    {
        get
        {
            var path = Environment.GetEnvironmentVariable(StateFileVariable);
            return string.IsNullOrEmpty(path)
                ? Path.Combine(Path.GetTempPath(), "qbstub", "state.xml")
                : Path.GetFullPath(path);
        }
    }
}
