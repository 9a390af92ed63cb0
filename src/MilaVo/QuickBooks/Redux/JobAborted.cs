/*
 * Action that marks the current job Aborted and records its id.
 */
using Redux;
using System;

namespace MilaVo.QuickBooks.Redux
{
	public class JobAborted: IAction
	{
		public JobAborted(Guid jobId)
		{
			JobId = jobId;
		}

		public Guid JobId { get; set; }
	}
}
