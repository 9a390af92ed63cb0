/*
 * Audience identifiers held as compile-time string constants; since they are const, referencing
 * assemblies embed the values, so changing one requires recompiling callers.
 */
namespace Strongbox.ApiAuth
{
    public class Audiences
    {
        public const string Documents = "strongbox.documents";
        public const string RecurringJobs = "strongbox.recurringjobs";
        public const string StrongboxConnect = "strongbox.connect";
        public const string StrongboxJunction = "strongbox.junction";
        public const string StrongboxNexus = "strongbox.nexus";
        public const string TaxReader = "strongbox.taxreader";
    }
}
