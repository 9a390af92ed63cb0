/*
 * Checks one qbXML reply stream and turns it into a success flag plus an event name and
 * description for the requested item. An empty stream is reported at once; otherwise the stream is
 * rewound, the statusCode attribute of the first element inside QBXMLMsgsRs is read, and the
 * stream is put back at its earlier position. The code is then matched against groups of
 * QBErrorCodes.StatusCodes constants, each group giving its own event name.
 * QBResponseEnumerator.HandleResponse calls Validate for each response and negates the result into
 * its error flag, so any false return here makes Complete stop pulling further responses after
 * this one is queued.
 */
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
        /// <summary>
        /// The logger goes to ServiceBase. QBResponseEnumerator's public constructor creates this
        /// validator with the same logger it was given.
        /// </summary>
        public QBResponseValidator(ILogger logger = null)
            : base(logger)
        {
        }

        /// <summary>
        /// Both xmlResponse and requestedItem are dereferenced without checks. Exceptions from
        /// reading or parsing are not caught here; HandleResponse catches them and records a
        /// QbwValidationException. The original position is restored only when parsing finishes
        /// without throwing.
        /// </summary>
        public bool Validate(BstrToUtf8Stream xmlResponse, RequestedItem requestedItem, out string eventName, out string eventDescription)
        {
            // An empty reply is reported as no data rather than as an error.
            if (xmlResponse.Length == 0)
            {
                // The payroll case later uses this same event name, so only the description tells
                // an empty reply apart from a missing subscription.
                eventName = "ArtifactNoData";
                eventDescription = $"Processing complete for '{requestedItem.ConfigurationItemName}'. The XML response from QuickBooks was empty.";
                // False here means the enumerator treats the empty stream as an error response,
                // though the stream is still queued for consumers.
                return false;
            }

            // We need to reset the stream position after processing it.
            var originalStreamPosition = xmlResponse.Position;
            // Reading always starts at byte 0 wherever the stream was left. For example, a stream
            // at position 120 is read from 0 and then put back at 120.
            xmlResponse.Seek(0, SeekOrigin.Begin);

            // The final true leaves the underlying stream open, so it can still be repositioned
            // and handed on.
            using var reader = xmlResponse.CreateStreamReader(4096, true);
            // With a null resolver, external entities and DTDs in the reply are not fetched.
            using var xml = new XmlTextReader(reader) { XmlResolver = null };
            // The return value is ignored. If QBXMLMsgsRs is absent, the reader runs to the end of
            // the document, the loop below stops on EOF, and GetAttribute yields null, which lands
            // in the null case.
            xml.ReadToDescendant("QBXMLMsgsRs");
            // Moves to the first child element of QBXMLMsgsRs, the first response, whose
            // statusCode decides the outcome; later responses in the same message are not checked.
            do { xml.Read(); } while (xml.NodeType != XmlNodeType.Element && !xml.EOF);
            // The switch compares strings exactly, so the attribute text must equal a constant's
            // string character for character to reach its group.
            var statusCode = xml.GetAttribute("statusCode");

            // Restored before the switch so HandleResponse queues the stream at the position it
            // arrived with. Disposing the reader at method exit leaves the stream open.
            xmlResponse.Seek(originalStreamPosition, SeekOrigin.Begin);

            // Every branch except Ok and NoMatch breaks to the single false return at the end;
            // only the success branch returns directly.
            switch (statusCode)
            {
                // A null code means no response element or no attribute was found.
                case null:
                // An attribute that is present but empty is handled the same as a missing one.
                case "":
                    eventName = "ArtifactError";
                    eventDescription = $"Failed to validate '{requestedItem.ConfigurationItemName}'. Unable to find the 'statusCode' in the response.";
                    break;

                // 0 is success; 1 is also treated as success, so an empty result still produces an
                // artifact.
                case QBErrorCodes.StatusCodes.Ok:
                case QBErrorCodes.StatusCodes.NoMatch:
                    eventName = "ArtifactAvailable";
                    eventDescription = $"The artifact '{requestedItem.ConfigurationItemName}' was created successfully.";
                    return true;

                // QuickBooks-side processing failures are reported as ArtifactDatasourceError,
                // with the numeric code in the description.
                case QBErrorCodes.StatusCodes.InternalError:
                case QBErrorCodes.StatusCodes.CouldNotCreateReport:
                case QBErrorCodes.StatusCodes.UnableToStoreResponse:
                    eventName = "ArtifactDatasourceError";
                    eventDescription = $"Unable to create artifact '{requestedItem.ConfigurationItemName}' because of a QuickBooks error. XML Response StatusCode={statusCode}.";
                    break;

                // Codes for QuickBooks being busy, in use or not yet processed are reported as
                // ArtifactDatasourceUnavailable. The result is still false, like any other
                // failure.
                case QBErrorCodes.StatusCodes.SystemNotAvailable:
                case QBErrorCodes.StatusCodes.ObjectInUse:
                case QBErrorCodes.StatusCodes.RelatedObjectInUse:
                case QBErrorCodes.StatusCodes.NotAllowedInMultiUserMode:
                case QBErrorCodes.StatusCodes.StatusUnprocessed:
                case QBErrorCodes.StatusCodes.HostProcessingRequestTryLater:
                case QBErrorCodes.StatusCodes.ReinitializationProblem:
                    eventName = "ArtifactDatasourceUnavailable";
                    eventDescription = $"Unable to create artifact '{requestedItem.ConfigurationItemName}' because the QuickBooks service was unavailable. XML Response StatusCode={statusCode}.";
                    break;

                // Authentication and permission codes are reported as ArtifactAuthError so
                // consumers can tell access problems apart from data errors.
                case QBErrorCodes.StatusCodes.AuthenticationFailed:
                case QBErrorCodes.StatusCodes.AccessNotAuthorized:
                case QBErrorCodes.StatusCodes.NotAuthorizedToPerformThisAction:
                case QBErrorCodes.StatusCodes.InsufficientPermissions:
                case QBErrorCodes.StatusCodes.ApplicationNotGrantedAccessToSensitiveData:
                case QBErrorCodes.StatusCodes.NotAuthorizedForWriteAccess:
                    eventName = "ArtifactAuthError";
                    eventDescription = $"Unable to create artifact '{requestedItem.ConfigurationItemName}' because of insufficient authorization for QuickBooks. XML Response StatusCode={statusCode}.";
                    break;

                // Counted as no data, not as an error, since the company file lacks the payroll
                // subscription.
                case QBErrorCodes.StatusCodes.RequiresPayrollSubscription:
                    eventName = "ArtifactNoData";
                    eventDescription = $"The company data file has to be subscribed to the Intuit Payroll Service in order to produce the '{requestedItem.ConfigurationItemName}' artifact. XML Response StatusCode={statusCode}.";
                    break;

                // These listed codes share the generic ArtifactError with the code in the
                // description. The wording differs from the default branch, which calls the code
                // unrecognized.
                case QBErrorCodes.StatusCodes.ObjectsNotFound:
                case QBErrorCodes.StatusCodes.ObjectNotSupportedByQBXmlVersion:
                case QBErrorCodes.StatusCodes.ObjectCannotBeReturned:
                case QBErrorCodes.StatusCodes.UnsupportedField:
                case QBErrorCodes.StatusCodes.UnsupportedEnumValue:
                case QBErrorCodes.StatusCodes.UnableToSaveNotes:
                case QBErrorCodes.StatusCodes.DeprecatedField:
                case QBErrorCodes.StatusCodes.CannotLinkTransaction:
                case QBErrorCodes.StatusCodes.ErrorRecoveryNoClearedState:
                case QBErrorCodes.StatusCodes.UnsupportedMessage:
                case QBErrorCodes.StatusCodes.InvalidRequestId:
                case QBErrorCodes.StatusCodes.InvalidObjectId:
                case QBErrorCodes.StatusCodes.InvalidBoolean:
                case QBErrorCodes.StatusCodes.InvalidDate:
                case QBErrorCodes.StatusCodes.InvalidDateRange:
                case QBErrorCodes.StatusCodes.InvalidStringRange:
                case QBErrorCodes.StatusCodes.InvalidTimeInterval:
                case QBErrorCodes.StatusCodes.InvalidAmount:
                case QBErrorCodes.StatusCodes.InvalidPrice:
                case QBErrorCodes.StatusCodes.InvalidPercentage:
                case QBErrorCodes.StatusCodes.InvalidQuantity:
                case QBErrorCodes.StatusCodes.InvalidGuid:
                case QBErrorCodes.StatusCodes.StringTooLong:
                case QBErrorCodes.StatusCodes.InvalidString:
                case QBErrorCodes.StatusCodes.InvalidNumber:
                case QBErrorCodes.StatusCodes.InvalidObjectName:
                case QBErrorCodes.StatusCodes.NameNotUnique:
                case QBErrorCodes.StatusCodes.AmountTooLarge:
                case QBErrorCodes.StatusCodes.InvalidEnumValue:
                case QBErrorCodes.StatusCodes.ObjectNotFound:
                case QBErrorCodes.StatusCodes.OwnerIDNotFound:
                case QBErrorCodes.StatusCodes.ParentRefNotFound:
                case QBErrorCodes.StatusCodes.RefNotFound:
                case QBErrorCodes.StatusCodes.MissingRequiredElement:
                case QBErrorCodes.StatusCodes.InvalidElementForRequest:
                case QBErrorCodes.StatusCodes.InvalidEnumValueForRequest:
                case QBErrorCodes.StatusCodes.ElementConflictInRequest:
                case QBErrorCodes.StatusCodes.ObjectCannotBeDeleted:
                case QBErrorCodes.StatusCodes.CannotDeleteBeforeClosingDate:
                case QBErrorCodes.StatusCodes.ObjectCannotBeModified:
                case QBErrorCodes.StatusCodes.CannotModifyBeforeClosingDate:
                case QBErrorCodes.StatusCodes.CannotModifyPriorToLastCondense:
                case QBErrorCodes.StatusCodes.RelatedObjectDeletedOrModified:
                case QBErrorCodes.StatusCodes.DuplicateAppliedToTransactionIds:
                case QBErrorCodes.StatusCodes.ObjectCannotBeAdded:
                case QBErrorCodes.StatusCodes.ObjectCannotBeVoided:
                case QBErrorCodes.StatusCodes.CannotClearRequiredElement:
                case QBErrorCodes.StatusCodes.OutdatedEditSequence:
                case QBErrorCodes.StatusCodes.InvalidAddress:
                case QBErrorCodes.StatusCodes.OtherValidationError:
                case QBErrorCodes.StatusCodes.StatusRollback:
                case QBErrorCodes.StatusCodes.TimeCreationMismatch:
                case QBErrorCodes.StatusCodes.FeatureNotEnabled:
                case QBErrorCodes.StatusCodes.MissingPostingAccount:
                case QBErrorCodes.StatusCodes.ItemTypeMismatch:
                case QBErrorCodes.StatusCodes.ItemLineOutOfOrder:
                case QBErrorCodes.StatusCodes.NotAllowedInUnattendedMode:
                case QBErrorCodes.StatusCodes.CouldNotOpenTheWindowOrForm:
                case QBErrorCodes.StatusCodes.FailedToSaveTimeTrackingTransaction:
                case QBErrorCodes.StatusCodes.GuidInRequestInvalid:
                case QBErrorCodes.StatusCodes.RequestCannotBeProcessedWithinEventCallback:
                case QBErrorCodes.StatusCodes.CustomFieldListIsFull:
                case QBErrorCodes.StatusCodes.InvalidTypeForCustomField:
                case QBErrorCodes.StatusCodes.PreviouslyDefinedCustomFieldCannotBeReused:
                case QBErrorCodes.StatusCodes.CallbackApplicationCannotBeFound:
                case QBErrorCodes.StatusCodes.InvalidChecksum:
                case QBErrorCodes.StatusCodes.NoStoredResponseFound:
                case QBErrorCodes.StatusCodes.InvalidMessageId:
                case QBErrorCodes.StatusCodes.MacroNameNotUnique:
                case QBErrorCodes.StatusCodes.MacroNameTooLong:
                case QBErrorCodes.StatusCodes.MacroNameInvalid:
                case QBErrorCodes.StatusCodes.MacroSubstitutionFailed:
                    eventName = "ArtifactError";
                    eventDescription = $"An unexpected error occured when processing '{requestedItem.ConfigurationItemName}'. XML Response StatusCode={statusCode}.";
                    break;

                // Codes not listed still fail, but with a message marking them as unrecognized.
                default:
                    // Same event name as the listed errors and the missing-code case. Only the
                    // description text distinguishes an unknown code.
                    eventName = "ArtifactError";
                    eventDescription = $"Failed to validate '{requestedItem.ConfigurationItemName}'. Unrecognized 'statusCode'={statusCode}.";
                    break;
            }

            // Shared by every failure branch. In the enumerator this sets the error flag, so
            // ResponsesIndicateSuccess becomes false and Complete's loop ends after this response.
            return false;
        }
    }
}
