using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System;

namespace Strongbox.QBW.Types
{
    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class ShipMethodAddRqType : IQBMessageRequest
    {
        private ShipMethodAdd shipMethodAddField;

        private string[] includeRetElementField;

        private string requestIDField;

        public ShipMethodAdd ShipMethodAdd
        {
            get
            {
                return this.shipMethodAddField;
            }
            set
            {
                this.shipMethodAddField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class ShipMethodQueryRqType : IQBMessageRequest
    {

        private object[] itemsField;

        private ItemsChoiceType47[] itemsElementNameField;

        private string[] includeRetElementField;

        private string requestIDField;

        private ShipMethodQueryRqTypeMetaData metaDataField;

        public ShipMethodQueryRqType()
        {
            this.metaDataField = ShipMethodQueryRqTypeMetaData.NoMetaData;
        }

        [XmlElement("ActiveStatus", typeof(ActiveStatus))]
        [XmlElement("FromModifiedDate", typeof(string))]
        [XmlElement("FullName", typeof(string))]
        [XmlElement("ListID", typeof(string))]
        [XmlElement("MaxReturned", typeof(string), DataType = "integer")]
        [XmlElement("NameFilter", typeof(NameFilter))]
        [XmlElement("NameRangeFilter", typeof(NameRangeFilter))]
        [XmlElement("ToModifiedDate", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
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

        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public ItemsChoiceType47[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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

        [XmlAttribute]
        [DefaultValue(ShipMethodQueryRqTypeMetaData.NoMetaData)]
        public ShipMethodQueryRqTypeMetaData metaData
        {
            get
            {
                return this.metaDataField;
            }
            set
            {
                this.metaDataField = value;
            }
        }
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class SpecialAccountAddRqType : IQBMessageRequest
    {

        private SpecialAccountAdd specialAccountAddField;

        private string[] includeRetElementField;

        private string requestIDField;

        public SpecialAccountAdd SpecialAccountAdd
        {
            get
            {
                return this.specialAccountAddField;
            }
            set
            {
                this.specialAccountAddField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class SpecialItemAddRqType : IQBMessageRequest
    {

        private SpecialItemAdd specialItemAddField;

        private string[] includeRetElementField;

        private string requestIDField;

        public SpecialItemAdd SpecialItemAdd
        {
            get
            {
                return this.specialItemAddField;
            }
            set
            {
                this.specialItemAddField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class StandardTermsAddRqType : IQBMessageRequest
    {
        private StandardTermsAdd standardTermsAddField;

        private string[] includeRetElementField;

        private string requestIDField;

        public StandardTermsAdd StandardTermsAdd
        {
            get
            {
                return this.standardTermsAddField;
            }
            set
            {
                this.standardTermsAddField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class StandardTermsQueryRqType : IQBMessageRequest
    {

        private object[] itemsField;

        private ItemsChoiceType37[] itemsElementNameField;

        private string[] includeRetElementField;

        private string requestIDField;

        private StandardTermsQueryRqTypeMetaData metaDataField;

        public StandardTermsQueryRqType()
        {
            this.metaDataField = StandardTermsQueryRqTypeMetaData.NoMetaData;
        }

        [XmlElement("ActiveStatus", typeof(ActiveStatus))]
        [XmlElement("FromModifiedDate", typeof(string))]
        [XmlElement("FullName", typeof(string))]
        [XmlElement("ListID", typeof(string))]
        [XmlElement("MaxReturned", typeof(string), DataType = "integer")]
        [XmlElement("NameFilter", typeof(NameFilter))]
        [XmlElement("NameRangeFilter", typeof(NameRangeFilter))]
        [XmlElement("ToModifiedDate", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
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

        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public ItemsChoiceType37[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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

        [XmlAttribute]
        [DefaultValue(StandardTermsQueryRqTypeMetaData.NoMetaData)]
        public StandardTermsQueryRqTypeMetaData metaData
        {
            get
            {
                return this.metaDataField;
            }
            set
            {
                this.metaDataField = value;
            }
        }
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class TemplateQueryRqType : IQBMessageRequest
    {
        private string[] includeRetElementField;

        private string requestIDField;

        private TemplateQueryRqTypeMetaData metaDataField;

        public TemplateQueryRqType()
        {
            this.metaDataField = TemplateQueryRqTypeMetaData.NoMetaData;
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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

        [XmlAttribute]
        [DefaultValue(TemplateQueryRqTypeMetaData.NoMetaData)]
        public TemplateQueryRqTypeMetaData metaData
        {
            get
            {
                return this.metaDataField;
            }
            set
            {
                this.metaDataField = value;
            }
        }
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class TermsQueryRqType : IQBMessageRequest
    {
        private object[] itemsField;

        private ItemsChoiceType39[] itemsElementNameField;

        private string[] includeRetElementField;

        private string requestIDField;

        private TermsQueryRqTypeMetaData metaDataField;

        public TermsQueryRqType()
        {
            this.metaDataField = TermsQueryRqTypeMetaData.NoMetaData;
        }

        [XmlElement("ActiveStatus", typeof(ActiveStatus))]
        [XmlElement("FromModifiedDate", typeof(string))]
        [XmlElement("FullName", typeof(string))]
        [XmlElement("ListID", typeof(string))]
        [XmlElement("MaxReturned", typeof(string), DataType = "integer")]
        [XmlElement("NameFilter", typeof(NameFilter))]
        [XmlElement("NameRangeFilter", typeof(NameRangeFilter))]
        [XmlElement("ToModifiedDate", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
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

        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public ItemsChoiceType39[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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

        [XmlAttribute]
        [DefaultValue(TermsQueryRqTypeMetaData.NoMetaData)]
        public TermsQueryRqTypeMetaData metaData
        {
            get
            {
                return this.metaDataField;
            }
            set
            {
                this.metaDataField = value;
            }
        }
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class TimeReportQueryRqType : IQBMessageRequest
    {
        private TimeReportType timeReportTypeField;

        private string displayReportField;

        private object itemField;

        private ReportEntityFilter reportEntityFilterField;

        private ReportItemFilter reportItemFilterField;

        private ReportClassFilter reportClassFilterField;

        private SummarizeColumnsBy summarizeColumnsByField;

        private bool summarizeColumnsByFieldSpecified;

        private IncludeColumn[] includeColumnField;

        private string includeSubcolumnsField;

        private ReportCalendar reportCalendarField;

        private bool reportCalendarFieldSpecified;

        private ReturnRows returnRowsField;

        private bool returnRowsFieldSpecified;

        private ReturnColumns returnColumnsField;

        private bool returnColumnsFieldSpecified;

        private string requestIDField;

        public TimeReportType TimeReportType
        {
            get
            {
                return this.timeReportTypeField;
            }
            set
            {
                this.timeReportTypeField = value;
            }
        }

        public string DisplayReport
        {
            get
            {
                return this.displayReportField;
            }
            set
            {
                this.displayReportField = value;
            }
        }

        [XmlElement("ReportDateMacro", typeof(ReportDateMacro))]
        [XmlElement("ReportPeriod", typeof(ReportPeriod))]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        public ReportEntityFilter ReportEntityFilter
        {
            get
            {
                return this.reportEntityFilterField;
            }
            set
            {
                this.reportEntityFilterField = value;
            }
        }

        public ReportItemFilter ReportItemFilter
        {
            get
            {
                return this.reportItemFilterField;
            }
            set
            {
                this.reportItemFilterField = value;
            }
        }

        public ReportClassFilter ReportClassFilter
        {
            get
            {
                return this.reportClassFilterField;
            }
            set
            {
                this.reportClassFilterField = value;
            }
        }

        public SummarizeColumnsBy SummarizeColumnsBy
        {
            get
            {
                return this.summarizeColumnsByField;
            }
            set
            {
                this.summarizeColumnsByField = value;
            }
        }

        [XmlIgnore()]
        public bool SummarizeColumnsBySpecified
        {
            get
            {
                return this.summarizeColumnsByFieldSpecified;
            }
            set
            {
                this.summarizeColumnsByFieldSpecified = value;
            }
        }

        [XmlElement("IncludeColumn")]
        public IncludeColumn[] IncludeColumn
        {
            get
            {
                return this.includeColumnField;
            }
            set
            {
                this.includeColumnField = value;
            }
        }

        public string IncludeSubcolumns
        {
            get
            {
                return this.includeSubcolumnsField;
            }
            set
            {
                this.includeSubcolumnsField = value;
            }
        }

        public ReportCalendar ReportCalendar
        {
            get
            {
                return this.reportCalendarField;
            }
            set
            {
                this.reportCalendarField = value;
            }
        }

        [XmlIgnore()]
        public bool ReportCalendarSpecified
        {
            get
            {
                return this.reportCalendarFieldSpecified;
            }
            set
            {
                this.reportCalendarFieldSpecified = value;
            }
        }

        public ReturnRows ReturnRows
        {
            get
            {
                return this.returnRowsField;
            }
            set
            {
                this.returnRowsField = value;
            }
        }

        [XmlIgnore()]
        public bool ReturnRowsSpecified
        {
            get
            {
                return this.returnRowsFieldSpecified;
            }
            set
            {
                this.returnRowsFieldSpecified = value;
            }
        }

        public ReturnColumns ReturnColumns
        {
            get
            {
                return this.returnColumnsField;
            }
            set
            {
                this.returnColumnsField = value;
            }
        }

        [XmlIgnore()]
        public bool ReturnColumnsSpecified
        {
            get
            {
                return this.returnColumnsFieldSpecified;
            }
            set
            {
                this.returnColumnsFieldSpecified = value;
            }
        }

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
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class TimeTrackingAddRqType : IQBMessageRequest
    {

        private TimeTrackingAdd timeTrackingAddField;

        private string[] includeRetElementField;

        private string requestIDField;

        public TimeTrackingAdd TimeTrackingAdd
        {
            get
            {
                return this.timeTrackingAddField;
            }
            set
            {
                this.timeTrackingAddField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class TimeTrackingModRqType : IQBMessageRequest
    {

        private TimeTrackingMod timeTrackingModField;

        private string[] includeRetElementField;

        private string requestIDField;

        public TimeTrackingMod TimeTrackingMod
        {
            get
            {
                return this.timeTrackingModField;
            }
            set
            {
                this.timeTrackingModField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class TimeTrackingQueryRqType : IQBMessageRequest
    {
        private object[] itemsField;

        private ItemsChoiceType87[] itemsElementNameField;

        private string[] includeRetElementField;

        private string requestIDField;

        private TimeTrackingQueryRqTypeMetaData metaDataField;

        private TimeTrackingQueryRqTypeIterator iteratorField;

        private bool iteratorFieldSpecified;

        private string iteratorIDField;

        public TimeTrackingQueryRqType()
        {
            this.metaDataField = TimeTrackingQueryRqTypeMetaData.NoMetaData;
        }

        [XmlElement("MaxReturned", typeof(string), DataType = "integer")]
        [XmlElement("ModifiedDateRangeFilter", typeof(ModifiedDateRangeFilter))]
        [XmlElement("TimeTrackingEntityFilter", typeof(TimeTrackingEntityFilter))]
        [XmlElement("TxnDateRangeFilter", typeof(TxnDateRangeFilter))]
        [XmlElement("TxnID", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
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

        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public ItemsChoiceType87[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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

        [XmlAttribute]
        [DefaultValue(TimeTrackingQueryRqTypeMetaData.NoMetaData)]
        public TimeTrackingQueryRqTypeMetaData metaData
        {
            get
            {
                return this.metaDataField;
            }
            set
            {
                this.metaDataField = value;
            }
        }

        [XmlAttribute]
        public TimeTrackingQueryRqTypeIterator iterator
        {
            get
            {
                return this.iteratorField;
            }
            set
            {
                this.iteratorField = value;
            }
        }

        [XmlIgnore()]
        public bool iteratorSpecified
        {
            get
            {
                return this.iteratorFieldSpecified;
            }
            set
            {
                this.iteratorFieldSpecified = value;
            }
        }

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

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class ToDoAddRqType : IQBMessageRequest
    {

        private ToDoAdd toDoAddField;

        private string[] includeRetElementField;

        private string requestIDField;

        public ToDoAdd ToDoAdd
        {
            get
            {
                return this.toDoAddField;
            }
            set
            {
                this.toDoAddField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class ToDoModRqType : IQBMessageRequest
    {

        private ToDoMod toDoModField;

        private string[] includeRetElementField;

        private string requestIDField;

        public ToDoMod ToDoMod
        {
            get
            {
                return this.toDoModField;
            }
            set
            {
                this.toDoModField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class ToDoQueryRqType : IQBMessageRequest
    {
        private object[] itemsField;

        private ItemsChoiceType49[] itemsElementNameField;

        private string[] includeRetElementField;

        private string requestIDField;

        private ToDoQueryRqTypeMetaData metaDataField;

        public ToDoQueryRqType()
        {
            this.metaDataField = ToDoQueryRqTypeMetaData.NoMetaData;
        }

        [XmlElement("ActiveStatus", typeof(ActiveStatus))]
        [XmlElement("DoneStatus", typeof(DoneStatus))]
        [XmlElement("FromModifiedDate", typeof(string))]
        [XmlElement("ListID", typeof(string))]
        [XmlElement("MaxReturned", typeof(string), DataType = "integer")]
        [XmlElement("NameFilter", typeof(NameFilter))]
        [XmlElement("NameRangeFilter", typeof(NameRangeFilter))]
        [XmlElement("ToModifiedDate", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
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

        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public ItemsChoiceType49[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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

        [XmlAttribute]
        [DefaultValue(ToDoQueryRqTypeMetaData.NoMetaData)]
        public ToDoQueryRqTypeMetaData metaData
        {
            get
            {
                return this.metaDataField;
            }
            set
            {
                this.metaDataField = value;
            }
        }
    }

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class TransactionQueryRqType : IQBMessageRequest
    {
        private object[] itemsField;

        private ItemsChoiceType93[] itemsElementNameField;

        private string[] includeRetElementField;

        private string requestIDField;

        private TransactionQueryRqTypeMetaData metaDataField;

        private TransactionQueryRqTypeIterator iteratorField;

        private bool iteratorFieldSpecified;

        private string iteratorIDField;

        public TransactionQueryRqType()
        {
            this.metaDataField = TransactionQueryRqTypeMetaData.NoMetaData;
        }

        [XmlElement("CurrencyFilter", typeof(CurrencyFilter))]
        [XmlElement("MaxReturned", typeof(string), DataType = "integer")]
        [XmlElement("RefNumber", typeof(string))]
        [XmlElement("RefNumberCaseSensitive", typeof(string))]
        [XmlElement("RefNumberFilter", typeof(RefNumberFilter))]
        [XmlElement("RefNumberRangeFilter", typeof(RefNumberRangeFilter))]
        [XmlElement("TransactionAccountFilter", typeof(TransactionAccountFilter))]
        [XmlElement("TransactionClassFilter", typeof(TransactionClassFilter))]
        [XmlElement("TransactionDateRangeFilter", typeof(TransactionDateRangeFilter))]
        [XmlElement("TransactionDetailLevelFilter", typeof(TransactionDetailLevelFilter))]
        [XmlElement("TransactionEntityFilter", typeof(TransactionEntityFilter))]
        [XmlElement("TransactionItemFilter", typeof(TransactionItemFilter))]
        [XmlElement("TransactionModifiedDateRangeFilter", typeof(TransactionModifiedDateRangeFilter))]
        [XmlElement("TransactionPaidStatusFilter", typeof(TransactionPaidStatusFilter))]
        [XmlElement("TransactionPostingStatusFilter", typeof(TransactionPostingStatusFilter))]
        [XmlElement("TransactionTypeFilter", typeof(TxnTypeFilter[]))]
        [XmlElement("TxnID", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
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

        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public ItemsChoiceType93[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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

        [XmlAttribute]
        [DefaultValue(TransactionQueryRqTypeMetaData.NoMetaData)]
        public TransactionQueryRqTypeMetaData metaData
        {
            get
            {
                return this.metaDataField;
            }
            set
            {
                this.metaDataField = value;
            }
        }

        [XmlAttribute]
        public TransactionQueryRqTypeIterator iterator
        {
            get
            {
                return this.iteratorField;
            }
            set
            {
                this.iteratorField = value;
            }
        }

        [XmlIgnore()]
        public bool iteratorSpecified
        {
            get
            {
                return this.iteratorFieldSpecified;
            }
            set
            {
                this.iteratorFieldSpecified = value;
            }
        }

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

    [GeneratedCode("xsd", "4.6.1590.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class TransferAddRqType : IQBMessageRequest
    {
        private TransferAdd transferAddField;

        private string[] includeRetElementField;

        private string requestIDField;

        public TransferAdd TransferAdd
        {
            get
            {
                return this.transferAddField;
            }
            set
            {
                this.transferAddField = value;
            }
        }

        [XmlElement("IncludeRetElement")]
        public string[] IncludeRetElement
        {
            get
            {
                return this.includeRetElementField;
            }
            set
            {
                this.includeRetElementField = value;
            }
        }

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
    }
}
