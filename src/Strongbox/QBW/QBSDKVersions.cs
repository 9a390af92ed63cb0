using System;
using System.Linq;

namespace Strongbox.QBW
{
    /// <summary>
    /// Picks the qbXML version to declare in requests from the versions QuickBooks reports.
    /// </summary>
    public static class QBSDKVersions
    {
        /// <summary>
        /// The highest qbXML version whose messages this application's types are written for.
        /// </summary>
        private static readonly (int Major, int Minor) HighestSupportedVersion = (13, 0);

        /// <summary>
        /// The highest of the given versions that is not above HighestSupportedVersion. Country
        /// versions ("CA3.0", "UK2.0") and unreadable entries are skipped. With no usable version
        /// (null, or QuickBooks could not be asked), HighestSupportedVersion is returned.
        /// </summary>
        public static (int Major, int Minor) GetHighestSupportedVersion(string[] versions)
        {
            var supported = (versions ?? Array.Empty<string>())
                .Select(v => Version.TryParse(v, out var parsed) ? parsed : null)
                .Where(v => v != null && (v.Major, v.Minor).CompareTo(HighestSupportedVersion) <= 0)
                .Select(v => (v.Major, v.Minor))
                .ToList();

            return supported.Count == 0 ? HighestSupportedVersion : supported.Max();
        }
    }
}
