/*
 * Action giving the open company's last sync time, which may be null, and marking that time as
 * read.
 */
using Redux;
using System;

namespace MilaVo.QuickBooks.Redux
{
	public class LastSyncTimestampRead: IAction
	{
		public LastSyncTimestampRead( DateTimeOffset? lastSyncTime)
		{
			Timestamp = lastSyncTime;
		}

		public DateTimeOffset? Timestamp { get; set; }
	}
}
