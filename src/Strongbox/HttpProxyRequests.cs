/*
 * Routes every request to one fixed proxy address, except destinations whose full URI text matches
 * any of the supplied regular expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Strongbox;

public class HttpProxyRequests : IWebProxy
{
    // bypass proxy patterns
    List<Regex> _bypassProxyPatterns;

    public HttpProxyRequests(Uri allRequestsUri, List<string> bypassPatterns = null)
    {
        AllRequestsUri = allRequestsUri;
        // Patterns are compiled once here, so an invalid pattern throws from the Regex constructor
        // at construction time.
        this._bypassProxyPatterns = bypassPatterns == null ?
            new List<Regex>() :
            bypassPatterns.Select(p => new Regex(p)).ToList();
    }

    public Uri AllRequestsUri { get; private set; }

    #region IWebProxy impl
    public ICredentials Credentials { get; set; }

    /// <summary>
    /// The destination is ignored; bypassing is decided only by IsBypassed.
    /// </summary>
    public Uri GetProxy(Uri destination)
    {
        return AllRequestsUri;
    }

    public bool IsBypassed(Uri host)
    {
        var hostText = host.ToString();
        foreach (var p in _bypassProxyPatterns ?? Enumerable.Empty<Regex>())
        {
            if (p.IsMatch(hostText))
            {
                return true;
            }
        }

        return false;
    }
    #endregion
}
