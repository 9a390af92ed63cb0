using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class DataEvent : IQBEvent
{
    private string companyFilePathField;
    private HostInfo hostInfoField;
    private object itemField;
    private string lastRestoreTimeField;
    private string lastCondenseTimeField;
    private string dataEventRecoveryTimeField;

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

    [System.Xml.Serialization.XmlElementAttribute("ListEvent", typeof(ListEvent))]
    [System.Xml.Serialization.XmlElementAttribute("TxnEvent", typeof(TxnEvent))]
    public object Item {
        get {
            return this.itemField;
        }
        set {
            this.itemField = value;
        }
    }

    public string LastRestoreTime {
        get {
            return this.lastRestoreTimeField;
        }
        set {
            this.lastRestoreTimeField = value;
        }
    }

    public string LastCondenseTime {
        get {
            return this.lastCondenseTimeField;
        }
        set {
            this.lastCondenseTimeField = value;
        }
    }

    public string DataEventRecoveryTime {
        get {
            return this.dataEventRecoveryTimeField;
        }
        set {
            this.dataEventRecoveryTimeField = value;
        }
    }
}
