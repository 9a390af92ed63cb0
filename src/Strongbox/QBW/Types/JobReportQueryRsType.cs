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
   public class JobReportQueryRsType : IQBReportResponse, IQBMessageResponse
   {

      private ReportRet reportRetField;

      private string requestIDField;

      private string statusCodeField;

      private string statusSeverityField;

      private string statusMessageField;

      public ReportRet ReportRet
      {
         get
         {
            return this.reportRetField;
         }
         set
         {
            this.reportRetField = value;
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
   }
}
