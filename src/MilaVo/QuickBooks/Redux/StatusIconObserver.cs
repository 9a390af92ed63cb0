/*
 * Watches the Redux ApplicationState and mirrors it onto a tray status icon. For each state it
 * shows or removes the icon, enables or disables its menu, and brings the menu options in line
 * with the state. It then writes tooltip and notification text from the current job's flags. While
 * a job is Starting, a background thread swaps the icon image every second until a later state
 * stops it. A job that reaches an end state has its id recorded, so its completion is shown only
 * once; on Complete, OnNext blocks for 5 seconds so the notification stays visible. Menu clicks
 * are routed back to command ids through a dictionary that SyncMenuOptions keeps.
 */
using DesktopAgents.QBW;
using DesktopAgents.UI;
using DesktopAgents.UI.Win32;
using Redux;
using Serilog;
using Strongbox.Services.Implementation;
using DesktopAgents.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using static MilaVo.QuickBooks.Redux.CurrentJob;

namespace MilaVo.QuickBooks.Redux
{
    /// <summary>
    /// Application state observer responsible for keeping the status icon
    /// up to date.
    /// </summary>
    public class StatusIconObserver : ServiceBase, IObserver<ApplicationState>
    {
        #region Constants

        /// <summary>
        /// Used for two things: how long OnNext sleeps so the completion notification stays
        /// visible, and the longest StopBlinking waits for the blink thread to signal that it has
        /// exited.
        /// </summary>
        internal const int JobCompleteNotifyDurationMs = 5000;

        #endregion Constants

        #region Fields

        /// <summary>
        /// BlinkIconLoop sets this in its finally block when it exits. StopBlinking waits on it so
        /// the icon has been reset to the primary image before it continues. Being auto-reset, each
        /// Set releases a single wait.
        /// </summary>
        private AutoResetEvent _blinkingStoppedEvent { get; set; } = new AutoResetEvent(false);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// All dependencies except the logger are required; passing null for any of them throws
        /// ArgumentNullException.
        /// </summary>
        public StatusIconObserver(IQBAppSettings appSettings, IStatusIconSettings settings, ICommandExecutor commands, IStore<ApplicationState> store, IStatusIcon statusIcon, ILogger logger = null) : base(logger)
        {
            Store = store ?? throw new ArgumentNullException(nameof(store));
            Commands = commands ?? throw new ArgumentNullException(nameof(commands));
            AppSettings = appSettings ?? throw new ArgumentNullException(nameof(appSettings));
            StatusIcon = statusIcon ?? throw new ArgumentNullException(nameof(statusIcon));
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        #endregion Constructors

        #region Properties

        protected IQBAppSettings AppSettings { get; set; } = null;

        protected ICommandExecutor Commands { get; set; }

        /// <summary>
        /// Settings that identify where the different status icons are on disk.
        /// </summary>
        protected IStatusIconSettings Settings { get; set; }

        protected IStatusIcon StatusIcon { get; set; } = null;

        protected IStore<ApplicationState> Store { get; set; } = null;

        private bool _blinking { get; set; } = false;
        private Thread _blinkThread { get; set; } = null;

        /// <summary>
        /// Ids of jobs whose end state has already been handled. Later states for such a job take
        /// the branch that only stops blinking and clears the notification. Ids are added and never
        /// removed, so the set grows for the life of the observer.
        /// </summary>
        protected HashSet<Guid> CompletedJobs = new HashSet<Guid>();

        #endregion Properties

        #region Methods

        /// <summary>
        /// The end of the state stream disposes the icon; a failure is only logged as a warning.
        /// </summary>
        public void OnCompleted()
        {
            var logger = Logger
                .ForContext(Constants.LogEnrichers.MethodName, nameof(OnCompleted));

            try
            {
                StatusIcon.Dispose();
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "Failed to remove status icon.");
            }
        }

        /// <summary>
        /// Only logs the error; the icon is left unchanged.
        /// </summary>
        public void OnError(Exception error)
        {
            Logger
                .ForContext(Constants.LogEnrichers.MethodName, nameof(OnError))
                .Information(error, "OnError was invoked.");
        }

