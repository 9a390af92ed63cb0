// Stand-in for QuickBooks Desktop's request processor: report queries (XReportQueryRq with its
// XReportType). The report is worked out from the company file's <ReportData Report="X"
// ReportType="..." Title="..."> entries (<Entry Date=".." Label=".." Amount=".." [TxnType RefNumber
// Name]/>) that fall in the requested period: summary reports total the amounts by label, detail
// reports list the entries. The answer has qbXML's ReportRet shape.
namespace Interop.QBXMLRP2;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

internal static partial class QbXmlProcessor
{
    /// <summary>
    /// Only ReportPeriod, ReportDateMacro and SummarizeColumnsBy change the answer here, and
    /// ReportBasis is only echoed; the other options listed are accepted and then ignored, while
    /// QuickBooks acts on them, for example limiting rows with ReturnRows or columns with
    /// ReturnColumns.
    /// </summary>
    private static readonly HashSet<string> ReportOptions = new HashSet<string>(StringComparer.Ordinal)
    {
        "ReportPeriod", "ReportDateMacro", "ReportBasis", "SummarizeColumnsBy", "DisplayReport", "ReportCalendar",
        "ReturnRows", "ReturnColumns", "IncludeSubcolumns", "ReportAgingAsOf",
    };

    private static readonly (string Type, string DataType, string Attribute)[] DetailColumns =
    {
        ("TxnType", "STRTYPE", "TxnType"), ("Date", "DATETYPE", "Date"), ("RefNumber", "STRTYPE", "RefNumber"),
        ("Name", "STRTYPE", "Name"), ("Account", "STRTYPE", "Label"), ("Amount", "AMTTYPE", "Amount"),
    };

    private static XElement Report(Context context, XElement rq, string report)
    {
        var type = Required(rq, report + "Type").Value;
        // Any element not in ReportOptions, such as an account or entity filter, is refused with
        // status 3151, while QuickBooks applies report filters.
        foreach (var option in rq.Elements().Select(e => e.Name.LocalName).Where(n => n != report + "Type" && !ReportOptions.Contains(n)))
            throw new StatusError("3151", $"The element {option} is not applied by this QuickBooks stand-in.");
        var summarize = (string)rq.Element("SummarizeColumnsBy") ?? "TotalOnly";
        // Only TotalOnly is applied; QuickBooks can also split report columns by other groupings,
        // such as by month.
        if (summarize != "TotalOnly")
            throw new StatusError("531", $"SummarizeColumnsBy {summarize} is not applied by this QuickBooks stand-in.");

        DateTime? from = null, to = null;
        if (rq.Element("ReportPeriod") is XElement period)
        {
            from = (string)period.Element("FromReportDate") is string f ? ParseDate(f).Date : null;
            to = (string)period.Element("ToReportDate") is string t ? ParseDate(t).Date : null;
        }
        else if (rq.Element("ReportDateMacro") is XElement macro)
        {
            (from, to) = DateMacro(macro.Value, context);
        }

        var data = context.Company.Elements("ReportData")
            .Where(d => (string)d.Attribute("Report") == report && (string)d.Attribute("ReportType") == type)
            .ToList();
        var entries = data.Elements("Entry")
            .Select(e => (Entry: e, Date: ParseDate((string)e.Attribute("Date")).Date))
            .Where(e => (from == null || e.Date >= from) && (to == null || e.Date <= to))
            .OrderBy(e => e.Date)
            .Select(e => e.Entry)
            .ToList();
        var total = entries.Sum(e => Amount(e));

        // The ReportBasis value is only copied into the answer, so Cash and Accrual give the same
        // amounts here, while QuickBooks works the figures out by basis.
        var ret = new XElement("ReportRet",
            new XElement("ReportTitle", (string)data.FirstOrDefault()?.Attribute("Title") ?? type),
            new XElement("ReportSubtitle", from == null && to == null
                ? "All Transactions"
                : $"{from?.ToString("MMMM d, yyyy", CultureInfo.InvariantCulture)} - {to?.ToString("MMMM d, yyyy", CultureInfo.InvariantCulture)}".Trim(' ', '-')),
            new XElement("ReportBasis", (string)rq.Element("ReportBasis") ?? "Accrual"));
        var rows = new XElement("ReportData");
        var rowNumber = 0;
        if (report.Contains("Summary", StringComparison.Ordinal))
        {
            var columns = new[] { ("Label", "STRTYPE", ""), ("Amount", "AMTTYPE", "TOTAL") };
            foreach (var group in entries.GroupBy(e => (string)e.Attribute("Label")))
            {
                rows.Add(new XElement("DataRow", new XAttribute("rowNumber", ++rowNumber),
                    new XElement("RowData", new XAttribute("rowType", "account"), new XAttribute("value", group.Key)),
                    ColData(1, group.Key),
                    ColData(2, Money(group.Sum(e => Amount(e))))));
            }
            rows.Add(new XElement("TotalRow", new XAttribute("rowNumber", ++rowNumber), ColData(1, "TOTAL"), ColData(2, Money(total))));
            AddColumns(ret, rowNumber, columns);
        }
        else
        {
            foreach (var entry in entries)
            {
                var row = new XElement("DataRow", new XAttribute("rowNumber", ++rowNumber));
                for (var i = 0; i < DetailColumns.Length; i++)
                {
                    var value = (string)entry.Attribute(DetailColumns[i].Attribute);
                    if (value != null)
                        row.Add(ColData(i + 1, DetailColumns[i].Attribute == "Amount" ? Money(Amount(entry)) : value));
                }
                rows.Add(row);
            }
            rows.Add(new XElement("TotalRow", new XAttribute("rowNumber", ++rowNumber), ColData(1, "TOTAL"), ColData(DetailColumns.Length, Money(total))));
            AddColumns(ret, rowNumber, DetailColumns.Select(c => (c.Type, c.DataType, c.Type)).ToArray());
        }
        ret.Add(rows);
        return Ok(rq, ret);
    }

    private static void AddColumns(XElement ret, int rowCount, (string Type, string DataType, string Title)[] columns)
    {
        ret.Add(new XElement("NumRows", rowCount), new XElement("NumColumns", columns.Length), new XElement("NumColTitleRows", 1));
        for (var i = 0; i < columns.Length; i++)
        {
            ret.Add(new XElement("ColDesc", new XAttribute("colID", i + 1), new XAttribute("dataType", columns[i].DataType),
                new XElement("ColTitle", new XAttribute("titleRow", 1), new XAttribute("value", columns[i].Title)),
                new XElement("ColType", columns[i].Type)));
        }
    }

    private static XElement ColData(int column, string value)
        => new XElement("ColData", new XAttribute("colID", column), new XAttribute("value", value));

    private static decimal Amount(XElement entry)
        => decimal.Parse((string)entry.Attribute("Amount") ?? "0", NumberStyles.Number, CultureInfo.InvariantCulture);

    private static string Money(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);
}
