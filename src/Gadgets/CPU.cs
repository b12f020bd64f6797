/*
 * Samples the total processor time counter once a second and paints it as a percentage with a bar.
 * The counter is created on Load, not in the constructor, and the timer starts only if that
 * creation succeeds. If it fails, the error is logged and "CPU ..." stays on screen. _load stays
 * -1 until the first tick.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DalvaRia.Sidebar.Properties;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// A gadget that shows the processor load, measured every second
    /// </summary>
    internal sealed class CPU : Gadget
    {
        private readonly Timer _timer = new Timer { Interval = 1000 };
        private PerformanceCounter _counter;
        /// <summary>
        /// -1 means "not measured yet", which the paint shows as "...".
        /// </summary>
        private float _load = -1;

        public CPU()
        {
            SetView(Resources.hdd_background);
            Paint += CPU_Paint;
            Load += (sender, e) =>
            {
                try
                {
                    _counter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                    // The first NextValue of a rate counter returns 0. Calling it once here makes
                    // the first tick report a real value over the past second.
                    _counter.NextValue();
                    _timer.Start();
                }
                catch (Exception ex)
                {
                    Logger.WriteLog("Gadgets.CPU", ex.Message);
                }
            };
            _timer.Tick += (sender, e) =>
            {
                // Clamped to 0..100 so the bar never runs past its 118 pixels.
                _load = Math.Max(0f, Math.Min(100f, _counter.NextValue()));
                Refresh();
            };
            Closing += (sender, e) =>
            {
                _timer.Dispose();
                if (_counter != null) _counter.Dispose();
            };
        }

        private void CPU_Paint(object sender, PaintEventArgs e)
        {
            var gfx = e.Graphics;
            var fnt = new Font("verdana", 7, FontStyle.Bold);

            gfx.DrawString("CPU " + (_load < 0 ? "..." : (int)Math.Round(_load) + " %"), fnt, Brushes.White, 6, 5);
            gfx.FillRectangle(Brushes.DimGray, 6, 22, 118, 8);
            if (_load > 0)
                gfx.FillRectangle(_load > 90 ? Brushes.OrangeRed : Brushes.LimeGreen, 6, 22, 118 * _load / 100, 8);
        }
    }
}