        /// <summary>
        /// Steps run in this order: initialize once, set menu enablement, add or remove the icon,
        /// sync the menu, write the job text, then set the final tooltip and call Update. Any
        /// exception is logged and that state is dropped.
        /// </summary>
        public void OnNext(ApplicationState state)
        {
            var logger = Logger
                .ForContext(Constants.LogEnrichers.MethodName, nameof(OnNext));

            try
            {
                EnsureInit();

                var tooltipSb = GetDefaultTooltip(state);

                // The menu is enabled only when a company is open and either no job exists or the
                // job state equals exactly ConnectingCompany. For example, an open company whose
                // job is InProgress gets a disabled menu.
                StatusIcon.MenuEnabled = state.OpenCompany.HasValue && (!state.CurrentJob.HasValue || state.CurrentJob.Value.State == CurrentJob.JobState.ConnectingCompany);

                // The icon shows while a company is open or a job exists. When neither is true,
                // the icon is removed and the method returns before the menu or tooltip is
                // touched.
                if (state.OpenCompany.HasValue || state.CurrentJob.HasValue)
                    StatusIcon.EnsureAdded();
                else if (!state.OpenCompany.HasValue && !state.CurrentJob.HasValue)
                {
                    StatusIcon.Remove();
                    return;
                }

                SyncMenuOptions(state);

                // The job branch runs only for a job that is not yet in CompletedJobs. A null
                // JobId is looked up as Guid.Empty.
                if (state.CurrentJob.HasValue && !CompletedJobs.Contains(state.CurrentJob.Value.JobId.GetValueOrDefault(Guid.Empty)))
                {
                    // Progress is floored, so 42.9 is shown as 42.
                    var jobNotification = new ConnectingNotification
                    {
                        CompanyName = state.CurrentJob.Value.CompanyName,
                        Progress = (int)Math.Floor(state.CurrentJob.Value.Progress)
                    };

                    // For states that are not end states, the first matching flag picks the line,
                    // checked in this order: CheckingForUpdates, ConnectingCompany,
                    // ListeningForWork, Starting, InProgress. A state with none of these flags
                    // adds no line.
                    if (!state.CurrentJob.Value.State.HasFlag(CurrentJob.JobState.EndState))
                    {
                        if (state.CurrentJob.Value.State.HasFlag(CurrentJob.JobState.CheckingForUpdates))
                        {
                            tooltipSb.AppendLine("Checking for updates.");
                        }
                        else if (state.CurrentJob.Value.State.HasFlag(CurrentJob.JobState.ConnectingCompany))
                        {
                            // An empty CompanyFileId selects the company-file message; any other
                            // value selects the online-account message.
                            if (string.IsNullOrEmpty(state.CurrentJob.Value.CompanyFileId))
                                tooltipSb.AppendLine("Getting connection to company file.");
                            else
                                tooltipSb.AppendLine("Connecting to online account.");
                        }
                        else if (state.CurrentJob.Value.State.HasFlag(CurrentJob.JobState.ListeningForWork))
                        {
                            tooltipSb.AppendLine("Successfully connected to your online account. Waiting for server.");
                        }
                        else if (state.CurrentJob.Value.State.HasFlag(CurrentJob.JobState.Starting))
                        {
                            tooltipSb.AppendLine("Syncing of your company file is starting now.");
                        }
                        else if (state.CurrentJob.Value.State.HasFlag(CurrentJob.JobState.InProgress))
                        {
                            tooltipSb.AppendLine("Syncing of your company file is in progress.");
                        }

                        // This tooltip is set without the footer; it is set again, with the
                        // footer, near the end of the method.
                        StatusIcon.SetTooltip(tooltipSb.ToString());

                        // Only Starting passes true to SetNotification and starts the blink
                        // thread; every other non-end state passes false.
                        if (state.CurrentJob.Value.State.HasFlag(CurrentJob.JobState.Starting))
                        {
                            StatusIcon.SetNotification(jobNotification, true);

                            StartBlinking();
                        }
                        else
                        {
                            StatusIcon.SetNotification(jobNotification, false);
                        }
                    }
                    else
                    {
                        // The id is recorded first, so any later state for this job skips this
                        // branch. This line needs a non-null JobId.
                        CompletedJobs.Add(state.CurrentJob.Value.JobId.Value);

                        // Blinking is stopped before the end-state text, so the icon is back on
                        // the primary image.
                        StopBlinking();

                        // Only the Complete flag gets the completion message and the pause; any
                        // other end state just clears the notification.
                        if (state.CurrentJob.Value.State.HasFlag(CurrentJob.JobState.Complete))
                        {
                            tooltipSb.AppendLine("Syncing of your company file has completed.");
                            StatusIcon.SetTooltip(AddTooltipFooter(state, tooltipSb, includeLastSynced: false).ToString());
                            StatusIcon.SetNotification(jobNotification, true);
                            // Sleep for 5 seconds to show the notification
                            Thread.Sleep(JobCompleteNotifyDurationMs);

                            // The tooltip is rebuilt empty after the pause, so the final tooltip
                            // drops the completion line and shows the footer, including Last
                            // Synced.
                            tooltipSb = GetDefaultTooltip(state);
                        }

                        StatusIcon.SetNotification(null, false);
                    }
                }
                else
                {
                    // Runs when there is no job, or when the job is already in CompletedJobs;
                    // every such state stops blinking and clears the notification.
                    StopBlinking();
                    StatusIcon.SetNotification(null, false);
                }

                // The final tooltip uses the default includeLastSynced of true.
                StatusIcon.SetTooltip(AddTooltipFooter(state, tooltipSb).ToString());

                StatusIcon.Update();
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to handle application state change when updating the status icon and notification.");
            }
        }

