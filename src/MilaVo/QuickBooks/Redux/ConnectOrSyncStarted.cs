/*
 * Action that starts a new connect or sync job; the reducer answers it with a fresh job in the
 * Requested state. It carries the company file's path, product, versions and country, copied
 * either from a CompanyFile or passed one by one.
 */
using Redux;

namespace MilaVo.QuickBooks.Redux
{
	public class ConnectOrSyncStarted: IAction
	{
		public ConnectOrSyncStarted(CompanyFile companyFile)
		{
			FilePath = companyFile.FilePath;
			Country = companyFile.Country;
			MajorVersion = companyFile.MajorVersion;
			MinorVersion = companyFile.MinorVersion;
			ProductName = companyFile.ProductName;
		}

		public ConnectOrSyncStarted( string filePath, string productName, string majorVersion, string minorVersion, string country)
		{
			FilePath = filePath;
			ProductName = productName;
			MajorVersion = majorVersion;
			MinorVersion = minorVersion;
			Country = country;
		}

		public string Country { get; set; }
		public string FilePath { get; set; }
		public string MajorVersion { get; set; }
		public string MinorVersion { get; set; }
		public string ProductName { get; set; }
	}
}
