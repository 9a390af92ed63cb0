/*
 * Drives ReminderService through a real store by dispatching a company-file open and a last-sync
 * timestamp. ModalDialogDouble answers the dialogs from a queue and records each one shown.
 * ReminderSettingsStore persists each test's choice under a per-test user folder, which Dispose
 * deletes.
 */
using MilaVo.QuickBooks.Redux;
using MilaVo.QuickBooks.Services;
using Redux;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

public class ReminderServiceTests : IDisposable
{
    // The reminder dialog's buttons and the settings dialog's Save, as ReminderService numbers them.
    private const int Later = 100, ReminderSettingsButton = 500, Save = 300;

    /// <summary>
    /// Unique per test, so that the saved settings of one test cannot leak into another.
    /// </summary>
    private readonly TestSettings _settings = TestSettings.WithOwnUserFiles();
    private readonly Store<ApplicationState> _store = new(ApplicationReducer.Reduce, new ApplicationState());
    private readonly ReminderSettingsStore _settingsStore;

    public ReminderServiceTests() => _settingsStore = new ReminderSettingsStore(_settings);

    public void Dispose() => _settings.DeleteUserFiles();

    private ModalDialogDouble OpenCompanySyncedDaysAgo(int? daysAgo, params (int, int)[] answers)
    {
        var dialog = new ModalDialogDouble(answers);
        var commands = new CommandsService(_store);
        // The service must subscribe before the dispatches below, or it never sees the open.
        _store.Subscribe(new ReminderService(_settings, _settingsStore, dialog, commands, commands, _store));
        _store.Dispatch(new CompanyFileOpened(@"C:\Books\acme.qbw", "QuickBooks Pro", "33", "0", "US"));
        // A null daysAgo means no recorded sync at all.
        _store.Dispatch(new LastSyncTimestampRead(daysAgo.HasValue ? DateTimeOffset.Now.AddDays(-daysAgo.Value) : null));
        return dialog;
    }

    [Theory]
    [InlineData(ReminderSettingOption.RemindEveryTimeAFileIsUsed, 0, true)]
    [InlineData(ReminderSettingOption.NeverRemind, null, false)]
    [InlineData(ReminderSettingOption.RemindIfHaveNotSyncedToday, 1, true)]
    [InlineData(ReminderSettingOption.RemindIfItHasBeenOverAWeekSinceSync, 3, false)]
    [InlineData(ReminderSettingOption.RemindIfItHasBeenOverAMonthSinceSync, 31, true)]
    public async Task Reminds_once_per_open_as_the_stored_option_says(ReminderSettingOption option, int? daysAgo, bool reminds)
    {
        await _settingsStore.Save(new ReminderSettings(option));

        // The rows run as follows: every time with 0 days reminds; never with no sync does not;
        // not today with 1 day reminds; over a week with only 3 days does not; over a month with
        // 31 days reminds.
        var dialog = OpenCompanySyncedDaysAgo(daysAgo, (Later, -1));
        // A second timestamp read in the same open must not remind again, so at most one dialog is
        // shown.
        _store.Dispatch(new LastSyncTimestampRead(null));

        Assert.Equal(reminds ? 1 : 0, dialog.Shown.Count);
    }

    [Fact]
    public async Task Reminder_settings_chosen_from_the_reminder_are_saved_for_the_user()
    {
        // The queued answers open the settings from the reminder, save NeverRemind as the radio
        // choice, then press Later on the reminder shown again, which makes three dialogs.
        var dialog = OpenCompanySyncedDaysAgo(null, (ReminderSettingsButton, -1),
            (Save, (int)ReminderSettingOption.NeverRemind), (Later, -1));

        Assert.Equal(3, dialog.Shown.Count);
        Assert.Equal(ReminderSettingOption.NeverRemind, (await _settingsStore.Get()).Value.SelectedOption);
        // A fresh store reads the file again, which shows the choice was saved to disk rather than
        // only cached.
        Assert.Equal(ReminderSettingOption.NeverRemind,
            (await new ReminderSettingsStore(_settings).Get()).Value.SelectedOption);
    }
}
