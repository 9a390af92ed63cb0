/*
 * Action that sets the current job to Failed and stores its id.
 */
using Redux;
using System;


namespace MilaVo.QuickBooks.Redux
{
	public class JobFailed: IAction
	{
		public JobFailed(Guid jobId)
		{
			JobId = jobId;
		}

		public Guid JobId { get; set; }
	}
}
