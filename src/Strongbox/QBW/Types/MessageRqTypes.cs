/*
 * Declares the qbXML request messages as public classes that XmlSerializer turns into request
 * elements. Every class implements IQBMessageRequest, so the code that sends a request can set
 * requestID through the interface without knowing the concrete type. Most classes hold nothing but
 * requestID, so each serializes as an element with that one attribute and no content. CompanyQuery
 * and DataExtDefQuery add repeated OwnerID elements, and DataExtAdd, DataExtDefAdd and DataExtMod
 * each add one child aggregate. Serializing any of them relies on the implicit public
 * parameterless constructor and on public getters and setters.
 */
using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

// qbXML request messages (QBXMLMsgsRq) that the typed helpers in IQBRequestProcessorExtensions
// name. Each carries the requestID attribute; further elements are added as callers need them.

[System.Serializable]
public class BillModRqType : IQBMessageRequest
{
    /// <summary>
    /// With no name given, the attribute takes the property's own spelling, requestID; renaming the
    /// property to fit C# casing would change the XML QuickBooks receives.
    /// </summary>
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// A null requestID is left out of the element entirely, because XmlSerializer writes no attribute
/// for a null string.
/// </summary>
[System.Serializable]
public class BillPaymentCheckAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Bill payments by check have three separate classes, for Add, Mod and Query, and each holds
/// nothing but requestID.
/// </summary>
[System.Serializable]
public class BillPaymentCheckModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class BillPaymentCheckQueryRqType : IQBMessageRequest
{
    /// <summary>
    /// Any string is accepted here; nothing in the class checks its form or compares it with other
    /// requests.
    /// </summary>
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class BillPaymentCreditCardAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Credit card bill payments have Add and Query classes here but no Mod class.
/// </summary>
[System.Serializable]
public class BillPaymentCreditCardQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// The interface property is a public auto property, which XmlSerializer needs: it only writes a
/// non-collection property that has both a public getter and a public setter.
/// </summary>
[System.Serializable]
public class BillQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Writes an element with only the requestID attribute and no content.
/// </summary>
[System.Serializable]
public class BillToPayQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Billing rates have an Add and a Query class but no Mod class.
/// </summary>
[System.Serializable]
public class BillingRateAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class BillingRateQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// BudgetSummaryReportQuery is one of the report queries in this file, alongside JobReportQuery,
/// PayrollDetailReportQuery and PayrollSummaryReportQuery; like them, it carries no report period
/// or filter element.
/// </summary>
[System.Serializable]
public class BudgetSummaryReportQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Build assemblies have the full set of Add, Mod and Query classes.
/// </summary>
[System.Serializable]
public class BuildAssemblyAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class BuildAssemblyModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class BuildAssemblyQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// XmlSerializer creates the object through the implicit public parameterless constructor; adding a
/// constructor with parameters means an explicit parameterless one must be declared beside it.
/// </summary>
[System.Serializable]
public class ChargeAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ChargeModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Writes an empty query element, since the class declares no filter, range or include element.
/// </summary>
[System.Serializable]
public class ChargeQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Check add carries no CheckAdd aggregate, so the element it writes holds nothing beyond the
/// attribute.
/// </summary>
[System.Serializable]
public class CheckAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class CheckModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class CheckQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Covers the class list requests (Add, Mod and Query); ClassFilter from the aggregates is not a
/// member of ClassQueryRqType.
/// </summary>
[System.Serializable]
public class ClassAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ClassModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ClassQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// A Mod request with no matching Add or Query class in this file.
/// </summary>
[System.Serializable]
public class ClearedStatusModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Separate from CompanyQueryRqType below, which is the only one of the two that can name data
/// extension owners.
/// </summary>
[System.Serializable]
public class CompanyActivityQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Answered with a CompanyRet; the owners listed in OwnerID decide which data extension values come
/// back in its DataExtRet array.
/// </summary>
[System.Serializable]
public class CompanyQueryRqType : IQBMessageRequest
{
    /// <summary>
    /// With XmlElement on the array, each item is written as a sibling element directly inside the
    /// request: OwnerID = { "a", "b" } writes
    /// &lt;OwnerID&gt;a&lt;/OwnerID&gt;&lt;OwnerID&gt;b&lt;/OwnerID&gt;. Without the attribute,
    /// XmlSerializer would wrap the items as
    /// &lt;OwnerID&gt;&lt;string&gt;a&lt;/string&gt;&lt;string&gt;b&lt;/string&gt;&lt;/OwnerID&gt;.
    /// A null or empty array writes no OwnerID element.
    /// </summary>
    [XmlElement("OwnerID")]
    public string[] OwnerID { get; set; }


