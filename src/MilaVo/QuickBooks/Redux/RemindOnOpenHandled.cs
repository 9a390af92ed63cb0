/*
 * Action that marks the open-company reminder as handled in the reminder state.
 */
using Redux;

namespace MilaVo.QuickBooks.Redux
{
	public class RemindOnOpenHandled: IAction
	{
		public RemindOnOpenHandled( CompanyFile companyFile)
		{
			CompanyFile = companyFile;
		}

		public CompanyFile CompanyFile { get; set; }
	}
}
