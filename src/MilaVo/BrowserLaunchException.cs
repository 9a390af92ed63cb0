/*
 * Exception for a failed browser launch, keeping its message and underlying cause.
 */
using System;
 
namespace MilaVo
{
    public class BrowserLaunchException : Exception
    {
        public BrowserLaunchException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
