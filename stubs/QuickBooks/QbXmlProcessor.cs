// Stand-in for QuickBooks Desktop's request processor: reads a qbXML request or subscription
// message set and answers each request from the company data file and the state file.
// Session requests: CompanyQuery (with OwnerID: DataExtRet), PreferencesQuery, HostQuery, list and
// transaction queries (XQueryRq answered with the file's XRet records), report queries
// (Reports.cs), DataExtDefQuery/Add and DataExtAdd/Mod. Subscription requests:
// UIEvent/UIExtension/DataEvent SubscriptionAdd and SubscriptionQuery, SubscriptionDel.
// Anything else is answered with an error status.
namespace Interop.QBXMLRP2;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

internal static partial class QbXmlProcessor
{
    /// <summary>A request that QuickBooks answers with an error status.</summary>
    internal sealed class StatusError : Exception
    {
        public StatusError(string code, string message) : base(message)
        {
            this.Code = code;
        }

        public string Code { get; }
    }

    internal sealed class Context
    {
        public XElement Company;
        public string CompanyFile;
        public XElement State;
        public bool ReadOnly;
        public bool Changed;

        public XElement CompanyState => StateStore.Company(this.State, this.CompanyFile);
    }

    /// <summary>
    /// The list and transaction objects that XQueryRq asks for; their records are XRet elements.
    /// </summary>
    private static readonly HashSet<string> QueryObjects = new HashSet<string>(StringComparer.Ordinal)
    {
        "ARRefundCreditCard", "Account", "AccountTaxLineInfo", "BarCode", "BillPaymentCheck",
        "BillPaymentCreditCard", "Bill", "BillToPay", "BillingRate", "BuildAssembly", "Charge", "Check",
        "Class", "CompanyActivity", "CreditCardCharge", "CreditCardCredit", "CreditMemo", "Currency",
        "CustomerMsg", "Customer", "CustomerType", "DataEventRecoveryInfo", "DateDrivenTerms", "Deposit",
        "Employee", "Entity", "Estimate", "Form1099CategoryAccountMapping", "InventoryAdjustment",
        "InventorySite", "Invoice", "ItemAssembliesCanBuild", "ItemDiscount", "ItemFixedAsset", "ItemGroup",
        "ItemInventoryAssembly", "ItemInventory", "ItemNonInventory", "ItemOtherCharge", "ItemPayment",
        "Item", "ItemReceipt", "ItemSalesTaxGroup", "ItemSalesTax", "ItemService", "ItemSites",
        "ItemSubtotal", "JobType", "JournalEntry", "Lead", "ListDeleted", "OtherName", "PaymentMethod",
        "PayrollItemNonWage", "PayrollItemWage", "PayrollLastPeriod", "PriceLevel", "PurchaseOrder",
        "ReceivePayment", "ReceivePaymentToDeposit", "SalesOrder", "SalesReceipt", "SalesRep",
        "SalesTaxCode", "SalesTaxPayable", "SalesTaxPaymentCheck", "SalesTaxReturnLine", "SalesTaxReturn",
        "ShipMethod", "StandardTerms", "Template", "Terms", "TimeTracking", "ToDo", "Transaction",
        "TransferInventory", "Transfer", "TxnDeleted", "UnitOfMeasureSet", "VehicleMileage", "Vehicle",
        "VendorCredit", "Vendor", "VendorType", "WorkersCompCode",
    };

    /// <summary>ItemQuery returns every kind of item; EntityQuery every kind of name.</summary>
    private static readonly string[] ItemRets =
    {
        "ItemServiceRet", "ItemNonInventoryRet", "ItemOtherChargeRet", "ItemInventoryRet",
        "ItemInventoryAssemblyRet", "ItemFixedAssetRet", "ItemSubtotalRet", "ItemDiscountRet",
        "ItemPaymentRet", "ItemSalesTaxRet", "ItemSalesTaxGroupRet", "ItemGroupRet",
    };

    private static readonly string[] EntityRets = { "CustomerRet", "VendorRet", "EmployeeRet", "OtherNameRet" };

