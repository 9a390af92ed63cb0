// Stand-in for QuickBooks Desktop's request processor: the company data file it answers from, and
// the state file that keeps subscriptions and DataExt definitions and values between runs.
// The company file is <QBStubCompany> holding qbXML *Ret records (CompanyRet, PreferencesRet,
// HostRet, AccountRet, CustomerRet, Item*Ret, InvoiceRet, ...) and <ReportData> entries for
// reports. The state file is <QBStubState> with <Subscriptions> and one <Company File="..."> per
// company file, holding DataExtDefRet and <DataExt Target="..."><DataExtRet/></DataExt>.
namespace Interop.QBXMLRP2;

using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

internal static class CompanyData
{
    public const string RootName = "QBStubCompany";

    public static XElement Load(string file)
    {
        var root = XDocument.Load(file).Root;
        if (root == null || root.Name.LocalName != RootName)
            throw new InvalidDataException($"{file} is not a company data file (its root element must be {RootName}).");
        return root;
    }

    /// <summary>The company's HostRet: the QuickBooks that has the file open says what it is there.</summary>
    public static XElement Host(XElement company)
        => company.Element("HostRet") ?? throw new InvalidDataException("The company data file has no HostRet.");

    /// <summary>The qbXML versions the HostRet lists (SupportedQBXMLVersion).</summary>
    public static string[] QBXMLVersions(XElement host)
        => host.Elements("SupportedQBXMLVersion").Select(v => v.Value.Trim()).ToArray();

    /// <summary>Of the listed versions, subscriptions take those that are not a country's (CA2.0, UK2.0).</summary>
    public static string[] SubscriptionVersions(XElement host)
        => QBXMLVersions(host).Where(v => v.Length > 0 && char.IsDigit(v[0])).ToArray();
}

internal static class StateStore
{
    private static readonly object Sync = new object();

    /// <summary>
    /// Runs <paramref name="work"/> on the state read from the state file and writes the state
    /// back when the work says it changed it. Runs one at a time within the process; a named
    /// lock file keeps other processes out meanwhile.
    /// </summary>
    public static T Use<T>(Func<XElement, (T Result, bool Changed)> work)
    {
        lock (Sync)
        {
            var file = StandInFiles.StateFile;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (LockFile(file + ".lock"))
            {
                var state = File.Exists(file) && new FileInfo(file).Length > 0
                    ? XDocument.Load(file).Root
                    : new XElement("QBStubState");
                var (result, changed) = work(state);
                if (changed)
                {
                    var temp = file + ".tmp";
                    new XDocument(state).Save(temp);
                    File.Move(temp, file, overwrite: true);
                }
                return result;
            }
        }
    }

    public static XElement Subscriptions(XElement state)
    {
        var subscriptions = state.Element("Subscriptions");
        if (subscriptions == null)
        {
            subscriptions = new XElement("Subscriptions");
            state.Add(subscriptions);
        }
        return subscriptions;
    }

    public static XElement Company(XElement state, string companyFile)
    {
        var company = state.Elements("Company").FirstOrDefault(c => string.Equals((string)c.Attribute("File"), companyFile, StringComparison.OrdinalIgnoreCase));
        if (company == null)
        {
            company = new XElement("Company", new XAttribute("File", companyFile));
            state.Add(company);
        }
        return company;
    }

    private static FileStream LockFile(string path)
    {
        for (var attempt = 0; ; attempt++)
        {
            try
            {
                return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None, 1, FileOptions.DeleteOnClose);
            }
            catch (IOException) when (attempt < 100)
            {
                Thread.Sleep(50);
            }
        }
    }
}
