/*
 * Declares qbXML aggregates as public classes with no members, each marked Serializable.
 * XmlSerializer writes an instance as an element with no attributes and no content. When it reads
 * one back, nothing is kept, because the serializer skips child elements that have no matching
 * member instead of failing. A value can only move into or out of one of these classes once a
 * matching public property is declared; elements are then written in declaration order.
 */
using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

// qbXML aggregates that the message classes carry: records (*Ret), filters and the Add/Mod
// aggregates of requests. They hold the members that the program reads or writes.

[System.Serializable]
public class ErrorRecovery
{
}

/// <summary>
/// No class in this file is a member of any request class declared in MessageRqTypes, so none of
/// them is written into a request.
/// </summary>
[System.Serializable]
public class ARRefundCreditCardAdd
{
}

[System.Serializable]
public class AccountAdd
{
}

/// <summary>
/// Filters that differ only by prefix, such as AccountFilter, ReportAccountFilter and
/// TransactionAccountFilter, are separate types, so one cannot be assigned where another is
/// expected.
/// </summary>
[System.Serializable]
public class AccountFilter
{
}

[System.Serializable]
public class AccountMod
{
}

[System.Serializable]
public class BillAdd
{
}

[System.Serializable]
public class ClassFilter
{
}

[System.Serializable]
public class CurrencyAdd
{
}

[System.Serializable]
public class CurrencyFilter
{
}

[System.Serializable]
public class CurrencyMod
{
}

[System.Serializable]
public class CustomerAdd
{
}

[System.Serializable]
public class CustomerMod
{
}

[System.Serializable]
public class CustomerMsgAdd
{
}

[System.Serializable]
public class CustomerTypeAdd
{
}

[System.Serializable]
public class EntityFilter
{
}

[System.Serializable]
public class Form1099CategoryAccountMappingMod
{
}

[System.Serializable]
public class InventoryAdjustmentAdd
{
}

[System.Serializable]
public class InventoryAdjustmentMod
{
}

[System.Serializable]
public class InventorySiteAdd
{
}

[System.Serializable]
public class InventorySiteMod
{
}

[System.Serializable]
public class InvoiceAdd
{
}

/// <summary>
/// No request class in MessageRqTypes names a Ret type; Ret types pair with queries such as
/// ItemDiscountQueryRqType by name only.
/// </summary>
[System.Serializable]
public class ItemDiscountRet
{
}

[System.Serializable]
public class ItemFilter
{
}

[System.Serializable]
public class ItemFixedAssetRet
{
}

[System.Serializable]
public class ItemGroupRet
{
}

[System.Serializable]
public class ItemInventoryAssemblyRet
{
}

[System.Serializable]
public class ItemInventoryRet
{
}

[System.Serializable]
public class ItemNonInventoryRet
{
}

[System.Serializable]
public class ItemOtherChargeRet
{
}

[System.Serializable]
public class ItemPaymentRet
{
}

[System.Serializable]
public class ItemReceiptRet
{
}

[System.Serializable]
public class ItemSalesTaxGroupRet
{
}

[System.Serializable]
public class ItemSalesTaxRet
{
}

[System.Serializable]
public class ItemServiceRet
{
}

[System.Serializable]
public class ItemSitesRet
{
}

[System.Serializable]
public class ItemSubtotalRet
{
}

[System.Serializable]
public class JobTypeRet
{
}

[System.Serializable]
public class JournalEntryRet
{
}

[System.Serializable]
public class LeadRet
{
}

/// <summary>
/// There are three modified-date range filters: this plain one, a Report one and a Transaction one,
/// all with the same empty shape.
/// </summary>
[System.Serializable]
public class ModifiedDateRangeFilter
{
}

[System.Serializable]
public class NameFilter
{
}

[System.Serializable]
public class NameRangeFilter
{
}

[System.Serializable]
public class PriceLevelRet
{
}

[System.Serializable]
public class PurchaseOrderRet
{
}

[System.Serializable]
public class ReceivePaymentRet
{
}

[System.Serializable]
public class ReceivePaymentToDepositRet
{
}

[System.Serializable]
public class RefNumberFilter
{
}

[System.Serializable]
public class RefNumberRangeFilter
{
}

[System.Serializable]
public class ReportAccountFilter
{
}

[System.Serializable]
public class ReportClassFilter
{
}

[System.Serializable]
public class ReportEntityFilter
{
}

[System.Serializable]
public class ReportItemFilter
{
}

[System.Serializable]
public class ReportModifiedDateRangeFilter
{
}

/// <summary>
/// ReportPeriod and the Report*Filter classes are the report aggregates; JobReportQueryRqType and
/// the other report requests declare no member of any of them.
/// </summary>
[System.Serializable]
public class ReportPeriod
{
}

[System.Serializable]
public class ReportRet
{
}

[System.Serializable]
public class SalesOrderRet
{
}

[System.Serializable]
public class SalesReceiptRet
{
}

[System.Serializable]
public class SalesRepRet
{
}

[System.Serializable]
public class ShipMethodAdd
{
}

[System.Serializable]
public class SpecialAccountAdd
{
}

[System.Serializable]
public class SpecialItemAdd
{
}

[System.Serializable]
public class StandardTermsAdd
{
}

[System.Serializable]
public class TimeTrackingAdd
{
}

[System.Serializable]
public class TimeTrackingEntityFilter
{
}

[System.Serializable]
public class TimeTrackingMod
{
}

[System.Serializable]
public class ToDoAdd
{
}

[System.Serializable]
public class ToDoMod
{
}

[System.Serializable]
public class TotalBalanceFilter
{
}

[System.Serializable]
public class TransactionAccountFilter
{
}

[System.Serializable]
public class TransactionClassFilter
{
}

/// <summary>
/// TxnDateRangeFilter below is a further, separate date range type with the same empty shape.
/// </summary>
[System.Serializable]
public class TransactionDateRangeFilter
{
}

[System.Serializable]
public class TransactionEntityFilter
{
}

[System.Serializable]
public class TransactionItemFilter
{
}

[System.Serializable]
public class TransactionModifiedDateRangeFilter
{
}

[System.Serializable]
public class TransferAdd
{
}

[System.Serializable]
public class TxnDateRangeFilter
{
}

[System.Serializable]
public class VehicleMileageRet
{
}

[System.Serializable]
public class VehicleRet
{
}

[System.Serializable]
public class VendorCreditRet
{
}

[System.Serializable]
public class VendorRet
{
}

[System.Serializable]
public class VendorTypeRet
{
}

/// <summary>
/// Like every class in the file, it is public and has only the implicit parameterless constructor,
/// which XmlSerializer needs to create it.
/// </summary>
[System.Serializable]
public class WorkersCompCodeRet
{
}
