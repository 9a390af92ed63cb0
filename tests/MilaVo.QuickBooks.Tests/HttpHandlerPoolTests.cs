/*
 * Checks HttpHandlerPool's sharing and disposal: a handler is reused for its name until its
 * configured Lifetime runs out, null and empty names get the same handler, and disposing the pool
 * disposes its handlers and refuses new clients.
 */
using Strongbox;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

public class HttpHandlerPoolTests
{
    [Fact]
    public async Task Handlers_are_shared_per_name_until_their_lifetime_ends()
    {
        var configuration = new HttpHandlerPoolConfiguration();
        // Only "short" gets a 200 ms lifetime, so the 300 ms wait below outlasts it and the next
        // request for that name returns a new handler.
        configuration.NamedConfigurations.Add(new HttpClientConfiguration("short") { Lifetime = TimeSpan.FromMilliseconds(200) });
        using var pool = new HttpHandlerPool(configuration);

        var first = pool.GetMessageHandler("short");
        Assert.Same(first, pool.GetMessageHandler("short"));
        Assert.NotSame(first, pool.GetMessageHandler("other"));
        Assert.Same(pool.GetMessageHandler(null), pool.GetMessageHandler(""));

        await Task.Delay(300);
        Assert.NotSame(first, pool.GetMessageHandler("short"));
    }

    [Fact]
    public async Task Disposing_the_pool_disposes_the_inner_handlers_and_refuses_new_ones()
    {
        var pool = new HttpHandlerPool();
        var client = pool.CreateClient("api");
        client.Dispose();
        var handler = pool.GetMessageHandler("api");

        pool.Dispose();

        Assert.False(pool.AnyHandlersNotYetDisposed);
        // Passing false keeps the invoker from disposing the handler itself, so the
        // ObjectDisposedException can only come from the pool's Dispose.
        using var invoker = new HttpMessageInvoker(handler, false);
        await Assert.ThrowsAsync<ObjectDisposedException>(() =>
            invoker.SendAsync(new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1:9/"), CancellationToken.None));
        Assert.Throws<ObjectDisposedException>(() => pool.CreateClient("api"));
    }
}
