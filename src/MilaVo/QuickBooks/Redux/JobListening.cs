/*
 * Action with no data that moves the current job to ListeningForWork.
 */
using Redux;

namespace MilaVo.QuickBooks.Redux
{
	public class JobListening: IAction
	{
		public JobListening()
		{
		}
	}
}
