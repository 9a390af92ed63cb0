using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class UIExtensionEvent : IQBEvent
{

    private string companyFilePathField;

    private HostInfo hostInfoField;

    private string eventTagField;

    private CurrentWindow currentWindowField;

    public string CompanyFilePath {
        get {
            return this.companyFilePathField;
        }
        set {
            this.companyFilePathField = value;
        }
    }

    public HostInfo HostInfo {
        get {
            return this.hostInfoField;
        }
        set {
            this.hostInfoField = value;
        }
    }

    public string EventTag {
        get {
            return this.eventTagField;
        }
        set {
            this.eventTagField = value;
        }
    }

    public CurrentWindow CurrentWindow {
        get {
            return this.currentWindowField;
        }
        set {
            this.currentWindowField = value;
        }
    }
}
