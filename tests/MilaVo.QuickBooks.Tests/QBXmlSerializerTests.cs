/*
 * Round-trips qbXML through QBXmlSerializer. Requests are compared with the exact strings that
 * QuickBooks reads, both for data messages and for subscription messages. Responses are parsed
 * into the generated types, and their status attributes and nested records are checked. Event
 * documents must hold exactly one event, or a FormatException is thrown.
 */
using Strongbox.QBW;
using Strongbox.QBW.Types;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

public class QBXmlSerializerTests
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so this serializer is never shared between
    /// tests.
    /// </summary>
    private readonly QBXmlSerializer serializer = new();

    [Fact]
    public void A_company_query_is_written_as_the_qbxml_that_QuickBooks_reads()
    {
        // The version tuple (13, 0) is written into the qbxml processing instruction as "13.0",
        // and data requests are wrapped in QBXMLMsgsRq with the onError and responseData
        // attributes.
        Assert.Equal(
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><?qbxml version=\"13.0\"?><QBXML><QBXMLMsgsRq onError=\"continueOnError\" responseData=\"includeAll\"><CompanyQueryRq requestID=\"7\" /></QBXMLMsgsRq></QBXML>",
            serializer.SerializeRequest(new CompanyQueryRqType { requestID = "7" }, (13, 0)));
    }

    [Fact]
    public void A_company_query_response_gives_its_status_and_company_record()
    {
        // There is no encoding in the XML declaration here, so the parser must accept it without
        // one.
        var rs = serializer.DeserializeResponse<CompanyQueryRsType>(
            "<?xml version=\"1.0\"?><QBXML><QBXMLMsgsRs><CompanyQueryRs requestID=\"7\" statusCode=\"0\" statusSeverity=\"Info\" statusMessage=\"Status OK\"><CompanyRet>" +
            "<IsSampleCompany>false</IsSampleCompany><CompanyName>Birch Tools</CompanyName><LegalCompanyName>Birch Tools Ltd</LegalCompanyName>" +
            "<Address><Addr1>1 Main St</Addr1><City>Leeds</City><PostalCode>LS1 1AA</PostalCode></Address><Phone>555-0100</Phone>" +
            "<FirstMonthFiscalYear>April</FirstMonthFiscalYear><AccountantCopy><AccountantCopyExists>false</AccountantCopyExists></AccountantCopy>" +
            "</CompanyRet></CompanyQueryRs></QBXMLMsgsRs></QBXML>");

        // The status fields are compared as strings, and so is statusCode "0".
        Assert.Equal(("7", "0", "Info"), (rs.requestID, rs.statusCode, rs.statusSeverity));
        var company = rs.CompanyRet;
        // IsSampleCompany is a string here, so the text "false" is compared as written.
        Assert.Equal(("Birch Tools", "Birch Tools Ltd", "false"), (company.CompanyName, company.LegalCompanyName, company.IsSampleCompany));
        Assert.Equal(("1 Main St", "Leeds", "LS1 1AA"), (company.Address.Addr1, company.Address.City, company.Address.PostalCode));
        // The Specified flag is true only because the FirstMonthFiscalYear element was present in
        // the response.
        Assert.True(company.FirstMonthFiscalYearSpecified);
        // The enum read from "April" is checked by its numeric value, 3.
        Assert.Equal(3, (int)company.FirstMonthFiscalYear);
        Assert.Equal("false", company.AccountantCopy.AccountantCopyExists);
    }

    [Fact]
    public void A_file_event_subscription_is_written_in_qbxml_and_its_answers_read_back()
    {
        // Item together with ItemElementName CLSID decides that the callback id is written as a
        // CLSID element.
        var rq = new UIEventSubscriptionAddRqType
        {
            requestID = "8",
            UIEventSubscriptionAdd = new UIEventSubscriptionAdd
            {
                SubscriberID = "{s}",
                COMCallbackInfo = new COMCallbackInfo { AppName = "App", Item = "{c}", ItemElementName = ItemChoiceType.CLSID },
                DeliveryPolicy = DeliveryPolicy.DeliverAlways,
                CompanyFileEventSubscription = new[] { CompanyFileEventOperation.Open, CompanyFileEventOperation.Close },
            },
        };

        // Subscription requests use version 3.0 and the QBXMLSubscriptionMsgsRq wrapper, and
        // unlike data requests they carry no onError or responseData attributes.
        Assert.Equal(
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><?qbxml version=\"3.0\"?><QBXML><QBXMLSubscriptionMsgsRq><UIEventSubscriptionAddRq requestID=\"8\"><UIEventSubscriptionAdd>" +
            "<SubscriberID>{s}</SubscriberID><COMCallbackInfo><AppName>App</AppName><CLSID>{c}</CLSID></COMCallbackInfo><DeliveryPolicy>DeliverAlways</DeliveryPolicy>" +
            "<CompanyFileEventSubscription><CompanyFileEventOperation>Open</CompanyFileEventOperation><CompanyFileEventOperation>Close</CompanyFileEventOperation></CompanyFileEventSubscription>" +
            "</UIEventSubscriptionAdd></UIEventSubscriptionAddRq></QBXMLSubscriptionMsgsRq></QBXML>",
            serializer.SerializeSubscriptionRequest(rq, (3, 0)));

        // This response has no XML declaration at all.
        var added = serializer.DeserializeSubscriptionResponse<UIEventSubscriptionAddRsType>(
            "<QBXML><QBXMLSubscriptionMsgsRs><UIEventSubscriptionAddRs requestID=\"8\" statusCode=\"0\" statusSeverity=\"Info\" statusMessage=\"Status OK\" /></QBXMLSubscriptionMsgsRs></QBXML>");
        Assert.Equal(("8", "0"), (added.requestID, added.statusCode));

        var ret = serializer.DeserializeSubscriptionResponse<UIEventSubscriptionQueryRsType>(
            "<QBXML><QBXMLSubscriptionMsgsRs><UIEventSubscriptionQueryRs requestID=\"9\" statusCode=\"0\" statusSeverity=\"Info\"><UIEventSubscriptionRet>" +
            "<SubscriberID>{s}</SubscriberID><COMCallbackInfo><AppName>App</AppName><CLSID>{c}</CLSID></COMCallbackInfo><DeliveryPolicy>DeliverAlways</DeliveryPolicy>" +
            "<CompanyFileEventSubscription><CompanyFileEventOperation>Close</CompanyFileEventOperation></CompanyFileEventSubscription>" +
            "</UIEventSubscriptionRet></UIEventSubscriptionQueryRs></QBXMLSubscriptionMsgsRs></QBXML>").UIEventSubscriptionRet;
        // On reading, ItemElementName is recovered from the CLSID element name, which makes it the
        // mirror of the write above.
        Assert.Equal((ItemChoiceType.CLSID, "{c}"), (ret.COMCallbackInfo.ItemElementName, ret.COMCallbackInfo.Item));
        Assert.Equal(DeliveryPolicy.DeliverAlways, ret.DeliveryPolicy);
        Assert.Equal(new[] { CompanyFileEventOperation.Close }, ret.CompanyFileEventSubscription);
    }

    [Theory]
    [InlineData("<QBXML><QBXMLMsgsRs /></QBXML>")]
    [InlineData("<QBXML><QBXMLEvents><UIEvent /><UIEvent /></QBXMLEvents></QBXML>")]
    public void An_event_document_without_exactly_one_event_is_refused(string xml)
    {
        // The first case has no events element, and the second has two UIEvents. Both are refused.
        Assert.Throws<FormatException>(() => serializer.DeserializeEvent(xml));
    }
}
