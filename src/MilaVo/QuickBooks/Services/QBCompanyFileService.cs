/*
 * Each public method opens a session through ConnectionManager.UseSession and sends its qbXML
 * requests through the request processor passed to the callback, so all requests of one call share
 * a session. Reading and writing the last sync time both start with ReadLastSynced, which queries
 * the company together with this owner's extensions. Writing updates the existing value, or else
 * defines the extension when needed and then adds the value, in that order. EnsureOk turns any
 * response with Error severity into an InvalidOperationException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DesktopAgents.QBW;
using Serilog;
using Strongbox.QBW.Types;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks.Services
{
    /// <summary>
    /// Reads the company record of a company file through the QuickBooks SDK, and keeps the time
    /// of the last sync as this application's private data extension on the company, owned by
    /// IQBDataExtConfig.DataOwnerId. An empty path means the file open in QuickBooks. QuickBooks
    /// errors arrive as COMException and are not caught here.
    /// </summary>
    public class QBCompanyFileService : ServiceBase, IQBCompanyFileService
    {
        /// <summary>
        /// Name of the data extension that holds the last sync time.
        /// </summary>
        protected internal const string LastSyncedDataExtName = "Last Synced";

        /// <summary>
        /// Seconds precision, so fractions of a second are dropped; zzz writes the offset as signed
        /// hours and minutes with a colon, for example +02:00.
        /// </summary>
        protected internal const string DateTimeFormat = "yyyy-MM-ddTHH:mm:sszzz";

        public QBCompanyFileService(IQBConnectionManager connectionManager, IQBDataExtConfig dataExtConfig, ILogger logger = null) : base(logger)
        {
            ConnectionManager = connectionManager ?? throw new ArgumentNullException(nameof(connectionManager));
            DataExtConfig = dataExtConfig ?? throw new ArgumentNullException(nameof(dataExtConfig));
        }

        protected IQBConnectionManager ConnectionManager { get; set; }
        protected IQBDataExtConfig DataExtConfig { get; set; }

        /// <summary>
        /// Format "B" wraps the GUID in braces and hyphens, and uppercasing gives one spelling for
        /// every request that names the owner.
        /// </summary>
        protected string OwnerId => DataExtConfig.DataOwnerId.ToString("B").ToUpperInvariant();

        /// <summary>
        /// The second item is the company file's name (without its folder), which the callers use
        /// as the dataset id.
        /// </summary>
        public Task<(CompanyRet CompanyRet, string FileName)> GetCompanyInfo(string companyFilePath, IQBFaultHandler faultHandler = null)
        {
            var log = Logger.ForContext("MethodName", nameof(GetCompanyInfo));

            // A null path is treated the same as an empty one.
            return ConnectionManager.UseSession(companyFilePath ?? string.Empty, r =>
            {
                var company = EnsureOk(r.ProcessRequest(new CompanyQueryRqType())).CompanyRet;
                // Taken from the session rather than the argument, so a name is found even when
                // the caller passed an empty path.
                var fileName = Path.GetFileName(r.CompanyFilePath);

                log.Information("Read the company information of {companyFileName}.", fileName);

                return (company, fileName);
            }, faultHandler);
        }

        public Task<DateTimeOffset?> GetLastSyncedTimestamp(string companyFilePath = null, IQBFaultHandler faultHandler = null)
        {
            return ConnectionManager.UseSession(companyFilePath ?? string.Empty, r =>
            {
                var value = ReadLastSynced(r)?.DataExtValue;

                // A missing or unreadable value yields null instead of throwing; a value without
                // an offset is read with the local offset.
                return DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var timestamp)
                    ? timestamp
                    : (DateTimeOffset?)null;
            }, faultHandler);
        }

        public Task SetLastSyncedTimestamp(DateTimeOffset lastSyncTime, string companyFilePath = null, IQBFaultHandler faultHandler = null)
        {
            var log = Logger.ForContext("MethodName", nameof(SetLastSyncedTimestamp));

            return ConnectionManager.UseSession(companyFilePath ?? string.Empty, r =>
            {
                var value = lastSyncTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture);

                // An existing value is modified; otherwise the value has to be added, which needs
                // the definition first.
                if (ReadLastSynced(r) != null)
                {
                    EnsureOk(r.ProcessRequest(new DataExtModRqType
                    {
                        DataExtMod = new DataExtMod { OwnerID = OwnerId, DataExtName = LastSyncedDataExtName, OtherDataExtType = "Company", DataExtValue = value }
                    }));
                }
                else
                {
                    // The definition is made the first time a sync is recorded in a company file.
                    var definitions = r.ProcessRequest(new DataExtDefQueryRqType { OwnerID = new[] { OwnerId } }).DataExtDefRet;
                    // A null list of definitions counts as no definition, and the name is matched
                    // ignoring case as in ReadLastSynced.
                    if (definitions?.Any(d => string.Equals(d.DataExtName, LastSyncedDataExtName, StringComparison.OrdinalIgnoreCase)) != true)
                    {
                        log.Information("Defining the data extension {dataExtName}.", LastSyncedDataExtName);

                        EnsureOk(r.ProcessRequest(new DataExtDefAddRqType
                        {
                            DataExtDefAdd = new DataExtDefAdd { OwnerID = OwnerId, DataExtName = LastSyncedDataExtName, DataExtType = "DATETIMETYPE" }
                        }));
                    }

                    // Adding the value only succeeds once the definition exists, which is why it
                    // comes after the definition step.
                    EnsureOk(r.ProcessRequest(new DataExtAddRqType
                    {
                        DataExtAdd = new DataExtAdd { OwnerID = OwnerId, DataExtName = LastSyncedDataExtName, OtherDataExtType = "Company", DataExtValue = value }
                    }));
                }

                log.Information("Recorded the last sync time {lastSyncTime}.", value);
            }, faultHandler);
        }

        private DataExtRet ReadLastSynced(IQBRequestProcessor r)
        {
            // Passing OwnerID asks QuickBooks to return this owner's data extensions with the
            // company record.
            var company = EnsureOk(r.ProcessRequest(new CompanyQueryRqType { OwnerID = new[] { OwnerId } })).CompanyRet;

            // Null when the company, its extension list or a matching name is absent.
            return company?.DataExtRet?.FirstOrDefault(d => string.Equals(d.DataExtName, LastSyncedDataExtName, StringComparison.OrdinalIgnoreCase));
        }

        private static T EnsureOk<T>(T response) where T : Strongbox.QBW.IQBMessageResponse
        {
            // Only "Error" fails; responses with "Warn" or "Info" severity are returned unchanged
            // to the caller.
            if (response.statusSeverity == "Error")
            {
                throw new InvalidOperationException($"QuickBooks refused the request: {response.statusCode} {response.statusMessage}");
            }

            return response;
        }
    }
}
