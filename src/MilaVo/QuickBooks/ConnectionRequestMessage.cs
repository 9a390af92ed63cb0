/*
 * Carries the id that Connect sends over IPC, which is the URL's host. The argument constructor
 * rejects null; the parameterless one leaves the id null.
 */
using System;

namespace MilaVo.QuickBooks
{
    public class ConnectionRequestMessage
    {
        public ConnectionRequestMessage()
        {
        }

        public ConnectionRequestMessage(string connectionRequestId)
        {
            this.ConnectionRequestId = connectionRequestId ?? throw new ArgumentNullException();
        }

        public string ConnectionRequestId { get; set; }
    }
}
