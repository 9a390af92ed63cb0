/*
 * Action sent when connecting fails, with a reason; the reducer clears the current job whatever
 * the reason.
 */
using Redux;

namespace MilaVo.QuickBooks.Redux
{
	public class JobConnectingFailed: IAction
	{
		public JobConnectingFailed( ConnectFailureReason reason)
		{
			Reason = reason;
		}

		public ConnectFailureReason Reason { get; set; }

		public enum ConnectFailureReason
		{
			UnableToConnectToCompanyFile,
			ServiceError,
			ApplicationError,
			TimedOut
		}
	}
}
