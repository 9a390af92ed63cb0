using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class AccountQueryRqType : IQBMessageRequest
{

    private object[] itemsField;

    private ItemsChoiceType30[] itemsElementNameField;

    private string[] includeRetElementField;

    private string[] ownerIDField;

    private string requestIDField;

    private AccountQueryRqTypeMetaData metaDataField;

    public AccountQueryRqType() {
        this.metaDataField = AccountQueryRqTypeMetaData.NoMetaData;
    }

    [System.Xml.Serialization.XmlElementAttribute("AccountType", typeof(AccountType))]
    [System.Xml.Serialization.XmlElementAttribute("ActiveStatus", typeof(ActiveStatus))]
    [System.Xml.Serialization.XmlElementAttribute("CurrencyFilter", typeof(CurrencyFilter))]
    [System.Xml.Serialization.XmlElementAttribute("FromModifiedDate", typeof(string))]
    [System.Xml.Serialization.XmlElementAttribute("FullName", typeof(string))]
    [System.Xml.Serialization.XmlElementAttribute("ListID", typeof(string))]
    [System.Xml.Serialization.XmlElementAttribute("MaxReturned", typeof(string), DataType="integer")]
    [System.Xml.Serialization.XmlElementAttribute("NameFilter", typeof(NameFilter))]
    [System.Xml.Serialization.XmlElementAttribute("NameRangeFilter", typeof(NameRangeFilter))]
    [System.Xml.Serialization.XmlElementAttribute("ToModifiedDate", typeof(string))]
    [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
    public object[] Items {
        get {
            return this.itemsField;
        }
        set {
            this.itemsField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public ItemsChoiceType30[] ItemsElementName {
        get {
            return this.itemsElementNameField;
        }
        set {
            this.itemsElementNameField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
    public string[] IncludeRetElement {
        get {
            return this.includeRetElementField;
        }
        set {
            this.includeRetElementField = value;
        }
    }


    [XmlElement("OwnerID")]
    public string[] OwnerID
    {
        get
        {
            return this.ownerIDField;
        }
        set
        {
            this.ownerIDField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string requestID {
        get {
            return this.requestIDField;
        }
        set {
            this.requestIDField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(AccountQueryRqTypeMetaData.NoMetaData)]
    public AccountQueryRqTypeMetaData metaData {
        get {
            return this.metaDataField;
        }
        set {
            this.metaDataField = value;
        }
    }
}
