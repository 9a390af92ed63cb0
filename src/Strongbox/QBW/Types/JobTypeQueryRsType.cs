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
   public class JobTypeQueryRsType : IQBMessageResponse
   {

      private JobTypeRet[] jobTypeRetField;

      private string requestIDField;

      private string statusCodeField;

      private string statusSeverityField;

      private string statusMessageField;

      private string retCountField;

      [XmlElement("JobTypeRet")]
      public JobTypeRet[] JobTypeRet
      {
         get
         {
            return this.jobTypeRetField;
         }
         set
         {
            this.jobTypeRetField = value;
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
   }
}
