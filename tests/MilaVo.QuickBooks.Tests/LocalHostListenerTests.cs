using Microsoft.AspNetCore.Http;
using Strongbox;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

public class LocalHostListenerTests
{
    [Fact]
    public async Task Started_listener_passes_each_request_to_the_handler_and_returns_its_answer()
    {
        string? seen = null;
        var listener = new LocalHostListenerFactory().CreateListener(async (sender, e) =>
        {
            seen = e.HttpContext!.Request.Method + " " + e.HttpContext.Request.Path + e.HttpContext.Request.QueryString;
            e.HttpContext.Response.StatusCode = 202;
            await e.HttpContext.Response.WriteAsync("accepted");
        });
        using var client = new HttpClient();
        try
        {
            Assert.NotEqual(0, listener.Port);
            var response = await client.PostAsync($"http://127.0.0.1:{listener.Port}/connect?code=abc", new StringContent("x"));

            Assert.Equal(202, (int)response.StatusCode);
            Assert.Equal("accepted", await response.Content.ReadAsStringAsync());
            Assert.Equal("POST /connect?code=abc", seen);
        }
        finally
        {
            listener.Stop();
        }

        await Assert.ThrowsAsync<HttpRequestException>(() => client.GetAsync($"http://127.0.0.1:{listener.Port}/"));
    }
}