        /// <summary>
        /// Adds a blank separator line only if the tooltip already has text. The Last Synced line,
        /// in local time as M/d/yyyy, is added only when it is requested, a company with a
        /// timestamp is open, and either no job exists or the job is in an end state. The app name
        /// and current version line always comes last.
        /// </summary>
        private StringBuilder AddTooltipFooter(ApplicationState state, StringBuilder tooltip, bool includeLastSynced = true)
        {
            if (tooltip.Length > 0)
            {
                tooltip.AppendLine();
            }

            if (
                includeLastSynced &&
                state.OpenCompany != null &&
                state.OpenCompany.Value.LastSyncedTimestamp != null &&
                (!state.CurrentJob.HasValue || state.CurrentJob.Value.State.HasFlag(CurrentJob.JobState.EndState)))
            {
                tooltip.AppendLine($"Last Synced: {state.OpenCompany.Value.LastSyncedTimestamp.Value.ToLocalTime().ToString("M/d/yyyy")}");
            }

            tooltip
                .AppendLine($"{AppSettings.AppName} v{state.UpdateCheck.CurrentVersion}");

            return tooltip;
        }


        /// <summary>
        /// Runs on the background thread that StartBlinking creates. Each second it alternates
        /// between the connected and primary images, starting with connected because show begins
        /// false. When _blinking turns false, the loop exits after its current sleep, up to one
        /// second later, then puts the primary image back. The event is signalled even if the loop
        /// throws.
        /// </summary>
        private void BlinkIconLoop()
        {
            var logger = Logger
                .ForContext(Constants.LogEnrichers.MethodName, nameof(BlinkIconLoop));

            logger.Debug("Blinking status icon started.");

            try
            {
                var show = false;
                while (_blinking)
                {
                    Thread.Sleep(1000);
                    StatusIcon.SetIconPath(show ? Settings.PrimaryIconFilePath : Settings.ConnectedIconFilePath);
                    StatusIcon.Update();
                    show = !show;
                }

                StatusIcon.SetIconPath(Settings.PrimaryIconFilePath);
                StatusIcon.Update();

                logger.Debug("Blinking status icon stopped.");
            }
            catch (Exception ex)
            {
                logger.Error(ex,  "Blinking status icon loop crashed.");
            }
            finally
            {
                _blinkingStoppedEvent.Set();
            }
        }

