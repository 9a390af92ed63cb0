/*
 * Action reporting that an update is being installed; the reducer copies its values into an
 * UpdateCheckStatus in the Installing state, mapping UpdateIsRequired to UpdateRequired.
 */
using Redux;

namespace MilaVo.QuickBooks.Redux
{
	/// <summary>
	/// Indicates that the application is installing updates.
	/// </summary>
	public class InstallingUpdates: IAction
	{
		public InstallingUpdates(string currentVersion, string updateVersion, string downloadUrl, bool updateRequired)
		{
			CurrentVersion = currentVersion;
			UpdateVersion = updateVersion;
			DownloadUrl = downloadUrl;
			UpdateIsRequired = updateRequired;
		}

		public string CurrentVersion { get; set; }
		public string DownloadUrl { get; set; }
		public bool UpdateIsRequired { get; set; }
		public string UpdateVersion { get; set; }
	}
}
