using DesktopAgents;
using DesktopAgents.QBW;
using DesktopAgents.QBW.Subscriptions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace MilaVo.QuickBooks
{
    /// <summary>
    /// The program's settings, read from appsettings.json beside the program; each property has the
    /// name of its entry there. The image paths in it are relative to the program's folder.
    /// </summary>
    public class AppSettings : IAppInfo, IQBConnectionSettings, IBrowserLaunchSettings,
        Services.IConnectionListenerConfig, IRemindersConfig, IStatusIconSettings, IQBSubscriptionConfig, INexusSettings, IConnectOrSyncConfig,
        IQBDataExtConfig
    {
        public const string FileName = "appsettings.json";

        public AppSettings()
        {
            JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, FileName)), this);

            LogoFilePath = Path.Combine(AppContext.BaseDirectory, LogoFilePath);
            PrimaryIconFilePath = Path.Combine(AppContext.BaseDirectory, PrimaryIconFilePath);
            ConnectedIconFilePath = Path.Combine(AppContext.BaseDirectory, ConnectedIconFilePath);
        }

        public string AppId { get; set; }

        public string AppName { get; set; }

        public string AppVariant { get; set; }

        /// <summary>
        /// The version of this build, the one the state shows before the first update check.
        /// </summary>
        public string Version => Helpers.ProductVersion.Get();

        public string WebBrowserLaunchUrl { get; set; }

        public Uri ApiUri { get; set; }

        public Uri AuthUri { get; set; }

        public int PreferredPort { get; set; }

        public int FallbackPort { get; set; }

        public List<string> CorsOriginPatterns { get; set; }

        /// <summary>
        /// Feature name to whether it is on; a feature not listed is off.
        /// </summary>
        public Dictionary<string, bool> Features { get; set; }

        public bool IsFeatureEnabled(string featureName) => Features.TryGetValue(featureName, out var enabled) && enabled;

        public string LogoFilePath { get; set; }

        public string PrimaryIconFilePath { get; set; }

        public string ConnectedIconFilePath { get; set; }

        public Guid SubscriberId { get; set; }

        public Guid CLSID { get; set; }

        public Guid DataOwnerId { get; set; }
    }
}
