// Stand-in for QuickBooks Desktop's request processor: DataExt (custom fields and an application's
// private data) on the company, list records and transactions. Definitions and values are kept in
// the state file under the company file they belong to.
namespace Interop.QBXMLRP2;

using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

internal static partial class QbXmlProcessor
{
    private static XElement Required(XElement parent, string name)
        => parent.Element(name) ?? throw new StatusError("3150", $"The element {name} is missing from {parent.Name.LocalName}.");

    private static void EnsureWritable(Context context)
    {
        if (context.ReadOnly)
            throw new StatusError("3263", "The application was granted read-only access to this company file.");
    }

    private static IOrderedEnumerable<XElement> DataExtDefs(Context context)
        => context.Company.Elements("DataExtDefRet").Concat(context.CompanyState.Elements("DataExtDefRet")).OrderBy(d => (string)d.Element("DataExtName"));

    private static XElement DataExtDefQuery(Context context, XElement rq)
    {
        var owners = rq.Elements("OwnerID").Select(o => o.Value).ToList();
        var defs = DataExtDefs(context).Where(d => owners.Count == 0 || owners.Any(o => SameOwner(o, (string)d.Element("OwnerID")))).ToList();
        if (defs.Count == 0)
            return NoMatch(rq);
        return Ok(rq, defs.Select(d => IncludeRetElements(new XElement(d), rq)));
    }

    private static XElement DataExtDefAdd(Context context, XElement rq)
    {
        var add = Required(rq, "DataExtDefAdd");
        var owner = Required(add, "OwnerID").Value;
        var name = Required(add, "DataExtName").Value;
        Required(add, "DataExtType");
        EnsureWritable(context);
        if (DataExtDefs(context).Any(d => SameOwner(owner, (string)d.Element("OwnerID")) && string.Equals(name, (string)d.Element("DataExtName"), StringComparison.OrdinalIgnoreCase)))
            throw new StatusError("3100", $"The name \"{name}\" of the list element is already in use.");

        var ret = new XElement("DataExtDefRet",
            new XElement(add.Element("OwnerID")),
            new XElement("DataExtID", DataExtDefs(context).Count() + 1),
            add.Elements().Where(e => e.Name.LocalName != "OwnerID").Select(e => new XElement(e)));
        context.CompanyState.Add(ret);
        context.Changed = true;
        return Ok(rq, new XElement(ret));
    }

    private static XElement DataExtAddOrMod(Context context, XElement rq, string aggregate)
    {
        var agg = Required(rq, aggregate);
        var owner = Required(agg, "OwnerID").Value;
        var name = Required(agg, "DataExtName").Value;
        var value = Required(agg, "DataExtValue").Value;
        var target = Target(context, agg);
        var def = DataExtDef(context, owner, name);
        CheckValue((string)def.Element("DataExtType"), value);
        EnsureWritable(context);

        var existing = FindDataExt(context, owner, name, target);
        if (aggregate == "DataExtAdd" && existing != null)
            throw new StatusError("3180", $"There is already a value of the data extension \"{name}\" on this object.");
        if (aggregate == "DataExtMod" && existing == null)
            throw new StatusError("3120", $"There is no value of the data extension \"{name}\" on this object.");

        var ret = new XElement("DataExtRet",
            new XElement("OwnerID", (string)def.Element("OwnerID")),
            new XElement("DataExtName", (string)def.Element("DataExtName")),
            new XElement("DataExtType", (string)def.Element("DataExtType")),
            new XElement("DataExtValue", value));
        if (existing != null)
            existing.ReplaceNodes(ret);
        else
            context.CompanyState.Add(new XElement("DataExt", new XAttribute("Target", target), ret));
        context.Changed = true;
        return Ok(rq, new XElement(ret));
    }

    private static XElement DataExtDef(Context context, string owner, string name)
    {
        var defs = DataExtDefs(context).Where(d => SameOwner(owner, (string)d.Element("OwnerID"))).ToList();
        if (defs.Count == 0)
            throw new StatusError("3121", $"No data extension is defined for the OwnerID {owner}.");
        return defs.FirstOrDefault(d => string.Equals(name, (string)d.Element("DataExtName"), StringComparison.OrdinalIgnoreCase))
            ?? throw new StatusError("3120", $"There is no data extension named \"{name}\" for the OwnerID {owner}.");
    }

    private static XElement FindDataExt(Context context, string owner, string name, string target)
        => context.CompanyState.Elements("DataExt").FirstOrDefault(d =>
            (string)d.Attribute("Target") == target
            && SameOwner(owner, (string)d.Element("DataExtRet").Element("OwnerID"))
            && string.Equals(name, (string)d.Element("DataExtRet").Element("DataExtName"), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The key of the object a DataExt aggregate names: the company (OtherDataExtType), a list record
    /// (ListDataExtType and ListObjRef) or a transaction (TxnDataExtType and TxnID), which must
    /// exist in the company file.
    /// </summary>
    private static string Target(Context context, XElement agg)
    {
        var other = agg.Element("OtherDataExtType");
        if (other != null)
        {
            if (other.Value != "Company")
                throw new StatusError("3110", $"\"{other.Value}\" is not an OtherDataExtType.");
            return "Company";
        }

        var listType = agg.Element("ListDataExtType");
        if (listType != null)
        {
            var reference = Required(agg, "ListObjRef");
            var listId = (string)reference.Element("ListID");
            var fullName = (string)reference.Element("FullName");
            var retNames = listType.Value == "Item" ? ItemRets : new[] { listType.Value + "Ret" };
            var record = context.Company.Elements().FirstOrDefault(e => retNames.Contains(e.Name.LocalName)
                && ((listId != null && (string)e.Element("ListID") == listId)
                    || (listId == null && fullName != null && string.Equals(NameOf(e), fullName, StringComparison.OrdinalIgnoreCase))))
                ?? throw new StatusError("3140", $"There is no {listType.Value} \"{listId ?? fullName}\" in the company file.");
            return $"List:{listType.Value}:{(string)record.Element("ListID")}";
        }

        var txnType = agg.Element("TxnDataExtType");
        if (txnType != null)
        {
            var txnId = Required(agg, "TxnID").Value;
            if (!context.Company.Elements(txnType.Value + "Ret").Any(t => (string)t.Element("TxnID") == txnId))
                throw new StatusError("3120", $"There is no {txnType.Value} with the TxnID {txnId} in the company file.");
            return $"Txn:{txnType.Value}:{txnId}";
        }

        throw new StatusError("3150", $"{agg.Name.LocalName} names no object (OtherDataExtType, ListDataExtType or TxnDataExtType).");
    }

    /// <summary>The value must be of the definition's DataExtType.</summary>
    private static void CheckValue(string type, string value)
    {
        var ok = type switch
        {
            "INTTYPE" => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _),
            "AMTTYPE" or "PRICETYPE" or "QUANTYPE" or "PERCENTTYPE" => decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out _),
            "DATETIMETYPE" => DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _),
            "STR255TYPE" => value.Length <= 255,
            "STR1024TYPE" => value.Length <= 1024,
            _ => true,
        };
        if (!ok)
            throw new StatusError("3210", $"\"{value}\" is not a valid {type} value.");
    }
}
