using System.Net.Http;
using System.Net.Http.Headers;

namespace Strongbox
{
    /// <summary>
    /// This interface contains the methods to be exposed for a http handler pool which re-uses HttpMessageHandler instances.
    /// </summary>
    public interface IHttpHandlerPool
    {
        /// <summary>
        /// Create and configure an Strongbox HttpClient instance using the configuration that corresponds
        /// to the logical name supplied.
        /// </summary>
        /// <param name="name">The logical name of the client to create.</param>
        /// <returns>A new <see cref="HttpClient"/> instance.</returns>
        HttpClient CreateClient(string name = null);

        /// <summary>
        /// Returns the pooled handler directly; the pool, not the caller, decides when its inner
        /// handler is disposed.
        /// </summary>
        HttpMessageHandler GetMessageHandler(string name);
    }
}
