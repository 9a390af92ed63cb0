using Redux;

namespace MilaVo.QuickBooks.Redux
{
	/// <summary>
	/// Indicates that installation of an available update has been deferred.
	/// </summary>
	public class UpdateDeferred: IAction
	{
		/// <summary>
		/// Keeps the update details so a deferred update can still be offered later.
		/// </summary>
		public UpdateDeferred( string currentVersion, string updateVersion, string downloadUrl, bool updateRequired)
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
