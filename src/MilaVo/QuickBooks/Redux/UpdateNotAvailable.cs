using Redux;

namespace MilaVo.QuickBooks.Redux
{
	/// <summary>
	/// Indicates that no update is available for the application.
	/// </summary>
	public class UpdateNotAvailable: IAction
	{
		/// <summary>
		/// Carries the running version, which is recorded as up to date.
		/// </summary>
		public UpdateNotAvailable( string currentVersion)
		{
			CurrentVersion = currentVersion;
		}
		
		public string CurrentVersion { get; set; }
	}
}
