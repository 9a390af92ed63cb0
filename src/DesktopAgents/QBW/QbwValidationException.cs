using System;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Validating a QuickBooks response failed with an exception.
    /// </summary>
    public class QbwValidationException : Exception
    {
        public QbwValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
