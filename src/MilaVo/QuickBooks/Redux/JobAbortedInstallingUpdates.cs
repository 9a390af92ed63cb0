/*
 * Action with no data; the reducer clears the current job on it.
 */
using Redux;

namespace MilaVo.QuickBooks.Redux
{
	public class JobAbortedInstallingUpdates: IAction
	{
		public JobAbortedInstallingUpdates()
		{
		}
	}
}