        private object initLock = new object();
        private bool initialized;
        /// <summary>
        /// A double-checked lock sets the primary icon path only once, on the first state that
        /// arrives.
        /// </summary>
        private void EnsureInit()
        {
            if (!initialized)
            {
                lock (initLock)
                {
                    if (!initialized)
                    {
                        StatusIcon.SetIconPath(Settings.PrimaryIconFilePath);
                        Logger.Debug("The path to the primary icon file is {primaryIconPath}", Settings.PrimaryIconFilePath);
                        Logger.Debug("The path to the secondary icon file is {secondaryIconPath}", Settings.ConnectedIconFilePath);
                        initialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new empty builder on each call, so no tooltip text carries over between
        /// states.
        /// </summary>
        private StringBuilder GetDefaultTooltip(ApplicationState state) => new StringBuilder();

        private object BlinkControlLock = new object();
        private Dictionary<int, Guid> MenuOptionsToCommands = new Dictionary<int, Guid>();

        /// <summary>
        /// The click callback given to AddMenuOption. It runs the command mapped to the clicked
        /// option id; an id with no mapping is ignored, and the label is not used.
        /// </summary>
        private void HandleMenuOptionClick(int menuOptionId, string menuOptionLabel)
        {
            if (MenuOptionsToCommands.TryGetValue(menuOptionId, out var commandId))
            {
                Commands.Execute(commandId);
            }
        }

        /// <summary>
        /// A double check under BlinkControlLock means repeated Starting states create at most one
        /// blink thread. The thread is a background thread, so it does not keep the process alive.
        /// </summary>
        private void StartBlinking()
        {
            if (!_blinking)
            {
                lock (BlinkControlLock)
                {
                    if (!_blinking)
                    {
                        _blinking = true;
                        _blinkThread = new Thread(BlinkIconLoop) { IsBackground = true };
                        _blinkThread.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the flag makes the loop exit, and the method then waits up to 5000 ms for the
        /// exit signal. WaitOne returns false on a timeout instead of throwing. The thread
        /// reference is dropped in either case.
        /// </summary>
        private void StopBlinking()
        {
            var logger = Logger.ForContext(Constants.LogEnrichers.MethodName, nameof(StopBlinking));

            if (_blinking)
            {
                lock (BlinkControlLock)
                {
                    if (_blinking)
                    {
                        _blinking = false;
                        try
                        {
                            _blinkingStoppedEvent.WaitOne(JobCompleteNotifyDurationMs);
                        }
                        catch (Exception ex)
                        {

                            logger.Error(ex, "Failed to receive blinking stopped event within 5 seconds.");
                            try
                            {
                                _blinkThread?.Abort();
                            }
                            catch { };

                        }
                        _blinkThread = null;
                    }
                }
            }
        }

        /// <summary>
        /// Menu labels are compared in order, and nothing changes when the sequences match.
        /// Otherwise, state options whose label is missing from the icon are added and their
        /// returned id is mapped to a command id. Icon options whose label is missing from the
        /// state are removed along with their mapping. Matching is by label only: a changed command
        /// id or sort order on an existing label is not applied. A null state or menu list counts
        /// as empty, so every icon option is removed. For example, icon [Sync, Settings] with state
        /// [Sync, Help] adds Help and removes Settings.
        /// </summary>
        private void SyncMenuOptions(ApplicationState state)
        {
            var stateOptions = state?.StatusIcon?.MenuOptions ?? new List<StatusMenuOptionState>();
            if (!stateOptions.Select(m => m.Label).SequenceEqual(StatusIcon.MenuOptions.Select(m => m.Label)))
            {
                foreach (var option in stateOptions.Where(m1 => !StatusIcon.MenuOptions.Any(m2 => m2.Label == m1.Label)))
                {
                    var menuOptionId = StatusIcon.AddMenuOption(option.Label, HandleMenuOptionClick, option.SortOrder);
                    MenuOptionsToCommands.Add(menuOptionId, option.CommandId);
                }

                foreach (var option in StatusIcon.MenuOptions.Where(m1 => !stateOptions.Any(m2 => m2.Label == m1.Label)))
                {
                    StatusIcon.RemoveMenuOption(option.Id);
                    MenuOptionsToCommands.Remove(option.Id);
                }
            }
        }
        #endregion Methods
    }
}
