/*
 * Shared contracts and enums for the QuickBooks agent. They cover app, browser and status-icon
 * settings, running and registering commands by Guid, feature flags, local-host request
 * authorization, the connect-or-sync workflow, update checks and reminder options. Nothing here
 * holds behaviour except one constant and the enum values and their JSON form.
 */
using DesktopAgents;
using DesktopAgents.Common;
using DesktopAgents.QBW;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MilaVo.QuickBooks
{
    public interface IAppInfo : IQBAppSettings
    {
        string AppVariant { get; }

        string Version { get; }
    }

    public interface IBrowserLaunchSettings
    {
        string WebBrowserLaunchUrl { get; }
    }

    public interface ICommandExecutor
    {
        void Execute(Guid commandId);
    }

    public interface ICommandRegistration
    {
        /// <summary>
        /// Pairs a command descriptor with an async handler that is given a Guid.
        /// </summary>
        void Register(CommandDescriptor descriptor, Func<Guid, Task> handler);
    }

    /// <summary>
    /// Also exposes FeatureName through IHaveFeature, so each implementation carries the name of
    /// the feature it belongs to.
    /// </summary>
    public interface IConnectOrSyncService : Services.IHaveFeature
    {
        /// <summary>
        /// Reports whether the open company file is connected, together with its connection metadata.
        /// </summary>
        Task<(bool IsConnected, ConnectionMetadata<QBConnectionMeta> ConnectionMeta)> ConnectAsync(ConnectionAuthorization authorizedConnection);

        /// <summary>
        /// Starts from a company file path, while the other two members work from an authorization
        /// that has already been obtained.
        /// </summary>
        Task ConnectOrSync(string companyFilePath);

        Task SyncAsync(ConnectionAuthorization authorizedConnection, ConnectionMetadata<QBConnectionMeta> connectionMeta);
    }

    public interface IHaveFeatureConfig
    {
        bool IsFeatureEnabled(string featureName);
    }

    public interface ILocalHostAuthorizer
    {
        /// <summary>
        /// Returns true or false for the given headers and hands back the matching entity id
        /// through the out parameter.
        /// </summary>
        bool IsAuthorized(IDictionary<string, string> requestHeaders, out string entityId);

        void AuthorizeViaMachineKey(HttpRequestMessage request);
    }

    public interface IQBDataExtConfig
    {
        Guid DataOwnerId { get; }
    }

    public interface IRemindersConfig : IHaveFeatureConfig
    {
        string LogoFilePath { get; }
    }

    public interface IStatusIconSettings
    {
        string ConnectedIconFilePath { get; }

        string PrimaryIconFilePath { get; }
    }

    public interface IUpdateService
    {
        Task<bool> WillUpdateNow();
    }

    public enum QBSubscriptionAction
    {
        Subscribe,
        Unsubscribe
    }

    public enum QBUIMenuExtensionAction
    {
        Toggle,
        Add,
        Remove
    }

    public static class QuickBooksEvents
    {
        public static class Tags
        {
            /// <summary>
            /// The string value used as the tag is "connect", not the member name.
            /// </summary>
            public const string ConnectOrSync = "connect";
        }
    }

    /// <summary>
    /// StringEnumConverter writes these values to JSON as their member names, such as
    /// "NeverRemind", rather than as numbers.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ReminderSettingOption
    {
        /// <summary>
        /// Values start at 1, so the default value 0 of this enum matches no named option.
        /// </summary>
        RemindEveryTimeAFileIsUsed = 1,
        NeverRemind = 2,
        RemindIfHaveNotSyncedToday = 3,
        RemindIfItHasBeenOverAWeekSinceSync = 4,
        RemindIfItHasBeenOverAMonthSinceSync = 5,
    }
}
