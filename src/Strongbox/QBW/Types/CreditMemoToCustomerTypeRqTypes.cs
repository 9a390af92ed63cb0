namespace Strongbox.QBW.Types {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CreditMemoQueryRqType : IQBMessageRequest {
        
        private object[] itemsField;
        
        private ItemsChoiceType76[] itemsElementNameField;
        
        private string includeLineItemsField;
        
        private string includeLinkedTxnsField;
        
        private string[] includeRetElementField;
        
        private string[] ownerIDField;
        
        private string requestIDField;
        
        private CreditMemoQueryRqTypeMetaData metaDataField;
        
        private CreditMemoQueryRqTypeIterator iteratorField;
        
        private bool iteratorFieldSpecified;
        
        private string iteratorIDField;
        
        public CreditMemoQueryRqType() {
            this.metaDataField = CreditMemoQueryRqTypeMetaData.NoMetaData;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AccountFilter", typeof(AccountFilter))]
        [System.Xml.Serialization.XmlElementAttribute("CurrencyFilter", typeof(CurrencyFilter))]
        [System.Xml.Serialization.XmlElementAttribute("EntityFilter", typeof(EntityFilter))]
        [System.Xml.Serialization.XmlElementAttribute("MaxReturned", typeof(string), DataType="integer")]
        [System.Xml.Serialization.XmlElementAttribute("ModifiedDateRangeFilter", typeof(ModifiedDateRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("RefNumber", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("RefNumberCaseSensitive", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("RefNumberFilter", typeof(RefNumberFilter))]
        [System.Xml.Serialization.XmlElementAttribute("RefNumberRangeFilter", typeof(RefNumberRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("TxnDateRangeFilter", typeof(TxnDateRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("TxnID", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType76[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
        
        public string IncludeLineItems {
            get {
                return this.includeLineItemsField;
            }
            set {
                this.includeLineItemsField = value;
            }
        }
        
        public string IncludeLinkedTxns {
            get {
                return this.includeLinkedTxnsField;
            }
            set {
                this.includeLinkedTxnsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement {
            get {
                return this.includeRetElementField;
            }
            set {
                this.includeRetElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("OwnerID")]
        public string[] OwnerID {
            get {
                return this.ownerIDField;
            }
            set {
                this.ownerIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(CreditMemoQueryRqTypeMetaData.NoMetaData)]
        public CreditMemoQueryRqTypeMetaData metaData {
            get {
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CreditMemoQueryRqTypeIterator iterator {
            get {
                return this.iteratorField;
            }
            set {
                this.iteratorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iteratorSpecified {
            get {
                return this.iteratorFieldSpecified;
            }
            set {
                this.iteratorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string iteratorID {
            get {
                return this.iteratorIDField;
            }
            set {
                this.iteratorIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CurrencyAddRqType : IQBMessageRequest {
        
        private CurrencyAdd currencyAddField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public CurrencyAdd CurrencyAdd {
            get {
                return this.currencyAddField;
            }
            set {
                this.currencyAddField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement {
            get {
                return this.includeRetElementField;
            }
            set {
                this.includeRetElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CurrencyModRqType : IQBMessageRequest {
        
        private CurrencyMod currencyModField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public CurrencyMod CurrencyMod {
            get {
                return this.currencyModField;
            }
            set {
                this.currencyModField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement {
            get {
                return this.includeRetElementField;
            }
            set {
                this.includeRetElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CurrencyQueryRqType : IQBMessageRequest {
        
        private object[] itemsField;
        
        private ItemsChoiceType70[] itemsElementNameField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        private CurrencyQueryRqTypeMetaData metaDataField;
        
        public CurrencyQueryRqType() {
            this.metaDataField = CurrencyQueryRqTypeMetaData.NoMetaData;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ActiveStatus", typeof(ActiveStatus))]
        [System.Xml.Serialization.XmlElementAttribute("FromModifiedDate", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("FullName", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ListID", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("MaxReturned", typeof(string), DataType="integer")]
        [System.Xml.Serialization.XmlElementAttribute("NameFilter", typeof(NameFilter))]
        [System.Xml.Serialization.XmlElementAttribute("NameRangeFilter", typeof(NameRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("ToModifiedDate", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType70[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement {
            get {
                return this.includeRetElementField;
            }
            set {
                this.includeRetElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(CurrencyQueryRqTypeMetaData.NoMetaData)]
        public CurrencyQueryRqTypeMetaData metaData {
            get {
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomDetailReportQueryRqType : IQBMessageRequest {
        
        private CustomDetailReportType customDetailReportTypeField;
        
        private string displayReportField;
        
        private object itemField;
        
        private ReportAccountFilter reportAccountFilterField;
        
        private ReportEntityFilter reportEntityFilterField;
        
        private ReportItemFilter reportItemFilterField;
        
        private ReportClassFilter reportClassFilterField;
        
        private TxnTypeFilter[] reportTxnTypeFilterField;
        
        private object item1Field;
        
        private ReportDetailLevelFilter reportDetailLevelFilterField;
        
        private bool reportDetailLevelFilterFieldSpecified;
        
        private ReportPostingStatusFilter reportPostingStatusFilterField;
        
        private bool reportPostingStatusFilterFieldSpecified;
        
        private SummarizeRowsBy summarizeRowsByField;
        
        private IncludeColumn[] includeColumnField;
        
        private IncludeAccounts includeAccountsField;
        
        private bool includeAccountsFieldSpecified;
        
        private ReportOpenBalanceAsOf reportOpenBalanceAsOfField;
        
        private bool reportOpenBalanceAsOfFieldSpecified;
        
        private ReportBasis reportBasisField;
        
        private bool reportBasisFieldSpecified;
        
        private string requestIDField;
        
        public CustomDetailReportQueryRqType() {
            this.reportDetailLevelFilterField = Strongbox.QBW.Types.ReportDetailLevelFilter.All;
            this.reportOpenBalanceAsOfField = Strongbox.QBW.Types.ReportOpenBalanceAsOf.Today;
            this.reportBasisField = Strongbox.QBW.Types.ReportBasis.None;
        }
        
        public CustomDetailReportType CustomDetailReportType {
            get {
                return this.customDetailReportTypeField;
            }
            set {
                this.customDetailReportTypeField = value;
            }
        }
        
        public string DisplayReport {
            get {
                return this.displayReportField;
            }
            set {
                this.displayReportField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ReportDateMacro", typeof(ReportDateMacro))]
        [System.Xml.Serialization.XmlElementAttribute("ReportPeriod", typeof(ReportPeriod))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        public ReportAccountFilter ReportAccountFilter {
            get {
                return this.reportAccountFilterField;
            }
            set {
                this.reportAccountFilterField = value;
            }
        }
        
        public ReportEntityFilter ReportEntityFilter {
            get {
                return this.reportEntityFilterField;
            }
            set {
                this.reportEntityFilterField = value;
            }
        }
        
        public ReportItemFilter ReportItemFilter {
            get {
                return this.reportItemFilterField;
            }
            set {
                this.reportItemFilterField = value;
            }
        }
        
        public ReportClassFilter ReportClassFilter {
            get {
                return this.reportClassFilterField;
            }
            set {
                this.reportClassFilterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("TxnTypeFilter", IsNullable=false)]
        public TxnTypeFilter[] ReportTxnTypeFilter {
            get {
                return this.reportTxnTypeFilterField;
            }
            set {
                this.reportTxnTypeFilterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ReportModifiedDateRangeFilter", typeof(ReportModifiedDateRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("ReportModifiedDateRangeMacro", typeof(ReportModifiedDateRangeMacro))]
        public object Item1 {
            get {
                return this.item1Field;
            }
            set {
                this.item1Field = value;
            }
        }
        
        public ReportDetailLevelFilter ReportDetailLevelFilter {
            get {
                return this.reportDetailLevelFilterField;
            }
            set {
                this.reportDetailLevelFilterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReportDetailLevelFilterSpecified {
            get {
                return this.reportDetailLevelFilterFieldSpecified;
            }
            set {
                this.reportDetailLevelFilterFieldSpecified = value;
            }
        }
        
        public ReportPostingStatusFilter ReportPostingStatusFilter {
            get {
                return this.reportPostingStatusFilterField;
            }
            set {
                this.reportPostingStatusFilterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReportPostingStatusFilterSpecified {
            get {
                return this.reportPostingStatusFilterFieldSpecified;
            }
            set {
                this.reportPostingStatusFilterFieldSpecified = value;
            }
        }
        
        public SummarizeRowsBy SummarizeRowsBy {
            get {
                return this.summarizeRowsByField;
            }
            set {
                this.summarizeRowsByField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeColumn")]
        public IncludeColumn[] IncludeColumn {
            get {
                return this.includeColumnField;
            }
            set {
                this.includeColumnField = value;
            }
        }
        
        public IncludeAccounts IncludeAccounts {
            get {
                return this.includeAccountsField;
            }
            set {
                this.includeAccountsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncludeAccountsSpecified {
            get {
                return this.includeAccountsFieldSpecified;
            }
            set {
                this.includeAccountsFieldSpecified = value;
            }
        }
        
        public ReportOpenBalanceAsOf ReportOpenBalanceAsOf {
            get {
                return this.reportOpenBalanceAsOfField;
            }
            set {
                this.reportOpenBalanceAsOfField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReportOpenBalanceAsOfSpecified {
            get {
                return this.reportOpenBalanceAsOfFieldSpecified;
            }
            set {
                this.reportOpenBalanceAsOfFieldSpecified = value;
            }
        }
        
        public ReportBasis ReportBasis {
            get {
                return this.reportBasisField;
            }
            set {
                this.reportBasisField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReportBasisSpecified {
            get {
                return this.reportBasisFieldSpecified;
            }
            set {
                this.reportBasisFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomSummaryReportQueryRqType : IQBMessageRequest {
        
        private CustomSummaryReportType customSummaryReportTypeField;
        
        private string displayReportField;
        
        private object itemField;
        
        private ReportAccountFilter reportAccountFilterField;
        
        private ReportEntityFilter reportEntityFilterField;
        
        private ReportItemFilter reportItemFilterField;
        
        private ReportClassFilter reportClassFilterField;
        
        private TxnTypeFilter[] reportTxnTypeFilterField;
        
        private object item1Field;
        
        private ReportDetailLevelFilter reportDetailLevelFilterField;
        
        private bool reportDetailLevelFilterFieldSpecified;
        
        private ReportPostingStatusFilter reportPostingStatusFilterField;
        
        private bool reportPostingStatusFilterFieldSpecified;
        
        private SummarizeColumnsBy summarizeColumnsByField;
        
        private SummarizeRowsBy summarizeRowsByField;
        
        private string includeSubcolumnsField;
        
        private ReportCalendar reportCalendarField;
        
        private bool reportCalendarFieldSpecified;
        
        private ReturnRows returnRowsField;
        
        private bool returnRowsFieldSpecified;
        
        private ReturnColumns returnColumnsField;
        
        private bool returnColumnsFieldSpecified;
        
        private ReportBasis reportBasisField;
        
        private bool reportBasisFieldSpecified;
        
        private string requestIDField;
        
        public CustomSummaryReportQueryRqType() {
            this.reportDetailLevelFilterField = Strongbox.QBW.Types.ReportDetailLevelFilter.All;
            this.reportBasisField = Strongbox.QBW.Types.ReportBasis.None;
        }
        
        public CustomSummaryReportType CustomSummaryReportType {
            get {
                return this.customSummaryReportTypeField;
            }
            set {
                this.customSummaryReportTypeField = value;
            }
        }
        
        public string DisplayReport {
            get {
                return this.displayReportField;
            }
            set {
                this.displayReportField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ReportDateMacro", typeof(ReportDateMacro))]
        [System.Xml.Serialization.XmlElementAttribute("ReportPeriod", typeof(ReportPeriod))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        public ReportAccountFilter ReportAccountFilter {
            get {
                return this.reportAccountFilterField;
            }
            set {
                this.reportAccountFilterField = value;
            }
        }
        
        public ReportEntityFilter ReportEntityFilter {
            get {
                return this.reportEntityFilterField;
            }
            set {
                this.reportEntityFilterField = value;
            }
        }
        
        public ReportItemFilter ReportItemFilter {
            get {
                return this.reportItemFilterField;
            }
            set {
                this.reportItemFilterField = value;
            }
        }
        
        public ReportClassFilter ReportClassFilter {
            get {
                return this.reportClassFilterField;
            }
            set {
                this.reportClassFilterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("TxnTypeFilter", IsNullable=false)]
        public TxnTypeFilter[] ReportTxnTypeFilter {
            get {
                return this.reportTxnTypeFilterField;
            }
            set {
                this.reportTxnTypeFilterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ReportModifiedDateRangeFilter", typeof(ReportModifiedDateRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("ReportModifiedDateRangeMacro", typeof(ReportModifiedDateRangeMacro))]
        public object Item1 {
            get {
                return this.item1Field;
            }
            set {
                this.item1Field = value;
            }
        }
        
        public ReportDetailLevelFilter ReportDetailLevelFilter {
            get {
                return this.reportDetailLevelFilterField;
            }
            set {
                this.reportDetailLevelFilterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReportDetailLevelFilterSpecified {
            get {
                return this.reportDetailLevelFilterFieldSpecified;
            }
            set {
                this.reportDetailLevelFilterFieldSpecified = value;
            }
        }
        
        public ReportPostingStatusFilter ReportPostingStatusFilter {
            get {
                return this.reportPostingStatusFilterField;
            }
            set {
                this.reportPostingStatusFilterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReportPostingStatusFilterSpecified {
            get {
                return this.reportPostingStatusFilterFieldSpecified;
            }
            set {
                this.reportPostingStatusFilterFieldSpecified = value;
            }
        }
        
        public SummarizeColumnsBy SummarizeColumnsBy {
            get {
                return this.summarizeColumnsByField;
            }
            set {
                this.summarizeColumnsByField = value;
            }
        }
        
        public SummarizeRowsBy SummarizeRowsBy {
            get {
                return this.summarizeRowsByField;
            }
            set {
                this.summarizeRowsByField = value;
            }
        }
        
        public string IncludeSubcolumns {
            get {
                return this.includeSubcolumnsField;
            }
            set {
                this.includeSubcolumnsField = value;
            }
        }
        
        public ReportCalendar ReportCalendar {
            get {
                return this.reportCalendarField;
            }
            set {
                this.reportCalendarField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReportCalendarSpecified {
            get {
                return this.reportCalendarFieldSpecified;
            }
            set {
                this.reportCalendarFieldSpecified = value;
            }
        }
        
        public ReturnRows ReturnRows {
            get {
                return this.returnRowsField;
            }
            set {
                this.returnRowsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReturnRowsSpecified {
            get {
                return this.returnRowsFieldSpecified;
            }
            set {
                this.returnRowsFieldSpecified = value;
            }
        }
        
        public ReturnColumns ReturnColumns {
            get {
                return this.returnColumnsField;
            }
            set {
                this.returnColumnsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReturnColumnsSpecified {
            get {
                return this.returnColumnsFieldSpecified;
            }
            set {
                this.returnColumnsFieldSpecified = value;
            }
        }
        
        public ReportBasis ReportBasis {
            get {
                return this.reportBasisField;
            }
            set {
                this.reportBasisField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReportBasisSpecified {
            get {
                return this.reportBasisFieldSpecified;
            }
            set {
                this.reportBasisFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerAddRqType : IQBMessageRequest {
        
        private CustomerAdd customerAddField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public CustomerAdd CustomerAdd {
            get {
                return this.customerAddField;
            }
            set {
                this.customerAddField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement {
            get {
                return this.includeRetElementField;
            }
            set {
                this.includeRetElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerModRqType : IQBMessageRequest {
        
        private CustomerMod customerModField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public CustomerMod CustomerMod {
            get {
                return this.customerModField;
            }
            set {
                this.customerModField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement {
            get {
                return this.includeRetElementField;
            }
            set {
                this.includeRetElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerMsgAddRqType : IQBMessageRequest {
        
        private CustomerMsgAdd customerMsgAddField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public CustomerMsgAdd CustomerMsgAdd {
            get {
                return this.customerMsgAddField;
            }
            set {
                this.customerMsgAddField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement {
            get {
                return this.includeRetElementField;
            }
            set {
                this.includeRetElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerMsgQueryRqType : IQBMessageRequest {
        
        private object[] itemsField;
        
        private ItemsChoiceType45[] itemsElementNameField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        private CustomerMsgQueryRqTypeMetaData metaDataField;
        
        public CustomerMsgQueryRqType() {
            this.metaDataField = CustomerMsgQueryRqTypeMetaData.NoMetaData;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ActiveStatus", typeof(ActiveStatus))]
        [System.Xml.Serialization.XmlElementAttribute("FromModifiedDate", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("FullName", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ListID", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("MaxReturned", typeof(string), DataType="integer")]
        [System.Xml.Serialization.XmlElementAttribute("NameFilter", typeof(NameFilter))]
        [System.Xml.Serialization.XmlElementAttribute("NameRangeFilter", typeof(NameRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("ToModifiedDate", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType45[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement {
            get {
                return this.includeRetElementField;
            }
            set {
                this.includeRetElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(CustomerMsgQueryRqTypeMetaData.NoMetaData)]
        public CustomerMsgQueryRqTypeMetaData metaData {
            get {
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerQueryRqType : IQBMessageRequest {
        
        private object[] itemsField;
        
        private ItemsChoiceType32[] itemsElementNameField;
        
        private string[] includeRetElementField;
        
        private string[] ownerIDField;
        
        private string requestIDField;
        
        private CustomerQueryRqTypeMetaData metaDataField;
        
        private CustomerQueryRqTypeIterator iteratorField;
        
        private bool iteratorFieldSpecified;
        
        private string iteratorIDField;
        
        public CustomerQueryRqType() {
            this.metaDataField = CustomerQueryRqTypeMetaData.NoMetaData;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ActiveStatus", typeof(ActiveStatus))]
        [System.Xml.Serialization.XmlElementAttribute("ClassFilter", typeof(ClassFilter))]
        [System.Xml.Serialization.XmlElementAttribute("CurrencyFilter", typeof(CurrencyFilter))]
        [System.Xml.Serialization.XmlElementAttribute("FromModifiedDate", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("FullName", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ListID", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("MaxReturned", typeof(string), DataType="integer")]
        [System.Xml.Serialization.XmlElementAttribute("NameFilter", typeof(NameFilter))]
        [System.Xml.Serialization.XmlElementAttribute("NameRangeFilter", typeof(NameRangeFilter))]
        [System.Xml.Serialization.XmlElementAttribute("ToModifiedDate", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TotalBalanceFilter", typeof(TotalBalanceFilter))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType32[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement {
            get {
                return this.includeRetElementField;
            }
            set {
                this.includeRetElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("OwnerID")]
        public string[] OwnerID {
            get {
                return this.ownerIDField;
            }
            set {
                this.ownerIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(CustomerQueryRqTypeMetaData.NoMetaData)]
        public CustomerQueryRqTypeMetaData metaData {
            get {
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CustomerQueryRqTypeIterator iterator {
            get {
                return this.iteratorField;
            }
            set {
                this.iteratorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool iteratorSpecified {
            get {
                return this.iteratorFieldSpecified;
            }
            set {
                this.iteratorFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string iteratorID {
            get {
                return this.iteratorIDField;
            }
            set {
                this.iteratorIDField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerTypeAddRqType : IQBMessageRequest {
        
        private CustomerTypeAdd customerTypeAddField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public CustomerTypeAdd CustomerTypeAdd {
            get {
                return this.customerTypeAddField;
            }
            set {
                this.customerTypeAddField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludeRetElement")]
        public string[] IncludeRetElement {
            get {
                return this.includeRetElementField;
            }
            set {
                this.includeRetElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string requestID {
            get {
                return this.requestIDField;
            }
            set {
                this.requestIDField = value;
            }
        }
    }
}
