/*
 * The asynchronous callback a listener awaits for each received HTTP request.
 */
using System.Threading.Tasks;

namespace Strongbox
{
    public delegate Task HttpRequestReceived(object sender, HttpRequestReceivedEventArg e);
}
