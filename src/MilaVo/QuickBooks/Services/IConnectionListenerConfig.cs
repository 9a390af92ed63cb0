/*
 * Supplies the two listening ports and the CORS origin regex patterns used by the local listener.
 */
using System.Collections.Generic;

namespace MilaVo.QuickBooks.Services
{
    public interface IConnectionListenerConfig
    {
        int FallbackPort { get; }
        int PreferredPort { get; }
        List<string> CorsOriginPatterns { get; }
    }
}
