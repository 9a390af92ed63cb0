/*
 * Produces random secret bytes and URL-safe SHA-256 digests. ConnectionService combines them: it
 * hashes a random verifier into the challenge that goes to the browser.
 */
using System.Security.Cryptography;
using System.Text;

using Strongbox.Services;

namespace MilaVo.QuickBooks.Crypto
{
    public static class IdentifierGenerator
    {
        public static byte[] GenerateSecretBytes(int byteLength = 16)
        {
            var secretBytes = new byte[byteLength]; // The length of the random bytes result

            using (var rngCryptoService = new RNGCryptoServiceProvider())
            {
                rngCryptoService.GetBytes(secretBytes); // Setting the secret payload with random bytes
                return secretBytes;
            }
        }

        /// <summary>
        /// The result is the URL-safe Base64 text of the 32-byte digest, whatever the input length.
        /// </summary>
        public static string GetUrlSafeSha256Hash(byte[] bytes)
        {
            using var sha256Hasher = new SHA256Managed();
            var urlSafeBase64Encoder = new UrlSafeBase64Encoder(null);
            var hashedBytes = sha256Hasher.ComputeHash(bytes);
            return urlSafeBase64Encoder.Encode(hashedBytes);
        }
    }
}
