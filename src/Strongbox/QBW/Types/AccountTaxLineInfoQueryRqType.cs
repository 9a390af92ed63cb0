using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class AccountTaxLineInfoQueryRqType : IQBMessageRequest
{

    private string requestIDField;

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
