/*
 * Action that sets the open company's last sync time and read flag; it is ignored when no company
 * is open.
 */
using Redux;
using System;

namespace MilaVo.QuickBooks.Redux
{
	public class LastSyncTimestampUpdated: IAction
	{
		public LastSyncTimestampUpdated( Guid jobId, DateTimeOffset lastSyncTime)
		{
			JobId = jobId;
			Timestamp = lastSyncTime;
		}

		public Guid JobId { get; set; }
		public DateTimeOffset Timestamp { get; set; }
	}
}
