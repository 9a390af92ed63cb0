/*
 * Action carrying the dataset id, path and display name of the company a job reads; the reducer
 * copies these into the current job. The name is the first non-blank of CompanyName and
 * LegalCompanyName, otherwise the file name.
 */
using Strongbox.QBW.Types;
using System.IO;
using System.Web;
using Redux;

namespace MilaVo.QuickBooks.Redux
{
	public class JobCompanyInfoRead: IAction
	{
		public JobCompanyInfoRead( string datasetId, string filePath, CompanyRet company)
		{
			Id = datasetId;
			FilePath = filePath;
			Name = !string.IsNullOrWhiteSpace( company.CompanyName) ? company.CompanyName :
				!string.IsNullOrWhiteSpace( company.LegalCompanyName) ? company.LegalCompanyName : 
				Path.GetFileName(filePath);
			// Empty means false; any other text must parse as true or false, or bool.Parse throws.
			IsSample = !string.IsNullOrEmpty(company.IsSampleCompany) && bool.Parse( company.IsSampleCompany);
		}

		public string FilePath { get; set; }
		public string Id { get; set; }
		public bool IsSample { get; set; }
		public string Name { get; set; }
	}
}
