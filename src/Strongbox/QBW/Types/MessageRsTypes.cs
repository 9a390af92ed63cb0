/*
 * Defines the classes that XmlSerializer fills from qbXML response elements and writes back out.
 * Each class binds the requestID, statusCode, statusSeverity and statusMessage attributes by
 * property name, and a few also bind a returned record as a child element. The status-only classes
 * let a caller learn how a request ended, while deserialization skips any returned records inside
 * them. The classes hold no logic and share no state: each instance is a plain property bag
 * created per response element. Because each XML name comes from a property name, renaming a
 * property changes what the XML must contain.
 */
using System.Xml.Serialization;

namespace Strongbox.QBW.Types;

// qbXML response messages (QBXMLMsgsRs) that the typed helpers in IQBRequestProcessorExtensions
// name, with the status attributes every response carries.

[System.Serializable]
public class ARRefundCreditCardAddRsType : IQBMessageResponse
{
    /// <summary>
    /// Bound to the requestID attribute by its exact, case-sensitive property name. It has no
    /// DataType, so the text is kept exactly as read, and a response without the attribute leaves
    /// the property null. Comparing it with another id is a string comparison, so "7" and "07" are
    /// different values.
    /// </summary>
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// The integer DataType names the XSD type, but the property stays a string, so no numeric
    /// conversion happens: statusCode="3120" arrives as the text "3120". Code that branches on it
    /// must parse it, and a string comparison treats "0" and "00" as different. Because the value
    /// stays a string, a code wider than Int64 still reads without overflow.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    /// <summary>
    /// A plain string with no enumeration behind it, so any severity word is accepted unchanged and
    /// nothing rejects an unexpected value. Default string equality is case-sensitive, so "Error"
    /// and "ERROR" compare unequal.
    /// </summary>
    [XmlAttribute]
    public string statusSeverity { get; set; }

