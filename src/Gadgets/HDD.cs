/*
 * Lists every ready drive with a non-zero size and paints one 40-pixel row per drive: its name and
 * percent used, a bar, and free against total space. UpdateDrives runs in the constructor and then
 * every five seconds. Each run rebuilds the list, rebuilds the background when the row count
 * changes, and repaints. FormatSize is static and is also used by the recycle bin gadget.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DalvaRia.Sidebar.Properties;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// A gadget that shows each ready drive's used and free space, one row each
    /// </summary>
    internal sealed class HDD : Gadget
    {
        private const int ROW_HEIGHT = 40;

        private readonly Timer _timer = new Timer { Interval = 5000 };
        /// <summary>
        /// Replaced rather than cleared on every update, so paint always walks a complete list.
        /// </summary>
        private List<DriveInfo> _drives = new List<DriveInfo>();

        public HDD()
        {
            UpdateDrives();
            Paint += HDD_Paint;
            Load += (sender, e) => _timer.Start();
            _timer.Tick += (sender, e) => UpdateDrives();
            Closing += (sender, e) => _timer.Dispose();
        }

        /// <summary>
        /// 1024-based, with one decimal below 100: "512 B", "1.5 KB", "80 GB".
        /// </summary>
        internal static string FormatSize(long bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double size = bytes;
            int unit = 0;
            // Divides by 1024 until the value is under 1024 or the last unit, TB, is reached, so
            // larger sizes stay in TB, for example "2048 TB".
            while (size >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            // Bytes, and values of 100 or more, are rounded to whole numbers; below 100 one
            // decimal is kept and a zero decimal is dropped. Examples: 1536 gives "1.5 KB", 2048
            // gives "2 KB", 153600 gives "150 KB". The number uses the current culture, so the
            // decimal separator may be a comma.
            return (unit == 0 || size >= 100 ? Math.Round(size).ToString() : Math.Round(size, 1).ToString("0.#")) + " " + units[unit];
        }

        private void UpdateDrives()
        {
            _drives = new List<DriveInfo>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                try
                {
                    // Drives whose queries throw IO or access errors are skipped rather than
                    // shown.
                    if (drive.IsReady && drive.TotalSize > 0)
                        _drives.Add(drive);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }

            // One background row for each drive.
            int height = Math.Max(1, _drives.Count) * ROW_HEIGHT;
            // With no drives, one empty row is kept so the height is never zero. A new background
            // is built only when the needed height differs from the current one; for example, 3
            // drives need 120 pixels.
            if (Size.Height != height)
            {
                Bitmap view = new Bitmap(130, height);
                using (Graphics g = Graphics.FromImage(view))
                {
                    // Tiles the background picture once per row, stretched to 130×40.
                    for (int y = 0; y < height; y += ROW_HEIGHT)
                        g.DrawImage(Resources.hdd_background, 0, y, 130, ROW_HEIGHT);
                }
                SetView(view);
            }
            // Refreshes on every update so the numbers repaint even when the size has not changed.
            Refresh();
        }

        private void HDD_Paint(object sender, PaintEventArgs e)
        {
            var gfx = e.Graphics;
            var fnt = new Font("verdana", 7, FontStyle.Bold);

            for (int i = 0; i < _drives.Count; i++)
            {
                DriveInfo drive = _drives[i];
                int y = i * ROW_HEIGHT;
                long total = drive.TotalSize;
                // AvailableFreeSpace is what the current user may use; TotalFreeSpace also counts
                // space that is free but not available to this user.
                long free = drive.AvailableFreeSpace;
                // As df counts it: space reserved for the system is neither used nor free.
                long taken = total - drive.TotalFreeSpace;
                // Example: total 100 GB, total free 10 GB and available 5 GB give taken 90 and
                // used 90/95 ≈ 0.947. That shows as 95% with an orange-red bar.
                float used = taken + free > 0 ? (float)taken / (taken + free) : 0f;

                gfx.DrawString(drive.Name + "  " + (int)Math.Round(used * 100) + "% used", fnt, Brushes.White, 6, y + 3);
                gfx.FillRectangle(Brushes.DimGray, 6, y + 17, 118, 6);
                // The bar's width is 118 pixels times the used fraction.
                gfx.FillRectangle(used > 0.9f ? Brushes.OrangeRed : Brushes.DeepSkyBlue, 6, y + 17, 118 * used, 6);
                gfx.DrawString(FormatSize(free) + " free of " + FormatSize(total), fnt, Brushes.White, 6, y + 25);
            }
        }
    }
}
