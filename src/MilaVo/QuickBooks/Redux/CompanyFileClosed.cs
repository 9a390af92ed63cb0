using Redux;

namespace MilaVo.QuickBooks.Redux
{
	/// <summary>
	/// Indicates that the application has noticed the company file has been closed.
	/// </summary>
	public class CompanyFileClosed: IAction
	{
		/// <summary>
		/// Same fields as CompanyFileOpened; the reducer reads none of them and only clears the
		/// open company.
		/// </summary>
		public CompanyFileClosed(string filePath, string productName, string majorVersion, string minorVersion, string country)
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
