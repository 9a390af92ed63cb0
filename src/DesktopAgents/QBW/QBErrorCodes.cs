/*
 * Collects named constants for two kinds of SDK failure: HRESULT values carried by COM exceptions,
 * and status codes reported as text inside qbXML responses. Nothing here runs. Code such as an
 * IQBFaultHandler, or code reading a response's status, compares against these names instead of
 * raw literals. Within each class the constants are grouped by topic rather than sorted by value,
 * so finding one by number means scanning the whole class.
 */
namespace DesktopAgents.QBW
{
    public static class QBErrorCodes
    {
        /// <summary>
        /// Values are uint because HRESULT failures have the high bit set; COMException.HResult is
        /// an int, so comparisons need a cast such as unchecked((uint)ex.HResult).
        /// </summary>
        public static class ComHResults
        {
            /// <summary>
            /// This group names connection, installation and startup failures; the _CanReattempt
            /// suffix marks those whose names describe them as worth retrying.
            /// </summary>
            public const uint ConnectionFailed = 0x80040401;
            public const uint UnexpectedError_CanReattempt = 0x80040402;

            public const uint XmlSdkNotSupported = 0x80040404;
            public const uint XmlSdkComponentsNotInstalled = 0x80040405;
            public const uint InstallationIncomplete = 0x80040407;
            public const uint FailedToStartQuickBooks = 0x80040408;
            public const uint FailedToOpenConnection_MustCloseExistingConnectionFirst = 0x80040412;
            public const uint ModalDialogMustBeDismissedByUser = 0x80040414;
            public const uint ApplicationNameRequired = 0x80040415;

            /// <summary>
            /// Invalid, expired and revoked certificates have separate codes, so a handler covering
            /// certificate problems must test all three.
            /// </summary>
            public const uint ApplicationCertificateInvalid = 0x80040419;
            public const uint ApplicationCertificateExpired = 0x8004041E;
            public const uint ApplicationCertificateRevoked = 0x8004042C;

            public const uint QuickBooksBasicDoesNotSupportXmlRequests = 0x8004041F;
            public const uint QuickBooksStillInitializing_CanReattempt = 0x80040424;
            public const uint InvalidParameter = 0x80040425;
            public const uint NotSupportedForRemoteSystem = 0x8004042A;
            public const uint UnsupportedInterface = 0x8004042B;
            public const uint UITimedOut = 0x8004042D;
            public const uint ConnectionTypeNotFound = 0x8004042F;
            public const uint MultipleInstancesOfQuickBooksRunningNotSupported = 0x80040438;

            /// <summary>
            /// Company-file open failures; their names separate a file version the installed
            /// program cannot read from a file that is simply held open elsewhere.
            /// </summary>
            public const uint FailedToOpenCompanyFile = 0x80040403;
            public const uint UnknownVersionForCompanyFileOrRequiresNewerVersionOfQuickBooks = 0x80040406;
            public const uint CompanyFileCannotBeOpenedByInstalledVersionOfQuickBooks = 0x80040409;
            public const uint FailedToOpenCompanyFile_AnotherFileIsAlreadyOpen = 0x8004040A;
            public const uint NoOpenConnection = 0x8004040F;

            /// <summary>
            /// The names of these two spell out the expected recovery: reopen with a file mode of
            /// DoNotCare.
            /// </summary>
            public const uint FailedToOpenCompanyFile_AlreadyOpenWithWrongFileMode_ReattemptWithFileModeDoNotCare = 0x80040410;
            public const uint FailedToOpenCompanyFile_CannotOpenCompanyFileInSingleUserMode_ReattemptWithFileModeDoNotCare = 0x80040422;
            public const uint FailedToStartSession_MustTerminateExistingSessionFirst = 0x80040411;

