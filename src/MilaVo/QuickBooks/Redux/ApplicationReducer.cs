/*
 * Computes the next application state from the previous state and one action, without changing the
 * previous object. It first makes a deep copy of the previous state through a JSON round trip. A
 * type switch on the action then edits that copy: company open and close, reminder and menu state,
 * update-check status, and the current job's lifecycle. Any exception, including the one thrown
 * for an unknown action type, is logged and swallowed. In that case the copy, possibly partly
 * edited, is returned; if even the copy could not be made, the previous state or a new default is
 * returned.
 */
using Redux;
using System;
using Newtonsoft.Json;
using Serilog;
using MilaVo.QuickBooks.Helpers;
using System.Linq;

namespace MilaVo.QuickBooks.Redux
{
	public class ApplicationReducer
	{
		public static ApplicationState Reduce( ApplicationState previousState, IAction action)
		{
			var actionName = action.GetType().Name;
			var log = Log.Logger.ForContext<ApplicationReducer>().ForContext("MethodName", "Reduce").ForContext("ReduxAction", actionName);
			log.Information( "Reducer received action {ReduxAction}", actionName);
			ApplicationState nextState = null;

			try
			{
				// Serializing and deserializing makes a full copy of the object graph, so the
				// edits below never reach the previous state object. A null previous state starts
				// from the defaults in ApplicationState.
				nextState = previousState == null ?
					new ApplicationState() :
					JsonConvert.DeserializeObject<ApplicationState>( JsonConvert.SerializeObject( previousState));

				switch (action)
				{
					case CompanyFileOpened a:
						
						// A newly opened company gets fresh reminder flags, so
						// CompanyOpenEventHandled starts false for each file.
						nextState.Reminders = new ReminderState();
						var companyFileOpened = new CompanyFile( a.FilePath, a.ProductName, a.MajorVersion, a.MinorVersion, a.Country);
						nextState.OpenCompany = new Optional<CompanyFile>( companyFileOpened);
						break;

					case LastSyncTimestampRead a:
						nextState.OpenCompany.Value.LastSyncedTimestamp = a.Timestamp;
						nextState.OpenCompany.Value.LastSyncedTimestampRead = true;
						break;

					
					// Only applies while a company is open; otherwise the state copy is returned
					// unchanged.
					case LastSyncTimestampUpdated a:
						if (nextState.OpenCompany.HasValue)
						{
							nextState.OpenCompany.Value.LastSyncedTimestamp = a.Timestamp;
							nextState.OpenCompany.Value.LastSyncedTimestampRead = true;
						}
						break;

					case RemindOnOpenHandled a:
						nextState.Reminders.CompanyOpenEventHandled = true;
						break;

					case AddStatusMenuOption a:
						// Options are appended with no check for a repeated CommandId and no
						// sorting by SortOrder.
						nextState.StatusIcon.MenuOptions.Add( new StatusMenuOptionState
							{
								CommandId = a.CommandId,
								Label = a.Label,
								SortOrder = a.SortOrder
							});
						break;

					case CompanyFileClosed a:
						nextState.Reminders = new ReminderState();
						// The open company's Optional moves to LastClosedCompany before
						// OpenCompany is replaced, and any job that was running is dropped with
						// it.
						nextState.LastClosedCompany = nextState.OpenCompany;
						nextState.OpenCompany = new Optional<CompanyFile>( null);
						nextState.CurrentJob = new Optional<CurrentJob>( null);
						break;

					// Starts a new job in the Requested state, replacing any job already tracked.
					case ConnectOrSyncStarted a:
						var currentJob = new CurrentJob()
						{
							State = CurrentJob.JobState.Requested
						};
						nextState.CurrentJob = new Optional<CurrentJob>( currentJob);
						break;

					// Each update-check case replaces the whole status object; Checking and
					// UpToDate pass only the current version, so their update version and download
					// URL are Optionals of null.
					case CheckingForUpdates a:
						nextState.UpdateCheck = new UpdateCheckStatus(
							UpdateCheckStatus.UpdateCheckState.Checking,
							a.CurrentVersion);
						break;

					case UpdateNotAvailable a:
						nextState.UpdateCheck = new UpdateCheckStatus(
							UpdateCheckStatus.UpdateCheckState.UpToDate,
							a.CurrentVersion);
						break;

					case UpdateAvailable a:
						nextState.UpdateCheck = new UpdateCheckStatus(
							UpdateCheckStatus.UpdateCheckState.Available,
							a.CurrentVersion,
							a.UpdateVersion,
							a.DownloadUrl,
							a.UpdateIsRequired);
						break;

					case UpdateDeferred a:
						nextState.UpdateCheck = new UpdateCheckStatus(
							UpdateCheckStatus.UpdateCheckState.Deferred,
							a.CurrentVersion,
							a.UpdateVersion,
							a.DownloadUrl,
							a.UpdateIsRequired);
						break;

					case InstallingUpdates a:
						nextState.UpdateCheck = new UpdateCheckStatus(
							UpdateCheckStatus.UpdateCheckState.Installing,
							a.CurrentVersion,
							a.UpdateVersion,
							a.DownloadUrl,
							a.UpdateIsRequired);
						break;

					case JobCheckingForUpdates a:
						// Replaces any existing job with a fresh one, so its ids, company fields
						// and progress are back at their defaults.
						nextState.CurrentJob = new Optional<CurrentJob>( new CurrentJob());
						nextState.CurrentJob.Value.State = CurrentJob.JobState.CheckingForUpdates;
						break;

					case JobAbortedInstallingUpdates a:
						nextState.CurrentJob = new Optional<CurrentJob>( null);
						break;

					case JobPendingConnection a:
						nextState.CurrentJob.Value.State = CurrentJob.JobState.ConnectingCompany;
						break;

					case JobCompanyInfoRead company:

						if (nextState.CurrentJob.HasValue)
						{
							nextState.CurrentJob.Value.CompanyFileId = company.Id;
							nextState.CurrentJob.Value.CompanyFilePath = company.FilePath;
							nextState.CurrentJob.Value.CompanyName = company.Name;
						}
						break;

					case JobConnectingFailed failure:
						nextState.CurrentJob = new Optional<CurrentJob>( null);
						break;

					case JobConnectionCancelled cancel:
						nextState.CurrentJob = new Optional<CurrentJob>( null);
						break;

					case JobListening listening:
						nextState.CurrentJob.Value.State = CurrentJob.JobState.ListeningForWork;
						break;

					case JobStarted started:
						nextState.CurrentJob.Value.State = CurrentJob.JobState.Starting;
						nextState.CurrentJob.Value.JobId = started.JobId;
						break;

					case JobProgress progress:

						if(nextState.CurrentJob.HasValue)
						{
							
							// If the percentage was 0, it was probably a simple "no change index we're not done" check. don't accept.
							// Once we are above 0, we are "In-Progress"
							// Once we achieve 100, however, further progress reports are ignored as the server sometimes reports 100, then thinks otherwise.
							// Potential server-side fix, but this will be client safe.
							if (nextState.CurrentJob.Value.Progress < 100 && progress.Percentage > 0)
							{
								nextState.CurrentJob.Value.State = CurrentJob.JobState.InProgress;
								// Math.Max keeps progress from moving backwards: with stored
								// progress 40, a report of 30 leaves 40 while a report of 55 sets
								// 55.
								nextState.CurrentJob.Value.Progress = Math.Max(nextState.CurrentJob.Value.Progress, progress.Percentage);
							}

							// The job id is taken from every progress report, even one whose
							// percentage was rejected above.
							nextState.CurrentJob.Value.JobId = progress.JobId;
						}
						break;

					case JobComplete completed:
						if( nextState.CurrentJob.HasValue)
						{
							// A successful job gets Success | Complete (8192 + 5120 = 13312); an
							// unsuccessful one gets Complete alone. Setting Progress to 100 also
							// makes later JobProgress reports skip the percentage update.
							nextState.CurrentJob.Value.State = completed.Success
								? CurrentJob.JobState.Success | CurrentJob.JobState.Complete
								: CurrentJob.JobState.Complete;
							nextState.CurrentJob.Value.JobId = completed.JobId;
							nextState.CurrentJob.Value.Progress = 100;
						}
						break;

					case JobAborted aborted:
						nextState.CurrentJob.Value.State = CurrentJob.JobState.Aborted;
						nextState.CurrentJob.Value.JobId = aborted.JobId;
						break;
					case JobFailed failed:
						nextState.CurrentJob.Value.State = CurrentJob.JobState.Failed;
						nextState.CurrentJob.Value.JobId = failed.JobId;
						break;
					case JobTimedOut timedOut:
						nextState.CurrentJob.Value.State = CurrentJob.JobState.TimedOut;
						nextState.CurrentJob.Value.JobId = timedOut.JobId;
						break;

					case JobEventsFinished finished:
						// Compares against the previous state and clears the job only when the ids
						// match, so a finish event for an older job leaves a newer job in place.
						if (previousState.CurrentJob.HasValue && previousState.CurrentJob.Value.JobId == finished.JobId)
						{
							nextState.CurrentJob = new Optional<CurrentJob>( null);
						}
						break;

					default:
						// The thrown exception is caught below, so an unknown action leaves the
						// copied state unchanged.
						throw new ApplicationException($"Unrecognized state change of type {action.GetType()}.");
				}
			}
			catch( Exception e)
			{
				log.Error( e, "The application state transition failed.");
			}

			// nextState is null only when the copy itself failed; then the previous state, or a
			// new default, is returned.
			return nextState ?? previousState ?? new ApplicationState();
		}
	}
}
