/*
 * Sequential-layout point struct for Win32 interop, with implicit conversions to and from
 * System.Drawing.Point that copy X and Y.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace DesktopAgents.UI.Win32
{
    [ComVisible(false)]
    [StructLayout(LayoutKind.Sequential)]
    internal struct POINT
    {
        public int X;
        public int Y;

        public POINT(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static implicit operator Point(POINT p) => new Point(p.X, p.Y);
        public static implicit operator POINT(Point p) => new POINT(p.X, p.Y);
    }
}
