using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1590.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class AgingReportQueryRqType : IQBMessageRequest
{

    private AgingReportType agingReportTypeField;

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

    private IncludeColumn[] includeColumnField;

    private IncludeAccounts includeAccountsField;

    private bool includeAccountsFieldSpecified;

    private ReportAgingAsOf reportAgingAsOfField;

    private bool reportAgingAsOfFieldSpecified;

    private string requestIDField;

    public AgingReportQueryRqType() {
        this.reportDetailLevelFilterField = Strongbox.QBW.Types.ReportDetailLevelFilter.All;
        this.reportAgingAsOfField = ReportAgingAsOf.ReportEndDate;
    }

    public AgingReportType AgingReportType {
        get {
            return this.agingReportTypeField;
        }
        set {
            this.agingReportTypeField = value;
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

    public ReportAgingAsOf ReportAgingAsOf {
        get {
            return this.reportAgingAsOfField;
        }
        set {
            this.reportAgingAsOfField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ReportAgingAsOfSpecified {
        get {
            return this.reportAgingAsOfFieldSpecified;
        }
        set {
            this.reportAgingAsOfFieldSpecified = value;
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
