using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

// The company record (CompanyQueryRs) and the preferences record (PreferencesQueryRs), with the
// members the program reads. qbXML booleans arrive as the text "true" or "false".

[System.Serializable]
public class CompanyRet
{
    public string IsSampleCompany { get; set; }

    public string CompanyName { get; set; }

    public string LegalCompanyName { get; set; }

    public Address Address { get; set; }

    public string Phone { get; set; }

    public string CompanyWebSite { get; set; }

    public FirstMonthFiscalYear FirstMonthFiscalYear { get; set; }

    [XmlIgnore]
    public bool FirstMonthFiscalYearSpecified { get; set; }

    public AccountantCopy AccountantCopy { get; set; }

    /// <summary>
    /// The company's data extension values of the owners a CompanyQuery names in OwnerID.
    /// </summary>
    [XmlElement("DataExtRet")]
    public DataExtRet[] DataExtRet { get; set; }
}

[System.Serializable]
public class Address
{
    public string Addr1 { get; set; }

    public string Addr2 { get; set; }

    public string City { get; set; }

    public string PostalCode { get; set; }
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class AccountantCopy
{
    public string AccountantCopyExists { get; set; }
}

/// <summary>
/// Declared in calendar order from 0, as QBDMacroExpander relies on: (int)April is 3, the month
/// before it.
/// </summary>
[System.Serializable]
public enum FirstMonthFiscalYear
{
    January,
    February,
    March,
    April,
    May,
    June,
    July,
    August,
    September,
    October,
    November,
    December,
}

[System.Serializable]
public class PreferencesRet
{
    public MultiCurrencyPreferences MultiCurrencyPreferences { get; set; }
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class MultiCurrencyPreferences
{
    public string IsMultiCurrencyOn { get; set; }
}
