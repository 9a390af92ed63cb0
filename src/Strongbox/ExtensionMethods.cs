/*
 * Copies each request header name and its value into a plain string dictionary.
 */
using System.Collections.Generic;

namespace Strongbox
{
    public static class ExtensionMethods
    {
        public static Dictionary<string, string> ToDictionary(
            this Microsoft.AspNetCore.Http.IHeaderDictionary collection)
        {
            var retVal = new Dictionary<string, string>();

            foreach (var key in collection.Keys)
            {
                // StringValues converts to string here, so a header with several values becomes
                // one comma-joined string.
                retVal[key] = collection[key];
            }

            return retVal;
        }
    }
}
