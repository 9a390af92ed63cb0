// Stand-in for QuickBooks Desktop's request processor (QBXMLRP2): the connection, session and
// ticket handling shared by RequestProcessor2Class and RequestProcessor3Class. Failures are
// COMExceptions with the HRESULTs QuickBooks gives; requests are answered by QbXmlProcessor.
namespace Interop.QBXMLRP2;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;

public abstract class RequestProcessorStandIn
{
    internal const uint XmlRequestParseError = 0x80040400;
    internal const uint FailedToOpenCompanyFile = 0x80040403;
    internal const uint AnotherCompanyFileIsOpen = 0x8004040A;
    internal const uint BeginSessionNotInvoked = 0x8004040C;
    internal const uint SessionTicketInvalid = 0x8004040D;
    internal const uint NoOpenConnection = 0x8004040F;
    internal const uint SessionAlreadyStarted = 0x80040411;
    internal const uint ConnectionAlreadyOpen = 0x80040412;
    internal const uint ApplicationNameRequired = 0x80040415;
    internal const uint NoCompanyFileOpen = 0x80040417;
    internal const uint QBXmlVersionNotSupported = 0x80040423;
    internal const uint MessageSetNotSupported = 0x80040429;

    private readonly object sync = new object();
    private readonly AuthPreferencesStandIn authPreferences;
    private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
    private bool connected;
    private QBXMLRPConnectionType connectionType;

    protected RequestProcessorStandIn()
    {
        this.authPreferences = new AuthPreferencesStandIn(this);
    }

    internal sealed class Session
    {
        public string CompanyFile;
        public bool ReadOnly;
        public QBXMLRPUnattendedModePrefType UnattendedMode;
        public QBXMLRPPersonalDataPrefType PersonalData;
    }

    /// <summary>The text of the last failure, for GetQBLastError.</summary>
    protected string LastError { get; private set; } = string.Empty;

    /// <summary>The QuickBooks version: the one the HostRet of the company file open in it gives.</summary>
    public virtual short MajorVersion => this.HostNumber("MajorVersion");

    public virtual short MinorVersion => this.HostNumber("MinorVersion");

    /// <summary>HostRet gives no release number, so the stand-in reports none (0).</summary>
    public virtual short ReleaseNumber => 0;

    /// <summary>
    /// Always release in this stub, while the real processor reports the release level it actually
    /// has.
    /// </summary>
    public virtual QBXMLRPReleaseLevel ReleaseLevel => QBXMLRPReleaseLevel.release;

    public virtual QBXMLRPConnectionType ConnectionType
    {
        get { lock (this.sync) { return this.connected ? this.connectionType : QBXMLRPConnectionType.unknown; } }
    }

    public virtual IAuthPreferences AuthPreferences => this.authPreferences;

    public virtual string[] QBXMLVersionsForSubscription => CompanyData.SubscriptionVersions(this.OpenHost());

    public virtual void OpenConnection(string appID, string appName)
        => this.OpenConnection2(appID, appName, QBXMLRPConnectionType.localQBD);

    public virtual void OpenConnection2(string appID, string appName, QBXMLRPConnectionType connPref)
    {
        lock (this.sync)
        {
            if (this.connected)
                throw this.Fail(ConnectionAlreadyOpen, "A connection is already open; close it before opening another.");
            if (string.IsNullOrEmpty(appName))
                throw this.Fail(ApplicationNameRequired, "An application name is required to open a connection.");
            this.connected = true;
            this.connectionType = connPref == QBXMLRPConnectionType.unknown ? QBXMLRPConnectionType.localQBD : connPref;
            this.LastError = string.Empty;
        }
    }

    public virtual void CloseConnection()
    {
        lock (this.sync)
        {
            this.connected = false;
            this.sessions.Clear();
        }
    }

    /// <summary>
    /// "" means the company file open in QuickBooks, which is the stand-in's company file when it
    /// exists. Another path must name that same file.
    /// </summary>
    public virtual string BeginSession(string qbFileName, QBFileMode reqFileMode)
    {
        lock (this.sync)
        {
            if (!this.connected)
                throw this.Fail(NoOpenConnection, "There is no open connection to QuickBooks; call OpenConnection first.");
            if (this.sessions.Count > 0)
                throw this.Fail(SessionAlreadyStarted, "A session is already in progress; end it before beginning another.");

            var open = StandInFiles.CompanyFile;
            var openExists = File.Exists(open);
            if (string.IsNullOrEmpty(qbFileName))
            {
                if (!openExists)
                    throw this.Fail(NoCompanyFileOpen, "No company file is open in QuickBooks and none was specified.");
            }
            else if (!File.Exists(qbFileName))
            {
                throw this.Fail(FailedToOpenCompanyFile, $"Could not open the company file {qbFileName}.");
            }
            else if (openExists && !SamePath(qbFileName, open))
            {
                throw this.Fail(AnotherCompanyFileIsOpen, $"Could not open {qbFileName}: another company file ({open}) is already open.");
            }

            // reqFileMode is never read, so every mode loads the file the same way, while
            // QuickBooks opens the company file in the single-user or multi-user mode that is
            // asked for.
            var file = Path.GetFullPath(string.IsNullOrEmpty(qbFileName) ? open : qbFileName);
            try
            {
                CompanyData.Load(file);
            }
            catch (Exception e) when (e is System.Xml.XmlException || e is IOException || e is InvalidDataException)
            {
                throw this.Fail(FailedToOpenCompanyFile, $"Could not open the company file {file}: {e.Message}");
            }

            var ticket = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
            this.sessions[ticket] = new Session
            {
                CompanyFile = file,
                ReadOnly = this.authPreferences.RequestedReadOnly,
                UnattendedMode = this.authPreferences.RequestedUnattendedMode,
                PersonalData = this.authPreferences.RequestedPersonalData,
            };
            return ticket;
        }
    }

