/*
 * The two install scope values that InstallScopeLogEnricher chooses between.
 */
namespace Strongbox.Serilog
{
    public class InstallScopes
    {
        public const string PerUser = "PerUser";
        public const string PerMachine = "PerMachine";
    }
}
