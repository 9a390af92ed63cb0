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
	public class ItemQueryRsType : IQBMessageResponse
	{
		private object[] itemsField;

		private string requestIDField;

		private string statusCodeField;

		private string statusSeverityField;

		private string statusMessageField;

		private string retCountField;

		private string iteratorRemainingCountField;

		private string iteratorIDField;

		/// <remarks/>
		[XmlElement("ItemDiscountRet", typeof(ItemDiscountRet))]
		[XmlElement("ItemFixedAssetRet", typeof(ItemFixedAssetRet))]
		[XmlElement("ItemGroupRet", typeof(ItemGroupRet))]
		[XmlElement("ItemInventoryAssemblyRet", typeof(ItemInventoryAssemblyRet))]
		[XmlElement("ItemInventoryRet", typeof(ItemInventoryRet))]
		[XmlElement("ItemNonInventoryRet", typeof(ItemNonInventoryRet))]
		[XmlElement("ItemOtherChargeRet", typeof(ItemOtherChargeRet))]
		[XmlElement("ItemPaymentRet", typeof(ItemPaymentRet))]
		[XmlElement("ItemSalesTaxGroupRet", typeof(ItemSalesTaxGroupRet))]
		[XmlElement("ItemSalesTaxRet", typeof(ItemSalesTaxRet))]
		[XmlElement("ItemServiceRet", typeof(ItemServiceRet))]
		[XmlElement("ItemSubtotalRet", typeof(ItemSubtotalRet))]
		public object[] Items
		{
			get
			{
				return this.itemsField;
			}
			set
			{
				this.itemsField = value;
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

		/// <remarks/>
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

		/// <remarks/>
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

		/// <remarks/>
		[XmlAttribute]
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
#pragma warning restore CA1050