    public virtual void EndSession(string ticket)
    {
        lock (this.sync)
        {
            this.SessionFor(ticket);
            this.sessions.Remove(ticket);
        }
    }

    public virtual string GetCurrentCompanyFileName(string ticket)
    {
        lock (this.sync)
        {
            return this.SessionFor(ticket).CompanyFile;
        }
    }

    public virtual string[] get_QBXMLVersionsForSession(string ticket)
    {
        lock (this.sync)
        {
            return CompanyData.QBXMLVersions(this.Host(this.SessionFor(ticket).CompanyFile));
        }
    }

    /// <summary>Returns the response as a BSTR; the caller frees it.</summary>
    public virtual IntPtr ProcessRequest(string ticket, string inputRequest)
    {
        Session session;
        lock (this.sync)
        {
            session = this.SessionFor(ticket);
        }
        string response;
        try
        {
            response = QbXmlProcessor.ProcessRequest(session, inputRequest);
        }
        catch (QbXmlFault fault)
        {
            throw this.Fail(fault.HResult32, fault.Message);
        }
        // The answer goes back as a BSTR pointer that the caller must free, while the interop
        // class's ProcessRequest returns a string.
        return Marshal.StringToBSTR(response);
    }

    /// <summary>
    /// Needs a connection but no session, and takes the qbXML versions of the company file open in
    /// QuickBooks; returns the response as a BSTR.
    /// </summary>
    public virtual IntPtr ProcessSubscription(string inputRequest)
    {
        lock (this.sync)
        {
            if (!this.connected)
                throw this.Fail(NoOpenConnection, "There is no open connection to QuickBooks; call OpenConnection first.");
        }
        var versions = CompanyData.SubscriptionVersions(this.OpenHost());
        string response;
        try
        {
            response = QbXmlProcessor.ProcessSubscription(inputRequest, versions);
        }
        catch (QbXmlFault fault)
        {
            throw this.Fail(fault.HResult32, fault.Message);
        }
        // Returned as a BSTR pointer for the caller to free, while the interop class's
        // ProcessSubscription returns a string.
        return Marshal.StringToBSTR(response);
    }

    internal Session SessionFor(string ticket)
    {
        lock (this.sync)
        {
            if (!this.connected)
                throw this.Fail(NoOpenConnection, "There is no open connection to QuickBooks; call OpenConnection first.");
            if (this.sessions.Count == 0)
                throw this.Fail(BeginSessionNotInvoked, "BeginSession has not been called or did not succeed.");
            if (ticket == null || !this.sessions.TryGetValue(ticket, out var session))
                throw this.Fail(SessionTicketInvalid, "The session ticket is not valid.");
            return session;
        }
    }

    /// <summary>The HostRet of the company file open in QuickBooks: what QuickBooks says of itself.</summary>
    private XElement OpenHost()
    {
        var file = StandInFiles.CompanyFile;
        if (!File.Exists(file))
            throw this.Fail(NoCompanyFileOpen, "No company file is open in QuickBooks.");
        return this.Host(file);
    }

    private XElement Host(string file)
    {
        try
        {
            return CompanyData.Host(CompanyData.Load(file));
        }
        catch (Exception e) when (e is System.Xml.XmlException || e is IOException || e is InvalidDataException)
        {
            throw this.Fail(FailedToOpenCompanyFile, $"Could not read the company file {file}: {e.Message}");
        }
    }

    private short HostNumber(string name)
    {
        if (!short.TryParse((string)this.OpenHost().Element(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
            throw this.Fail(FailedToOpenCompanyFile, $"The HostRet of the company file gives no {name}.");
        return number;
    }

    internal COMException Fail(uint hresult, string message)
    {
        this.LastError = message;
        return new COMException(message, unchecked((int)hresult));
    }

    private static bool SamePath(string a, string b)
        => string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.OrdinalIgnoreCase);
}

/// <summary>A failure that QuickBooks reports as a COMException instead of a status.</summary>
internal sealed class QbXmlFault : Exception
{
    public QbXmlFault(uint hresult, string message) : base(message)
    {
        this.HResult32 = hresult;
    }

    public uint HResult32 { get; }
}
