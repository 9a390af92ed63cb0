using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

// Data extensions: custom fields and an application's private data (OwnerID a GUID) on the
// company, list records and transactions. Elements are in qbXML order.

[System.Serializable]
public class DataExtRet
{
    public string OwnerID { get; set; }

    public string DataExtName { get; set; }

    public string DataExtType { get; set; }

    public string DataExtValue { get; set; }
}

[System.Serializable]
public class DataExtDefRet
{
    public string OwnerID { get; set; }

    public string DataExtID { get; set; }

    public string DataExtName { get; set; }

    public string DataExtType { get; set; }
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class DataExtDefAdd
{
    public string OwnerID { get; set; }

    public string DataExtName { get; set; }

    /// <summary>
    /// AMTTYPE, DATETIMETYPE, INTTYPE, PERCENTTYPE, PRICETYPE, QUANTYPE, STR1024TYPE or
    /// STR255TYPE.
    /// </summary>
    public string DataExtType { get; set; }
}

/// <summary>
/// A value on the company: OtherDataExtType is "Company".
/// </summary>
[System.Serializable]
[XmlType(AnonymousType = true)]
public class DataExtAdd
{
    public string OwnerID { get; set; }

    public string DataExtName { get; set; }

    public string OtherDataExtType { get; set; }

    public string DataExtValue { get; set; }
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public class DataExtMod
{
    public string OwnerID { get; set; }

    public string DataExtName { get; set; }

    public string OtherDataExtType { get; set; }

    public string DataExtValue { get; set; }
}
