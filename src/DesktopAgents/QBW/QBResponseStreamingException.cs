using System;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// A QuickBooks response could not be turned into the stream that is uploaded.
    /// </summary>
    public class QBResponseStreamingException : Exception
    {
        public QBResponseStreamingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