    public static string ProcessRequest(RequestProcessorStandIn.Session session, string request)
    {
        XElement company;
        string[] versions;
        try
        {
            company = CompanyData.Load(session.CompanyFile);
            versions = CompanyData.QBXMLVersions(CompanyData.Host(company));
        }
        catch (Exception e) when (e is XmlException || e is System.IO.IOException || e is System.IO.InvalidDataException)
        {
            throw new QbXmlFault(RequestProcessorStandIn.FailedToOpenCompanyFile, $"Could not read the company file {session.CompanyFile}: {e.Message}");
        }
        var doc = Parse(request, versions);
        var msgs = doc.Root.Element("QBXMLMsgsRq");
        if (msgs == null)
        {
            throw doc.Root.Element("QBXMLSubscriptionMsgsRq") != null
                ? new QbXmlFault(RequestProcessorStandIn.MessageSetNotSupported, "Subscription messages are sent with ProcessSubscription, not ProcessRequest.")
                : new QbXmlFault(RequestProcessorStandIn.XmlRequestParseError, "The request has no QBXMLMsgsRq.");
        }
        var onError = (string)msgs.Attribute("onError") ?? "stopOnError";
        var includeNone = (string)msgs.Attribute("responseData") == "includeNone";

        var rs = new XElement("QBXMLMsgsRs");
        StateStore.Use(state =>
        {
            var context = new Context { Company = company, CompanyFile = session.CompanyFile, State = state, ReadOnly = session.ReadOnly };
            var stopped = false;
            foreach (var rq in msgs.Elements())
            {
                XElement answer;
                if (stopped)
                {
                    answer = Status(rq, "3231", "Error", "The request has not been processed.");
                }
                else
                {
                    answer = Answer(rq, r => Handle(context, r));
                    stopped = (string)answer.Attribute("statusSeverity") == "Error" && onError != "continueOnError";
                }
                if (includeNone)
                    answer.Elements().Where(e => e.Name.LocalName.EndsWith("Ret", StringComparison.Ordinal)).Remove();
                rs.Add(answer);
            }
            return (0, context.Changed);
        });
        return Envelope(rs);
    }

    public static string ProcessSubscription(string request, string[] versions)
    {
        var doc = Parse(request, versions);
        var msgs = doc.Root.Element("QBXMLSubscriptionMsgsRq");
        if (msgs == null)
        {
            throw doc.Root.Element("QBXMLMsgsRq") != null
                ? new QbXmlFault(RequestProcessorStandIn.MessageSetNotSupported, "Request messages are sent with ProcessRequest, not ProcessSubscription.")
                : new QbXmlFault(RequestProcessorStandIn.XmlRequestParseError, "The request has no QBXMLSubscriptionMsgsRq.");
        }

        var rs = new XElement("QBXMLSubscriptionMsgsRs");
        StateStore.Use(state =>
        {
            var changed = false;
            foreach (var rq in msgs.Elements())
                rs.Add(Answer(rq, r => HandleSubscription(StateStore.Subscriptions(state), r, ref changed)));
            return (0, changed);
        });
        return Envelope(rs);
    }

    private static XDocument Parse(string request, string[] versions)
    {
        XDocument doc;
        try
        {
            doc = XDocument.Parse(request ?? string.Empty);
        }
        catch (XmlException e)
        {
            throw new QbXmlFault(RequestProcessorStandIn.XmlRequestParseError, $"There was an error when parsing the provided XML text stream: {e.Message}");
        }
        var pi = doc.Nodes().OfType<XProcessingInstruction>().FirstOrDefault(p => p.Target == "qbxml");
        var version = pi == null ? null : System.Text.RegularExpressions.Regex.Match(pi.Data, "version\\s*=\\s*\"([^\"]*)\"").Groups[1].Value;
        if (string.IsNullOrEmpty(version) || !versions.Contains(version))
            throw new QbXmlFault(RequestProcessorStandIn.QBXmlVersionNotSupported, $"The qbXML version \"{version}\" is not supported.");
        if (doc.Root?.Name.LocalName != "QBXML")
            throw new QbXmlFault(RequestProcessorStandIn.XmlRequestParseError, "The request's root element is not QBXML.");
        return doc;
    }

    private static string Envelope(XElement msgsRs)
        => "<?xml version=\"1.0\" ?>\n" + new XElement("QBXML", msgsRs).ToString();

