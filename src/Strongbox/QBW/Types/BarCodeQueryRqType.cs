using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class BarCodeQueryRqType : IQBMessageRequest
{

    private string[] barCodeValueField;

    private string requestIDField;

    private BarCodeQueryRqTypeMetaData metaDataField;

    private BarCodeQueryRqTypeIterator iteratorField;

    private bool iteratorFieldSpecified;

    private string iteratorIDField;

    public BarCodeQueryRqType() {
        this.metaDataField = BarCodeQueryRqTypeMetaData.NoMetaData;
    }

    [System.Xml.Serialization.XmlElementAttribute("BarCodeValue")]
    public string[] BarCodeValue {
        get {
            return this.barCodeValueField;
        }
        set {
            this.barCodeValueField = value;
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
    [System.ComponentModel.DefaultValueAttribute(BarCodeQueryRqTypeMetaData.NoMetaData)]
    public BarCodeQueryRqTypeMetaData metaData {
        get {
            return this.metaDataField;
        }
        set {
            this.metaDataField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public BarCodeQueryRqTypeIterator iterator {
        get {
            return this.iteratorField;
        }
        set {
            this.iteratorField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool iteratorSpecified {
        get {
            return this.iteratorFieldSpecified;
        }
        set {
            this.iteratorFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string iteratorID {
        get {
            return this.iteratorIDField;
        }
        set {
            this.iteratorIDField = value;
        }
    }
}
