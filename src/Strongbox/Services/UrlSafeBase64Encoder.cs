using System;
using Serilog;
using Strongbox.Services.Implementation;

namespace Strongbox.Services;

/// <summary>
/// Base64 for URLs and query strings: '-' and '_' in place of '+' and '/', and no '=' padding.
/// </summary>
public class UrlSafeBase64Encoder : ServiceBase
{
    public UrlSafeBase64Encoder(ILogger? logger = null) : base(logger)
    {
    }

    public string Encode(byte[] bytes)
    {
        return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
