/*
 * A Serilog enricher that adds a WindowsUsernameHash property to each event. The property holds a
 * Base64 SHA-1 digest of the current user name, computed once in the constructor.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using Serilog.Core;
using Serilog.Events;

namespace Strongbox.Serilog
{
    public class WindowsUsernameHashEnricher : ILogEventEnricher
    {
        private string _usernameHash;
        public WindowsUsernameHashEnricher()
        {
            // If the user name is null or whitespace, this initial value is kept and is still
            // attached to events.
            this._usernameHash = "";

            string username = Environment.UserName;
            if (!string.IsNullOrWhiteSpace(username))
            {
                using (var sha1 = new SHA1CryptoServiceProvider())
                {
                    // SHA-1 gives 20 bytes, so the Base64 result is always 28 characters; the same
                    // name always yields the same text.
                    this._usernameHash = Convert.ToBase64String(sha1.ComputeHash(Encoding.UTF8.GetBytes(username)));
                }
            }

        }

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
        {
            try
            {
                LogEventProperty property = propertyFactory.CreateProperty(CommonLogProperties.WindowsUsernameHash, _usernameHash);
                logEvent.AddOrUpdateProperty(property);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception thrown while attempting to enrich serilog event. Message=" + ex.Message + ".");
            }
        }
    }
}
