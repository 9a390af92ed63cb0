using Newtonsoft.Json;
using Serilog;
using Strongbox.Services;
using Strongbox.QBW.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.Win32;
using System.Diagnostics;
using System.Text;

namespace MilaVo.QuickBooks.Helpers
{
	public class BrowserLauncher : IBrowserLauncher
	{
		private readonly ILogger log;
		private readonly IBrowserLaunchSettings settings;

		/// <summary>
		/// The logger is optional; without one, logging goes to a no-op logger so the class never
		/// has to null-check it.
		/// </summary>
		public BrowserLauncher( IBrowserLaunchSettings settings, ILogger logger = null)
		{
			this.settings = settings;
			log = logger?.ForContext<BrowserLauncher>() ?? Serilog.Core.Logger.None;
		}

		/// <summary>
		/// Tries shell execution first; if that throws, rebuilds the command from the registry's
		/// default browser entry and starts that instead. A failure in the fallback start
		/// propagates to the caller.
		/// </summary>
		public void Launch(string url)
		{
			log.Information("Launching {url}", url);
			var process = new Process()
			{
				StartInfo = new ProcessStartInfo()
				{
					FileName = url,
					UseShellExecute = true, // This makes the URI show up in the default browser using the OS
				}
			};

			try
			{
				using (process) process.Start();
			}
			catch( Exception e)
			{
				log.Warning(e, "An exception was thrown when attempting to start process using UseShellExecute.");
				log.Information( "Falling back to default path from registry.");

				// This path wants to see an actual .exe path. Can't trust '%1' to generically work here, particularly if this
				// is a URL that includes two fragments. That will translate to an activity name, not the path to a file.
				var launchPath = GetDefaultBrowserPath().Replace("%1", url);
				log.Information("Default browser path is {DefaultBrowserPath}", GetDefaultBrowserPath());
				log.Information("Launch path is {LaunchPath}", launchPath);
				// The command is the browser's path, quoted when it holds spaces, then its arguments.
				var pathEnd = launchPath.StartsWith("\"") ? launchPath.IndexOf('"', 1) + 1 : launchPath.IndexOf(' ');
				process = new Process()
				{
					StartInfo = new ProcessStartInfo()
					{

						FileName = (pathEnd > 0 ? launchPath.Substring(0, pathEnd) : launchPath).Trim('"'),
						Arguments = pathEnd > 0 ? launchPath.Substring(pathEnd).Trim() : string.Empty
					}
				};
				using (process) process.Start();

			}
			
		}

		/// <summary>
		/// Builds the sign-in URL from the dataset id, data source name id and code challenge, plus
		/// optional company details and file associations, then opens it in the browser.
		/// </summary>
		public void LaunchAuthenticationPage( string datasetId, string datasourceNameId, string codeChallenge, CompanyRet companyInfo = null, string flightCompanyFileAssociations = null)
		{
			// Keys are short one-letter query names. The dataset id, a company file name, is URL
			// encoded; the other values here are appended as they are, so they must be URL-safe.
			var queryString = new Dictionary<string, string>
			{
				["did"] = WebUtility.UrlEncode(datasetId),
				["dni"] = datasourceNameId,
				["c"] = codeChallenge
			};

			// Company details travel as JSON, UTF-8 encoded, then URL-safe Base64, so the value
			// needs no further escaping in the query string.
			if (companyInfo != null)
			{
				var encoder = new UrlSafeBase64Encoder();
				var qbDataset = new QuickBooksDataset
				{
					QBCompanyId = flightCompanyFileAssociations,
					QBCompanyName = companyInfo.CompanyName,
					QBAddress1 = companyInfo.Address?.Addr1 ?? "",
					QBAddress2 = companyInfo.Address?.Addr2 ?? "",
					QBCompanyCity = companyInfo.Address?.City ?? "",
					QBCompanyZipCode = companyInfo.Address?.PostalCode ?? "",
					QBPhoneNumber = companyInfo.Phone,
					QBWebsite = companyInfo.CompanyWebSite ?? ""
				};

				string json = JsonConvert.SerializeObject( qbDataset);
				byte[] bytes = Encoding.UTF8.GetBytes( json);
				queryString.Add("b", encoder.Encode( bytes));
			}

			// a = Flight Company File Associations
			if (!string.IsNullOrWhiteSpace(flightCompanyFileAssociations))
			{
				queryString.Add("a", WebUtility.UrlEncode(flightCompanyFileAssociations));
			}
			
			// Parameters are joined in insertion order: did, dni, c, then b and a when present.
			var url = settings.WebBrowserLaunchUrl + "?" + string.Join("&", queryString.Select(p => p.Key + "=" + p.Value));
			Launch( url);
		}

		/// <summary>
		/// Resolves the default browser's open command from the registry. Order: the per-user
		/// UserChoice ProgId, then the HTTP class open command, then the per-user http association
		/// key. Any exception, or a key without a command, returns "%1" so the caller retries with
		/// the bare URL.
		/// </summary>
		private string GetDefaultBrowserPath()
		{
			RegistryKey userChoiceKey = null;
			RegistryKey httpKey = null;
			RegistryKey browserPathKey = null;

			try
			{
				// Let's try using user settings first.
				userChoiceKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice");

				if (userChoiceKey == null)
				{
					// Ok. We tried using user settings, but it doesn't exist.  Let's try looking at classes for HTTP shell open
					// command
					httpKey = Registry.ClassesRoot.OpenSubKey( @"HTTP\shell\open\command");

					if (httpKey == null)
					{
						// Nope. Nothing there either. Let's try to fallback to the HTTP
						httpKey = Registry.CurrentUser.OpenSubKey( @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http");
					}

					return httpKey.GetValue(null) as string ?? "%1";
				}

				// A UserChoice key without a ProgId value throws here and lands in the catch,
				// giving "%1".
				var progId = userChoiceKey.GetValue("ProgId").ToString();
				userChoiceKey.Close();

				var browserPathKeyName = @"$BROWSER$\shell\open\command".Replace("$BROWSER$", progId);
				browserPathKey = Registry.ClassesRoot.OpenSubKey(browserPathKeyName);
				return browserPathKey.GetValue(null) as string ?? "%1";
			}
			catch (Exception)
			{
				// Something went wrong. Try to shell execute with the url.
				log.Warning("Could not retrieve a default browser. Will re-attempt shell execute with URL.");
				return "%1";
			}
			finally
			{
				userChoiceKey?.Close();
				userChoiceKey?.Dispose();

				httpKey?.Close();
				httpKey?.Dispose();

				browserPathKey?.Close();
				browserPathKey?.Dispose();
			}
		}
	}
}
