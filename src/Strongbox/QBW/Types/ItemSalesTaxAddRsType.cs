using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

#pragma warning disable CA1050
namespace Strongbox.QBW.Types
{
	/// <remarks/>
	[GeneratedCode("xsd", "4.6.1590.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public class ItemSalesTaxAddRsType : IQBMessageResponse
	{
		private ItemSalesTaxRet itemSalesTaxRetField;

		private ErrorRecovery errorRecoveryField;

		private string requestIDField;

		private string statusCodeField;

		private string statusSeverityField;

		private string statusMessageField;

		/// <remarks/>
		public ItemSalesTaxRet ItemSalesTaxRet
		{
			get
			{
				return this.itemSalesTaxRetField;
			}
			set
			{
				this.itemSalesTaxRetField = value;
			}
		}

		/// <remarks/>
		public ErrorRecovery ErrorRecovery
		{
			get
			{
				return this.errorRecoveryField;
			}
			set
			{
				this.errorRecoveryField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute]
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

		/// <remarks/>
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

		/// <remarks/>
		[XmlAttribute]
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

		/// <remarks/>
		[XmlAttribute]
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
#pragma warning restore CA1050