    /// <summary>
    /// Free text. When an instance is written with this property null, XmlSerializer leaves the
    /// attribute out instead of writing an empty one. When reading, a missing attribute leaves the
    /// property null.
    /// </summary>
    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// No child-element property is declared, so XmlSerializer skips any returned records inside this
/// element and keeps only the four status attributes.
/// </summary>
[System.Serializable]
public class ARRefundCreditCardQueryRsType : IQBMessageResponse
{
    /// <summary>
    /// Read as raw text; two responses compare equal here only if their strings match exactly,
    /// ordinally and with case.
    /// </summary>
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// [System.Serializable] plays no part in the XML mapping: XmlSerializer maps public read-write
/// properties whether or not that attribute is present.
/// </summary>
[System.Serializable]
public class AccountAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Relies on the implicit public parameterless constructor. XmlSerializer cannot create the type if
/// a constructor with parameters is added without keeping a parameterless one.
/// </summary>
[System.Serializable]
public class AccountModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Extra elements in the response raise XmlSerializer's UnknownElement event instead of throwing,
/// which is how result rows under this element are dropped.
/// </summary>
[System.Serializable]
public class AccountQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Attribute order in the XML is irrelevant: each of the four is matched by name wherever it
/// appears on the element.
/// </summary>
[System.Serializable]
public class AccountTaxLineInfoQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Renaming any property here changes the attribute it binds to, because [XmlAttribute] without a
/// name argument takes the property name.
/// </summary>
[System.Serializable]
public class AgingReportQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// A response element carrying only statusCode still deserializes, and the other three properties
/// stay null.
/// </summary>
[System.Serializable]
public class BarCodeQueryRsType : IQBMessageResponse
{
    /// <summary>
    /// Null when the response omits the attribute. Code that looks up a request by this value needs
    /// a null check first.
    /// </summary>
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned records are not mapped. Reading one needs a property named after its element, as
/// CompanyQueryRsType does with CompanyRet.
/// </summary>
[System.Serializable]
public class BillAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The setters must stay public, since XmlSerializer assigns each attribute value through the
/// property setter while reading.
/// </summary>
[System.Serializable]
public class BillModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// With no XmlType or XmlRoot attribute, the class name is the default XML name whenever an
/// instance is serialized on its own.
/// </summary>
[System.Serializable]
public class BillPaymentCheckAddRsType : IQBMessageResponse
{
    /// <summary>
    /// Compared by callers as text only; no numeric meaning is attached to it here.
    /// </summary>
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Writing a fresh instance produces a bare element with no status attributes, because every
/// property starts null and null attributes are omitted.
/// </summary>
[System.Serializable]
public class BillPaymentCheckModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// No Equals override exists, so two instances read from identical XML are still unequal by
/// reference; compare their properties instead.
/// </summary>
[System.Serializable]
public class BillPaymentCheckQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// Kept as a string, so a sign or leading zeros in the XML survive: "-0" stays "-0" until some
    /// caller parses it.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The class is not sealed, but XmlSerializer recognizes a subclass in place of this type only when
/// it is declared through XmlInclude.
/// </summary>
[System.Serializable]
public class BillPaymentCreditCardAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The property names use lower camel case to match the attribute spelling exactly; changing them
/// to C# style would break the binding.
/// </summary>
[System.Serializable]
public class BillPaymentCreditCardQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Any record elements nested under this response are skipped during reading, so a successful
/// status here returns no data to the caller.
/// </summary>
[System.Serializable]
public class BillQueryRsType : IQBMessageResponse
{
    /// <summary>
    /// Set only from the XML; nothing in the class fills it, so an instance built in code has it
    /// null until assigned.
    /// </summary>
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Holds no static state; each element read produces its own instance, and nothing is shared
/// between instances.
/// </summary>
[System.Serializable]
public class BillToPayQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The same four-attribute shape as the other status-only classes, so code handling the status can
/// treat them alike through their common property names.
/// </summary>
[System.Serializable]
public class BillingRateAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Unknown attributes, if the response carries any beyond these four, raise UnknownAttribute and
/// are otherwise ignored.
/// </summary>
[System.Serializable]
public class BillingRateQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// To test it against a number, parse first: int.Parse("500") gives 500, while comparing the
    /// strings "500" and "0500" gives unequal.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The report body is not mapped, so deserializing this response yields only the status attributes;
/// report rows are skipped.
/// </summary>
[System.Serializable]
public class BudgetSummaryReportQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The attributes are matched by local name with no namespace given, so a namespace-qualified
/// attribute of the same name would not bind.
/// </summary>
[System.Serializable]
public class BuildAssemblyAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Reading tolerates a missing statusSeverity or statusMessage; each simply stays null, and no
/// validation runs afterwards.
/// </summary>
[System.Serializable]
public class BuildAssemblyModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the status attributes are mapped, so a query that returns many rows still deserializes to
/// one small object.
/// </summary>
[System.Serializable]
public class BuildAssemblyQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    /// <summary>
    /// Unconstrained text: a value outside the expected severity words is stored as is, and nothing
    /// flags it.
    /// </summary>
    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// A public class with public properties, which XmlSerializer requires for both the type and every
/// member it maps.
/// </summary>
[System.Serializable]
public class ChargeAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Unmapped child content is skipped while the status attributes are still read, so a failing and a
/// succeeding response differ here only in those attributes.
/// </summary>
[System.Serializable]
public class ChargeModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Adding a property for returned rows needs [XmlElement] with the element name if the rows repeat
/// as siblings, as on DataExtDefQueryRsType.
/// </summary>
[System.Serializable]
public class ChargeQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Writing this type emits attributes only for the properties that are set; setting statusCode to
/// "0" alone writes one attribute.
/// </summary>
[System.Serializable]
public class CheckAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Nothing converts or validates the values after reading; checks on the status belong to the code
/// that receives the instance.
/// </summary>
[System.Serializable]
public class CheckModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// The integer DataType changes the schema type that is emitted, not the CLR type; the value
    /// remains a string in code.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Declaration order of the four properties does not affect reading; order only shapes the
/// attribute order when writing.
/// </summary>
[System.Serializable]
public class CheckQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// An instance holds only what the XML supplied, so code reading it must allow for any of the four
/// being null.
/// </summary>
[System.Serializable]
public class ClassAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The class name has no effect on reading when a container property names the element; it matters
/// only when the type is the root.
/// </summary>
[System.Serializable]
public class ClassModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Skipped query results mean a caller sees the outcome of the query but none of its matches.
/// </summary>
[System.Serializable]
public class ClassQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// A response of this kind maps to the four status strings and nothing else, whatever the element
/// contains.
/// </summary>
[System.Serializable]
public class ClearedStatusModRsType : IQBMessageResponse
{
    /// <summary>
    /// Case-sensitive binding: an attribute spelled RequestID in the XML would not fill this
    /// property.
    /// </summary>
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Holds no returned data, so a success code here does not imply that any records were read.
/// </summary>
[System.Serializable]
public class CompanyActivityQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Unlike most classes here, it binds a returned record as well as the status attributes; the
/// attributes still arrive when that record is absent.
/// </summary>
[System.Serializable]
public class CompanyQueryRsType : IQBMessageResponse
{
    /// <summary>
    /// The property has no XML attribute, so XmlSerializer binds it to a child element named
    /// CompanyRet. When a response carries no such element, for instance alongside a failing
    /// statusCode, the property stays null, so check it before dereferencing.
    /// </summary>
    public CompanyRet CompanyRet { get; set; }

    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only mapping: the attributes bind by name, and any nested elements raise UnknownElement
/// and are discarded.
/// </summary>
[System.Serializable]
public class CreditCardChargeAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The implicit constructor leaves every property null, matching what a reader produces for an
/// element with no attributes.
/// </summary>
[System.Serializable]
public class CreditCardChargeModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Because no child properties exist, the size of a query result has no effect on the object
/// produced.
/// </summary>
[System.Serializable]
public class CreditCardChargeQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// A code such as "1" is not turned into a number here; the caller decides how to interpret it
    /// after parsing.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// [System.Serializable] here makes no difference to how XmlSerializer reads or writes the four
/// attributes.
/// </summary>
[System.Serializable]
public class CreditCardCreditAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Property names are the XML contract; the interface it implements does not rename anything for
/// the serializer.
/// </summary>
[System.Serializable]
public class CreditCardCreditModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Rows returned by the query are not bound to any member, so they are lost after deserialization.
/// </summary>
[System.Serializable]
public class CreditCardCreditQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Writing an instance with statusMessage null omits that attribute, so a round trip keeps absent
/// attributes absent.
/// </summary>
[System.Serializable]
public class CreditMemoAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Each read creates a fresh instance; modifying one response object does not affect another.
/// </summary>
[System.Serializable]
public class CreditMemoModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Matching records are not mapped; only the status attributes reach the caller.
/// </summary>
[System.Serializable]
public class CreditMemoQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// No range applies: the string accepts any digits, and overflow can happen only where a caller
    /// parses it into a fixed-width integer.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The attribute values are read once during deserialization; the class never recomputes or
/// normalizes them.
/// </summary>
[System.Serializable]
public class CurrencyAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// With only status attributes, deserializing an unexpected child element has no effect beyond the
/// UnknownElement event.
/// </summary>
[System.Serializable]
public class CurrencyModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned records are ignored, so a success status here gives the caller no data to use.
/// </summary>
[System.Serializable]
public class CurrencyQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The report content inside this element is not mapped; only the outcome attributes are kept.
/// </summary>
[System.Serializable]
public class CustomDetailReportQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// As with the detail report class, report rows and columns are skipped and only the four
/// attributes bind.
/// </summary>
[System.Serializable]
public class CustomSummaryReportQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// A null requestID after reading means the attribute was absent, since reading assigns only
/// attributes that exist.
/// </summary>
[System.Serializable]
public class CustomerAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only: a changed record returned with the response is not bound and is dropped.
/// </summary>
[System.Serializable]
public class CustomerModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The four attribute bindings depend on these exact property names, so renaming one silently stops
/// it from filling.
/// </summary>
[System.Serializable]
public class CustomerMsgAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query rows are skipped; a caller can learn whether the query ran but not what it found.
/// </summary>
[System.Serializable]
public class CustomerMsgQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// No property maps returned records, so even a large result deserializes to the same four strings.
/// </summary>
[System.Serializable]
public class CustomerQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// Needs parsing before numeric comparison; as text, "10" sorts before "9".
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The same status-only shape as the other add responses; only the attribute values differ between
/// instances.
/// </summary>
[System.Serializable]
public class CustomerTypeAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Nested results are not bound, so the caller receives status information only.
/// </summary>
[System.Serializable]
public class CustomerTypeQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the outcome of the request is mapped; any content inside the element is skipped.
/// </summary>
[System.Serializable]
public class DataEventRecoveryInfoDelRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Recovery records in the response, if any, are not bound to a member and are dropped.
/// </summary>
[System.Serializable]
public class DataEventRecoveryInfoQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Binds one DataExtRet child beside the status attributes.
/// </summary>
[System.Serializable]
public class DataExtAddRsType : IQBMessageResponse
{
    /// <summary>
    /// A single-valued child element: one DataExtRet element fills it, and none leaves it null. A
    /// response carrying several would need an array flattened with [XmlElement], as
    /// DataExtDefQueryRsType does.
    /// </summary>
    public DataExtRet DataExtRet { get; set; }


    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Binds one DataExtDefRet child beside the status attributes.
/// </summary>
[System.Serializable]
public class DataExtDefAddRsType : IQBMessageResponse
{
    /// <summary>
    /// The same single child-element binding as in DataExtAddRsType, but for DataExtDefRet; it
    /// stays null until a matching element is read.
    /// </summary>
    public DataExtDefRet DataExtDefRet { get; set; }


    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Holds only the status attributes, which are all a caller gets back from this response.
/// </summary>
[System.Serializable]
public class DataExtDefDelRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// No returned definition is mapped, unlike the add response, so a caller cannot read the modified
/// definition from here.
/// </summary>
[System.Serializable]
public class DataExtDefModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Unlike the single-record classes, it binds a repeated child element into an array.
/// </summary>
[System.Serializable]
public class DataExtDefQueryRsType : IQBMessageResponse
{
    /// <summary>
    /// [XmlElement] with this name makes the array flat, so three sibling DataExtDefRet elements
    /// directly under the response become a three-item array. Without it, XmlSerializer would
    /// expect a single DataExtDefRet wrapper holding the items. When nothing matches, treat a null
    /// array and an empty one alike before iterating.
    /// </summary>
    [XmlElement("DataExtDefRet")]
    public DataExtDefRet[] DataExtDefRet { get; set; }


    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// Read before the array: a failing code can come with no DataExtDefRet elements at all.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only mapping, so the caller sees only how the request ended.
/// </summary>
[System.Serializable]
public class DataExtDelRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Binds one DataExtRet child beside the status attributes, like DataExtAddRsType.
/// </summary>
[System.Serializable]
public class DataExtModRsType : IQBMessageResponse
{
    /// <summary>
    /// Single child element, null when the response carries none; check statusCode and null before
    /// reading its fields.
    /// </summary>
    public DataExtRet DataExtRet { get; set; }


    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the status attributes bind; any returned terms record is skipped.
/// </summary>
[System.Serializable]
public class DateDrivenTermsAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query results are not mapped, so this object carries the outcome only.
/// </summary>
[System.Serializable]
public class DateDrivenTermsQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The implicit constructor and public setters are all XmlSerializer needs to build this type.
/// </summary>
[System.Serializable]
public class DepositAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Nested content raises UnknownElement and is skipped; the four attributes are read regardless.
/// </summary>
[System.Serializable]
public class DepositModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Deposit records returned by a query are not bound to any member.
/// </summary>
[System.Serializable]
public class DepositQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// Kept as text, so parse it with a culture-independent method before numeric checks.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The status-only shape: any record the response returns is skipped.
/// </summary>
[System.Serializable]
public class EmployeeAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Attributes absent from the element leave the matching properties null, which callers must allow
/// for.
/// </summary>
[System.Serializable]
public class EmployeeModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Rows under this element are skipped; the result object holds status text only.
/// </summary>
[System.Serializable]
public class EmployeeQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// No entity records are mapped, so a caller gets the outcome of the query but none of its matches.
/// </summary>
[System.Serializable]
public class EntityQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Binding is by attribute name only, so element content does not affect the four values.
/// </summary>
[System.Serializable]
public class EstimateAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// No Equals or GetHashCode override exists, so instances are distinct keys in a dictionary even
/// with equal values.
/// </summary>
[System.Serializable]
public class EstimateModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Skipped query rows mean this type reports status and nothing else.
/// </summary>
[System.Serializable]
public class EstimateQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The property names match the attribute names exactly; changing their case breaks the mapping.
/// </summary>
[System.Serializable]
public class Form1099CategoryAccountMappingModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Mapping records are not bound; only status survives deserialization.
/// </summary>
[System.Serializable]
public class Form1099CategoryAccountMappingQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Report rows and columns are not mapped; only the outcome attributes are read.
/// </summary>
[System.Serializable]
public class GeneralDetailReportQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// Stored as text; parse it before comparing against numeric thresholds.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Summary report content is skipped, so the object holds only the four status strings.
/// </summary>
[System.Serializable]
public class GeneralSummaryReportQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned host details are not mapped to any member, so only status is available.
/// </summary>
[System.Serializable]
public class HostQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only: XmlSerializer reads the attributes and discards the rest of the element.
/// </summary>
[System.Serializable]
public class InventoryAdjustmentAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// A fresh instance has all four properties null until assigned or read.
/// </summary>
[System.Serializable]
public class InventoryAdjustmentModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Adjustment rows returned by the query are not bound.
/// </summary>
[System.Serializable]
public class InventoryAdjustmentQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The class carries no behavior; validation of the status belongs to the code that reads it.
/// </summary>
[System.Serializable]
public class InventorySiteAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the attributes bind; any returned site record is dropped.
/// </summary>
[System.Serializable]
public class InventorySiteModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query results inside the element are skipped.
/// </summary>
[System.Serializable]
public class InventorySiteQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Records returned with the response are not mapped; add a child-element property to read them.
/// </summary>
[System.Serializable]
public class InvoiceAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// A string holding the code: "0" and "0000" are equal as numbers but unequal as text.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The four attributes bind by name; any other content is skipped.
/// </summary>
[System.Serializable]
public class InvoiceModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Invoice rows returned by the query are not bound to any property.
/// </summary>
[System.Serializable]
public class InvoiceQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the status attributes are read; any counts inside the element are skipped.
/// </summary>
[System.Serializable]
public class ItemAssembliesCanBuildQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Implicit public constructor, public setters and public properties make the type usable by
/// XmlSerializer as is.
/// </summary>
[System.Serializable]
public class ItemDiscountAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Nothing in the class checks the status; a failure is only visible through the attribute values.
/// </summary>
[System.Serializable]
public class ItemDiscountModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query results are skipped, leaving only the outcome attributes.
/// </summary>
[System.Serializable]
public class ItemDiscountQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned asset records are not mapped.
/// </summary>
[System.Serializable]
public class ItemFixedAssetAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The status-only shape, identical in binding to the add response above it.
/// </summary>
[System.Serializable]
public class ItemFixedAssetModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Rows returned by this query are not bound and are discarded on reading.
/// </summary>
[System.Serializable]
public class ItemFixedAssetQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the four attributes are mapped; child elements raise UnknownElement and are dropped.
/// </summary>
[System.Serializable]
public class ItemGroupAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Absent attributes stay null; no defaults are applied after reading.
/// </summary>
[System.Serializable]
public class ItemGroupModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Group records in the response are not mapped to any member.
/// </summary>
[System.Serializable]
public class ItemGroupQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only: returned item data is skipped during deserialization.
/// </summary>
[System.Serializable]
public class ItemInventoryAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// Stays a string through reading and writing, so the text written out is what was set or read.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// No child members, so only the status attributes are kept.
/// </summary>
[System.Serializable]
public class ItemInventoryAssemblyAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// The binding uses the property names, so renaming one changes the expected XML.
/// </summary>
[System.Serializable]
public class ItemInventoryAssemblyModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query rows are skipped; the caller sees the status attributes alone.
/// </summary>
[System.Serializable]
public class ItemInventoryAssemblyQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// A returned record, if present, is not bound to any property.
/// </summary>
[System.Serializable]
public class LeadModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Results are skipped; only the outcome attributes are mapped.
/// </summary>
[System.Serializable]
public class LeadQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the four attributes bind; the rest of the element is ignored.
/// </summary>
[System.Serializable]
public class ListDelRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// Unparsed: code comparing it with a numeric constant must parse it first.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Records listed in the response are not mapped.
/// </summary>
[System.Serializable]
public class ListDeletedQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only mapping with the same four attribute bindings as the other classes.
/// </summary>
[System.Serializable]
public class ListDisplayAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the attributes are read back; any other content is dropped.
/// </summary>
[System.Serializable]
public class ListDisplayModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the four status strings are kept from this response.
/// </summary>
[System.Serializable]
public class ListMergeRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned records are skipped during reading.
/// </summary>
[System.Serializable]
public class OtherNameAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Unmapped content raises UnknownElement and is then ignored.
/// </summary>
[System.Serializable]
public class OtherNameModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query rows are not bound to any property.
/// </summary>
[System.Serializable]
public class OtherNameQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only: the object holds the four attribute strings and nothing else.
/// </summary>
[System.Serializable]
public class PaymentMethodAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned payment methods are not mapped.
/// </summary>
[System.Serializable]
public class PaymentMethodQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Report content is skipped; only the status attributes survive.
/// </summary>
[System.Serializable]
public class PayrollDetailReportQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query results are not bound to any member.
/// </summary>
[System.Serializable]
public class PayrollItemNonWageQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the attributes are read; any returned item is dropped.
/// </summary>
[System.Serializable]
public class PayrollItemWageAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned rows are skipped, leaving the outcome attributes.
/// </summary>
[System.Serializable]
public class PayrollItemWageQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only status is mapped, so any period data in the element is not available here.
/// </summary>
[System.Serializable]
public class PayrollLastPeriodQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Report rows are not bound; the object carries status only.
/// </summary>
[System.Serializable]
public class PayrollSummaryReportQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Besides the status attributes, it binds one PreferencesRet child element.
/// </summary>
[System.Serializable]
public class PreferencesQueryRsType : IQBMessageResponse
{
    /// <summary>
    /// Bound to a child element named PreferencesRet because no XML attribute is given; null when
    /// that element is absent, so check it before reading its fields.
    /// </summary>
    public PreferencesRet PreferencesRet { get; set; }

    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only: a returned price level record is not mapped.
/// </summary>
[System.Serializable]
public class PriceLevelAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the four attributes bind; nested content is skipped.
/// </summary>
[System.Serializable]
public class SalesTaxCodeAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned records are dropped on reading.
/// </summary>
[System.Serializable]
public class SalesTaxCodeModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query results are not mapped to any property.
/// </summary>
[System.Serializable]
public class SalesTaxCodeQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// Keep in mind that it is a string: numeric checks need parsing first.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the outcome attributes are read; payable rows are skipped.
/// </summary>
[System.Serializable]
public class SalesTaxPayableQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only mapping; returned payment data is not bound.
/// </summary>
[System.Serializable]
public class SalesTaxPaymentCheckAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Attributes bind by name; other content is ignored.
/// </summary>
[System.Serializable]
public class SalesTaxPaymentCheckModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query rows are skipped during deserialization.
/// </summary>
[System.Serializable]
public class SalesTaxPaymentCheckQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Return lines inside the element are not mapped.
/// </summary>
[System.Serializable]
public class SalesTaxReturnLineQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only status is bound; any returned data is skipped.
/// </summary>
[System.Serializable]
public class SalesTaxReturnQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned records are not mapped to any member.
/// </summary>
[System.Serializable]
public class ShipMethodAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query rows are skipped, leaving four strings.
/// </summary>
[System.Serializable]
public class ShipMethodQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only: only the four attributes are read.
/// </summary>
[System.Serializable]
public class SpecialAccountAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned item data is not bound.
/// </summary>
[System.Serializable]
public class SpecialItemAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the status attributes are kept.
/// </summary>
[System.Serializable]
public class StandardTermsAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query results are not mapped.
/// </summary>
[System.Serializable]
public class StandardTermsQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Template records in the response are skipped.
/// </summary>
[System.Serializable]
public class TemplateQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only status is read; results are dropped.
/// </summary>
[System.Serializable]
public class TermsQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Report rows are not bound to any member.
/// </summary>
[System.Serializable]
public class TimeReportQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only mapping; returned time records are skipped.
/// </summary>
[System.Serializable]
public class TimeTrackingAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the four attributes are read back.
/// </summary>
[System.Serializable]
public class TimeTrackingModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query rows are skipped during reading.
/// </summary>
[System.Serializable]
public class TimeTrackingQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned records are not mapped.
/// </summary>
[System.Serializable]
public class ToDoAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the status attributes bind.
/// </summary>
[System.Serializable]
public class ToDoModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query results are skipped, leaving status only.
/// </summary>
[System.Serializable]
public class ToDoQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Transaction rows are not bound to any property.
/// </summary>
[System.Serializable]
public class TransactionQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    /// <summary>
    /// Text, not a number: "0" and " 0" differ unless trimmed and parsed.
    /// </summary>
    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only: returned transfer data is skipped.
/// </summary>
[System.Serializable]
public class TransferAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the four attributes are mapped.
/// </summary>
[System.Serializable]
public class TransferInventoryAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned records are dropped on reading.
/// </summary>
[System.Serializable]
public class TransferInventoryModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query rows are not bound.
/// </summary>
[System.Serializable]
public class TransferInventoryQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status attributes only; nested content is ignored.
/// </summary>
[System.Serializable]
public class TransferModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query results are skipped.
/// </summary>
[System.Serializable]
public class TransferQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the outcome attributes are mapped.
/// </summary>
[System.Serializable]
public class TxnDelRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Rows listed in the response are not bound.
/// </summary>
[System.Serializable]
public class TxnDeletedQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Status-only mapping with the usual four attributes.
/// </summary>
[System.Serializable]
public class TxnDisplayAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only the attributes are read back.
/// </summary>
[System.Serializable]
public class TxnDisplayModRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Only status is mapped; any other content in the element is dropped.
/// </summary>
[System.Serializable]
public class TxnVoidRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Returned records are not bound to any member.
/// </summary>
[System.Serializable]
public class UnitOfMeasureSetAddRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}

/// <summary>
/// Query rows are skipped; only the four status strings are kept.
/// </summary>
[System.Serializable]
public class UnitOfMeasureSetQueryRsType : IQBMessageResponse
{
    [XmlAttribute]
    public string requestID { get; set; }

    [XmlAttribute(DataType = "integer")]
    public string statusCode { get; set; }

    [XmlAttribute]
    public string statusSeverity { get; set; }

    [XmlAttribute]
    public string statusMessage { get; set; }
}
