/*
 * Holds the company file path of a QuickBooks connection; the parameterless constructor leaves it
 * null.
 */
namespace DesktopAgents.QBW
{
    public class QBConnectionMeta
    {
        public QBConnectionMeta()
        {
        }

        public QBConnectionMeta(string companyFilePath)
        {
            CompanyFilePath = companyFilePath;
        }

        public string CompanyFilePath { get; set; }
    }
}
