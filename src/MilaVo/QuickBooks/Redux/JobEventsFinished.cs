using Redux;
using System;


namespace MilaVo.QuickBooks.Redux
{
	/// <summary>
	/// The final event of a job. Resets the state of the system as the job is complete.
	/// </summary>
	public class JobEventsFinished: IAction
	{
		/// <summary>
		/// The reducer clears the job only if its id matches the current job, so a late event from
		/// an older job is ignored.
		/// </summary>
		public JobEventsFinished(Guid jobId)
		{
			JobId = jobId;
		}

		public Guid JobId { get; set; }
	}
}
