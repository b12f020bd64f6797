using System;
using System.Drawing;
using System.Windows.Forms;
using DalvaRia.Sidebar.Properties;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// A gadget that shows the time since the system started
    /// </summary>
    internal sealed class Uptime : Gadget
    {
        private readonly Timer _timer = new Timer { Interval = 1000 };

        public Uptime()
        {
            SetView(Resources.hdd_background);
            Paint += Uptime_Paint;
            Load += (sender, e) => _timer.Start();
            _timer.Tick += (sender, e) => Refresh();
            Closing += (sender, e) => _timer.Dispose();
        }

        /// <summary>
        /// "hh:mm:ss", after the days when there are any: "1 day 02:03:04", "3 days 00:00:10".
        /// </summary>
        internal static string FormatUptime(TimeSpan uptime)
        {
            string time = uptime.ToString(@"hh\:mm\:ss");
            if (uptime.Days == 0)
                return time;
            return uptime.Days + (uptime.Days == 1 ? " day " : " days ") + time;
        }

        private void Uptime_Paint(object sender, PaintEventArgs e)
        {
            var gfx = e.Graphics;
            var fnt = new Font("verdana", 7, FontStyle.Bold);

            // The system's tick count is the time since it started, in ms.
            TimeSpan uptime = TimeSpan.FromMilliseconds((uint)Environment.TickCount);
            gfx.DrawString("Uptime", fnt, Brushes.White, 6, 5);
            gfx.DrawString(FormatUptime(uptime), new Font("verdana", 9, FontStyle.Bold), Brushes.White, 6, 19);
        }
    }
}
