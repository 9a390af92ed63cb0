/*
 * Pairs a QuickBooks request configuration with the offering that names its request type.
 */
namespace DesktopAgents.QBW.Models
{
    public class QBArtifactRequest
    {
        public QBRequestConfig Config { get; set; }
        public QBOffering Offering { get; set; }
    }
}
