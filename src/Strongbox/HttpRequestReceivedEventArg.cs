/*
 * Carries the HttpContext of one received request to an HttpRequestReceived handler.
 */
using Microsoft.AspNetCore.Http;

namespace Strongbox
{
    public class HttpRequestReceivedEventArg
    {
        public HttpRequestReceivedEventArg()
        {
        }

        public HttpContext? HttpContext { get; set; }
    }
}
