// Stand-in for the web service: the process entry point.
// dotnet run --project stubs/StrongboxApi -- --urls http://127.0.0.1:5080
namespace StrongboxApi;

public static class Program
{
    public const string DefaultUrl = "http://127.0.0.1:5080";

    public static void Main(string[] args)
    {
        // --urls (or ASPNETCORE_URLS) picks the address; without it the stand-in listens on DefaultUrl.
        var url = Environment.GetEnvironmentVariable("ASPNETCORE_URLS");
        for (var i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--urls")
                url = args[i + 1];
        }

        var app = StrongboxApiServer.Build(string.IsNullOrEmpty(url) ? DefaultUrl : url, args);
        app.Run();
    }
}
