/*
 * Lists the supported accounting datasources in two nested classes: human-readable display names
 * and lowercase name ids. Matching member names pair each display name with its id.
 */
namespace Strongbox.Agents
{
    public static class Datasources
    {
        public static class DisplayNames
        {
            public const string FreshBooks = "FreshBooks";
            public const string MyobAccountRightLive = "MYOB AccountRight Live (cloud-hosted)";
            public const string QuickBooksDesktop = "QuickBooks Desktop";
            public const string QuickBooksOnline = "QuickBooks Online";
            public const string Xero = "Xero";
            public const string SageIntacct = "Sage Intacct";
            public const string Example = "Example Accounting System";
            public const string FreeAgent = "FreeAgent";
            public const string NetSuite = "NetSuite";
            public const string Wave = "Wave Financial";
        }

        /// <summary>
        /// Pair an id with its display name through the member name. Some ids cannot be derived
        /// from the display text.
        /// </summary>
        public static class NameIds
        {
            public const string FreshBooks = "freshbooks";
            /// <summary>
            /// This id does not follow its display name, so it cannot be built by lowercasing and
            /// stripping the display text.
            /// </summary>
            public const string MyobAccountRightLive = "myobbusiness";
            public const string QuickBooksDesktop = "quickbooksdesktop";
            public const string QuickBooksOnline = "quickbooksonline";
            public const string Xero = "xero";
            public const string SageIntacct = "sageintacct";
            public const string Example = "example";
            public const string FreeAgent = "freeagent";
            public const string NetSuite = "netsuite";
            public const string Wave = "wave";
        }
    }
}
