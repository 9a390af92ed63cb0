/*
 * Keeps reminder settings as indented JSON in a per-user application data folder named after the
 * app. The constructor fixes the path once; Get returns an empty Optional when the file is
 * missing, otherwise the deserialized settings, and Save creates the folder before overwriting the
 * whole file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DesktopAgents.QBW;
using Newtonsoft.Json;
using Serilog;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks.Services
{
    /// <summary>
    /// Keeps the reminder settings in a JSON file of the current user:
    /// {ApplicationData}\{AppName}\ReminderSettings.json.
    /// </summary>
    public class ReminderSettingsStore : ServiceBase, IReminderSettingsStore
    {
        public const string FileName = "ReminderSettings.json";

        public ReminderSettingsStore(IQBAppSettings appSettings, ILogger logger = null) : base(logger)
        {
            if (appSettings == null) throw new ArgumentNullException(nameof(appSettings));
            FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                appSettings.AppName, FileName);
        }

        protected string FilePath { get; set; }

        public async Task<Optional<ReminderSettings>> Get()
        {
            if (!File.Exists(FilePath))
            {
                return new Optional<ReminderSettings>();
            }

            // Malformed JSON makes DeserializeObject throw, and nothing here catches it.
            var json = await File.ReadAllTextAsync(FilePath);
            return new Optional<ReminderSettings>(JsonConvert.DeserializeObject<ReminderSettings>(json));
        }

        public async Task Save(ReminderSettings settings)
        {
            // CreateDirectory does nothing when the folder already exists, so the first save and
            // later saves take the same path.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            await File.WriteAllTextAsync(FilePath, JsonConvert.SerializeObject(settings, Formatting.Indented));
            Logger.Information("Saved the reminder settings to {FilePath}.", FilePath);
        }
    }
}
