using System;
using System.Drawing;

namespace DesktopAgents.UI.Win32
{
    /// <summary>
    /// The status icon's popup while a company file connects and syncs: the company's name and a
    /// progress bar with the job's percentage, drawn on the popup window's blue background.
    /// </summary>
    public class ConnectingNotification : INotification
    {
        private const int Margin = 12;
        private const int BarHeight = 14;

        public string CompanyName { get; set; }

        /// <summary>
        /// Percent complete, 0 to 100.
        /// </summary>
        public int Progress { get; set; }

        public int Width => 320;

        public int Height => 84;

        public void Render(IntPtr hwnd, Graphics graphics)
        {
            var progress = Math.Max(0, Math.Min(100, Progress));
            var title = string.IsNullOrEmpty(CompanyName) ? "Syncing your company file" : $"Syncing {CompanyName}";

            using var background = new SolidBrush(Color.FromArgb(0x45, 0x82, 0xb4));
            using var text = new SolidBrush(Color.White);
            using var titleFont = new Font("Segoe UI", 10f, FontStyle.Bold);
            using var font = new Font("Segoe UI", 9f);
            using var border = new Pen(Color.White);

            graphics.FillRectangle(background, 0, 0, Width, Height);
            graphics.DrawString(title, titleFont, text, new RectangleF(Margin, Margin, Width - 2 * Margin, 20));

            var bar = new Rectangle(Margin, Margin + 28, Width - 2 * Margin, BarHeight);
            graphics.DrawRectangle(border, bar);
            graphics.FillRectangle(text, bar.X, bar.Y, bar.Width * progress / 100, bar.Height);
            graphics.DrawString($"{progress}% complete", font, text, Margin, bar.Bottom + 4);
        }
    }
}
