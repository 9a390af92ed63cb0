/*
 * Action reporting that a newer version exists; the reducer stores its values in an
 * UpdateCheckStatus in the Available state, mapping UpdateIsRequired to UpdateRequired.
 */
using Redux;

namespace MilaVo.QuickBooks.Redux
{
	/// <summary>
	/// Indicates that there were updates available for the application.
	/// </summary>
	public class UpdateAvailable: IAction
	{
		public UpdateAvailable( string currentVersion, string updateVersion, string downloadUrl, bool updateRequired)
		{
			CurrentVersion = currentVersion;
			UpdateVersion = updateVersion;
			DownloadUrl = downloadUrl;
			UpdateIsRequired = updateRequired;
		}

		public string CurrentVersion { get; set; }
		public bool UpdateIsRequired { get; set; }
		public string UpdateVersion { get; set; }
		public string DownloadUrl { get; set; }
	}
}
