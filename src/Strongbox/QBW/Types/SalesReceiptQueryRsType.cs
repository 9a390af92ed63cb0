using System;
using System.Xml.Serialization;

namespace Strongbox.QBW.Types
{
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class SalesReceiptQueryRsType : IQBMessageResponse
  {

    private SalesReceiptRet[] salesReceiptRetField;

    private string requestIDField;

    private string statusCodeField;

    private string statusSeverityField;

    private string statusMessageField;

    private string retCountField;

    private string iteratorRemainingCountField;

    private string iteratorIDField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SalesReceiptRet")]
    public SalesReceiptRet[] SalesReceiptRet
    {
      get => salesReceiptRetField;
      set => salesReceiptRetField = value;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string requestID
    {
      get => requestIDField;
      set => requestIDField = value;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
    public string statusCode
    {
      get => statusCodeField;
      set => statusCodeField = value;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string statusSeverity
    {
      get => statusSeverityField;
      set => statusSeverityField = value;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string statusMessage
    {
      get => statusMessageField;
      set => statusMessageField = value;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
    public string retCount
    {
      get => retCountField;
      set => retCountField = value;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
    public string iteratorRemainingCount
    {
      get => iteratorRemainingCountField;
      set => iteratorRemainingCountField = value;
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string iteratorID
    {
      get => iteratorIDField;
      set => iteratorIDField = value;
    }
  }
}
