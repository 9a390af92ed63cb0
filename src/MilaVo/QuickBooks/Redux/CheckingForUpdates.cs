using Redux;

namespace MilaVo.QuickBooks.Redux
{
	/// <summary>
	/// Indicates that the application is checking for updates.
	/// </summary>
	public class CheckingForUpdates: IAction
	{
		/// <summary>
		/// Carries the running version so state can show it while the check is in progress.
		/// </summary>
		public CheckingForUpdates(string currentVersion)
		{
			CurrentVersion = currentVersion;
		}

		public string CurrentVersion { get; set; }
	}
}