    private static XElement Answer(XElement rq, Func<XElement, XElement> handler)
    {
        try
        {
            return handler(rq);
        }
        catch (StatusError e)
        {
            return Status(rq, e.Code, "Error", e.Message);
        }
    }

    internal static XElement Status(XElement rq, string code, string severity, string message)
    {
        var name = rq.Name.LocalName;
        var rs = new XElement(name.EndsWith("Rq", StringComparison.Ordinal) ? name.Substring(0, name.Length - 2) + "Rs" : name + "Rs");
        if (rq.Attribute("requestID") != null)
            rs.Add(new XAttribute("requestID", (string)rq.Attribute("requestID")));
        rs.Add(new XAttribute("statusCode", code), new XAttribute("statusSeverity", severity), new XAttribute("statusMessage", message));
        return rs;
    }

    internal static XElement Ok(XElement rq, params object[] content)
    {
        var rs = Status(rq, "0", "Info", "Status OK");
        rs.Add(content);
        return rs;
    }

    internal static XElement NoMatch(XElement rq)
        => Status(rq, "1", "Info", "A query request did not find a matching object in QuickBooks");

    private static XElement Handle(Context context, XElement rq)
    {
        var name = rq.Name.LocalName;
        switch (name)
        {
            case "CompanyQueryRq":
                return SingleRet(context, rq, "CompanyRet", "Company");
            case "PreferencesQueryRq":
                return SingleRet(context, rq, "PreferencesRet", null);
            case "HostQueryRq":
                return SingleRet(context, rq, "HostRet", null);
            case "DataExtDefQueryRq":
                return DataExtDefQuery(context, rq);
            case "DataExtDefAddRq":
                return DataExtDefAdd(context, rq);
            case "DataExtAddRq":
                return DataExtAddOrMod(context, rq, "DataExtAdd");
            case "DataExtModRq":
                return DataExtAddOrMod(context, rq, "DataExtMod");
        }
        if (name.EndsWith("ReportQueryRq", StringComparison.Ordinal))
            return Report(context, rq, name.Substring(0, name.Length - "QueryRq".Length));
        if (name.EndsWith("QueryRq", StringComparison.Ordinal) && QueryObjects.Contains(name.Substring(0, name.Length - "QueryRq".Length)))
            return Query(context, rq, name.Substring(0, name.Length - "QueryRq".Length));
        // Here only the cases above, plus list, transaction and report queries, get an answer.
        // Anything else, including the other Add, Mod and Del requests that QuickBooks carries out
        // (such as CustomerAddRq, InvoiceModRq and TxnDelRq), gets status 1030 in this stub.
        throw new StatusError("1030", $"The request {name} is not supported by QuickBooks.");
    }

    /// <summary>CompanyQuery, PreferencesQuery and HostQuery: the one record of its kind.</summary>
    private static XElement SingleRet(Context context, XElement rq, string retName, string dataExtTarget)
    {
        var ret = context.Company.Element(retName);
        if (ret == null)
            throw new StatusError("1000", $"The company file has no {retName}.");
        ret = IncludeRetElements(new XElement(ret), rq);
        if (dataExtTarget != null)
            AddDataExt(context, ret, rq, dataExtTarget);
        return Ok(rq, ret);
    }

    private static IEnumerable<string> RetNames(string obj)
        => obj == "Item" ? ItemRets : obj == "Entity" ? EntityRets : new[] { obj + "Ret" };

