/*
 * Action that marks the current job TimedOut and stores its id.
 */
using Redux;
using System;

namespace MilaVo.QuickBooks.Redux
{
	public class JobTimedOut: IAction
	{
		public JobTimedOut(Guid jobId)
		{
			JobId = jobId;
		}

		public Guid JobId { get; set; }
	}
}
