// Stand-in for QuickBooks Desktop's request processor: the authorization preferences an
// application sets before BeginSession. The stand-in grants what is asked, and a read-only
// session is refused the requests that write.
namespace Interop.QBXMLRP2;

internal sealed class AuthPreferencesStandIn : IAuthPreferences2, IAuthPreferences
{
    private readonly RequestProcessorStandIn processor;

    public AuthPreferencesStandIn(RequestProcessorStandIn processor)
    {
        this.processor = processor;
    }

    public bool RequestedReadOnly { get; private set; }

    public QBXMLRPUnattendedModePrefType RequestedUnattendedMode { get; private set; } = QBXMLRPUnattendedModePrefType.umpOptional;

    public QBXMLRPPersonalDataPrefType RequestedPersonalData { get; private set; } = QBXMLRPPersonalDataPrefType.pdpOptional;

    public bool WasAuthPreferencesObeyed(string ticket)
    {
        this.processor.SessionFor(ticket);
        return true;
    }

    public bool GetIsReadOnly(string ticket) => this.processor.SessionFor(ticket).ReadOnly;

    public void PutIsReadOnly(bool isReadOnly) => this.RequestedReadOnly = isReadOnly;

    public QBXMLRPUnattendedModePrefType GetUnattendedModePref(string ticket) => this.processor.SessionFor(ticket).UnattendedMode;

    public void PutUnattendedModePref(QBXMLRPUnattendedModePrefType unattendedModePref) => this.RequestedUnattendedMode = unattendedModePref;

    public QBXMLRPPersonalDataPrefType GetPersonalDataPref(string ticket) => this.processor.SessionFor(ticket).PersonalData;

    public void PutPersonalDataPref(QBXMLRPPersonalDataPrefType personalDataPref) => this.RequestedPersonalData = personalDataPref;

    /// <summary>Flags 1 to 4 name the editions to allow; the stand-in is every edition.</summary>
    public void PutAuthFlags(int authFlags)
    {
    }
}