    private static XElement Query(Context context, XElement rq, string obj)
    {
        var names = new HashSet<string>(RetNames(obj));
        IEnumerable<XElement> records = context.Company.Elements().Where(e => names.Contains(e.Name.LocalName)).ToList();

        var ids = new Dictionary<string, List<string>>();
        int? max = null;
        string active = null, paid = null, includeLines = null, includeLinked = null;
        var named = false;
        foreach (var filter in rq.Elements())
        {
            var filterName = filter.Name.LocalName;
            switch (filterName)
            {
                case "ListID":
                case "FullName":
                case "TxnID":
                case "RefNumber":
                    if (!ids.TryGetValue(filterName, out var values))
                        ids[filterName] = values = new List<string>();
                    values.Add(filter.Value);
                    named |= filterName != "RefNumber";
                    break;
                case "RefNumberCaseSensitive":
                    records = records.Where(r => (string)r.Element("RefNumber") == filter.Value).ToList();
                    break;
                case "MaxReturned":
                    max = int.Parse(filter.Value, CultureInfo.InvariantCulture);
                    break;
                case "ActiveStatus":
                    active = filter.Value;
                    break;
                case "PaidStatus":
                    paid = filter.Value;
                    break;
                case "FromModifiedDate":
                case "ToModifiedDate":
                    records = InRange(records, "TimeModified", filterName == "FromModifiedDate" ? filter.Value : null, filterName == "ToModifiedDate" ? filter.Value : null);
                    break;
                case "ModifiedDateRangeFilter":
                    records = InRange(records, "TimeModified", (string)filter.Element("FromModifiedDate"), (string)filter.Element("ToModifiedDate"));
                    break;
                case "TxnDateRangeFilter":
                    if (filter.Element("DateMacro") != null)
                    {
                        var (from, to) = DateMacro(filter.Element("DateMacro").Value, context);
                        records = InRange(records, "TxnDate", from?.ToString("yyyy-MM-dd"), to?.ToString("yyyy-MM-dd"));
                    }
                    else
                    {
                        records = InRange(records, "TxnDate", (string)filter.Element("FromTxnDate"), (string)filter.Element("ToTxnDate"));
                    }
                    break;
                case "NameFilter":
                    var criterion = (string)filter.Element("MatchCriterion");
                    var part = (string)filter.Element("Name") ?? string.Empty;
                    records = records.Where(r => Matches(NameOf(r), criterion, part)).ToList();
                    break;
                case "NameRangeFilter":
                    var fromName = (string)filter.Element("FromName");
                    var toName = (string)filter.Element("ToName");
                    records = records.Where(r =>
                        (fromName == null || string.Compare(NameOf(r), fromName, StringComparison.OrdinalIgnoreCase) >= 0)
                        && (toName == null || string.Compare(NameOf(r), toName, StringComparison.OrdinalIgnoreCase) <= 0)).ToList();
                    break;
                case "EntityFilter":
                case "AccountFilter":
                case "ItemFilter":
                case "ClassFilter":
                case "CurrencyFilter":
                    var refName = filterName.Substring(0, filterName.Length - "Filter".Length) + "Ref";
                    records = records.Where(r => r.Descendants().Any(d => IsRef(d, refName) && RefMatches(d, filter))).ToList();
                    break;
                case "TxnDelType":
                case "ListDelType":
                    var delTypes = rq.Elements(filterName).Select(e => e.Value).ToList();
                    records = records.Where(r => delTypes.Contains((string)r.Element(filterName))).ToList();
                    break;
                case "DeletedDateRangeFilter":
                    records = InRange(records, "TimeDeleted", (string)filter.Element("FromDeletedDate"), (string)filter.Element("ToDeletedDate"));
                    break;
                case "TransactionTypeFilter":
                    var txnTypes = filter.Elements("TxnTypeFilter").Select(e => e.Value).ToList();
                    records = records.Where(r => txnTypes.Contains("All") || txnTypes.Contains((string)r.Element("TxnType"))).ToList();
                    break;
                case "TransactionDateRangeFilter":
                    records = InRange(records, "TxnDate", (string)filter.Element("FromTxnDate"), (string)filter.Element("ToTxnDate"));
                    break;
                case "TransactionModifiedDateRangeFilter":
                    records = InRange(records, "TimeModified", (string)filter.Element("FromModifiedDate"), (string)filter.Element("ToModifiedDate"));
                    break;
                case "IncludeLineItems":
                    includeLines = filter.Value;
                    break;
                case "IncludeLinkedTxns":
                    includeLinked = filter.Value;
                    break;
                case "IncludeRetElement":
                case "OwnerID":
                    break;
                default:
                    // Any filter not named above gives status 3151 in this stub. QuickBooks, by
                    // contrast, applies the rest of its query filters, such as AccountType on
                    // AccountQueryRq or TotalBalanceFilter on CustomerQueryRq.
                    throw new StatusError("3151", $"The element {filterName} is not applied by this QuickBooks stand-in.");
            }
        }

        foreach (var id in ids)
        {
            var comparison = id.Key == "FullName" || id.Key == "RefNumber" ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            records = records.Where(r => r.Element(id.Key) != null && id.Value.Contains(r.Element(id.Key).Value, comparison)).ToList();
        }
        // Lists are queried for active records unless names or ids were given.
        active ??= named ? "All" : "ActiveOnly";
        if (active != "All")
            records = records.Where(r => r.Element("IsActive") == null || ((string)r.Element("IsActive") == "true") == (active == "ActiveOnly")).ToList();
        if (paid != null && paid != "All")
            records = records.Where(r => ((string)r.Element("IsPaid") == "true") == (paid == "PaidOnly")).ToList();
        if (max != null)
            records = records.Take(max.Value);

        var found = records.ToList();
        // Only the metaData attribute is read here. An iterator attribute is ignored, so this stub
        // returns the matches (up to MaxReturned) in one response with no iteratorID or
        // iteratorRemainingCount. QuickBooks, unlike this stub, pages the results.
        var metaData = (string)rq.Attribute("metaData") ?? "NoMetaData";
        var rs = found.Count == 0 ? NoMatch(rq) : Ok(rq);
        if (metaData != "NoMetaData")
            rs.Add(new XAttribute("retCount", found.Count));
        if (metaData == "MetaDataOnly")
            return rs;

        foreach (var record in found)
        {
            var ret = new XElement(record);
            if (ret.Element("TxnID") != null && includeLines != "true")
                ret.Elements().Where(e => e.Name.LocalName.EndsWith("LineRet", StringComparison.Ordinal) || e.Name.LocalName.EndsWith("LineGroupRet", StringComparison.Ordinal)).Remove();
            if (includeLinked != "true")
                ret.Elements("LinkedTxn").Remove();
            ret = IncludeRetElements(ret, rq);
            AddDataExt(context, ret, rq, TargetOf(record));
            rs.Add(ret);
        }
        return rs;
    }

