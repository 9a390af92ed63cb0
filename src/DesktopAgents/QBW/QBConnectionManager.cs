/*
 * Forwards every connection, session and authorization call to a single QBConnectionManagerV2
 * built from the given settings and logger. The inner manager is not built in the constructor; it
 * is created the first time any forwarding member reads ConnectionManager. From then on, all calls
 * share that one instance. Only the settings are checked eagerly.
 */
using Serilog;
using Strongbox.Services.Implementation;
using System;
using System.Threading.Tasks;
using DesktopAgents.QBW.Implementation;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Factory for processor types.
    /// </summary>
    public class QBConnectionManager : ServiceBase<QBConnectionManager>, IQBConnectionManager
    {
        /// <summary>
        /// Holds the one inner manager for this instance; its Value is read only through the
        /// ConnectionManager property.
        /// </summary>
        private readonly Lazy<QBConnectionManagerV2> ConnectionManagerFactory;
        /// <summary>
        /// Creates an instance of the <see cref="QBConnectionManager"/> type.
        /// </summary>
        public QBConnectionManager(IQBConnectionSettings settings, ILogger logger = null) : base(logger)
        {
            // Settings are checked here rather than inside the lazy factory, so a null value fails
            // at construction instead of at the first forwarded call.
            if(settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // With this Lazy constructor the factory runs at most once, even if threads race on
            // the first access; if it throws, that exception is cached and rethrown on every later
            // access.
            this.ConnectionManagerFactory = new Lazy<QBConnectionManagerV2>(() =>
            {
                // The closure captures settings and logger; a null logger is passed through
                // unchanged.
                return CreateConnectionManager(settings, logger);
            });
        }
        /// <summary>
        /// Provides access to the underlying QuickBooks connection manager instance.
        /// </summary>
        protected IQBConnectionManager ConnectionManager => ConnectionManagerFactory.Value;
        /// <inheritdoc />
        public Task<bool> EnsureAuthorized(bool? writeAccess = default, bool? requireUnattended = default, bool? requirePersonalData = default)
            => ConnectionManager.EnsureAuthorized(writeAccess, requireUnattended, requirePersonalData);
        /// <inheritdoc />
        public Task<T> UseConnection<T>(Func<IQBSubscriptionsProcessor, T> consumeConnection, IQBFaultHandler faultHandler = null)
            => ConnectionManager.UseConnection(consumeConnection, faultHandler);
        /// <inheritdoc />
        public Task UseConnection(Action<IQBSubscriptionsProcessor> consumeConnection, IQBFaultHandler faultHandler = null)
            => ConnectionManager.UseConnection(consumeConnection, faultHandler);
        /// <inheritdoc />
        public Task<T> UseSession<T>(string companyFilePath, Func<IQBRequestProcessor, T> consumeConnection, IQBFaultHandler faultHandler = null)
            => ConnectionManager.UseSession(companyFilePath, consumeConnection, faultHandler);
        /// <inheritdoc />
        public Task<T> UseSession<T>(Func<IQBRequestProcessor, T> consumeConnection, IQBFaultHandler faultHandler = null)
            => ConnectionManager.UseSession(consumeConnection, faultHandler);
        /// <inheritdoc />
        public Task UseSession(Action<IQBRequestProcessor> consumeConnection, IQBFaultHandler faultHandler = null)
            => ConnectionManager.UseSession(consumeConnection, faultHandler);
        /// <inheritdoc />
        public Task UseSession(string companyFilePath, Action<IQBRequestProcessor> consumeConnection, IQBFaultHandler faultHandler = null)
            => ConnectionManager.UseSession(companyFilePath, consumeConnection, faultHandler);
        /// <summary>
        /// Creates the underlying connection manager instance.
        /// </summary>
        private static QBConnectionManagerV2 CreateConnectionManager(IQBConnectionSettings settings, ILogger logger)
        {
            // Called only from the lazy factory, so each QBConnectionManager owns exactly one
            // inner manager.
            return new QBConnectionManagerV2(settings, logger);
        }
    }
}
