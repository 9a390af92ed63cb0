namespace Strongbox.QBW.Types {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class EstimateQueryRqType : IQBMessageRequest {
        
        private object[] itemsField;
        
        private ItemsChoiceType73[] itemsElementNameField;
        
        private string includeLineItemsField;
        
        private string includeLinkedTxnsField;
        
        private string[] includeRetElementField;
        
        private string[] ownerIDField;
        
        private string requestIDField;

        private EstimateQueryRqTypeMetaData metaDataField;

        private EstimateQueryRqTypeIterator iteratorField;

        private bool iteratorFieldSpecified;

        private string iteratorIDField;
        
        public EstimateQueryRqType() {
            this.metaDataField = EstimateQueryRqTypeMetaData.NoMetaData;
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
        public ItemsChoiceType73[] ItemsElementName {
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
        [System.ComponentModel.DefaultValueAttribute(EstimateQueryRqTypeMetaData.NoMetaData)]
        public EstimateQueryRqTypeMetaData metaData {
            get {
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EstimateQueryRqTypeIterator iterator {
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
    public partial class Form1099CategoryAccountMappingModRqType : IQBMessageRequest {
        
        private Form1099CategoryAccountMappingMod form1099CategoryAccountMappingModField;
        
        private string requestIDField;

        public Form1099CategoryAccountMappingMod Form1099CategoryAccountMappingMod {
            get {
                return this.form1099CategoryAccountMappingModField;
            }
            set {
                this.form1099CategoryAccountMappingModField = value;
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
    public partial class Form1099CategoryAccountMappingQueryRqType : IQBMessageRequest {
        
        private MappingCategory[] mappingCategoryField;
        
        private string requestIDField;

        [System.Xml.Serialization.XmlElementAttribute("MappingCategory")]
        public MappingCategory[] MappingCategory {
            get {
                return this.mappingCategoryField;
            }
            set {
                this.mappingCategoryField = value;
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
    public partial class GeneralDetailReportQueryRqType : IQBMessageRequest {
        
        private GeneralDetailReportType generalDetailReportTypeField;
        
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

        private bool summarizeRowsByFieldSpecified;
        
        private IncludeColumn[] includeColumnField;

        private IncludeAccounts includeAccountsField;

        private bool includeAccountsFieldSpecified;

        private ReportOpenBalanceAsOf reportOpenBalanceAsOfField;

        private bool reportOpenBalanceAsOfFieldSpecified;

        private ReportBasis reportBasisField;

        private bool reportBasisFieldSpecified;
        
        private string requestIDField;
        
        public GeneralDetailReportQueryRqType() {
            this.reportDetailLevelFilterField = Strongbox.QBW.Types.ReportDetailLevelFilter.All;
            this.reportOpenBalanceAsOfField = Strongbox.QBW.Types.ReportOpenBalanceAsOf.Today;
            this.reportBasisField = Strongbox.QBW.Types.ReportBasis.None;
        }
        
        public GeneralDetailReportType GeneralDetailReportType {
            get {
                return this.generalDetailReportTypeField;
            }
            set {
                this.generalDetailReportTypeField = value;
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SummarizeRowsBySpecified {
            get {
                return this.summarizeRowsByFieldSpecified;
            }
            set {
                this.summarizeRowsByFieldSpecified = value;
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
    public partial class GeneralSummaryReportQueryRqType : IQBMessageRequest {
        
        private GeneralSummaryReportType generalSummaryReportTypeField;
        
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

        private bool summarizeColumnsByFieldSpecified;
        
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
        
        public GeneralSummaryReportQueryRqType() {
            this.reportDetailLevelFilterField = Strongbox.QBW.Types.ReportDetailLevelFilter.All;
            this.reportBasisField = Strongbox.QBW.Types.ReportBasis.None;
        }
        
        public GeneralSummaryReportType GeneralSummaryReportType {
            get {
                return this.generalSummaryReportTypeField;
            }
            set {
                this.generalSummaryReportTypeField = value;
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SummarizeColumnsBySpecified {
            get {
                return this.summarizeColumnsByFieldSpecified;
            }
            set {
                this.summarizeColumnsByFieldSpecified = value;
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
    public partial class HostQueryRqType : IQBMessageRequest {
        
        private IncludeListMetaData includeListMetaDataField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public IncludeListMetaData IncludeListMetaData {
            get {
                return this.includeListMetaDataField;
            }
            set {
                this.includeListMetaDataField = value;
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
    public partial class InventoryAdjustmentAddRqType : IQBMessageRequest {
        
        private InventoryAdjustmentAdd inventoryAdjustmentAddField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public InventoryAdjustmentAdd InventoryAdjustmentAdd {
            get {
                return this.inventoryAdjustmentAddField;
            }
            set {
                this.inventoryAdjustmentAddField = value;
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
    public partial class InventoryAdjustmentModRqType : IQBMessageRequest {
        
        private InventoryAdjustmentMod inventoryAdjustmentModField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public InventoryAdjustmentMod InventoryAdjustmentMod {
            get {
                return this.inventoryAdjustmentModField;
            }
            set {
                this.inventoryAdjustmentModField = value;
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
    public partial class InventoryAdjustmentQueryRqType : IQBMessageRequest {
        
        private object[] itemsField;
        
        private ItemsChoiceType86[] itemsElementNameField;
        
        private string includeLineItemsField;
        
        private string[] includeRetElementField;
        
        private string[] ownerIDField;
        
        private string requestIDField;

        private InventoryAdjustmentQueryRqTypeMetaData metaDataField;

        private InventoryAdjustmentQueryRqTypeIterator iteratorField;

        private bool iteratorFieldSpecified;

        private string iteratorIDField;
        
        public InventoryAdjustmentQueryRqType() {
            this.metaDataField = InventoryAdjustmentQueryRqTypeMetaData.NoMetaData;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AccountFilter", typeof(AccountFilter))]
        [System.Xml.Serialization.XmlElementAttribute("EntityFilter", typeof(EntityFilter))]
        [System.Xml.Serialization.XmlElementAttribute("ItemFilter", typeof(ItemFilter))]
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
        public ItemsChoiceType86[] ItemsElementName {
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
        [System.ComponentModel.DefaultValueAttribute(InventoryAdjustmentQueryRqTypeMetaData.NoMetaData)]
        public InventoryAdjustmentQueryRqTypeMetaData metaData {
            get {
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InventoryAdjustmentQueryRqTypeIterator iterator {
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
    public partial class InventorySiteAddRqType : IQBMessageRequest {
        
        private InventorySiteAdd inventorySiteAddField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public InventorySiteAdd InventorySiteAdd {
            get {
                return this.inventorySiteAddField;
            }
            set {
                this.inventorySiteAddField = value;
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
    public partial class InventorySiteModRqType : IQBMessageRequest {
        
        private InventorySiteMod inventorySiteModField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public InventorySiteMod InventorySiteMod {
            get {
                return this.inventorySiteModField;
            }
            set {
                this.inventorySiteModField = value;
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
    public partial class InventorySiteQueryRqType : IQBMessageRequest {
        
        private object[] itemsField;
        
        private ItemsChoiceType71[] itemsElementNameField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;

        private InventorySiteQueryRqTypeMetaData metaDataField;
        
        public InventorySiteQueryRqType() {
            this.metaDataField = InventorySiteQueryRqTypeMetaData.NoMetaData;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ActiveStatus", typeof(ActiveStatus))]
        [System.Xml.Serialization.XmlElementAttribute("FromModifiedDate", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("FullName", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ListID", typeof(string))]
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
        public ItemsChoiceType71[] ItemsElementName {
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
        [System.ComponentModel.DefaultValueAttribute(InventorySiteQueryRqTypeMetaData.NoMetaData)]
        public InventorySiteQueryRqTypeMetaData metaData {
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
    public partial class InvoiceAddRqType : IQBMessageRequest {
        
        private InvoiceAdd invoiceAddField;
        
        private string[] includeRetElementField;
        
        private string requestIDField;
        
        public InvoiceAdd InvoiceAdd {
            get {
                return this.invoiceAddField;
            }
            set {
                this.invoiceAddField = value;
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
