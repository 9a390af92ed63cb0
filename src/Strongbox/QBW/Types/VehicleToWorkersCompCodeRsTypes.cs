namespace Strongbox.QBW.Types
{
	#region VehicleAddRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VehicleAddRsType : IQBMessageResponse
	{
		private VehicleRet vehicleRetField;
		private ErrorRecovery errorRecoveryField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;

		/// <remarks />
		public VehicleRet VehicleRet
		{
			get => vehicleRetField;
			set => vehicleRetField = value;
		}

		/// <remarks />
		public ErrorRecovery ErrorRecovery
		{
			get => errorRecoveryField;
			set => errorRecoveryField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}
	}

	#endregion

	#region VehicleMileageAddRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VehicleMileageAddRsType : IQBMessageResponse
	{
		private VehicleMileageRet vehicleMileageRetField;
		private ErrorRecovery errorRecoveryField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;

		/// <remarks />
		public VehicleMileageRet VehicleMileageRet
		{
			get => vehicleMileageRetField;
			set => vehicleMileageRetField = value;
		}

		/// <remarks />
		public ErrorRecovery ErrorRecovery
		{
			get => errorRecoveryField;
			set => errorRecoveryField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}
	}

	#endregion

	#region VehicleMileageQueryRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VehicleMileageQueryRsType : IQBMessageResponse
	{
		private VehicleMileageRet[] vehicleMileageRetField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;
		private string retCountField;
		private string iteratorRemainingCountField;
		private string iteratorIDField;

		/// <remarks />
		[System.Xml.Serialization.XmlElementAttribute("VehicleMileageRet")]
		public VehicleMileageRet[] VehicleMileageRet
		{
			get => vehicleMileageRetField;
			set => vehicleMileageRetField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string retCount
		{
			get => retCountField;
			set => retCountField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string iteratorRemainingCount
		{
			get => iteratorRemainingCountField;
			set => iteratorRemainingCountField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string iteratorID
		{
			get => iteratorIDField;
			set => iteratorIDField = value;
		}
	}

	#endregion

	#region VehicleModRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VehicleModRsType : IQBMessageResponse
	{
		private VehicleRet vehicleRetField;
		private ErrorRecovery errorRecoveryField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;

		/// <remarks />
		public VehicleRet VehicleRet
		{
			get => vehicleRetField;
			set => vehicleRetField = value;
		}

		/// <remarks />
		public ErrorRecovery ErrorRecovery
		{
			get => errorRecoveryField;
			set => errorRecoveryField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}
	}

	#endregion

	#region VehicleQueryRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VehicleQueryRsType : IQBMessageResponse
	{
		private VehicleRet[] vehicleRetField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;
		private string retCountField;

		/// <remarks />
		[System.Xml.Serialization.XmlElementAttribute("VehicleRet")]
		public VehicleRet[] VehicleRet
		{
			get => vehicleRetField;
			set => vehicleRetField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string retCount
		{
			get => retCountField;
			set => retCountField = value;
		}
	}

	#endregion

	#region VendorAddRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VendorAddRsType : IQBMessageResponse
	{
		private VendorRet vendorRetField;
		private ErrorRecovery errorRecoveryField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;

		/// <remarks />
		public VendorRet VendorRet
		{
			get => vendorRetField;
			set => vendorRetField = value;
		}

		/// <remarks />
		public ErrorRecovery ErrorRecovery
		{
			get => errorRecoveryField;
			set => errorRecoveryField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}
	}

	#endregion

	#region VendorCreditAddRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VendorCreditAddRsType : IQBMessageResponse
	{
		private VendorCreditRet vendorCreditRetField;
		private ErrorRecovery errorRecoveryField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;

		/// <remarks />
		public VendorCreditRet VendorCreditRet
		{
			get => vendorCreditRetField;
			set => vendorCreditRetField = value;
		}

		/// <remarks />
		public ErrorRecovery ErrorRecovery
		{
			get => errorRecoveryField;
			set => errorRecoveryField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}
	}

	#endregion

	#region VendorCreditModRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VendorCreditModRsType : IQBMessageResponse
	{
		private VendorCreditRet vendorCreditRetField;
		private ErrorRecovery errorRecoveryField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;

		/// <remarks />
		public VendorCreditRet VendorCreditRet
		{
			get => vendorCreditRetField;
			set => vendorCreditRetField = value;
		}

		/// <remarks />
		public ErrorRecovery ErrorRecovery
		{
			get => errorRecoveryField;
			set => errorRecoveryField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}
	}

	#endregion

	#region VendorCreditQueryRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VendorCreditQueryRsType : IQBMessageResponse
	{
		private VendorCreditRet[] vendorCreditRetField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;
		private string retCountField;
		private string iteratorRemainingCountField;
		private string iteratorIDField;

		/// <remarks />
		[System.Xml.Serialization.XmlElementAttribute("VendorCreditRet")]
		public VendorCreditRet[] VendorCreditRet
		{
			get => vendorCreditRetField;
			set => vendorCreditRetField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string retCount
		{
			get => retCountField;
			set => retCountField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string iteratorRemainingCount
		{
			get => iteratorRemainingCountField;
			set => iteratorRemainingCountField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string iteratorID
		{
			get => iteratorIDField;
			set => iteratorIDField = value;
		}
	}

	#endregion

	#region VendorModRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VendorModRsType : IQBMessageResponse
	{
		private VendorRet vendorRetField;
		private ErrorRecovery errorRecoveryField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;

		/// <remarks />
		public VendorRet VendorRet
		{
			get => vendorRetField;
			set => vendorRetField = value;
		}

		/// <remarks />
		public ErrorRecovery ErrorRecovery
		{
			get => errorRecoveryField;
			set => errorRecoveryField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}
	}

	#endregion

	#region VendorQueryRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VendorQueryRsType : IQBMessageResponse
	{
		private VendorRet[] vendorRetField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;
		private string retCountField;
		private string iteratorRemainingCountField;
		private string iteratorIDField;

		/// <remarks />
		[System.Xml.Serialization.XmlElementAttribute("VendorRet")]
		public VendorRet[] VendorRet
		{
			get => vendorRetField;
			set => vendorRetField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string retCount
		{
			get => retCountField;
			set => retCountField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string iteratorRemainingCount
		{
			get => iteratorRemainingCountField;
			set => iteratorRemainingCountField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string iteratorID
		{
			get => iteratorIDField;
			set => iteratorIDField = value;
		}
	}

	#endregion

	#region VendorTypeAddRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VendorTypeAddRsType : IQBMessageResponse
	{
		private VendorTypeRet vendorTypeRetField;
		private ErrorRecovery errorRecoveryField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;

		/// <remarks />
		public VendorTypeRet VendorTypeRet
		{
			get => vendorTypeRetField;
			set => vendorTypeRetField = value;
		}

		/// <remarks />
		public ErrorRecovery ErrorRecovery
		{
			get => errorRecoveryField;
			set => errorRecoveryField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}
	}

	#endregion

	#region VendorTypeQueryRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VendorTypeQueryRsType : IQBMessageResponse
	{
		private VendorTypeRet[] vendorTypeRetField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;
		private string retCountField;

		/// <remarks />
		[System.Xml.Serialization.XmlElementAttribute("VendorTypeRet")]
		public VendorTypeRet[] VendorTypeRet
		{
			get => vendorTypeRetField;
			set => vendorTypeRetField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string retCount
		{
			get => retCountField;
			set => retCountField = value;
		}
	}

	#endregion

	#region WorkersCompCodeAddRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class WorkersCompCodeAddRsType : IQBMessageResponse
	{
		private WorkersCompCodeRet workersCompCodeRetField;
		private ErrorRecovery errorRecoveryField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;

		/// <remarks />
		public WorkersCompCodeRet WorkersCompCodeRet
		{
			get => workersCompCodeRetField;
			set => workersCompCodeRetField = value;
		}

		/// <remarks />
		public ErrorRecovery ErrorRecovery
		{
			get => errorRecoveryField;
			set => errorRecoveryField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}
	}

	#endregion

	#region WorkersCompCodeModRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class WorkersCompCodeModRsType : IQBMessageResponse
	{
		private WorkersCompCodeRet workersCompCodeRetField;
		private ErrorRecovery errorRecoveryField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;

		/// <remarks />
		public WorkersCompCodeRet WorkersCompCodeRet
		{
			get => workersCompCodeRetField;
			set => workersCompCodeRetField = value;
		}

		/// <remarks />
		public ErrorRecovery ErrorRecovery
		{
			get => errorRecoveryField;
			set => errorRecoveryField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}
	}

	#endregion

	#region WorkersCompCodeQueryRs

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class WorkersCompCodeQueryRsType : IQBMessageResponse
	{
		private WorkersCompCodeRet[] workersCompCodeRetField;
		private string requestIDField;
		private string statusCodeField;
		private string statusSeverityField;
		private string statusMessageField;
		private string retCountField;

		/// <remarks />
		[System.Xml.Serialization.XmlElementAttribute("WorkersCompCodeRet")]
		public WorkersCompCodeRet[] WorkersCompCodeRet
		{
			get => workersCompCodeRetField;
			set => workersCompCodeRetField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string statusCode
		{
			get => statusCodeField;
			set => statusCodeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusSeverity
		{
			get => statusSeverityField;
			set => statusSeverityField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string statusMessage
		{
			get => statusMessageField;
			set => statusMessageField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
		public string retCount
		{
			get => retCountField;
			set => retCountField = value;
		}
	}
	#endregion
}
