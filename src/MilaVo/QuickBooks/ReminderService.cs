/*
 * Decides whether to prompt the user to sync when a company file is opened, and lets them choose
 * how often such prompts appear. As an observer of application state, OnNext waits for an open
 * company whose last-sync timestamp has been read and whose open event is not yet handled, then
 * marks it handled in the store. It then loads stored reminder settings or defaults, applies the
 * chosen rule to the last sync time, and may show the reminder dialog. The settings dialog is
 * reachable from that dialog and, when the feature is enabled, as a registered command. A changed
 * radio choice is saved to the settings store.
 */
using System;
using System.Threading.Tasks;
using DesktopAgents.UI;
using MilaVo.QuickBooks.Redux;
using MilaVo.QuickBooks.Services;
using Redux;
using Serilog;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks
{
    public class ReminderService : ServiceBase, IObserver<ApplicationState>, IHaveFeature
    {
        /// <summary>
        /// Button result codes returned by the dialogs and matched in DoReminderOnOpenDialog and
        /// OpenReminderSettingsDialog. The values are distinct from one another.
        /// </summary>
        protected internal const int CancelSaveSettings = 400;
        protected internal const int ReminderSettingsFromReminderDialog = 500;
        protected internal const int SaveSettings = 300;
        protected internal const int SyncLater = 100;
        protected internal const int SyncNowYes = 200;

        public string FeatureName => "Reminders";

        /// <summary>
        /// Public entry point that supplies the system clock. The internal overload accepts any
        /// clock, so the sync-age rules can be evaluated against a chosen time.
        /// </summary>
        public ReminderService(IRemindersConfig remindersConfig, IReminderSettingsStore settingsStore,
            IModalDialog dialogService,
            ICommandRegistration commandRegistry, ICommandExecutor commandExecutor, IStore<ApplicationState> stateStore,
            ILogger logger = null)
            : this(remindersConfig, settingsStore, dialogService, commandRegistry, commandExecutor, stateStore,
                () => DateTimeOffset.Now, logger)
        {
        }

        internal ReminderService(IRemindersConfig remindersConfig, IReminderSettingsStore settingsStore,
            IModalDialog dialogService,
            ICommandRegistration commandRegistry, ICommandExecutor commandExecutor, IStore<ApplicationState> stateStore,
            Func<DateTimeOffset> now, ILogger logger = null)
            : base(logger)
        {
            RemindersConfig = remindersConfig ?? throw new ArgumentNullException(nameof(remindersConfig));
            ReminderSettingsStore = settingsStore ?? throw new ArgumentNullException(nameof(settingsStore));
            DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            CommandExecutor = commandExecutor ?? throw new ArgumentNullException(nameof(commandExecutor));
            StateStore = stateStore ?? throw new ArgumentNullException(nameof(stateStore));
            // The feature flag is read once here to decide registration, while OnNext checks it
            // again on every state change.
            if (RemindersConfig.IsFeatureEnabled(FeatureName))
            {
                commandRegistry.Register(Commands.OpenReminderSettingsDialog, OpenReminderSettingsDialog);
            }

            Now = now;
        }

        /// <summary>
        /// Builds a new array on every access. Each choice carries the integer value of its enum
        /// option, which the settings dialog returns and SaveIfChanged casts back.
        /// </summary>
        protected internal static RadioOptionChoice[] RadioOptions => new[]
        {
            new RadioOptionChoice((int) ReminderSettingOption.RemindEveryTimeAFileIsUsed,
                "Whenever I open a company file"),
            new RadioOptionChoice((int) ReminderSettingOption.RemindIfHaveNotSyncedToday, "If I haven't synced today"),
            new RadioOptionChoice((int) ReminderSettingOption.RemindIfItHasBeenOverAWeekSinceSync,
                "If it's been longer than a week since I last synced"),
            new RadioOptionChoice((int) ReminderSettingOption.RemindIfItHasBeenOverAMonthSinceSync,
                "If it's been longer than a month since I last synced"),
            new RadioOptionChoice((int) ReminderSettingOption.NeverRemind,
                "Don't remind me, I'll remember to sync on my own")
        };

        /// <summary>
        /// The message text is passed as the window title when the dialog opens.
        /// </summary>
        protected internal static (string Message, DialogButton[] buttons) ReminderDialog
        {
            get
            {
                return (
                    "Sync your company file with LorraVan?",
                    new[]
                    {
                        new DialogButton(SyncLater, "Later", 70, DialogButtonAlignment.Middle),
                        new DialogButton(SyncNowYes, "Yes", 70, DialogButtonAlignment.Middle),
                        new DialogButton(ReminderSettingsFromReminderDialog, "Reminder Settings", 140,
                            DialogButtonAlignment.Right),
                    });
            }
        }

        protected internal static (string Message, DialogButton[] buttons, RadioOptionChoice[] options) StatusMenuDialog
        {
            get
            {
                return (
                    "When would you like to be reminded to sync?",
                    new[]
                    {
                        new DialogButton(CancelSaveSettings, "Cancel", 70, DialogButtonAlignment.Middle),
                        new DialogButton(SaveSettings, "Save", 70, DialogButtonAlignment.Middle),
                    },
                    RadioOptions
                );
            }
        }

        protected ICommandExecutor CommandExecutor { get; set; }

        protected IModalDialog DialogService { get; set; }

        /// <summary>
        /// Clock read only by ShouldRemindBasedOnLastSyncDate, where its value is converted to
        /// local time before comparing.
        /// </summary>
        protected Func<DateTimeOffset> Now { get; set; }

        protected IRemindersConfig RemindersConfig { get; set; }

        protected IReminderSettingsStore ReminderSettingsStore { get; set; }

        protected IStore<ApplicationState> StateStore { get; set; }

        /// <summary>
        /// Completion and error notifications from the state stream are only logged at verbose
        /// level. No reminder work happens here.
        /// </summary>
        public void OnCompleted()
        {
            var log = Logger.ForContext("MethodName", nameof(OnCompleted));
            log.Verbose($"{nameof(OnCompleted)} was invoked.");
        }

        public void OnError(Exception error)
        {
            var log = Logger.ForContext("MethodName", nameof(OnError));
            log.Verbose(error, $"{nameof(OnError)} was invoked.");
        }

        public void OnNext(ApplicationState state)
        {
            if (RemindersConfig.IsFeatureEnabled(FeatureName) == false)
            {
                Logger.Verbose("Reminders Feature is disabled");
                return;
            }

            // All three conditions are needed: an open company, its last-sync timestamp already
            // read, and the open event not yet handled.
            if (state.OpenCompany.HasValue 
                && state.OpenCompany.Value.LastSyncedTimestampRead 
                && state.Reminders.CompanyOpenEventHandled == false)
            {
                StateStore.Dispatch(new RemindOnOpenHandled(state.OpenCompany.Value));
                // Waits synchronously, so this state notification does not return until the
                // routine, including any dialogs, has finished. The routine catches its own
                // exceptions.
                RemindOnOpenRoutine(state.OpenCompany.Value)
                    .GetAwaiter().GetResult();
            }
        }

        protected internal async Task DoReminderOnOpenDialog(ReminderSettings currentSettings)
        {
            const string MethodName = nameof(DoReminderOnOpenDialog);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            log.Verbose("Showing a dialog to remind the user to sync.");
            int buttonChoice;

            // Repeats only after the settings dialog was opened from the reminder, so the reminder
            // then reappears. Every other button, or an unknown code, leaves the method.
            while (true)
            {
                buttonChoice = DialogService.Open(windowTitle: ReminderDialog.Message, ReminderDialog.buttons,
                    RemindersConfig.LogoFilePath);

                switch (buttonChoice)
                {
                    case SyncNowYes:
                        log.Verbose("The user chose to sync now.");
                        CommandExecutor.Execute(Commands.ConnectOrSyncOpenCompanyFile.Id);
                        return;
                    case ReminderSettingsFromReminderDialog:
                        log.Verbose(
                            "The user chose reminder settings dialog via reminder dialog, opening it and staying in this loop");
                        // Settings saved here are not re-read by this loop, so the reminder is
                        // still shown again.
                        await OpenReminderSettingsDialog(Commands.OpenReminderSettingsDialog.Id);
                        break;
                    case SyncLater:
                        log.Verbose("The user chose to sync later.");
                        return;
                    default:
                        log.Error("Unexpected button choice from reminder dialog '{buttonChoice}'. Breaking out of loop.",
                            buttonChoice);
                        return;
                }
            }
        }

        protected internal async Task<ReminderSettings> GetStoredSettingsOrDefault()
        {
            const string MethodName = nameof(GetStoredSettingsOrDefault);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            var stored = await ReminderSettingsStore.Get();

            if (stored.HasValue == false)
            {
                log.Information("No reminder settings stored. Using default settings.");
            }

            return stored.HasValue ? stored.Value : ReminderSettings.Default;
        }


        protected internal async Task OpenReminderSettingsDialog(Guid commandId)
        {
            const string MethodName = nameof(OpenReminderSettingsDialog);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            var current = await GetStoredSettingsOrDefault();

            // The radio group opens preselected with the current option as an integer. The dialog
            // returns both the clicked button and the selected radio value.
            var (dialogButtonChoice, radioButtonChoice) = DialogService.Open(
                windowTitle: StatusMenuDialog.Message,
                buttons: StatusMenuDialog.buttons,
                (int) current.SelectedOption,
                StatusMenuDialog.options,
                RemindersConfig.LogoFilePath);
            // Any button code other than Save or Cancel falls through, with nothing saved.
            switch (dialogButtonChoice)
            {
                case SaveSettings:
                    await SaveIfChanged(before: current, radioDialogChoice: radioButtonChoice);
                    break;
                case CancelSaveSettings:
                    log.Verbose("The user clicked cancel. Nothing need to be done.");
                    break;
            }
        }

        protected internal async Task SaveIfChanged(ReminderSettings before, int radioDialogChoice)
        {
            const string MethodName = nameof(OpenReminderSettingsDialog);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            // The radio integer is cast straight to the enum. The store is written only when it
            // differs from the current option, so saving an unchanged choice writes nothing.
            var after = (ReminderSettingOption) radioDialogChoice;
            if (after != before.SelectedOption)
            {
                log.Verbose(
                    "Reminder setting changed from {beforeChoice} to {afterChoice} Saving to store.",
                    before.SelectedOption, after);

                var updated = new ReminderSettings(after);
                await ReminderSettingsStore.Save(updated);
            }
        }

        protected internal bool ShouldRemindBasedOnLastSyncDate(DateTimeOffset? lastSyncedTimestamp,
            ReminderSettingOption selectedOption)
        {
            const string MethodName = nameof(ShouldRemindBasedOnLastSyncDate);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            // The every-time and never options are decided before the timestamp is examined, so
            // never-remind holds even for a file with no sync timestamp.
            switch (selectedOption)
            {
                case ReminderSettingOption.RemindEveryTimeAFileIsUsed:
                    log.Verbose(
                        "The user is currently configured to get a reminder every time they interact with a company file.");
                    return true;
                case ReminderSettingOption.NeverRemind:
                    log.Verbose("The user has disabled reminders.");
                    return false;
            }

            // This implies that the user has never synced before this company file.
            if (!lastSyncedTimestamp.HasValue)
            {
                // Every other option reminds when there is no timestamp.
                log.Information(
                    "No timestamp set for last synced, which implies that they've never synced this company file.",
                    selectedOption);
                return true;
            }

            // Both sides are converted to local time, so Date comparisons follow the local
            // calendar day rather than UTC.
            var lastSynced = lastSyncedTimestamp.Value.ToLocalTime();
            var now = Now().ToLocalTime();

            switch (selectedOption)
            {
                case ReminderSettingOption.RemindIfHaveNotSyncedToday:
                    // Compares calendar dates only. Synced yesterday at 23:59 with now 00:01 today
                    // gives a reminder, although only two minutes have passed.
                    return now.Date > lastSynced.Date;
                case ReminderSettingOption.RemindIfItHasBeenOverAMonthSinceSync:
                    // Uses elapsed time: 30.5 days reminds, exactly 30 days does not.
                    return (now - lastSynced).TotalDays > 30;
                case ReminderSettingOption.RemindIfItHasBeenOverAWeekSinceSync:
                    // Use date since last synced. which will result in always reminding after over 7 days. 
                    var dateWeekLaterDate = lastSynced.AddDays(7).Date;
                    // A sync on day 1 at 23:00 gives a threshold of day 8 at midnight, so
                    // reminders start on day 8 whatever the time of day.
                    return now.Date >= dateWeekLaterDate;
                // Any value outside the handled options, such as a cast integer with no enum
                // member, yields no reminder.
                default:
                    log.Warning("Unexpected reminder settings option {option}. Ignoring.", selectedOption);
                    return false;
            }
        }


        /// <summary>
        /// Runs the settings check and then the dialog. Any exception is logged as a warning and
        /// not rethrown, so OnNext carries on normally.
        /// </summary>
        protected async Task RemindOnOpenRoutine(CompanyFile companyFile)
        {
            const string MethodName = nameof(RemindOnOpenRoutine);
            var log = Logger.ForContext(nameof(MethodName), MethodName);

            try
            {
                var settings = await GetStoredSettingsOrDefault();
                var shouldRemind = ShouldRemindBasedOnLastSyncDate(companyFile.LastSyncedTimestamp,
                    settings.SelectedOption);
                if (shouldRemind)
                {
                    log.Verbose("Based on the user's reminder settings we're going to show the reminder dialog now.");
                    await DoReminderOnOpenDialog(settings);
                }
            }
            catch (Exception ex)
            {
                log.Warning(ex, "Failed to run the remind on company file open routine due to an exception.");
            }
        }
    }
}
