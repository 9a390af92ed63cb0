using DesktopAgents;
using Serilog;
using Strongbox.Agents;
using Strongbox.Services.Implementation;
using System.IO;
using System.Xml;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Maps the statusCode of a qbXML reply to an event name and description; returns true only for
    /// codes 0 and 1.
    /// </summary>
    public class QBResponseValidator : ServiceBase, IQBResponseValidator
    {
        public QBResponseValidator(ILogger logger = null)
            : base(logger)
        {
        }

        public bool Validate(BstrToUtf8Stream xmlResponse, RequestedItem requestedItem, out string eventName, out string eventDescription)
        {
            // An empty reply is reported as no data rather than as an error.
            if (xmlResponse.Length == 0)
            {
                eventName = "ArtifactNoData";
                eventDescription = $"Processing complete for '{requestedItem.ConfigurationItemName}'. The XML response from QuickBooks was empty.";
                return false;
            }

            // We need to reset the stream position after processing it.
            var originalStreamPosition = xmlResponse.Position;
            xmlResponse.Seek(0, SeekOrigin.Begin);

            // The final true leaves the underlying stream open, so it can still be repositioned
            // and handed on.
            using var reader = xmlResponse.CreateStreamReader(4096, true);
            // With a null resolver, external entities and DTDs in the reply are not fetched.
            using var xml = new XmlTextReader(reader) { XmlResolver = null };
            xml.ReadToDescendant("QBXMLMsgsRs");
            // Moves to the first child element of QBXMLMsgsRs, the first response, whose
            // statusCode decides the outcome; later responses in the same message are not checked.
            do { xml.Read(); } while (xml.NodeType != XmlNodeType.Element && !xml.EOF);
            var statusCode = xml.GetAttribute("statusCode");

            xmlResponse.Seek(originalStreamPosition, SeekOrigin.Begin);

            switch (statusCode)
            {
                // A null code means no response element or no attribute was found.
                case null:
                case "":
                    eventName = "ArtifactError";
                    eventDescription = $"Failed to validate '{requestedItem.ConfigurationItemName}'. Unable to find the 'statusCode' in the response.";
                    break;

                // 0 is success; 1 is also treated as success, so an empty result still produces an
                // artifact.
                case "0":
                case "1":
                    eventName = "ArtifactAvailable";
                    eventDescription = $"The artifact '{requestedItem.ConfigurationItemName}' was created successfully.";
                    return true;

                case "1000":
                case "3320":
                case "9005":
                    eventName = "ArtifactDatasourceError";
                    eventDescription = $"Unable to create artifact '{requestedItem.ConfigurationItemName}' because of a QuickBooks error. XML Response StatusCode={statusCode}.";
                    break;

                case "1010":
                case "3175":
                case "3176":
                case "3162":
                case "3231":
                case "9000":
                case "9003":
                    eventName = "ArtifactDatasourceUnavailable";
                    eventDescription = $"Unable to create artifact '{requestedItem.ConfigurationItemName}' because the QuickBooks service was unavailable. XML Response StatusCode={statusCode}.";
                    break;

                case "2000":
                case "2010":
                case "3220":
                case "3260":
                case "3261":
                case "3263":
                    eventName = "ArtifactAuthError";
                    eventDescription = $"Unable to create artifact '{requestedItem.ConfigurationItemName}' because of insufficient authorization for QuickBooks. XML Response StatusCode={statusCode}.";
                    break;

                // Counted as no data, not as an error, since the company file lacks the payroll
                // subscription.
                case "3262":
                    eventName = "ArtifactNoData";
                    eventDescription = $"The company data file has to be subscribed to the Intuit Payroll Service in order to produce the '{requestedItem.ConfigurationItemName}' artifact. XML Response StatusCode={statusCode}.";
                    break;

                case "500":
                case "501":
                case "510":
                case "530":
                case "531":
                case "550":
                case "560":
                case "570":
                case "600":
                case "1030":
                case "1060":
                case "3000":
                case "3010":
                case "3020":
                case "3030":
                case "3031":
                case "3035":
                case "3040":
                case "3045":
                case "3050":
                case "3060":
                case "3065":
                case "3070":
                case "3080":
                case "3085":
                case "3090":
                case "3100":
                case "3101":
                case "3110":
                case "3120":
                case "3121":
                case "3130":
                case "3140":
                case "3150":
                case "3151":
                case "3152":
                case "3153":
                case "3160":
                case "3161":
                case "3170":
                case "3171":
                case "3172":
                case "3173":
                case "3177":
                case "3180":
                case "3185":
                case "3190":
                case "3200":
                case "3205":
                case "3210":
                case "3230":
                case "3240":
                case "3250":
                case "3270":
                case "3280":
                case "3290":
                case "3301":
                case "3300":
                case "3310":
                case "3330":
                case "3340":
                case "3350":
                case "3351":
                case "3352":
                case "3360":
                case "9001":
                case "9002":
                case "9004":
                case "9100":
                case "9101":
                case "9102":
                case "9103":
                    eventName = "ArtifactError";
                    eventDescription = $"An unexpected error occured when processing '{requestedItem.ConfigurationItemName}'. XML Response StatusCode={statusCode}.";
                    break;

                // Codes not listed still fail, but with a message marking them as unrecognized.
                default:
                    eventName = "ArtifactError";
                    eventDescription = $"Failed to validate '{requestedItem.ConfigurationItemName}'. Unrecognized 'statusCode'={statusCode}.";
                    break;
            }

            return false;
        }
    }
}
