/*
 * Defines the fixed value sets that XmlSerializer turns into element or attribute text for the
 * request and response classes in this namespace, and turns back into values when a response is
 * read. Most enums are written as their member names; MappingCategory uses XmlEnum to write longer
 * labels. The enums marked AnonymousType or IncludeInSchema = false are not emitted as named
 * schema types. The first of these hold per-query metadata and iterator settings, and the last are
 * choice identifiers that pair index by index with an item array. No state is shared, and each
 * member's integer value follows declaration order from zero.
 */
using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

// qbXML enumerations used by the request and response classes. Member names are qbXML's values,
// which XmlSerializer writes as the element or attribute text.

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum ARRefundCreditCardQueryRqTypeMetaData
{
    /// <summary>
    /// NoMetaData is declared first, so it has value 0 and is what an unassigned field of this type
    /// reads as. The same holds for each MetaData enum below. Reading is case-sensitive, so text
    /// such as "metadataonly" fails to deserialize with an InvalidOperationException.
    /// </summary>
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum AccountQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum BarCodeQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum CreditMemoQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum CurrencyQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum CustomerMsgQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum CustomerQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum EstimateQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

/// <summary>
/// This enum has the same three members as the per-query MetaData enums but is a separate type, so
/// a value moves between them only by cast or by name. A cast keeps the meaning because the order
/// matches: MetaDataOnly is 1 in each.
/// </summary>
[System.Serializable]
[XmlType(AnonymousType = true)]
public enum IncludeListMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum InventoryAdjustmentQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum InventorySiteQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum ShipMethodQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum StandardTermsQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum TemplateQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum TermsQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum TimeTrackingQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum ToDoQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum TransactionQueryRqTypeMetaData
{
    NoMetaData,
    MetaDataOnly,
    MetaDataAndResponseData,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum ARRefundCreditCardQueryRqTypeIterator
{
    /// <summary>
    /// Start is value 0 and so the default of each Iterator enum. Renaming a member changes both
    /// the text written and the text accepted when reading.
    /// </summary>
    Start,
    Continue,
    Stop,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum BarCodeQueryRqTypeIterator
{
    Start,
    Continue,
    Stop,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum CreditMemoQueryRqTypeIterator
{
    Start,
    Continue,
    Stop,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum CustomerQueryRqTypeIterator
{
    Start,
    Continue,
    Stop,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum EstimateQueryRqTypeIterator
{
    Start,
    Continue,
    Stop,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum InventoryAdjustmentQueryRqTypeIterator
{
    Start,
    Continue,
    Stop,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum TimeTrackingQueryRqTypeIterator
{
    Start,
    Continue,
    Stop,
}

[System.Serializable]
[XmlType(AnonymousType = true)]
public enum TransactionQueryRqTypeIterator
{
    Start,
    Continue,
    Stop,
}

/// <summary>
/// Members are alphabetical and numbered from zero, so Income is 8. Inserting a member in
/// alphabetical place shifts the integer of every later member, while the XML text of each stays
/// the same.
/// </summary>
[System.Serializable]
public enum AccountType
{
    AccountsPayable,
    AccountsReceivable,
    Bank,
    CostOfGoodsSold,
    CreditCard,
    Equity,
    Expense,
    FixedAsset,
    Income,
    LongTermLiability,
    NonPosting,
    OtherAsset,
    OtherCurrentAsset,
    OtherCurrentLiability,
    OtherExpense,
    OtherIncome,
}

/// <summary>
/// All is declared last, so it is 2 and the default is ActiveOnly. A filter of this type left
/// unassigned reads as ActiveOnly, not All.
/// </summary>
[System.Serializable]
public enum ActiveStatus
{
    ActiveOnly,
    InactiveOnly,
    All,
}

[System.Serializable]
public enum AgingReportType
{
    APAgingDetail,
    APAgingSummary,
    ARAgingDetail,
    ARAgingSummary,
    CollectionsReport,
}

/// <summary>
/// CustomTxnDetail is the only defined value. XmlSerializer refuses to write an integer cast to
/// this type that matches no member, such as (CustomDetailReportType)1, and throws
/// InvalidOperationException.
/// </summary>
[System.Serializable]
public enum CustomDetailReportType
{
    CustomTxnDetail,
}

[System.Serializable]
public enum CustomSummaryReportType
{
    CustomSummary,
}

/// <summary>
/// This enum uses the same layout as ActiveStatus: the default 0 is DoneOnly, and All is 2.
/// </summary>
[System.Serializable]
public enum DoneStatus
{
    DoneOnly,
    NotDoneOnly,
    All,
}

/// <summary>
/// Member text is written exactly as spelled, including capitals such as OpenPOs and OpenPOsByJob.
/// Text that differs only in case fails to read.
/// </summary>
[System.Serializable]
public enum GeneralDetailReportType
{
    AuditTrail,
    BalanceSheetDetail,
    CheckDetail,
    CustomerBalanceDetail,
    DepositDetail,
    EstimatesByJob,
    ExpenseByVendorDetail,
    GeneralLedger,
    IncomeByCustomerDetail,
    IncomeTaxDetail,
    InventoryValuationDetail,
    JobProgressInvoicesVsEstimates,
    Journal,
    MissingChecks,
    OpenInvoices,
    OpenPOs,
    OpenPOsByJob,
    OpenSalesOrderByCustomer,
    OpenSalesOrderByItem,
    PendingSales,
    ProfitAndLossDetail,
    PurchaseByItemDetail,
    PurchaseByVendorDetail,
    SalesByCustomerDetail,
    SalesByItemDetail,
    SalesByRepDetail,
    TxnDetailByAccount,
    TxnListByCustomer,
    TxnListByDate,
    TxnListByVendor,
    UnbilledCostsByJob,
    UnpaidBillsDetail,
    VendorBalanceDetail,
}

[System.Serializable]
public enum GeneralSummaryReportType
{
    BalanceSheetByClass,
    BalanceSheetPrevYearComp,
    BalanceSheetStandard,
    BalanceSheetSummary,
    CustomerBalanceSummary,
    ExpenseByVendorSummary,
    IncomeByCustomerSummary,
    IncomeTaxSummary,
    InventoryStockStatusByItem,
    InventoryStockStatusByVendor,
    InventoryValuationSummary,
    PhysicalInventoryWorksheet,
    ProfitAndLossByClass,
    ProfitAndLossByJob,
    ProfitAndLossPrevYearComp,
    ProfitAndLossStandard,
    ProfitAndLossYTDComp,
    PurchaseByItemSummary,
    PurchaseByVendorSummary,
    SalesByCustomerSummary,
    SalesByItemSummary,
    SalesByRepSummary,
    SalesTaxLiability,
    SalesTaxRevenueSummary,
    TrialBalance,
    VendorBalanceSummary,
}

/// <summary>
/// Unlike ActiveStatus, All comes first here, so the default is All.
/// </summary>
[System.Serializable]
public enum IncludeAccounts
{
    All,
    InUse,
}

/// <summary>
/// Acronyms such as PONumber, FOB, SSNOrTaxID and TxnID are sent with their exact casing. Values
/// are numbered in declaration order, so Account is 0.
/// </summary>
[System.Serializable]
public enum IncludeColumn
{
    Account,
    Aging,
    Amount,
    AmountDifference,
    AverageCost,
    BilledDate,
    BillingStatus,
    CalculatedAmount,
    Class,
    ClearedStatus,
    CostPrice,
    Credit,
    Currency,
    Date,
    Debit,
    DeliveryDate,
    DueDate,
    EstimateActive,
    ExchangeRate,
    FOB,
    IncomeSubjectToTax,
    Invoiced,
    Item,
    ItemDesc,
    LastModifiedBy,
    LatestOrPriorState,
    Memo,
    ModifiedTime,
    Name,
    NameAccountNumber,
    NameAddress,
    NameCity,
    NameContact,
    NameEmail,
    NameFax,
    NamePhone,
    NameState,
    NameZip,
    OpenBalance,
    OriginalAmount,
    PaidAmount,
    PaidStatus,
    PaidThroughDate,
    PaymentMethod,
    PayrollItem,
    PONumber,
    PrintStatus,
    ProgressAmount,
    ProgressPercent,
    Quantity,
    QuantityAvailable,
    QuantityOnHand,
    QuantityOnSalesOrder,
    ReceivedQuantity,
    RefNumber,
    RunningBalance,
    SalesRep,
    SalesTaxCode,
    SerialOrLotNumber,
    ShipDate,
    ShipMethod,
    SourceName,
    SplitAccount,
    SSNOrTaxID,
    TaxLine,
    TaxTableVersion,
    Terms,
    TxnID,
    TxnNumber,
    TxnType,
    UnitPrice,
    UserEdit,
    ValueOnHand,
    WageBase,
    WageBaseTips,
}

/// <summary>
/// This enum has the same members in the same order as ReportOpenBalanceAsOf, so a cast between the
/// two keeps the name: Today is 1 in both.
/// </summary>
[System.Serializable]
public enum ReportAgingAsOf
{
    ReportEndDate,
    Today,
}

/// <summary>
/// None is declared last with value 2, so a basis field left unassigned reads as Accrual, not None.
/// </summary>
[System.Serializable]
public enum ReportBasis
{
    Accrual,
    Cash,
    None,
}

[System.Serializable]
public enum ReportCalendar
{
    CalendarYear,
    FiscalYear,
    TaxYear,
}

/// <summary>
/// This enum shares its member list and order with ReportModifiedDateRangeMacro, so a cast between
/// them keeps the name; LastMonth, for example, is 13 in both. Adding a member to only one of them
/// breaks that match.
/// </summary>
[System.Serializable]
public enum ReportDateMacro
{
    All,
    Today,
    ThisWeek,
    ThisWeekToDate,
    ThisMonth,
    ThisMonthToDate,
    ThisQuarter,
    ThisQuarterToDate,
    ThisYear,
    ThisYearToDate,
    Yesterday,
    LastWeek,
    LastWeekToDate,
    LastMonth,
    LastMonthToDate,
    LastQuarter,
    LastQuarterToDate,
    LastYear,
    LastYearToDate,
    NextWeek,
    NextFourWeeks,
    NextMonth,
    NextQuarter,
    NextYear,
}

/// <summary>
/// This enum matches TransactionDetailLevelFilter member for member, and both default to All.
/// </summary>
[System.Serializable]
public enum ReportDetailLevelFilter
{
    All,
    AllExceptSummary,
    SummaryOnly,
}

[System.Serializable]
public enum ReportModifiedDateRangeMacro
{
    All,
    Today,
    ThisWeek,
    ThisWeekToDate,
    ThisMonth,
    ThisMonthToDate,
    ThisQuarter,
    ThisQuarterToDate,
    ThisYear,
    ThisYearToDate,
    Yesterday,
    LastWeek,
    LastWeekToDate,
    LastMonth,
    LastMonthToDate,
    LastQuarter,
    LastQuarterToDate,
    LastYear,
    LastYearToDate,
    NextWeek,
    NextFourWeeks,
    NextMonth,
    NextQuarter,
    NextYear,
}

[System.Serializable]
public enum ReportOpenBalanceAsOf
{
    ReportEndDate,
    Today,
}

/// <summary>
/// Either is value 0 and so the default. TransactionPostingStatusFilter has the same members in the
/// same order.
/// </summary>
[System.Serializable]
public enum ReportPostingStatusFilter
{
    Either,
    NonPosting,
    Posting,
}

/// <summary>
/// This enum has the same members and order as ReturnRows. The default 0 is ActiveOnly, while All
/// is 2.
/// </summary>
[System.Serializable]
public enum ReturnColumns
{
    ActiveOnly,
    NonZero,
    All,
}

[System.Serializable]
public enum ReturnRows
{
    ActiveOnly,
    NonZero,
    All,
}

/// <summary>
/// This enum has the same 28 members in the same order as SummarizeRowsBy, so a cast keeps the
/// name; Month, for example, is 12 in both.
/// </summary>
[System.Serializable]
public enum SummarizeColumnsBy
{
    Account,
    BalanceSheet,
    Class,
    Customer,
    CustomerType,
    Day,
    Employee,
    FourWeek,
    HalfMonth,
    IncomeStatement,
    ItemDetail,
    ItemType,
    Month,
    Payee,
    PaymentMethod,
    PayrollItemDetail,
    PayrollYtdDetail,
    Quarter,
    SalesRep,
    SalesTaxCode,
    ShipMethod,
    Terms,
    TotalOnly,
    TwoWeek,
    Vendor,
    VendorType,
    Week,
    Year,
}

[System.Serializable]
public enum SummarizeRowsBy
{
    Account,
    BalanceSheet,
    Class,
    Customer,
    CustomerType,
    Day,
    Employee,
    FourWeek,
    HalfMonth,
    IncomeStatement,
    ItemDetail,
    ItemType,
    Month,
    Payee,
    PaymentMethod,
    PayrollItemDetail,
    PayrollYtdDetail,
    Quarter,
    SalesRep,
    SalesTaxCode,
    ShipMethod,
    Terms,
    TotalOnly,
    TwoWeek,
    Vendor,
    VendorType,
    Week,
    Year,
}

[System.Serializable]
public enum TimeReportType
{
    TimeByItem,
    TimeByJobDetail,
    TimeByJobSummary,
    TimeByName,
}

[System.Serializable]
public enum TransactionDetailLevelFilter
{
    All,
    AllExceptSummary,
    SummaryOnly,
}

/// <summary>
/// Either comes first, so an unassigned filter of this type reads as Either rather than Open or
/// Closed.
/// </summary>
[System.Serializable]
public enum TransactionPaidStatusFilter
{
    Either,
    Closed,
    Open,
}

[System.Serializable]
public enum TransactionPostingStatusFilter
{
    Either,
    NonPosting,
    Posting,
}

/// <summary>
/// All is value 0 and the default, and the other members are alphabetical. Inserting a transaction
/// type shifts the integer of each later member but not its text.
/// </summary>
[System.Serializable]
public enum TxnTypeFilter
{
    All,
    ARRefundCreditCard,
    Bill,
    BillPaymentCheck,
    BillPaymentCreditCard,
    BuildAssembly,
    Charge,
    Check,
    CreditCardCharge,
    CreditCardCredit,
    CreditMemo,
    Deposit,
    Estimate,
    InventoryAdjustment,
    Invoice,
    ItemReceipt,
    JournalEntry,
    LiabilityAdjustment,
    Paycheck,
    PayrollLiabilityCheck,
    PurchaseOrder,
    ReceivePayment,
    SalesOrder,
    SalesReceipt,
    SalesTaxPaymentCheck,
    Transfer,
    VendorCredit,
    YTDAdjustment,
}

/// <summary>
/// XmlEnum replaces the member name as the written text, so Box1 is written as "Box1: Rents", and
/// reading accepts only that exact label; a bare "Box1" fails. Integers follow declaration order,
/// not the number in the name: Box10 is 8, and (MappingCategory)10 is Box14.
/// </summary>
[System.Serializable]
public enum MappingCategory
{
    [XmlEnum("Box1: Rents")]
    Box1,
    [XmlEnum("Box2: Royalties")]
    Box2,
    [XmlEnum("Box3: Other Income")]
    Box3,
    [XmlEnum("Box4: Federal Tax Withheld")]
    Box4,
    [XmlEnum("Box5: Fishing Boat Proceeds")]
    Box5,
    [XmlEnum("Box6: Medical Payments")]
    Box6,
    [XmlEnum("Box7: Nonemployee Compensation")]
    Box7,
    [XmlEnum("Box8: Substitute Payments")]
    Box8,
    [XmlEnum("Box10: Crop Insurance Proceeds")]
    Box10,
    [XmlEnum("Box13: Excess Golden Parachute Payments")]
    Box13,
    [XmlEnum("Box14: Gross Proceeds Paid to an Attorney")]
    Box14,
}

// Choice identifiers: each lists exactly the element names of the XmlElement list it identifies.

[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType30
{
    /// <summary>
    /// XmlSerializer pairs this enum with an object array index by index. The tag at position i
    /// names the element written for item i, and when reading, the tag is filled from the element
    /// name found. Both arrays must have the same length. For example, a string item tagged ListID
    /// is written as a ListID element.
    /// </summary>
    AccountType,
    ActiveStatus,
    CurrencyFilter,
    FromModifiedDate,
    FullName,
    ListID,
    MaxReturned,
    NameFilter,
    NameRangeFilter,
    ToModifiedDate,
}

/// <summary>
/// This list has ClassFilter and TotalBalanceFilter and lacks AccountType. As a result,
/// ActiveStatus is 0 here but 1 in ItemsChoiceType30, and a cast between them mislabels items.
/// </summary>
[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType32
{
    ActiveStatus,
    ClassFilter,
    CurrencyFilter,
    FromModifiedDate,
    FullName,
    ListID,
    MaxReturned,
    NameFilter,
    NameRangeFilter,
    ToModifiedDate,
    TotalBalanceFilter,
}

/// <summary>
/// ItemsChoiceType37, 39, 45, 47 and 70 declare the same eight members in the same order. Each is
/// still its own type, so a tag array built for one cannot be assigned where another is expected.
/// </summary>
[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType37
{
    ActiveStatus,
    FromModifiedDate,
    FullName,
    ListID,
    MaxReturned,
    NameFilter,
    NameRangeFilter,
    ToModifiedDate,
}

[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType39
{
    ActiveStatus,
    FromModifiedDate,
    FullName,
    ListID,
    MaxReturned,
    NameFilter,
    NameRangeFilter,
    ToModifiedDate,
}

[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType45
{
    ActiveStatus,
    FromModifiedDate,
    FullName,
    ListID,
    MaxReturned,
    NameFilter,
    NameRangeFilter,
    ToModifiedDate,
}

[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType47
{
    ActiveStatus,
    FromModifiedDate,
    FullName,
    ListID,
    MaxReturned,
    NameFilter,
    NameRangeFilter,
    ToModifiedDate,
}

/// <summary>
/// This list carries DoneStatus and has no FullName member, so an item meant as a full name has no
/// tag to pair with here.
/// </summary>
[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType49
{
    ActiveStatus,
    DoneStatus,
    FromModifiedDate,
    ListID,
    MaxReturned,
    NameFilter,
    NameRangeFilter,
    ToModifiedDate,
}

[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType70
{
    ActiveStatus,
    FromModifiedDate,
    FullName,
    ListID,
    MaxReturned,
    NameFilter,
    NameRangeFilter,
    ToModifiedDate,
}

/// <summary>
/// This list lacks MaxReturned, unlike ItemsChoiceType70, so NameFilter is 4 here and 5 there. A
/// cast from 70 would mislabel items.
/// </summary>
[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType71
{
    ActiveStatus,
    FromModifiedDate,
    FullName,
    ListID,
    NameFilter,
    NameRangeFilter,
    ToModifiedDate,
}

/// <summary>
/// ItemsChoiceType73, 76 and 95 hold the same eleven members in the same order. RefNumber,
/// RefNumberCaseSensitive, RefNumberFilter and RefNumberRangeFilter are distinct tags, so each item
/// needs the tag of the element it should become.
/// </summary>
[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType73
{
    AccountFilter,
    CurrencyFilter,
    EntityFilter,
    MaxReturned,
    ModifiedDateRangeFilter,
    RefNumber,
    RefNumberCaseSensitive,
    RefNumberFilter,
    RefNumberRangeFilter,
    TxnDateRangeFilter,
    TxnID,
}

[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType76
{
    AccountFilter,
    CurrencyFilter,
    EntityFilter,
    MaxReturned,
    ModifiedDateRangeFilter,
    RefNumber,
    RefNumberCaseSensitive,
    RefNumberFilter,
    RefNumberRangeFilter,
    TxnDateRangeFilter,
    TxnID,
}

/// <summary>
/// ItemFilter stands where ItemsChoiceType73 has CurrencyFilter, so EntityFilter is 1 here but 2
/// there.
/// </summary>
[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType86
{
    AccountFilter,
    EntityFilter,
    ItemFilter,
    MaxReturned,
    ModifiedDateRangeFilter,
    RefNumber,
    RefNumberCaseSensitive,
    RefNumberFilter,
    RefNumberRangeFilter,
    TxnDateRangeFilter,
    TxnID,
}

/// <summary>
/// This list has only five tags. TimeTrackingEntityFilter is written under that exact element name,
/// so it cannot stand in for EntityFilter.
/// </summary>
[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType87
{
    MaxReturned,
    ModifiedDateRangeFilter,
    TimeTrackingEntityFilter,
    TxnDateRangeFilter,
    TxnID,
}

/// <summary>
/// Filters here carry the Transaction prefix, such as TransactionDateRangeFilter, and the written
/// element name follows the tag exactly. Tags such as TransactionPaidStatusFilter share a name with
/// enum types in this file, but inside this enum they are only element names.
/// </summary>
[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType93
{
    CurrencyFilter,
    MaxReturned,
    RefNumber,
    RefNumberCaseSensitive,
    RefNumberFilter,
    RefNumberRangeFilter,
    TransactionAccountFilter,
    TransactionClassFilter,
    TransactionDateRangeFilter,
    TransactionDetailLevelFilter,
    TransactionEntityFilter,
    TransactionItemFilter,
    TransactionModifiedDateRangeFilter,
    TransactionPaidStatusFilter,
    TransactionPostingStatusFilter,
    TransactionTypeFilter,
    TxnID,
}

[System.Serializable]
[XmlType(IncludeInSchema = false)]
public enum ItemsChoiceType95
{
    AccountFilter,
    CurrencyFilter,
    EntityFilter,
    MaxReturned,
    ModifiedDateRangeFilter,
    RefNumber,
    RefNumberCaseSensitive,
    RefNumberFilter,
    RefNumberRangeFilter,
    TxnDateRangeFilter,
    TxnID,
}
