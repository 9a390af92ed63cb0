using System.Runtime.InteropServices;

namespace DesktopAgents.QBW
{
    public static class COMExceptionExtensions
    {
        /// <summary>
        /// The HRESULT as the unsigned value it is written as (0x8004040E rather than -2147220466).
        /// </summary>
        public static uint GetHResult(this COMException exception)
        {
            return unchecked((uint)exception.HResult);
        }
    }
}
