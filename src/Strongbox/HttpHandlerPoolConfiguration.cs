using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Strongbox
{
    /// <summary>
    /// The configuration used by <see cref="HttpHandlerPool"/> to produce cached instances of
    /// handlers for HttpClient.
    /// </summary>
    public class HttpHandlerPoolConfiguration
    {
        /// <summary>
        /// Rebuilt on every read, so changes to NamedConfigurations take effect on the next lookup.
        /// </summary>
        internal Dictionary<string, HttpClientConfiguration> NamedConfigurationsByName
        {
            // if the user supplied duplicate named configurations, 
            // whoever comes first will win
            get
            {
                // Grouping keeps the first configuration per NameId; without it ToDictionary would
                // throw on duplicate names.
                return NamedConfigurations.GroupBy(x => x.NameId)
                    .Select(x => x.First())
                    .ToDictionary(c => c.NameId);
            }
        }

        /// <summary>
        /// A list of network (API) service/HttpClient names to create cached associated instances for 
        /// when first configuring a client. Use this to associate configuration with a named network
        /// (API) client that extends from Strongbox HttpClient.
        /// </summary>
        /// <example>
        ///  cfg.NamedConfigurations.Add(
        ///         new HttpClientConfiguration(HttpClientConstants.ClientName)
        ///         {
        ///             ConfigureClient = (client) => { client.DefaultRequestHeaders.Add("Accept", "application/xml"); },
        ///             ConfigureHandler = (handler) =>
        ///             {
        ///                 handler.AllowAutoRedirect = false;
        ///             }
        ///         });
        /// </example>
        public List<HttpClientConfiguration> NamedConfigurations = new List<HttpClientConfiguration>();

        /// <summary>
        /// Applies to names with no matching configuration, including the unnamed client.
        /// </summary>
        public TimeSpan DefaultHttpMessageHandlerLifetime { get; set; } = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Delay before each one-shot sweep, so a handler may be retired up to this long after it
        /// expires.
        /// </summary>
        public TimeSpan HttpMessageHandlerDisposalCheckFrequency { get; set; } = TimeSpan.FromSeconds(15);
    }
}
