using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Diagnostics;
using System.ComponentModel;

namespace Strongbox.QBW.Types
{
   [GeneratedCode("xsd", "4.6.1590.0")]
   [Serializable]
   [DebuggerStepThrough]
   [DesignerCategory("code")]
   public class ItemSubtotalQueryRsType : IQBMessageResponse
   {

      private ItemSubtotalRet[] itemSubtotalRetField;

      private string requestIDField;

      private string statusCodeField;

      private string statusSeverityField;

      private string statusMessageField;

      private string retCountField;

      private string iteratorRemainingCountField;

      private string iteratorIDField;

      [XmlElement("ItemSubtotalRet")]
      public ItemSubtotalRet[] ItemSubtotalRet
      {
         get
         {
            return this.itemSubtotalRetField;
         }
         set
         {
            this.itemSubtotalRetField = value;
         }
      }

      [XmlAttribute()]
      public string requestID
      {
         get
         {
            return this.requestIDField;
         }
         set
         {
            this.requestIDField = value;
         }
      }

      [XmlAttribute(DataType = "integer")]
      public string statusCode
      {
         get
         {
            return this.statusCodeField;
         }
         set
         {
            this.statusCodeField = value;
         }
      }

      [XmlAttribute()]
      public string statusSeverity
      {
         get
         {
            return this.statusSeverityField;
         }
         set
         {
            this.statusSeverityField = value;
         }
      }

      [XmlAttribute()]
      public string statusMessage
      {
         get
         {
            return this.statusMessageField;
         }
         set
         {
            this.statusMessageField = value;
         }
      }

      [XmlAttribute(DataType = "integer")]
      public string retCount
      {
         get
         {
            return this.retCountField;
         }
         set
         {
            this.retCountField = value;
         }
      }

      [XmlAttribute(DataType = "integer")]
      public string iteratorRemainingCount
      {
         get
         {
            return this.iteratorRemainingCountField;
         }
         set
         {
            this.iteratorRemainingCountField = value;
         }
      }

      [XmlAttribute()]
      public string iteratorID
      {
         get
         {
            return this.iteratorIDField;
         }
         set
         {
            this.iteratorIDField = value;
         }
      }
   }
}