    private static XElement IncludeRetElements(XElement ret, XElement rq)
    {
        var include = new HashSet<string>(rq.Elements("IncludeRetElement").Select(e => e.Value));
        if (include.Count > 0)
            ret.Elements().Where(e => !include.Contains(e.Name.LocalName)).Remove();
        return ret;
    }

    private static string NameOf(XElement record) => (string)record.Element("FullName") ?? (string)record.Element("Name") ?? string.Empty;

    private static bool Matches(string value, string criterion, string part) => criterion switch
    {
        "StartsWith" => value.StartsWith(part, StringComparison.OrdinalIgnoreCase),
        "EndsWith" => value.EndsWith(part, StringComparison.OrdinalIgnoreCase),
        "Contains" => value.Contains(part, StringComparison.OrdinalIgnoreCase),
        _ => throw new StatusError("3110", $"\"{criterion}\" is not a MatchCriterion."),
    };

    private static bool IsRef(XElement element, string refName)
    {
        var name = element.Name.LocalName;
        return name.EndsWith(refName, StringComparison.Ordinal)
            || (refName == "EntityRef" && (name == "CustomerRef" || name == "VendorRef" || name == "EmployeeRef"));
    }

    private static bool RefMatches(XElement reference, XElement filter)
    {
        var listId = (string)reference.Element("ListID");
        var fullName = (string)reference.Element("FullName") ?? string.Empty;
        // In this stub, ListIDWithChildren matches only the exact ListID, while QuickBooks also
        // takes that entry's sub-entries. FullNameWithChildren does take sub-entries here, by the
        // "Parent:" prefix of FullName.
        return filter.Elements().Any(f => f.Name.LocalName switch
        {
            "ListID" => f.Value == listId,
            "FullName" => string.Equals(f.Value, fullName, StringComparison.OrdinalIgnoreCase),
            "ListIDWithChildren" => f.Value == listId,
            "FullNameWithChildren" => string.Equals(f.Value, fullName, StringComparison.OrdinalIgnoreCase)
                || fullName.StartsWith(f.Value + ":", StringComparison.OrdinalIgnoreCase),
            _ => false,
        });
    }

