using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class AccountModRqType : IQBMessageRequest
{

    private AccountMod accountModField;

    private string[] includeRetElementField;

    private string requestIDField;

    public AccountMod AccountMod {
        get {
            return this.accountModField;
        }
        set {
            this.accountModField = value;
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

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string requestID {
        get {
            return this.requestIDField;
        }
        set {
            this.requestIDField = value;
        }
    }
}
