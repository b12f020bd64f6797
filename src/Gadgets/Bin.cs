/*
 * Reads the total item count and size of all recycle bins through shell32 and paints them,
 * repainting every three seconds while the gadget is loaded. The delete button calls the instance
 * EmptyBin, which queries the bin again, asks the user, and then calls the static EmptyBin with
 * the gadget's window as owner. QueryBin and the static EmptyBin can be used without a Bin
 * instance. Both pass a null root path, which covers all drives.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DalvaRia.Sidebar.Controls;
using DalvaRia.Sidebar.Properties;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// A gadget that shows the recycle bin's item count and size, and empties it after asking
    /// </summary>
    internal sealed class Bin : Gadget
    {
        /// <summary>
        /// Flags for SHEmptyRecycleBin: the shell shows no confirmation of its own and no progress
        /// window, because the gadget has already asked.
        /// </summary>
        private const uint SHERB_NOCONFIRMATION = 0x1;
        private const uint SHERB_NOPROGRESSUI = 0x2;

        /// <summary>
        /// Sequential layout keeps the fields in the native structure's order, and cbSize must hold
        /// the structure's own size before the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SHQUERYRBINFO
        {
            public int cbSize;
            public long i64Size;
            public long i64NumItems;
        }

        [DllImport("shell32.dll")]
        private static extern int SHQueryRecycleBin(string pszRootPath, ref SHQUERYRBINFO pSHQueryRBInfo);

        [DllImport("shell32.dll")]
        private static extern int SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, uint dwFlags);

        /// <summary>
        /// A Windows Forms timer, so Tick, and with it Refresh, runs on the UI thread.
        /// </summary>
        private readonly Timer _timer = new Timer { Interval = 3000 };

        public Bin()
        {
            SetView(Resources.hdd_background);
            Paint += Bin_Paint;
            Load += (sender, e) => _timer.Start();
            _timer.Tick += (sender, e) => Refresh();
            // Disposing the timer when the gadget closes also stops it.
            Closing += (sender, e) => _timer.Dispose();

            var btn_empty = new GButton
            {
                Location = new Point(104, 10),
                Size = new Size(20, 20),
                BackgroundImage = Resources.del_icon,
                BackgroundImageHover = Resources.del_icon_over,
            };
            btn_empty.OnLeftClick += (sender, location) => EmptyBin();
            Controls.Add(btn_empty);
        }

        /// <summary>
        /// The item count and size of the recycle bins of all drives.
        /// </summary>
        internal static void QueryBin(out long items, out long size)
        {
            // Marshal.SizeOf gives the unmanaged size that the shell expects in cbSize.
            SHQUERYRBINFO info = new SHQUERYRBINFO { cbSize = Marshal.SizeOf(typeof(SHQUERYRBINFO)) };
            int result = SHQueryRecycleBin(null, ref info);
            // SHQueryRecycleBin returns 0 on success; on any other result both outputs are
            // reported as 0 instead of the structure's unset fields.
            items = result == 0 ? info.i64NumItems : 0;
            size = result == 0 ? info.i64Size : 0;
        }

        private void EmptyBin()
        {
            long items, size;
            QueryBin(out items, out size);
            // An empty bin shows no prompt at all.
            if (items == 0)
                return;

            if (MessageBox.Show("Do you want to permanently delete the " + items + " items in the Recycle Bin?", "Empty Recycle Bin",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Passing Handle makes the gadget the owner of any window the shell shows; Refresh
                // then repaints with a fresh query.
                EmptyBin(Handle);
                Refresh();
            }
        }

        /// <summary>
        /// Empties the recycle bins of all drives, without asking again.
        /// </summary>
        internal static void EmptyBin(IntPtr owner)
        {
            SHEmptyRecycleBin(owner, null, SHERB_NOCONFIRMATION | SHERB_NOPROGRESSUI);
        }

        private void Bin_Paint(object sender, PaintEventArgs e)
        {
            var gfx = e.Graphics;
            var fnt = new Font("verdana", 7, FontStyle.Bold);

            long items, size;
            QueryBin(out items, out size);
            gfx.DrawString("Recycle Bin", fnt, Brushes.White, 6, 5);
            // Example: 1 item of 512 bytes paints "1 item, 512 B"; 3 items of 1536 bytes paint "3
            // items, 1.5 KB".
            gfx.DrawString(items + (items == 1 ? " item, " : " items, ") + HDD.FormatSize(size), fnt, Brushes.White, 6, 21);
        }
    }
}
