/*
 * Keeps a URI up to a chosen UriPartial, then either hashes or drops whatever follows it.
 */
using System;

namespace Strongbox
{
    public static class UriExtensions
    {
        public static string CreateSafeLogHash(this Uri uri, UriPartial hashPartAfter)
        {
            var uriString = uri.ToString();
            var safeLeftPart = uri.GetLeftPart(hashPartAfter);

            var partToHash = uriString.Replace(safeLeftPart, "");
            // Nothing follows the kept prefix, so the URI text comes back unchanged.
            if (partToHash.Length == 0)
            {
                return uriString;
            }
            var hashedPart = partToHash.CreateSafeLogHash();

            return uriString.Replace(partToHash, hashedPart);
        }

        public static string TrimForSafeLog(this Uri uri, UriPartial trimPartAfter, string replaceWith = "")
        {
            // The remainder is discarded, and replaceWith (empty by default) is added in its
            // place.
            return uri.GetLeftPart(trimPartAfter) + replaceWith;
        }
    }
}
