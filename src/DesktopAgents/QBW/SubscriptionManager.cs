/*
 * Manages this agent's event and menu subscriptions in QuickBooks through typed SDK requests, and
 * adjusts file permissions on a registered UI component. Each async method builds request objects,
 * then runs them inside ConnectionManager.UseConnection. There, the callback's ProcessRequest
 * sends each request with SdkVersion and returns a response whose statusCode or statusSeverity
 * decides the next step. Query-then-act methods send their query and any delete or add within one
 * callback, so those steps run in order on the same connection object. GetCOMCallbackInfo and
 * QBGuidToString shape every subscription the same way, which lets
 * AddOrReplaceSubscriptionToFileEvents recognise an unchanged subscription. The permission method
 * instead reads a config file under the common application data folder and returns failures as
 * exceptions instead of throwing them.
 */
using Serilog;
using Strongbox.QBW.Types;
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Keeps no per-call state beyond the two injected dependencies. Every request built here gets
    /// a fresh requestID from Guid.NewGuid, and Logger comes from the base class.
    /// </summary>
    public class SubscriptionManager : Strongbox.Services.Implementation.ServiceBase<SubscriptionManager>, ISubscriptionManager
    {
        /// <summary>
        /// Passed unchanged with every ProcessRequest call in this class, so all requests here are
        /// sent with the same SDK version pair.
        /// </summary>
        internal static readonly ValueTuple<int, int> SdkVersion = (3, 0);
        /// <summary>
        /// This is the comparison target for existing callbacks. GetCOMCallbackInfo writes
        /// ItemChoiceType.CLSID directly, so the two must stay the same value, or an
        /// unchanged subscription would always be replaced.
        /// </summary>
        internal const ItemChoiceType COMIdType = ItemChoiceType.CLSID;
        /// <summary>
        /// Used both when adding file-event subscriptions and when deciding whether an existing one
        /// matches. An existing subscription with any other delivery policy is treated as changed
        /// and replaced.
        /// </summary>
        internal const DeliveryPolicy DeliveryPolicyFileEvents = DeliveryPolicy.DeliverAlways;

        /// <summary>
        /// Both dependencies are required and throw ArgumentNullException when null; the logger may
        /// be omitted and is handed to the base class as is.
        /// </summary>
        public SubscriptionManager(IQBAppSettings qbAppsettings, IQBConnectionManager connectionManager, ILogger logger = null)
            : base(logger)
        {
            QBAppSettings = qbAppsettings ?? throw new ArgumentNullException(nameof(qbAppsettings));
            ConnectionManager = connectionManager ?? throw new ArgumentNullException(nameof(connectionManager));
        }

        /// <summary>
        /// Every request in this class goes through this manager's UseConnection. The setter is
        /// private, so it stays the instance given to the constructor.
        /// </summary>
        protected IQBConnectionManager ConnectionManager { get; private set; }

        /// <summary>
        /// AppName is read from these settings at each call, both when building COMCallbackInfo and
        /// when comparing an existing subscription. A changed AppName therefore makes the next
        /// AddOrReplaceSubscriptionToFileEvents replace the stored subscription.
        /// </summary>
        protected IQBAppSettings QBAppSettings { get; set; }

        /// <summary>
        /// Makes the stored file-event subscription for subscriberId match clsid, AppName,
        /// DeliveryPolicyFileEvents and the requested operations, and returns the status code
        /// string of the last request sent. The flow is query, then either keep (returns "0"),
        /// delete and re-add, or just add when the query reports "1". Any other query code, or a
        /// failed delete, is returned at once without adding. An explicitly null operations array
        /// fails at operations.Any() with ArgumentNullException before any connection is used.
        /// </summary>
        public async Task<string> AddOrReplaceSubscriptionToFileEvents(Guid subscriberId, Guid clsid, params CompanyFileEventOperation[] operations)
        {
            var log = Logger.ForContext("MethodName", nameof(AddOrReplaceSubscriptionToFileEvents));

            // Disposed at method exit in reverse order, so these properties stay pushed across the
            // await below.
            using var lc1 = Serilog.Context.LogContext.PushProperty("QBSubscriptionId", subscriberId);
            using var lc2 = Serilog.Context.LogContext.PushProperty("QBComClassId", clsid);
            // Also disposed at method exit, so the timed span covers the whole awaited connection
            // call, including any delete and re-add.
            using var timedOperation = log.BeginTimedOperation("Adding or replacing a subscription for QuickBooks file operation events.", null, Serilog.Events.LogEventLevel.Information, TimeSpan.FromSeconds(5));

            // An empty operations list means every CompanyFileEventOperation value. The resolved
            // array is both compared with the stored subscription and sent in the add request, so
            // a repeat call with the same arguments finds an identical set and keeps it.
            var fileEvents = operations.Any() ? operations : Enum.GetValues(typeof(CompanyFileEventOperation)).Cast<CompanyFileEventOperation>().ToArray();

            return await ConnectionManager.UseConnection(s =>
            {
                // Braced GUID text, the same form GetCOMCallbackInfo uses, so the query, delete
                // and add all address the same subscriber.
                var sid = QBGuidToString(subscriberId);

                // Check if a subscription has already been created and what it contains.

                //<UIEventSubscriptionQueryRq>    
                //    <!-- optional, may repeat up to 10 times -->    
                //    <SubscriberID>GE-13442345</SubscriberID>    
                //    <SubscriberVendorID>1234567</SubscriberVendorID>  
                //</UIEventSubscriptionQueryRq> 
                var sr = new UIEventSubscriptionQueryRqType
                {
                    requestID = Guid.NewGuid().ToString(),
                    SubscriberID = sid
                };

                log.Information("Sending request to get the existing UI subscription if one exists.");
                //<UIEventSubscriptionQueryRs requestID="3" statusCode="0" statusSeverity="Info" statusMessage="Status OK."> 
                //  <!--optional, may repeat -->    
                //  <UIEventSubscriptionRet> 
                //    <!--required-->
                //    <SubscriberID>GE-1382302430</SubscriberID>
                //    <COMCallbackInfo>
                //        <AppName>Desktop Agents</AppName>
                //        <CLSID>{80138D86-EF5C-4213-8109-002B48B94CCF}</CLSID>
                //    </COMCallbackInfo>
                //    <DeliveryPolicy>DeliverAlways</DeliveryPolicy>
                //    <CompanyFileEventSubscription>createOpen</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>close</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>createClosed</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>99Backup</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>backup</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>shutDownQB</CompanyFileEventSubscription>
                //  </UIEventSubscriptionRet>
                //</UIEventSubscriptionQueryRs>                                         
                var sp = s.ProcessRequest(sr, SdkVersion);

                // UIEventSubscriptionRet is only read on status "0"; the other codes are handled
                // below without touching it.
                if (sp.statusCode == "0")
                {
                    // The subscription is kept only when all five checks pass. First, the callback
                    // element is a CLSID. Second, its text parses as a Guid equal to clsid, so
                    // brace style and letter case do not matter. Third, AppName matches ignoring
                    // case. Fourth, the event sets match after sorting. Fifth, the delivery policy
                    // matches. Sorting makes order irrelevant, but duplicates count: stored {A, B}
                    // against requested {B, A} is kept, while requested {A, A, B} differs in
                    // length and causes a replace.
                    log.Information("An existing UI subscription was found. Checking to see if the existing subscription should be replaced.");

                    // We have a subscription ...
                    // Check the subscription, if ok leave it alone
                    // otherwise remove it and create a new one.
                    if (
                        sp.UIEventSubscriptionRet.COMCallbackInfo.ItemElementName == COMIdType
                        && Guid.TryParse(sp.UIEventSubscriptionRet?.COMCallbackInfo?.Item, out var spClsid)
                        && spClsid == clsid
                        &&
                            sp.UIEventSubscriptionRet.COMCallbackInfo.AppName.Equals(QBAppSettings.AppName, StringComparison.InvariantCultureIgnoreCase)
                        && sp
                            .UIEventSubscriptionRet
                            .CompanyFileEventSubscription
                            .OrderBy(x => x)
                            .SequenceEqual(fileEvents
                                .OrderBy(x => x))
                            && sp.UIEventSubscriptionRet.DeliveryPolicy.Equals(DeliveryPolicyFileEvents))
                    {
                        log.Information("All done. The existing UI subscription does not need to be replaced.");

                        // Returns "0", the query's own status, without sending anything else.
                        return sp.statusCode;
                    }
                    else
                    {
                        // The delete targets SubscriptionType.UI for this subscriber, so it
                        // removes the event subscription as a whole; the add below then supplies
                        // the complete new definition.
                        log.Information("An existing UI subscription was found but needs to be replaced. Attempting to remove the existing subscription now...");

                        //  <SubscriptionDelRq> 
                        //    <SubscriptionType>UI</SubscriptionType> 
                        //    <SubscriberID>GE-13442345</SubscriberID> 
                        //    <SubscriberVendorID>GE-1334567</SubscriberVendorID> 
                        //  </SubscriptionDelRq>
                        var delRequest = new SubscriptionDelRqType
                        {
                            requestID = Guid.NewGuid().ToString(),
                            SubscriberID = sid,
                            SubscriptionType = SubscriptionType.UI
                        };

                        var delRs = s.ProcessRequest(delRequest, SdkVersion);

                        // Only status "0" counts as a successful delete. Anything else is logged
                        // and returned, and the add is skipped.
                        if (delRs.statusCode == "0")
                        {
                            log.Information("Successfully removed the existing subscription that needs to be replaced.");
                        }
                        else
                        {
                            log.Error("Failed to delete the existing subscription. Response was {@response} Aborting...", delRs);

                            return delRs.statusCode;
                        }
                    }
                }
                else if (sp.statusCode == "1") // No subscription exists.
                {
                    // Status "1" falls through to the add with no delete, the same path taken
                    // after a successful delete.
                    log.Information("No existing subscription found. A subscription will be added.");
                }
                else
                {
                    // Any other query status is returned to the caller without a delete or add
                    // being sent.
                    log.Error("The query for existing subscriptions appears to have failed with {@response}. Aborting...", sp);

                    return sp.statusCode;
                }

                log.Information("Adding the updated subscription to quickbooks now.");

                // Reached after a successful delete or when no subscription existed. The fields
                // mirror the ones checked above, so a later call with the same arguments
                // recognises this subscription as unchanged.
                var reqs = new UIEventSubscriptionAddRqType
                {
                    requestID = Guid.NewGuid().ToString(),
                    UIEventSubscriptionAdd = new UIEventSubscriptionAdd
                    {
                        COMCallbackInfo = GetCOMCallbackInfo(clsid),
                        DeliveryPolicy = DeliveryPolicyFileEvents, // work even when no user is logged into the company file.
                        SubscriberID = sid,
                        CompanyFileEventSubscription = fileEvents
                    }
                };

                log.Information("Subscription request is for {@fileOperations}", reqs.UIEventSubscriptionAdd.CompanyFileEventSubscription);

                // The add request's status code becomes the method's result.
                return s.ProcessRequest(reqs, SdkVersion).statusCode;
            });
        }

        /// <summary>
        /// Sends a single add request without first checking for an existing subscription, unlike
        /// AddOrReplaceSubscriptionToFileEvents. The host's response status code is returned as is.
        /// Operations default to all CompanyFileEventOperation values when none are given.
        /// </summary>
        public async Task<string> AddSubscriptionToFileEvents(Guid subscriberId, Guid clsid, params CompanyFileEventOperation[] operations)
        {
            var log = Logger.ForContext("MethodName", nameof(AddSubscriptionToFileEvents));

            using var lc1 = Serilog.Context.LogContext.PushProperty("QBSubscriptionId", subscriberId);
            using var lc2 = Serilog.Context.LogContext.PushProperty("QBComClassId", clsid);

            var uiSubscription = new UIEventSubscriptionAdd
            {
                COMCallbackInfo = GetCOMCallbackInfo(clsid),
                DeliveryPolicy = DeliveryPolicyFileEvents, // work even when no user is logged into the company file.
                SubscriberID = QBGuidToString(subscriberId),
                CompanyFileEventSubscription =
                    operations.Any()
                        ? operations
                        : Enum.GetValues(typeof(CompanyFileEventOperation)).Cast<CompanyFileEventOperation>().ToArray()
            };

            var reqs = new UIEventSubscriptionAddRqType
            {
                requestID = Guid.NewGuid().ToString(),
                UIEventSubscriptionAdd = uiSubscription
            };

            // Pushed once the request object exists so its generated requestID can be logged; the
            // timed operation started next runs while this property is pushed.
            using var lc3 = Serilog.Context.LogContext.PushProperty("QBRequestId", reqs.requestID);
            using var timedOperation = log.BeginTimedOperation("Creating a subscription for QuickBooks file operation events.", null, Serilog.Events.LogEventLevel.Information, TimeSpan.FromSeconds(5));

            log.Information("Subscription request is for {@fileOperations}", reqs.UIEventSubscriptionAdd.CompanyFileEventSubscription);

            // The response is reduced to its statusCode; severity and message are neither
            // inspected nor logged here.
            return (await ConnectionManager.UseConnection(s => s.ProcessRequest(reqs, SdkVersion))).statusCode;
        }

        /// <summary>
        /// Registers one menu extension under addToMenuType whose single Submenu holds the given
        /// MenuItem entries in order. An empty menuItems array still sends a request with an empty
        /// submenu. The statusCode is returned whether or not the response was an error, so callers
        /// must check it.
        /// </summary>
        public async Task<string> AddUIMenu(Guid subscriberId, Guid clsid, AddToMenu addToMenuType,
            params MenuItem[] menuItems)
        {
            var log = Logger.ForContext("MethodName", nameof(AddUIMenu));

            using var lc1 = Serilog.Context.LogContext.PushProperty("QBSubscriptionId", subscriberId);
            using var lc2 = Serilog.Context.LogContext.PushProperty("QBComClassId", clsid);

            // Built by GetCOMCallbackInfo, so menu and event subscriptions carry the same AppName
            // and braced CLSID text.
            var mes = new UIExtensionSubscriptionAdd
            {
                COMCallbackInfo = GetCOMCallbackInfo(clsid),
                SubscriberID = QBGuidToString(subscriberId),
                MenuExtensionSubscription =
                    new MenuExtensionSubscription
                    {
                        AddToMenu = addToMenuType,
                        Item = new Submenu
                        {
                            DisplayCondition = null, // Setting this to null causes the menu item to not be displayed if QuickBooks' built in window is showing.
                            MenuItem = menuItems
                        }
                    }
            };

            //<UIExtensionSubscriptionAddRq>
            //  <UIExtensionSubscriptionAdd>
            //      <SubscriberID>GE-1382413347</SubscriberID>
            //      <COMCallbackInfo>
            //            <AppName>Desktop Agents</AppName>
            //            <CLSID>{80138D86-EF5C-4213-8109-002B48B94CCF}</CLSID>
            //      </COMCallbackInfo>
            //      <MenuExtensionSubscription>
            //          <AddToMenu>Customers</AddToMenu>
            //          <Item>
            //              <Submenu>
            //                  <MenuItem>
            //                      <Name>Customer Alert Management</Name>
            //                      <ItemType>SubmenuEvent</ItemType>
            //                  </MenuItem>
            //              </Submenu>
            //          </Item>
            //      </MenuExtensionSubscription>
            //  </UIExtensionSubscriptionAdd>
            //</UIExtensionSubscriptionAddRq>
            var req = new UIExtensionSubscriptionAddRqType
            {
                requestID = Guid.NewGuid().ToString(),
                UIExtensionSubscriptionAdd = mes
            };

            using var lc3 = Serilog.Context.LogContext.PushProperty("QBRequestId", req.requestID);
            // Passes 15 seconds where the event-subscription methods pass 5; disposed at method
            // exit, after the result has been logged.
            using var timedOperation = log.BeginTimedOperation("Creating a UI subscription.", null, Serilog.Events.LogEventLevel.Information, TimeSpan.FromSeconds(15));

            log.Information("Adding to menu {menuType}. UI menu items are {@menuItems}", addToMenuType, menuItems);

            // The whole response is returned from the callback so both its severity and its code
            // are available after the await.
            var resp = await ConnectionManager.UseConnection(s => s.ProcessRequest(req, SdkVersion));

            // Only severity "Error" is logged as a failure; any other severity is logged as
            // finished.
            if (resp.statusSeverity == "Error")
            {
                log.Error("Failed to add the menu {@response}", resp);
            }
            else
            {
                log.Information("Finished adding the menu {@response}", resp);
            }

            return resp.statusCode;
        }

        /// <summary>
        /// Returns the event operations stored for subscriberId, or an empty array when the query
        /// has severity "Error" or returns no subscription. Callers therefore cannot tell a failed
        /// query from a missing subscription. Unlike AddOrReplaceSubscriptionToFileEvents, the
        /// outcome is judged by statusSeverity and a null check rather than by statusCode.
        /// </summary>
        public async Task<CompanyFileEventOperation[]> GetSubscribedFileEvents(Guid subscriberId)
        {
            var log = Logger.ForContext("MethodName", nameof(GetSubscribedFileEvents));

            using var lc1 = Serilog.Context.LogContext.PushProperty("QBSubscriptionId", subscriberId);

            return await ConnectionManager.UseConnection(s =>
            {
                var sid = QBGuidToString(subscriberId);

                // Check if a subscription has already been created and what it contains.

                //<UIEventSubscriptionQueryRq>    
                //    <!-- optional, may repeat up to 10 times -->    
                //    <SubscriberID>GE-13442345</SubscriberID>    
                //    <SubscriberVendorID>1234567</SubscriberVendorID>  
                //</UIEventSubscriptionQueryRq> 
                var userRequest = new UIEventSubscriptionQueryRqType
                {
                    requestID = Guid.NewGuid().ToString(),
                    SubscriberID = sid
                };

                log.Information("Sending request to get the existing UI subscription if one exists.");
                //<UIEventSubscriptionQueryRs requestID="3" statusCode="0" statusSeverity="Info" statusMessage="Status OK."> 
                //  <!--optional, may repeat -->    
                //  <UIEventSubscriptionRet> 
                //    <!--required-->
                //    <SubscriberID>GE-1382302430</SubscriberID>
                //    <COMCallbackInfo>
                //        <AppName>Desktop Agents</AppName>
                //        <CLSID>{80138D86-EF5C-4213-8109-002B48B94CCF}</CLSID>
                //    </COMCallbackInfo>
                //    <DeliveryPolicy>DeliverAlways</DeliveryPolicy>
                //    <CompanyFileEventSubscription>createOpen</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>close</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>createClosed</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>99Backup</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>backup</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>shutDownQB</CompanyFileEventSubscription>
                //  </UIEventSubscriptionRet>
                //</UIEventSubscriptionQueryRs>                                         
                var sp = s.ProcessRequest(userRequest, SdkVersion);

                // Both conditions are needed: a non-error response can still carry no
                // UIEventSubscriptionRet, and reading CompanyFileEventSubscription from it would
                // then throw.
                if (sp.statusSeverity != "Error" && sp.UIEventSubscriptionRet != null)
                {
                    log.Information("An existing UI subscription was found. Returning subscribed file operations.");

                    // The array is returned straight from the response, in the order it arrived,
                    // not sorted.
                    return sp.UIEventSubscriptionRet.CompanyFileEventSubscription;
                }

                log.Information("An existing UI subscription was not found.");

                // A new empty array rather than null, so callers can enumerate the result without
                // a null check.
                return new CompanyFileEventOperation[] { };
            });
        }

        /// <summary>
        /// Returns the menu location, its Submenu and the callback COM class id for subscriberId.
        /// It returns the default tuple instead when the query fails, nothing is stored, or the
        /// stored item is not a Submenu. In the default tuple the Submenu is null, which callers
        /// can test to detect that no usable menu was found.
        /// </summary>
        public async Task<(AddToMenu, Submenu, Guid)> GetUIMenu(Guid subscriberId)
        {
            //<UIExtensionSubscriptionQueryRq requestID="3"> 
            //  <SubscriberID>GE-1382413347</SubscriberID> 
            //  <SubscriberVendorID>GE-1334567</SubscriberVendorID> 
            //</UIExtensionSubscriptionQueryRq>
            var log = Logger.ForContext("MethodName", nameof(GetUIMenu));

            using var lc1 = Serilog.Context.LogContext.PushProperty("QBSubscriptionId", subscriberId);

            // Carries only the subscriber ID, so at most this subscriber's extension subscription
            // comes back.
            var req = new UIExtensionSubscriptionQueryRqType
            {
                requestID = Guid.NewGuid().ToString(),
                SubscriberID = QBGuidToString(subscriberId)
            };

            using var lc2 = Serilog.Context.LogContext.PushProperty("QBRequestId", req.requestID);
            // The longest threshold in this class at 20 seconds; disposed at method exit after the
            // response has been interpreted.
            using var timedOperation = log.BeginTimedOperation("Querying a subscription.", null, Serilog.Events.LogEventLevel.Information, TimeSpan.FromSeconds(20));

            //<!-- Response from Intuit, COMCallbackInfo omitted -->
            //<UIExtensionSubscriptionQueryRs requestID="9001" statusCode="0" statusSeverity="Info" statusMessage="Status OK.">
            //    <UIExtensionSubscriptionRet>
            //        <SubscriberID> GE - 1382413347 </ SubscriberID >
            //        <MenuExtensionSubscription>
            //            <AddToMenu > Customers </ AddToMenu >
            //            < Item >
            //                < Submenu >
            //                    < MenuItem >
            //                        < Name > Customer Alert Management </ Name >
            //                        < ItemType > SubmenuEvent </ ItemType >
            //                    </ MenuItem >
            //                </ Submenu >
            //            </ Item >
            //        </ MenuExtensionSubscription >
            //    </ UIExtensionSubscriptionRet >
            //</UIExtensionSubscriptionQueryRs>
            var resp = await ConnectionManager.UseConnection(s => s.ProcessRequest(req, SdkVersion));

            // Checked before anything else in the response is read; an error response is logged
            // and yields the default tuple.
            if (resp.statusSeverity == "Error")
            {
                log.Error("Failed to query the subscription {@response}", resp);

                return default;
            }

            log.Debug("UI subscription response: {@response}", resp);

            // A non-error query with no UIExtensionSubscriptionRet means no menu is stored, and it
            // returns the same default tuple as the error case.
            if (resp.UIExtensionSubscriptionRet == null)
            {
                log.Information("No UI ExtensionSubscription found, probably a clean install");

                return default;
            }

            var mes = resp.UIExtensionSubscriptionRet.MenuExtensionSubscription;
            // Read before the item type is checked, but returned only when the item is a Submenu.
            var method = mes.AddToMenu;

            // Item can hold either a MenuItem or a Submenu. AddUIMenu always stores a Submenu, so
            // a MenuItem means the subscription was not made by AddUIMenu and is rejected.
            if (mes.Item is MenuItem)
            {
                // Unexpected
                log.Warning("Got a MenuItem, expected a Submenu");

                return default;
            }

            // Guid.Parse accepts the braced form written by GetCOMCallbackInfo. Text that is not a
            // Guid makes it throw FormatException, which surfaces through the returned task.
            if (mes.Item is Submenu subMenu)
            {
                return (
                    method,
                    subMenu,
                    Guid.Parse(resp.UIExtensionSubscriptionRet.COMCallbackInfo.Item)
                );
            }

            // Reached only when Item is null or of some other type, which also yields the default
            // tuple.
            return default;
        }

        /// <summary>
        /// Removes this subscriber's menu extension if the query finds one. The delete response is
        /// only logged, so the caller is not told whether the delete succeeded, failed or was never
        /// needed.
        /// </summary>
        public async Task RemoveUIMenu(Guid subscriberId)
        {
            var log = Logger.ForContext("MethodName", nameof(RemoveUIMenu));

            using var lc1 = Serilog.Context.LogContext.PushProperty("QBSubscriptionId", subscriberId);

            // Computed once outside the callback and shared by the query and the delete, so both
            // address the same subscriber.
            var sid = QBGuidToString(subscriberId);

            await ConnectionManager.UseConnection(s =>
            {
                // Check if a subscription has already been created and what it contains.
                var userRequest = new UIExtensionSubscriptionQueryRqType
                {
                    requestID = Guid.NewGuid().ToString(),
                    SubscriberID = sid
                };

                log.Information("Sending request to get existing UI extension subscription if one exists.");
                // Queries the extension subscription type, not the event subscription that
                // UnsubscribeFromFileEvents checks.
                var sp = s.ProcessRequest(userRequest, SdkVersion);

                // Deletion is attempted only when the query did not fail and actually returned a
                // subscription.
                if (sp.statusSeverity != "Error" && sp.UIExtensionSubscriptionRet != null)
                {
                    log.Information("An existing UI extension subscription was found. Attempting to remove...");

                    var delRequest = new SubscriptionDelRqType
                    {
                        requestID = Guid.NewGuid().ToString(),
                        SubscriberID = sid,
                        SubscriptionType = SubscriptionType.UIExtension
                    };

                    // Uses SubscriptionType.UIExtension, so only the menu extension is deleted;
                    // the file-event subscription, sent as type UI, is untouched.
                    var delRs = s.ProcessRequest(delRequest, SdkVersion);

                    log.Information("UI extension subscription delete response was {@response}", delRs);

                    // Ends the callback, skipping the not-found log below.
                    return;
                }

                log.Information("An existing UI extension subscription was not found.");
            });
        }

        /// <summary>
        /// Synchronous and virtual, returning (success, error) instead of throwing; every exception
        /// in the body is caught, logged and returned with false. It reads the config file and
        /// finds the UI extension subscription for subscriberId. It then takes that subscription's
        /// ContextString and adds an allow-Delete rule for the world SID to each matching
        /// UI_sdk_{ContextString}.SYS file under the Program Files folders. A missing subscription
        /// counts as success, while a missing config file or ContextString yields false with an
        /// ApplicationException.
        /// </summary>
        public virtual (bool, Exception) SetFilePermissionsForRegisteredUIOnBehalfOfQuickBooks(Guid subscriberId)
        {
            var log = Logger.ForContext("MethodName", nameof(SetFilePermissionsForRegisteredUIOnBehalfOfQuickBooks));

            using var lc1 = Serilog.Context.LogContext.PushProperty("QBSubscriptionId", subscriberId);

            try
            {
                // Read the QB Sub config from the ProgramData folder.
                var sid = QBGuidToString(subscriberId);
                // CommonApplicationData is the machine-wide data folder, so the path is the same
                // for every user running the agent.
                var subsConfigFilePath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    @"Intuit\QuickBooks\qbsubconfig.xml");

                log.Information("Attempting to read {filePath}", subsConfigFilePath);

                // A missing file is reported as failure and returns before anything is read.
                if (!File.Exists(subsConfigFilePath))
                {
                    return (false, new ApplicationException($"Failed to find the QuickBooks subscription config file at '{subsConfigFilePath}'."));
                }
                else
                {
                    log.Information("Found the QuickBooks subscription config file. Attempting to read.");

                    string rolBase64;

                    // FileShare.Read lets other readers keep the file open, and the stream is
                    // closed at the end of this block, before any parsing.
                    using (var fs = File.Open(subsConfigFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using var reader = new StreamReader(fs);

                        rolBase64 = reader.ReadToEnd();
                    }

                    // The payload is everything after the first '='; when there is no '=', IndexOf
                    // gives -1 and Substring(0) keeps the whole text. Convert.FromBase64String
                    // throws FormatException on text that is not valid Base64, and the catch turns
                    // that into (false, ex).
                    var rolEquals = rolBase64.IndexOf("=");
                    var rol = rolBase64.Substring(rolEquals + 1);

                    var rolBytes =
                        Convert.FromBase64String(rol);

                    // Decoded as UTF-8, then cut at the first '<' so anything before the XML root
                    // is dropped. If there is no '<', IndexOf gives -1 and Substring(-1) throws
                    // ArgumentOutOfRangeException, which also ends in (false, ex).
                    var rolXmlChars = System.Text.Encoding.UTF8.GetString(rolBytes);

                    var xmlStart = rolXmlChars.IndexOf("<");
                    var rolXml = rolXmlChars.Substring(xmlStart);

                    log.Information("Read QuickBooks subscription config file:\n{xml}", rolXml);

                    // Matching on LocalName ignoring case finds these elements at any depth and
                    // under any XML namespace; XDocument.Parse throws XmlException on malformed
                    // text.
                    var elements = XDocument
                        .Parse(rolXml)
                        .Descendants()
                        .Where(d => d.Name.LocalName.Equals("UIExtensionSubscription", StringComparison.InvariantCultureIgnoreCase))
                        .ToArray();

                    log.Information("The total number of UI subscriptions are {count}", elements.Length);

                    // A subscription matches when any direct child named SubscriberID equals the
                    // braced GUID text ignoring case. Upper- or lowercase hex in the file
                    // therefore matches the lowercase text QBGuidToString produces. If several
                    // elements share the ID, the first one wins.
                    var subscription =
                        elements
                            .Where(s =>
                                s.Elements()
                                    .Any(e =>
                                        e.Name.LocalName.Equals("SubscriberID", StringComparison.InvariantCultureIgnoreCase)
                                        &&
                                        e.Value.Equals(sid, StringComparison.InvariantCultureIgnoreCase)
                                    )
                            )
                            .FirstOrDefault();

                    // No registered UI for this subscriber means there is nothing to adjust, so
                    // this is reported as success.
                    if (subscription == null)
                    {
                        return (true, null);
                    }
                    else
                    {
                        log.Information("Found the expected UI subscription in config file.");

                        // Only direct children are searched and the first ContextString wins; a
                        // missing element gives null, which the check below treats like an empty
                        // value.
                        var ctx =
                            subscription
                                .Elements()
                                    .Where(e => e.Name.LocalName.Equals("ContextString", StringComparison.InvariantCultureIgnoreCase))
                                        .Select(e => e.Value)
                                            .FirstOrDefault();

                        if (!string.IsNullOrEmpty(ctx))
                        {
                            log.Information("QuickBooks ContextString={contextString}", ctx);

                            // The context string becomes part of the file name: a ContextString of
                            // abc gives UI_sdk_abc.SYS.
                            var registeredUIFileName = $"UI_sdk_{ctx}.SYS";

                            // Both folders are searched. In a 32-bit process both entries can
                            // resolve to the same folder, and then each file found is visited and
                            // updated twice.
                            var programFilesPaths = new []
                            {
                                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                            };

                            foreach (var programFilesPath in programFilesPaths)
                            {
                                var intuitRoot = Path.Combine(programFilesPath, "Intuit");

                                // Skips a missing root so Directory.GetDirectories does not throw
                                // DirectoryNotFoundException.
                                if (!Directory.Exists(intuitRoot))
                                {
                                    continue;
                                }

                                // Only immediate subfolders are probed, each for
                                // Components\RegisteredUI plus the computed file name.
                                var intuitFolders = Directory.GetDirectories(intuitRoot);

                                foreach (var intuitFolder in intuitFolders)
                                {
                                    // The interpolated string has no placeholders, so it just
                                    // joins the fixed relative folder to the file name before
                                    // combining with the subfolder.
                                    var registeredUIPath = Path.Combine(intuitFolder, $"Components\\RegisteredUI\\" + registeredUIFileName);

                                    // Every matching file across all subfolders gets the rule, and
                                    // absent files are skipped silently. If none exists, the
                                    // method still returns success.
                                    if (File.Exists(registeredUIPath))
                                    {
                                        log.Information("Found registered UI component at {path}. Attempting to set file permissions on behalf of QuickBooks to prevent their bugs from surfacing and making us look bad...", registeredUIPath);

                                        // Reads the file's current access and owner sections so
                                        // the new rule is added to the existing rules rather than
                                        // replacing them.
                                        var fileSecurity = new FileSecurity(registeredUIPath, AccessControlSections.Access | AccessControlSections.Owner);
                                        var fileInfo = new FileInfo(registeredUIPath);

                                        // Allows the Delete right for the world SID; no
                                        // inheritance or propagation flags are needed, since a
                                        // file has no children to pass the rule to.
                                        fileSecurity.AddAccessRule(
                                            new FileSystemAccessRule(
                                                new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                                FileSystemRights.Delete,
                                                InheritanceFlags.None,
                                                PropagationFlags.None,
                                                AccessControlType.Allow));

                                        // Writes the modified security back. This requires the
                                        // right to change the file's ACL, and a denial throws,
                                        // which the catch below returns as (false, ex).
                                        fileInfo.SetAccessControl(fileSecurity);

                                        log.Information("File permissions updated successfully.");
                                    }
                                }
                            }

                            // Success here means only that the search completed; it does not say
                            // whether any file was found or changed.
                            return (true, null);
                        }
                        else
                        {
                            // The subscription exists but has no usable ContextString, so there is
                            // no file name to search for.
                            return (false, new ApplicationException("The 'UIExtensionSubscription' xml element did not contain the expected 'ContextString' element."));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers I/O, Base64, XML and access-control failures alike; the exception is both
                // logged and returned so the caller decides what follows.
                log.Error(ex, "Failed to set file permissions for the registered UI component on behalf of QuickBooks due to an exception.");

                return (false, ex);
            }
        }

        /// <summary>
        /// Removes this subscriber's file-event subscription if the query finds one. It follows the
        /// same query-then-delete shape as RemoveUIMenu, but uses the event query and
        /// SubscriptionType.UI. The delete response is logged and not returned.
        /// </summary>
        public async Task UnsubscribeFromFileEvents(Guid subscriberId)
        {
            var log = Logger.ForContext("MethodName", nameof(UnsubscribeFromFileEvents));

            using var lc1 = Serilog.Context.LogContext.PushProperty("QBSubscriptionId", subscriberId);

            var sid = QBGuidToString(subscriberId);

            await ConnectionManager.UseConnection(s =>
            {
                // Check if a subscription has already been created and what it contains.

                //<UIEventSubscriptionQueryRq>    
                //    <!-- optional, may repeat up to 10 times -->    
                //    <SubscriberID>GE-13442345</SubscriberID>    
                //    <SubscriberVendorID>1234567</SubscriberVendorID>  
                //</UIEventSubscriptionQueryRq> 
                var userRequest = new UIEventSubscriptionQueryRqType
                {
                    requestID = Guid.NewGuid().ToString(),
                    SubscriberID = sid
                };

                log.Information("Sending request to get the existing UI subscription if one exists.");
                //<UIEventSubscriptionQueryRs requestID="3" statusCode="0" statusSeverity="Info" statusMessage="Status OK."> 
                //  <!--optional, may repeat -->    
                //  <UIEventSubscriptionRet> 
                //    <!--required-->
                //    <SubscriberID>GE-1382302430</SubscriberID>
                //    <COMCallbackInfo>
                //        <AppName>Desktop Agents</AppName>
                //        <CLSID>{80138D86-EF5C-4213-8109-002B48B94CCF}</CLSID>
                //    </COMCallbackInfo>
                //    <DeliveryPolicy>DeliverAlways</DeliveryPolicy>
                //    <CompanyFileEventSubscription>createOpen</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>close</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>createClosed</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>99Backup</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>backup</CompanyFileEventSubscription>
                //    <CompanyFileEventSubscription>shutDownQB</CompanyFileEventSubscription>
                //  </UIEventSubscriptionRet>
                //</UIEventSubscriptionQueryRs>                                         
                var sp = s.ProcessRequest(userRequest, SdkVersion);

                // Same guard as GetSubscribedFileEvents: no delete is sent when the query errored
                // or found nothing.
                if (sp.statusSeverity != "Error" && sp.UIEventSubscriptionRet != null)
                {
                    log.Information("An existing UI subscription was found. Attempting to remove...");

                    //  <SubscriptionDelRq> 
                    //    <SubscriptionType>UI</SubscriptionType> 
                    //    <SubscriberID>GE-13442345</SubscriberID> 
                    //    <SubscriberVendorID>GE-1334567</SubscriberVendorID> 
                    //  </SubscriptionDelRq>
                    var delRequest = new SubscriptionDelRqType
                    {
                        requestID = Guid.NewGuid().ToString(),
                        SubscriberID = sid,
                        SubscriptionType = SubscriptionType.UI
                    };

                    // Deletes only the SubscriptionType.UI subscription, leaving any menu
                    // extension for the same subscriber in place.
                    var delRs = s.ProcessRequest(delRequest, SdkVersion);

                    log.Information("UI subscription delete response was {@response}", delRs);

                    return;
                }

                log.Information("An existing UI subscription was not found.");
            });
        }

        /// <summary>
        /// The AppName and COM class id written here are the values
        /// AddOrReplaceSubscriptionToFileEvents later compares against.
        /// </summary>
        protected COMCallbackInfo GetCOMCallbackInfo(Guid clsid)
        {
            // Item is the braced GUID text from QBGuidToString, and ItemElementName selects CLSID
            // as the element it is written under, as in the sample XML above.
            return new COMCallbackInfo
            {
                AppName = QBAppSettings.AppName,
                Item = QBGuidToString(clsid),
                ItemElementName = ItemChoiceType.CLSID
            };
        }

        /// <summary>
        /// Format "B" yields 38 characters: 32 lowercase hex digits with four hyphens, wrapped in
        /// braces. Every subscriber ID and CLSID sent by this class passes through here, so they
        /// all share that form.
        /// </summary>
        private string QBGuidToString(Guid guid)
        {
            // {FA2C3D28-FB36-4aa6-8F5D-48DD53F65590}
            return guid.ToString("B");
        }
    }
}
