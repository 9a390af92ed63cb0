using System;
using System.Net.Http;

namespace Strongbox
{
    /// <summary>
    /// Settings for one named client; NameId is the key the pool matches against the name passed to
    /// CreateClient or GetMessageHandler.
    /// </summary>
    public class HttpClientConfiguration
    {
        /// <summary>
        /// The network wide id name make for this configuration
        /// </summary>
        public string NameId { get; set; }

        /// <summary>
        /// Either this or DefaultHttpMessageHandlerLifetime will apply
        /// </summary>
        public TimeSpan Lifetime { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Optional <see cref="HttpClient"/> configuration.
        /// </summary>
        public Action<HttpClient> ConfigureClient { get; set; }

        /// <summary>
        /// Optional <see cref="HttpClientHandler"/> configuration.
        /// </summary>
        public Action<HttpClientHandler> ConfigureHandler { get; set; }

        /// <summary>
        /// Creates new instance of <see cref="HttpClientConfiguration"/> for use within <see cref="IHttpHandlerPool.CreateClient"/>
        /// and <see cref="IHttpHandlerPool.GetMessageHandler"/> methods.
        /// </summary>
        /// <param name="nameId">An api/network wide id name identifier</param>
        public HttpClientConfiguration(string nameId)
        {
            // Blank names are rejected here, so the empty name the pool uses for unnamed clients
            // can never carry a named configuration.
            if (string.IsNullOrWhiteSpace(nameId))
            {
                throw new ArgumentOutOfRangeException(nameof(nameId));
            }

            NameId = nameId;
        }
    }
}
