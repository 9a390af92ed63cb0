using System;
using System.Xml.Serialization;

namespace Strongbox.QBW.Types
{
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class PurchaseOrderModRsType : IQBMessageResponse
  {

    private PurchaseOrderRet purchaseOrderRetField;

    private ErrorRecovery errorRecoveryField;

    private string requestIDField;

    private string statusCodeField;

    private string statusSeverityField;

    private string statusMessageField;

    /// <remarks/>
    public PurchaseOrderRet PurchaseOrderRet
    {
      get => purchaseOrderRetField;
      set => purchaseOrderRetField = value;
    }

    /// <remarks/>
    public ErrorRecovery ErrorRecovery
    {
      get => errorRecoveryField;
      set => errorRecoveryField = value;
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
  }
}
