/*
 * Copies a dictionary, leaving out entries whose key matches any of three header names regardless
 * of case; a null input gives null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Strongbox
{
    public static class DictionaryExtensions
    {
        private static readonly List<string> _unsafeKey = new List<string> { "Authorization", "cookie", "x-functions-key" };

        public static IDictionary<string, T> CreateLogSafeHttpHeaders<T>(this IDictionary<string, T> dictionary)
        {
            if (dictionary == null)
            {
                return null;
            }
            // The result is a new dictionary, so the caller's dictionary is not changed.
            return dictionary.Where(pair => !_unsafeKey.Exists(x => x.Equals(pair.Key, System.StringComparison.InvariantCultureIgnoreCase))).ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }
}