            /// <summary>
            /// Permission and authorization failures for the company file, plus two lock and access
            /// errors named as retryable.
            /// </summary>
            public const uint QuickBooksNotRunningAndNoCompanyFileSpecified = 0x80040416;
            public const uint NoCompanyFileOpenAndNoCompanyFileSpecified = 0x80040417;
            public const uint QuickBooksAdminMustAuthorizeApplication = 0x80040418;
            public const uint AccessDenied = 0x8004041A;
            public const uint FailedToLockCompanyFile_CanReattempt = 0x8004041B;
            public const uint QuickBooksErrorAccessingCompanyFile_CanReattempt = 0x8004041C;
            /// <summary>
            /// Two distinct HRESULTs share this meaning by name, so a check for unattended-mode
            /// permission has to compare against both values.
            /// </summary>
            public const uint UnattendedModePermissionNotGranted = 0x8004041D;
            public const uint UnattendedModePermissionNotGranted2 = 0x80040430;
            public const uint AccessNotGrantedFromUi = 0x80040420;

            public const uint ApplicationNeedsToBeRegistered = 0x80040427;

            /// <summary>
            /// Request and session-level failures: XML parsing, session state, memory and rollback
            /// support.
            /// </summary>
            public const uint XmlRequestParseError = 0x80040400;

            public const uint BeginSessionNotInvokedOrFailed = 0x8004040C;
            public const uint SessionTicketInvalid = 0x8004040D;
            public const uint FailedToGetNameOfCurrentCompanyDataFile = 0x8004040B;

            public const uint OutOfMemory = 0x8004040E;
            public const uint RollBackOnErrorNotSupported = 0x80040413;

            /// <summary>
            /// Two separate codes for qbXML version problems, one general and one naming the
            /// request processor, plus an operation invalid for the request.
            /// </summary>
            public const uint QBXmlVersionNotSupportedOrInvalid = 0x80040423;
            public const uint QBXmlVersionNotSupportedByRequestProcessor = 0x80040428;
            public const uint InvalidOperationForRequest = 0x8004042E;

            /// <summary>
            /// Unlike the others, this value has the Win32 facility prefix 0x8007 rather than the
            /// interface facility 0x8004 used by the SDK codes, so it reports an RPC transport
            /// failure.
            /// </summary>
            public const uint RPCServerUnavailable = 0x800706BA;
            public const uint ScriptsNotAllowedToCallQbxmlrp = 0x80040426;
            public const uint TextNotIssuedToComProcessor = 0x80040421;
            public const uint MessageSetNotSupported = 0x80040429;
        }

