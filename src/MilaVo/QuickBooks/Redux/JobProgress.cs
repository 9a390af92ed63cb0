/*
 * Action reporting a job's percentage done; the reducer ignores zero, and ignores everything once
 * progress reaches 100.
 */
using System;
using Redux;


namespace MilaVo.QuickBooks.Redux
{
	public class JobProgress: IAction
	{
		public JobProgress(Guid jobId, double percentage)
		{
			JobId = jobId;
			Percentage = percentage;
		}

		public Guid JobId { get; set; }
		public double Percentage { get; set; }
	}
}
