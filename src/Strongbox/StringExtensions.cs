/*
 * Hashes a string's UTF-8 bytes with SHA-256 and returns the result as 44 Base64 characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Strongbox
{
    public static class StringExtensions
    {
        public static string CreateSafeLogHash(this string plaintext, bool caseSensitive = true) 
        {
            using(var sha256 = new SHA256Managed())
            {
                // When caseSensitive is false, the text is lowercased invariantly first, so "Abc"
                // and "ABC" give the same hash.
                return Convert.ToBase64String(sha256.ComputeHash(Encoding.UTF8.GetBytes(caseSensitive ? plaintext : plaintext.ToLowerInvariant())));
            }
        }
    }
}
