using Redux;

namespace MilaVo.QuickBooks.Redux
{
	/// <summary>
	/// Indicates that the application has noticed a company file has been opened.
	/// </summary>
	public class CompanyFileOpened: IAction
	{
		/// <summary>
		/// Only the file identity is known at this point; company name, id and sample flag are
		/// filled in later from other actions.
		/// </summary>
		public CompanyFileOpened( string filePath, string productName, string majorVersion, string minorVersion, string country)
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
