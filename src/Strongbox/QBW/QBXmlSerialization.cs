/*
 * Converts between qbXML text and typed request, response and event objects. Requests are wrapped
 * in a message envelope inside a QBXML root, and the serialized result is prefixed with xml and
 * qbxml processing instructions. Output goes through a writer that turns non-ASCII characters into
 * numeric references. Requests and responses are read back through the shared static serializer,
 * which returns the first item of the first message envelope. Events take a separate path, where
 * the single child of QBXMLEvents chooses the event type to deserialize.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Strongbox.QBW.Types;
using System.Text;
using System.Web;
using System.Xml;

namespace Strongbox.QBW
{
    public class QBXmlSerializer
    {
        /// <summary>
        /// Built once and reused by Serialize and every Deserialize overload; the root override
        /// makes it read and write an element named QBXML.
        /// </summary>
        internal static readonly XmlSerializer Serializer = new XmlSerializer(typeof(QBXML), new XmlRootAttribute("QBXML") );

        public IQBEvent DeserializeEvent(string xmlEvent)
        {
            // Matches the local name anywhere in the document, ignoring namespace and case, and
            // takes the first match.
            XElement qbxmlEvents = XDocument.Parse(xmlEvent).Descendants().Where(e => e.Name.LocalName.Equals("QBXMLEvents", StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            if (qbxmlEvents == null)
            {
                throw new FormatException("Failed to find the expected XML node called 'QBXMLEvents'.");
            }
            var eventElements = qbxmlEvents.Elements();
            // Counting first makes zero or several events raise a FormatException instead of the
            // InvalidOperationException that Single would throw.
            if (eventElements.Count() != 1) throw new FormatException("Expected exactly one event in XML.");
            XElement eventElement = eventElements.Single();
            XmlSerializer xmlSerializer;
            // Upper-casing makes the element name match case-insensitively; for example,
            // "dataEvent" selects DataEvent.
            switch (eventElement.Name.LocalName.ToUpperInvariant())
            {
                case "DATAEVENT":
                    xmlSerializer = new XmlSerializer(typeof(DataEvent));
                    break;
                case "UIEVENT":
                    xmlSerializer = new XmlSerializer(typeof(UIEvent));
                    break;
                case "UIEXTENSIONEVENT":
                    xmlSerializer = new XmlSerializer(typeof(UIExtensionEvent));
                    break;
                default:
                    throw new NotImplementedException($"Unexpected event type={eventElement}");
            }
            // The reader starts at the event element itself, so its name must match the root name
            // of the chosen event type.
            using (XmlReader reader = eventElement.CreateReader())
            {
                return xmlSerializer.Deserialize(reader) as IQBEvent;
            }
        }

        public ResponseT DeserializeResponse<ResponseT>(Stream xmlResponse, System.Text.Encoding encoding = null) where ResponseT : class,IQBMessageResponse
        {
            // A null encoding falls back to UTF-8.
            encoding = encoding ?? System.Text.Encoding.UTF8;
            return Deserialize<ResponseT, QBXMLMsgsRs>(xmlResponse, encoding);
        }

        public ResponseT DeserializeResponse<ResponseT>(string xmlResponse) where ResponseT : class, IQBMessageResponse =>
            Deserialize<ResponseT, QBXMLMsgsRs>(xmlResponse);

        public RequestT DeserializeRequest<RequestT>(string xmlRequest) where RequestT : class, IQBMessageRequest =>
            Deserialize<RequestT, QBXMLMsgsRq>(xmlRequest);

        public ResponseT DeserializeSubscriptionResponse<ResponseT>(string xmlResponse) where ResponseT : class, IQBSubscriptionResponse =>
            Deserialize<ResponseT, QBXMLSubscriptionMsgsRs>(xmlResponse);

        /// <summary>
        /// Unlike the response overload, encoding has no default here, so callers must pass it
        /// explicitly, although null still means UTF-8.
        /// </summary>
        public ResponseT DeserializeSubscriptionResponse<ResponseT>(Stream xmlResponse, System.Text.Encoding encoding) where ResponseT : class, IQBSubscriptionResponse
        {
            encoding = encoding ?? System.Text.Encoding.UTF8;
            return Deserialize<ResponseT, QBXMLSubscriptionMsgsRs>(xmlResponse, encoding);
        }

        public string SerializeRequest<RequestT>(RequestT request, (int VersionMajor, int VersionMinor) sdkVersion) where RequestT : class, IQBMessageRequest =>
            Serialize<RequestT, QBXMLMsgsRq>(request, sdkVersion);

        public string SerializeSubscriptionRequest<RequestT>(RequestT request, (int VersionMajor, int VersionMinor) sdkVersion) where RequestT : class, IQBSubscriptionRequest =>
            Serialize<RequestT, QBXMLSubscriptionMsgsRq>(request, sdkVersion);

        ResponseT Deserialize<ResponseT, MessageT>(Stream xmlResponse, System.Text.Encoding encoding = null)
            where ResponseT : class
            where MessageT : class
        {
            encoding = encoding ?? System.Text.Encoding.UTF8;
            // Disposing the StreamReader also closes the caller's stream.
            using (var reader = new StreamReader(xmlResponse, encoding))
            {
                return Deserialize<ResponseT, MessageT>(reader);
            }
        }

        ResponseT Deserialize<ResponseT, MessageT>(string xmlResponse)
            where ResponseT : class
            where MessageT : class
        {
            using (var reader = new StringReader(xmlResponse))
            {
                return Deserialize<ResponseT, MessageT>(reader);
            }
        }

        /// <summary>
        /// Every Deserialize overload ends here. It takes the first child of QBXML as the envelope,
        /// then the first item of that envelope, so any later items are ignored. For example,
        /// DeserializeResponse&lt;T&gt; uses QBXMLMsgsRs and returns rs.Items[0] as T, or null when
        /// that item is not a T.
        /// </summary>
        ReturnT Deserialize<ReturnT, MessageT>(TextReader reader)
            where ReturnT : class
            where MessageT : class
        {
            var responseObj = Serializer.Deserialize(reader) as QBXML;
            {
                var qbResponse = responseObj.Items[0] as MessageT;
                if (qbResponse is QBXMLMsgsRs rs)
                {
                    return rs.Items[0] as ReturnT;
                }
                else if (qbResponse is QBXMLMsgsRq rq)
                {
                    return rq.Items[0] as ReturnT;
                }
                else if (qbResponse is QBXMLSubscriptionMsgsRs sRs)
                {
                    return sRs.Items[0] as ReturnT;
                }

                // Reached when the first QBXML item is not a MessageT, or when MessageT is an
                // envelope with no branch above.
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// MessageT must be one of the two request envelopes; any other type throws after
        /// construction.
        /// </summary>
        string Serialize<RequestT, MessageT>(RequestT request, (int VersionMajor, int VersionMinor) sdkVersion)
            where RequestT : class
            where MessageT : new()
        {
            var msg = new MessageT();
            ItemsChoiceType99 qbType;
            QBXML qbxml;
            // Only QBXMLMsgsRq gets includeAll response data and continueOnError; the subscription
            // envelope carries just the request.
            if (msg is QBXMLMsgsRq rq)
            {
                qbType = ItemsChoiceType99.QBXMLMsgsRq;
                rq.Items = new object[] { request };
                rq.responseData = QBXMLMsgsRqResponseData.includeAll;
                rq.onError = QBXMLMsgsRqOnError.continueOnError;
            }
            else if (msg is QBXMLSubscriptionMsgsRq sRq)
            {
                qbType = ItemsChoiceType99.QBXMLSubscriptionMsgsRq;
                sRq.Items = new object[] { request };
            }
            else
            {
                throw new NotImplementedException();
            }

            qbxml = new QBXML();
            qbxml.Items = new object[] { msg };
            // This array must run parallel to Items, since it tells the serializer which element
            // name to write for msg.
            qbxml.ItemsElementName = new ItemsChoiceType99[] { qbType };
            string requestString;
            using (var stream = new MemoryStream())
            {
                using (var writer = new QBXmlTextWriter(stream, System.Text.Encoding.UTF8))
                {
                    // Both instructions are written before the serializer runs; for example,
                    // sdkVersion (13, 0) produces <?qbxml version="13.0"?>.
                    writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                    writer.WriteProcessingInstruction("qbxml", $"version=\"{sdkVersion.VersionMajor}.{sdkVersion.VersionMinor}\"");
                    var namespaces = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace stops the serializer from
                    // adding xsi and xsd declarations to the root.
                    namespaces.Add(string.Empty, string.Empty);
                    Serializer.Serialize(writer, qbxml, namespaces);
                    writer.Flush();
                    // The stream is rewound after the flush so that the bytes just written can be
                    // read back; StreamReader decodes UTF-8 by default and drops a leading byte
                    // order mark.
                    stream.Seek(0, SeekOrigin.Begin);
                    using (var sr = new StreamReader(stream))
                    {
                        requestString = sr.ReadToEnd();
                    }
                }
            }
            return requestString;
        }
    }

    /// <summary>
    /// Escapes element and attribute text itself, so the serialized qbXML contains only ASCII
    /// characters.
    /// </summary>
    public class QBXmlTextWriter : XmlTextWriter
    {
        /// <summary>
        /// Encodes explicit and high ascii characters as XML character references.
        /// </summary>
        public QBXmlTextWriter(MemoryStream stream, System.Text.Encoding encoding)
            : base(stream, encoding)
        {
        }

        public override void WriteString(string text)
        {
            // WriteRaw skips the base writer's escaping, so the text is escaped only once.
            WriteRaw(HtmlEncodeSpecialChars(text));
        }

        private string HtmlEncodeSpecialChars(string text)
        {
            text = HttpUtility.HtmlEncode(text); // This protects the reserved chars (<,>,",',&) as well as code tags "<>"

            StringBuilder sb = new StringBuilder();
            foreach (char ch in text)
            {
                if (ch > 127)
                {
                    // Each UTF-16 unit above 127 becomes a decimal character reference, so the
                    // output stays ASCII; for example 'é' (233) becomes "&#233;".
                    sb.Append(string.Format("&#{0};", (int)ch));
                }
                else
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }
    }
}
