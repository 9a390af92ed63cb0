/*
 * Contract for opening a URL in a browser, or an authentication page for a dataset and datasource
 * from a code challenge.
 */
using Strongbox.QBW.Types;

namespace MilaVo.QuickBooks.Helpers
{
    public interface IBrowserLauncher
    {
        void Launch(string url);

        void LaunchAuthenticationPage(string datasetId, string datasourceNameId, string codeChallenge, CompanyRet companyProfile = null, string flightCompanyFileAssociations = null);
    }
}
