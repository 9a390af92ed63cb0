namespace Strongbox.QBW.Types
{
	#region DataEventSubscriptionAddRqType

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DataEventSubscriptionAddRqType : IQBSubscriptionRequest
	{
		private DataEventSubscriptionAdd dataEventSubscriptionAddField;
		private string requestIDField;

		/// <remarks />
		public DataEventSubscriptionAdd DataEventSubscriptionAdd
		{
			get => dataEventSubscriptionAddField;
			set => dataEventSubscriptionAddField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}
	}

	#endregion

	#region DataEventSubscriptionQueryRqType

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DataEventSubscriptionQueryRqType : IQBSubscriptionRequest
	{
		private string subscriberIDField;
		private string requestIDField;

		/// <remarks />
		public string SubscriberID
		{
			get => subscriberIDField;
			set => subscriberIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}
	}

	#endregion

	#region SubscriptionDelRqType

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class SubscriptionDelRqType : IQBSubscriptionRequest
	{
		private string subscriberIDField;
		private SubscriptionType subscriptionTypeField;
		private string requestIDField;

		/// <remarks />
		public string SubscriberID
		{
			get => subscriberIDField;
			set => subscriberIDField = value;
		}

		/// <remarks />
		public SubscriptionType SubscriptionType
		{
			get => subscriptionTypeField;
			set => subscriptionTypeField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}
	}

	#endregion

	#region UIEventSubscriptionAddRqType

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class UIEventSubscriptionAddRqType : IQBSubscriptionRequest
	{
		private UIEventSubscriptionAdd uIEventSubscriptionAddField;
		private string requestIDField;

		/// <remarks />
		public UIEventSubscriptionAdd UIEventSubscriptionAdd
		{
			get => uIEventSubscriptionAddField;
			set => uIEventSubscriptionAddField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}
	}

	#endregion

	#region UIEventSubscriptionQueryRqType

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class UIEventSubscriptionQueryRqType : IQBSubscriptionRequest
	{
		private string subscriberIDField;
		private string requestIDField;

		/// <remarks />
		public string SubscriberID
		{
			get => subscriberIDField;
			set => subscriberIDField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}
	}

	#endregion

	#region UIExtensionSubscriptionAddRqType

	/// <remarks />
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class UIExtensionSubscriptionAddRqType : IQBSubscriptionRequest
	{
		private UIExtensionSubscriptionAdd uIExtensionSubscriptionAddField;
		private string requestIDField;

		/// <remarks />
		public UIExtensionSubscriptionAdd UIExtensionSubscriptionAdd
		{
			get => uIExtensionSubscriptionAddField;
			set => uIExtensionSubscriptionAddField = value;
		}

		/// <remarks />
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string requestID
		{
			get => requestIDField;
			set => requestIDField = value;
		}
	}

	#endregion
}
