/*
 * Action ending a job; the reducer sets Complete, adding Success when Success is true.
 */
using Redux;
using System;

namespace MilaVo.QuickBooks.Redux
{
	public class JobComplete: IAction
	{
		public JobComplete(Guid jobId, bool success)
		{
			JobId = jobId;
			Success = success;
		}

		public bool Success { get; set; }
		public Guid JobId { get; set; }
	}
}
