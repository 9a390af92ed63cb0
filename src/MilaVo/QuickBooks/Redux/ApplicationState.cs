/*
 * Defines the state graph held by the store: the current job, the open and last closed company,
 * reminder flags, status-icon menu options and update-check status. Every property starts with an
 * Optional of null or a default object, so a new ApplicationState needs no setup. The reducer
 * copies this whole graph through Newtonsoft JSON, so each type here must round-trip through that
 * serializer, via public setters or constructor parameters whose names match its properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using MilaVo.QuickBooks.Helpers;

namespace MilaVo.QuickBooks.Redux
{
	public class ApplicationState
	{
		public Optional<CurrentJob> CurrentJob { get; set; } = new Optional<CurrentJob>( null);
		
		/// <summary>
		/// Last company that was closed - makes it easier for us to remind the user that the connector
		/// is running when they close the company.
		/// </summary>
		public Optional<CompanyFile> LastClosedCompany { get; set; } = new Optional<CompanyFile>( null);

		public Optional<CompanyFile> OpenCompany { get; set; } = new Optional<CompanyFile>( null);

		public ReminderState Reminders { get; set; } = new ReminderState();
		public StatusIconState StatusIcon { get; set; } = new StatusIconState();
		/// <summary>
		/// Starts as NotChecked, with the running assembly's version as the current version.
		/// </summary>
		public UpdateCheckStatus UpdateCheck { get; set; } = new UpdateCheckStatus(
			UpdateCheckStatus.UpdateCheckState.NotChecked,
			ProductVersion.Get());
	}

	public class CompanyFile
	{
		public CompanyFile( string filePath, string productName, string majorVersion, string minorVersion, string country,
			string id = null, string companyName = null, bool? isSample = null)
		{
			FilePath = filePath; 
			ProductName = productName;
			MajorVersion = majorVersion;
			MinorVersion = minorVersion;
			Country = country;
			Id = id;
			CompanyName = companyName;
			IsSample = isSample;
		}
		public string CompanyName { get; set; }
		public string Country { get; set; }

		public string FileName
		{
			get
			{
				// Returns the last segment of the path, for example a.qbw for C:\Books\a.qbw; a
				// null or empty path is returned as it is.
				return string.IsNullOrEmpty( FilePath) ? FilePath : Path.GetFileName( FilePath);
			}
		}
		public string FilePath { get; set; }
		public string Id { get; set; }
		public bool? IsSample { get; set; }
		public DateTimeOffset? LastSyncedTimestamp { get; set; }
		/// <summary>
		/// Support legacy QBFC rendition of custom field "Last Synced". Can be removed whenever QD detects this version.
		/// </summary>
		public bool LastSyncedTimestampRead { get; set; }
		public string MajorVersion { get; set; }
		public string MinorVersion { get; set; }
		public string ProductName { get; set; }

	}

	public class CurrentJob
	{
		public enum CancellationReason
		{
			NotCancelled,
			InstallingUpdates,
			ProgrammaticallyCancelled
		}

		public enum FailureType
		{
			NoFailure,
			ConnectingTimedOut,
			UnableToConnectToCompanyFile,
			UnableToConnectToOnlineService
		}

		/// <summary>
		/// Flag values: Failed = 4096 + 64 = 4160, TimedOut = 4160 + 128 = 4288, Aborted = 4352,
		/// Complete = 5120. Every end state therefore includes the EndState bit, so a bitwise check
		/// on EndState detects any finished job. TimedOut also contains all of Failed's bits.
		/// </summary>
		[Flags]
		public enum JobState
		{
			None = 0,
			Requested = 1,
			CheckingForUpdates = 2,
			ConnectingCompany = 4,
			ListeningForWork = 8,
			Starting = 16,
			InProgress = 32,
			EndState = 4096,
			/// <summary>
			/// Success has no EndState bit of its own; the reducer only sets it together with
			/// Complete.
			/// </summary>
			Success = 8192,
			Failed = EndState + 64,
			TimedOut = Failed + 128,
			Aborted = EndState + 256,
			Complete = EndState + 1024,
		}

		public string CompanyFileId { get; set; }
		public string CompanyFilePath { get; set; }
		public string CompanyName { get; set; }
		public FailureType Error { get; set; } = FailureType.NoFailure;
		public Guid? JobId { get; set; }
		/// <summary>
		/// A percentage; within one job the reducer only ever raises it, and JobComplete sets it to
		/// 100.
		/// </summary>
		public double Progress { get; set; } = 0;
		public JobState State { get; set; } = JobState.None;

	}

	public class ReminderState
	{
		public bool CompanyOpenEventHandled { get; set; } = false;
	}

	public class StatusIconState
	{
		/// <summary>
		/// The reducer appends options in arrival order; SortOrder is only stored.
		/// </summary>
		public List<StatusMenuOptionState> MenuOptions { get; set; } = new List<StatusMenuOptionState>();
	}

	public class StatusMenuOptionState
	{
		public Guid CommandId { get; set; }
		public string Label { get; set; }
		public int SortOrder { get; set; }
	}

	public class UpdateCheckStatus
	{
		public enum UpdateCheckState
		{
			NotChecked,
			Checking,
			Available,
			Installing,
			Deferred,
			UpToDate
		}

		/// <summary>
		/// The update version and download URL are wrapped in Optionals, so states that pass
		/// neither, such as NotChecked, Checking and UpToDate, hold Optionals of null.
		/// </summary>
		public UpdateCheckStatus( UpdateCheckState state, string currentVersion, string updateVersion = null, string downloadUrl = null, bool updateRequired = false)
		{
			State = state;
			CurrentVersion = currentVersion;
			UpdateVersion = new Optional<string>( updateVersion);
			UpdateDownloadUrl = new Optional<string>( downloadUrl);
			UpdateRequired = updateRequired;
		}
		
		public UpdateCheckState State { get; set; }
		public Optional<string> UpdateVersion { get; set; } = new Optional<string>( null);
		public string CurrentVersion { get; set; }
		public Optional<string> UpdateDownloadUrl { get; set; } = new Optional<string>( null);

		public bool UpdateRequired { get; set; }
	}
}