        /// <summary>
        /// Status codes are kept as strings, so matching is an exact text comparison: "500" matches
        /// only that text, and a padded or numeric form would not.
        /// </summary>
        public static class StatusCodes
        {
            /// <summary>
            /// The single-digit codes are the two whose names describe no failure: success, and a
            /// request that matched nothing.
            /// </summary>
            public const string Ok = "0";
            public const string NoMatch = "1";
            /// <summary>
            /// The 500s name cases where the requested objects or fields could not be returned or
            /// saved as asked.
            /// </summary>
            public const string ObjectsNotFound = "500";
            public const string ObjectNotSupportedByQBXmlVersion = "501";
            public const string ObjectCannotBeReturned = "510";
            public const string UnsupportedField = "530";
            public const string UnsupportedEnumValue = "531";
            public const string UnableToSaveNotes = "550";
            public const string DeprecatedField = "560";
            public const string CannotLinkTransaction = "570";
            public const string ErrorRecoveryNoClearedState = "600";
            /// <summary>
            /// The 1000s name host and message-level failures such as internal errors and
            /// unsupported messages.
            /// </summary>
            public const string InternalError = "1000";
            public const string SystemNotAvailable = "1010";
            public const string UnsupportedMessage = "1030";
            public const string InvalidRequestId = "1060";
            /// <summary>
            /// The 2000s name authentication and authorization failures.
            /// </summary>
            public const string AuthenticationFailed = "2000";
            public const string AccessNotAuthorized = "2010";
            /// <summary>
            /// The 3000s, the largest band, name validation of values, references and operations on
            /// objects; within it, neighbouring numbers group related checks, such as 3160 and 3161
            /// for deletion.
            /// </summary>
            public const string InvalidObjectId = "3000";
            public const string InvalidBoolean = "3010";
            public const string InvalidDate = "3020";
            public const string InvalidDateRange = "3030";
            public const string InvalidStringRange = "3031";
            public const string InvalidTimeInterval = "3035";
            public const string InvalidAmount = "3040";
            public const string InvalidPrice = "3045";
            public const string InvalidPercentage = "3050";
            public const string InvalidQuantity = "3060";
            public const string InvalidGuid = "3065";
            public const string StringTooLong = "3070";
            public const string InvalidString = "3080";
            public const string InvalidNumber = "3085";
            public const string InvalidObjectName = "3090";
            public const string NameNotUnique = "3100";
            public const string AmountTooLarge = "3101";
            public const string InvalidEnumValue = "3110";
            public const string ObjectNotFound = "3120";
            public const string OwnerIDNotFound = "3121";
            public const string ParentRefNotFound = "3130";
            public const string RefNotFound = "3140";
            public const string MissingRequiredElement = "3150";
            public const string InvalidElementForRequest = "3151";
            public const string InvalidEnumValueForRequest = "3152";
            public const string ElementConflictInRequest = "3153";
            public const string ObjectCannotBeDeleted = "3160";
            public const string CannotDeleteBeforeClosingDate = "3161";
            public const string NotAllowedInMultiUserMode = "3162";
            public const string ObjectCannotBeModified = "3170";
            public const string CannotModifyBeforeClosingDate = "3171";
            public const string CannotModifyPriorToLastCondense = "3172";
            public const string RelatedObjectDeletedOrModified = "3173";
            public const string ObjectInUse = "3175";
            public const string RelatedObjectInUse = "3176";
            public const string DuplicateAppliedToTransactionIds = "3177";
            public const string ObjectCannotBeAdded = "3180";
            public const string ObjectCannotBeVoided = "3185";
            public const string CannotClearRequiredElement = "3190";
            public const string OutdatedEditSequence = "3200";
            public const string InvalidAddress = "3205";
            public const string OtherValidationError = "3210";
            public const string NotAuthorizedToPerformThisAction = "3220";
            public const string StatusRollback = "3230";
            public const string StatusUnprocessed = "3231";
            public const string TimeCreationMismatch = "3240";
            public const string FeatureNotEnabled = "3250";
            /// <summary>
            /// 3260 to 3263 each name a different missing permission, so a check for any permission
            /// failure needs all four.
            /// </summary>
            public const string InsufficientPermissions = "3260";
            public const string ApplicationNotGrantedAccessToSensitiveData = "3261";
            public const string RequiresPayrollSubscription = "3262";
            public const string NotAuthorizedForWriteAccess = "3263";
            public const string MissingPostingAccount = "3270";
            public const string ItemTypeMismatch = "3280";
            public const string ItemLineOutOfOrder = "3290";
            public const string CouldNotOpenTheWindowOrForm = "3300";
            public const string NotAllowedInUnattendedMode = "3301";
            public const string FailedToSaveTimeTrackingTransaction = "3310";
            public const string CouldNotCreateReport = "3320";
            public const string GuidInRequestInvalid = "3330";
            public const string RequestCannotBeProcessedWithinEventCallback = "3340";
            public const string CustomFieldListIsFull = "3350";
            public const string InvalidTypeForCustomField = "3351";
            public const string PreviouslyDefinedCustomFieldCannotBeReused = "3352";
            public const string CallbackApplicationCannotBeFound = "3360";

            /// <summary>
            /// The 9000s name host processing and stored-response problems, followed by a 9100
            /// block for macro names and substitution.
            /// </summary>
            public const string HostProcessingRequestTryLater = "9000";
            public const string InvalidChecksum = "9001";
            public const string NoStoredResponseFound = "9002";
            public const string ReinitializationProblem = "9003";
            public const string InvalidMessageId = "9004";
            public const string UnableToStoreResponse = "9005";
            public const string MacroNameNotUnique = "9100";
            public const string MacroNameTooLong = "9101";
            public const string MacroNameInvalid = "9102";
            public const string MacroSubstitutionFailed = "9103";
        }
    }
}
