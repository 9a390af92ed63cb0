/*
 * Action that replaces the current job with one in CheckingForUpdates.
 */
using Redux;

namespace MilaVo.QuickBooks.Redux
{
	public class JobCheckingForUpdates: IAction
	{
		public JobCheckingForUpdates()
		{
		}
	}
}
