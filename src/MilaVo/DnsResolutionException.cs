/*
 * Exception for a failed DNS resolution, keeping its message and underlying cause.
 */
using System;
 
namespace MilaVo
{
    public class DnsResolutionException : Exception
    {
        public DnsResolutionException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
