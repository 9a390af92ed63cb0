/*
 * Reply to a connection request. Success defaults to false, and Connect treats anything but true
 * as failure.
 */
namespace MilaVo.QuickBooks
{
    public class ConnectionRequestMessageResponse
    {
        public ConnectionRequestMessageResponse()
        {
        }

        public ConnectionRequestMessageResponse(bool success)
        {
            this.Success = success;
        }

        public bool Success { get; set; }
    }
}