    /// <summary>
    /// Keeps the records whose <paramref name="field"/> lies between the bounds (both inclusive;
    /// a bound without a time covers its whole day).
    /// </summary>
    private static IEnumerable<XElement> InRange(IEnumerable<XElement> records, string field, string from, string to)
    {
        var lower = from == null ? (DateTimeOffset?)null : ParseDate(from);
        var upper = to == null ? (DateTimeOffset?)null : ParseDate(to) + (to.Contains('T') ? TimeSpan.Zero : TimeSpan.FromDays(1) - TimeSpan.FromTicks(1));
        return records.Where(r =>
        {
            var value = (string)r.Element(field);
            if (value == null)
                return false;
            var date = ParseDate(value);
            return (lower == null || date >= lower) && (upper == null || date <= upper);
        }).ToList();
    }

    internal static DateTimeOffset ParseDate(string value)
    {
        if (!DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var date))
            throw new StatusError("3020", $"\"{value}\" is not a valid date.");
        return date;
    }

    /// <summary>The DataExt target a list or transaction record is known by.</summary>
    private static string TargetOf(XElement record)
    {
        var retName = record.Name.LocalName;
        var type = retName.StartsWith("Item", StringComparison.Ordinal) ? "Item" : retName.Substring(0, retName.Length - "Ret".Length);
        return record.Element("TxnID") != null ? $"Txn:{type}:{record.Element("TxnID").Value}" : $"List:{type}:{(string)record.Element("ListID")}";
    }

    /// <summary>With OwnerID in the query, adds the record's DataExtRet values of those owners.</summary>
    private static void AddDataExt(Context context, XElement ret, XElement rq, string target)
    {
        var owners = rq.Elements("OwnerID").Select(e => e.Value).ToList();
        if (owners.Count == 0)
            return;
        foreach (var dataExt in context.CompanyState.Elements("DataExt").Where(d => (string)d.Attribute("Target") == target))
        {
            var value = dataExt.Element("DataExtRet");
            if (owners.Any(o => SameOwner(o, (string)value.Element("OwnerID"))))
                ret.Add(new XElement(value));
        }
    }

    internal static bool SameOwner(string a, string b)
        => Guid.TryParse(a, out var ga) && Guid.TryParse(b, out var gb) ? ga == gb : a == b;

    /// <summary>The dates a ReportDateMacro or DateMacro names, from today and the fiscal year.</summary>
    internal static (DateTime? From, DateTime? To) DateMacro(string macro, Context context)
    {
        var today = DateTime.Today;
        var month = new DateTime(today.Year, today.Month, 1);
        var fiscalMonth = 1 + Array.IndexOf(CultureInfo.InvariantCulture.DateTimeFormat.MonthNames, (string)context.Company.Element("CompanyRet")?.Element("FirstMonthFiscalYear") ?? "January");
        var fiscalStart = new DateTime(today.Month >= fiscalMonth ? today.Year : today.Year - 1, Math.Max(fiscalMonth, 1), 1);
        // This stub knows only the twelve macros below and answers any other with status 531.
        // QuickBooks also accepts macros such as ThisWeek, LastWeek, ThisQuarter and LastQuarter.
        return macro switch
        {
            "All" => (null, null),
            "Today" => (today, today),
            "Yesterday" => (today.AddDays(-1), today.AddDays(-1)),
            "ThisMonth" => (month, month.AddMonths(1).AddDays(-1)),
            "ThisMonthToDate" => (month, today),
            "LastMonth" => (month.AddMonths(-1), month.AddDays(-1)),
            "ThisCalendarYear" => (new DateTime(today.Year, 1, 1), new DateTime(today.Year, 12, 31)),
            "ThisCalendarYearToDate" => (new DateTime(today.Year, 1, 1), today),
            "LastCalendarYear" => (new DateTime(today.Year - 1, 1, 1), new DateTime(today.Year - 1, 12, 31)),
            "ThisFiscalYear" => (fiscalStart, fiscalStart.AddYears(1).AddDays(-1)),
            "ThisFiscalYearToDate" => (fiscalStart, today),
            "LastFiscalYear" => (fiscalStart.AddYears(-1), fiscalStart.AddDays(-1)),
            _ => throw new StatusError("531", $"The date macro {macro} is not applied by this QuickBooks stand-in."),
        };
    }
}