    /// <summary>
    /// Member order only matters among elements; the attribute is written on the start tag wherever
    /// it is declared.
    /// </summary>
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Credit card charges have Add, Mod and Query classes, each holding just the attribute.
/// </summary>
[System.Serializable]
public class CreditCardChargeAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class CreditCardChargeModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class CreditCardChargeQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class CreditCardCreditAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class CreditCardCreditModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class CreditCardCreditQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Credit memos have Add and Mod classes but no Query class in this file.
/// </summary>
[System.Serializable]
public class CreditMemoAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class CreditMemoModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// For customer types only the query exists here; the CustomerTypeAdd aggregate is not carried by
/// any request class in this file.
/// </summary>
[System.Serializable]
public class CustomerTypeQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Paired with DataEventRecoveryInfoQueryRqType below; both hold only requestID.
/// </summary>
[System.Serializable]
public class DataEventRecoveryInfoDelRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class DataEventRecoveryInfoQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Adds a data extension value; its payload is the DataExtAdd aggregate below, whose own comment
/// limits it to values on the company.
/// </summary>
[System.Serializable]
public class DataExtAddRqType : IQBMessageRequest
{
    /// <summary>
    /// Serializes as a DataExtAdd child element holding OwnerID, DataExtName, OtherDataExtType and
    /// DataExtValue in that order; when left null, no child is written and the request is a bare
    /// element.
    /// </summary>
    public DataExtAdd DataExtAdd { get; set; }


    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Sends a single DataExtDefAdd definition; a second definition needs a separate request object,
/// because the property is not an array.
/// </summary>
[System.Serializable]
public class DataExtDefAddRqType : IQBMessageRequest
{
    /// <summary>
    /// Written as a DataExtDefAdd child with OwnerID, DataExtName and DataExtType in that order;
    /// DataExtType takes one of the names listed on that class.
    /// </summary>
    public DataExtDefAdd DataExtDefAdd { get; set; }


    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Delete and modify of definitions carry only the attribute, so neither names an owner or a
/// definition.
/// </summary>
[System.Serializable]
public class DataExtDefDelRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class DataExtDefModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class DataExtDefQueryRqType : IQBMessageRequest
{
    /// <summary>
    /// Uses the same repeated-element form as the OwnerID of CompanyQueryRqType, so each owner is a
    /// sibling OwnerID element; a null or empty array writes none.
    /// </summary>
    [XmlElement("OwnerID")]
    public string[] OwnerID { get; set; }


    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Carries no DataExtDel aggregate, so unlike the Add and Mod requests beside it, its element has
/// no content.
/// </summary>
[System.Serializable]
public class DataExtDelRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Changes an existing value; its DataExtMod has the same four members, in the same order, as
/// DataExtAdd.
/// </summary>
[System.Serializable]
public class DataExtModRqType : IQBMessageRequest
{
    /// <summary>
    /// When left null, only the bare element with requestID is written.
    /// </summary>
    public DataExtMod DataExtMod { get; set; }


    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Date-driven terms have only Add and Query classes; the StandardTermsAdd aggregate has no request
/// class here.
/// </summary>
[System.Serializable]
public class DateDrivenTermsAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class DateDrivenTermsQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Deposits have Add, Mod and Query classes; none of them holds a DepositAdd, DepositMod or filter
/// member.
/// </summary>
[System.Serializable]
public class DepositAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class DepositModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class DepositQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class EmployeeAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class EmployeeModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class EmployeeQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// EntityFilter from the aggregates is not one of its members, so no filter is sent.
/// </summary>
[System.Serializable]
public class EntityQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Estimates have Add and Mod classes here but no Query class.
/// </summary>
[System.Serializable]
public class EstimateAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class EstimateModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Invoices have Mod and Query classes; InvoiceAdd exists only as an aggregate, with no
/// InvoiceAddRqType to carry it.
/// </summary>
[System.Serializable]
public class InvoiceModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class InvoiceQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemAssembliesCanBuildQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// From here to ItemSubtotal, each item kind has Add, Mod and Query classes; ItemQuery and
/// ItemSitesQuery stand alone.
/// </summary>
[System.Serializable]
public class ItemDiscountAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemDiscountModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemDiscountQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemFixedAssetAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemFixedAssetModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemFixedAssetQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemGroupAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemGroupModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemGroupQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// The classes sort by name, so the three ItemInventoryAssembly requests sit between
/// ItemInventoryAdd and ItemInventoryMod.
/// </summary>
[System.Serializable]
public class ItemInventoryAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemInventoryAssemblyAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemInventoryAssemblyModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemInventoryAssemblyQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemInventoryModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemInventoryQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemNonInventoryAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemNonInventoryModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemNonInventoryQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemOtherChargeAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemOtherChargeModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemOtherChargeQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemPaymentAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemPaymentModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemPaymentQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// ItemFilter from the aggregates is not among its members, so the element it writes carries no
/// filter.
/// </summary>
[System.Serializable]
public class ItemQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemReceiptAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemReceiptModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemReceiptQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemSalesTaxAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Sales tax groups and single sales tax items are separate request families, each with Add, Mod
/// and Query classes.
/// </summary>
[System.Serializable]
public class ItemSalesTaxGroupAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemSalesTaxGroupModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemSalesTaxGroupQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemSalesTaxModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemSalesTaxQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemServiceAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemServiceModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemServiceQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// The only site request; the InventorySiteAdd and InventorySiteMod aggregates have no request
/// class here.
/// </summary>
[System.Serializable]
public class ItemSitesQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemSubtotalAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemSubtotalModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ItemSubtotalQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// A report query that declares none of the Report*Filter or ReportPeriod aggregates as a member,
/// so it sends no period.
/// </summary>
[System.Serializable]
public class JobReportQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Job types have only Add and Query classes.
/// </summary>
[System.Serializable]
public class JobTypeAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class JobTypeQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Journal entries have Add, Mod and Query classes.
/// </summary>
[System.Serializable]
public class JournalEntryAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class JournalEntryModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class JournalEntryQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class LeadAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class LeadModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Leads have the full set of classes; LeadRet in the aggregates declares no members either.
/// </summary>
[System.Serializable]
public class LeadQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// A delete that names neither a list type nor a record, since only requestID is declared.
/// </summary>
[System.Serializable]
public class ListDelRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ListDeletedQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// ListDisplay and TxnDisplay each have Add and Mod classes but no Query class.
/// </summary>
[System.Serializable]
public class ListDisplayAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ListDisplayModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Carries only requestID, so neither record of a merge is named.
/// </summary>
[System.Serializable]
public class ListMergeRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Other names have Add, Mod and Query classes.
/// </summary>
[System.Serializable]
public class OtherNameAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class OtherNameModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class OtherNameQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Payment methods have only Add and Query classes.
/// </summary>
[System.Serializable]
public class PaymentMethodAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PaymentMethodQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Every payroll class here is a query except PayrollItemWageAdd.
/// </summary>
[System.Serializable]
public class PayrollDetailReportQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PayrollItemNonWageQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PayrollItemWageAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PayrollItemWageQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PayrollLastPeriodQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PayrollSummaryReportQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Asks for the preferences record, read as PreferencesRet, whose only declared member is
/// MultiCurrencyPreferences.
/// </summary>
[System.Serializable]
public class PreferencesQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Price levels and purchase orders each have Add, Mod and Query classes.
/// </summary>
[System.Serializable]
public class PriceLevelAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PriceLevelModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PriceLevelQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PurchaseOrderAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PurchaseOrderModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class PurchaseOrderQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Received payments have Add, Mod and Query classes; ReceivePaymentToDepositQuery below is a
/// separate query class.
/// </summary>
[System.Serializable]
public class ReceivePaymentAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ReceivePaymentModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ReceivePaymentQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class ReceivePaymentToDepositQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Sales orders, sales receipts, sales reps and sales tax codes each have Add, Mod and Query
/// classes.
/// </summary>
[System.Serializable]
public class SalesOrderAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesOrderModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesOrderQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesReceiptAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesReceiptModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesReceiptQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesRepAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesRepModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesRepQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesTaxCodeAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesTaxCodeModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesTaxCodeQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// A query with no Add or Mod class, as are SalesTaxReturnLineQuery and SalesTaxReturnQuery below.
/// </summary>
[System.Serializable]
public class SalesTaxPayableQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesTaxPaymentCheckAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesTaxPaymentCheckModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesTaxPaymentCheckQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesTaxReturnLineQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class SalesTaxReturnQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// TransferInventory has Add, Mod and Query classes; Transfer has only Mod and Query, and the
/// TransferAdd aggregate has no request class.
/// </summary>
[System.Serializable]
public class TransferInventoryAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class TransferInventoryModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class TransferInventoryQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class TransferModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class TransferQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Like ListDel, it names no transaction type or id, since only requestID is declared.
/// </summary>
[System.Serializable]
public class TxnDelRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class TxnDeletedQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class TxnDisplayAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class TxnDisplayModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// A void is also sent as an element with nothing but requestID.
/// </summary>
[System.Serializable]
public class TxnVoidRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Unit of measure sets have only Add and Query classes.
/// </summary>
[System.Serializable]
public class UnitOfMeasureSetAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class UnitOfMeasureSetQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Vehicles have Add, Mod and Query classes; vehicle mileage has only Add and Query.
/// </summary>
[System.Serializable]
public class VehicleAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VehicleMileageAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VehicleMileageQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VehicleModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VehicleQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Vendors and vendor credits have Add, Mod and Query classes; vendor types have only Add and
/// Query.
/// </summary>
[System.Serializable]
public class VendorAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VendorCreditAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VendorCreditModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VendorCreditQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VendorModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VendorQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VendorTypeAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class VendorTypeQueryRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

/// <summary>
/// Workers' comp codes close the file with Add, Mod and Query classes.
/// </summary>
[System.Serializable]
public class WorkersCompCodeAddRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class WorkersCompCodeModRqType : IQBMessageRequest
{
    [XmlAttribute]
    public string requestID { get; set; }
}

[System.Serializable]
public class WorkersCompCodeQueryRqType : IQBMessageRequest
{
    /// <summary>
    /// The setter is public, as IQBMessageRequest requires, so a caller can overwrite an id that is
    /// already set.
    /// </summary>
    [XmlAttribute]
    public string requestID { get; set; }
}
