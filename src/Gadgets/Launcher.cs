/*
 * Turns the list of paths saved under LauncherSettings.ITEMS_KEY into a row of clickable icons.
 * LoadItems runs on Load and again whenever the settings dialog closes. It rebuilds the background
 * wide enough for every path and adds one picture box per path. A click calls Start, which tries
 * Process.Start first and falls back to Shell.Open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DalvaRia.Sidebar.Controls;
using DalvaRia.Sidebar.Properties;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// A gadget that shows the programs and files kept in its settings as their icons; a click
    /// starts one
    /// </summary>
    internal sealed class Launcher : Gadget
    {
        private const int ICON_SIZE = 32;
        /// <summary>
        /// Icons are 32 pixels wide on a 38-pixel step, leaving 6 pixels between them.
        /// </summary>
        private const int SPACING = 38;

        public Launcher()
            : base(new LauncherSettings())
        {
            SetView(Resources.hdd_background);
            Load += (sender, e) => LoadItems();
            SettingsDialogClosed += result => LoadItems();
        }

        /// <summary>
        /// A file's own icon, or a folder picture when it has none.
        /// </summary>
        internal static Image GetIcon(string path)
        {
            try
            {
                // Paths that are not existing files, such as folders, get the folder picture, and
                // so does a path for which ExtractAssociatedIcon throws ArgumentException.
                if (File.Exists(path))
                    return Icon.ExtractAssociatedIcon(path).ToBitmap();
            }
            catch (ArgumentException) { }
            return Resources.blue_folder_open_image;
        }

        private void LoadItems()
        {
            // A missing key gives an empty list, so no icons are added.
            List<string> items = Settings.ReadObject<List<string>>(LauncherSettings.ITEMS_KEY, new List<string>());

            Controls.DisposeAllControls();
            // The width fits all icons plus a 6-pixel margin but is never under 130; for example,
            // 5 items need 196 pixels, while 2 items keep 130.
            Bitmap view = new Bitmap(Math.Max(130, items.Count * SPACING + 6), 44);
            using (Graphics g = Graphics.FromImage(view))
                g.DrawImage(Resources.hdd_background, 0, 0, view.Width, view.Height);
            SetView(view);

            for (int i = 0; i < items.Count; i++)
            {
                string path = items[i];
                var icon = new GPictureBox
                {
                    Location = new Point(6 + i * SPACING, 6),
                    Size = new Size(ICON_SIZE, ICON_SIZE),
                    Image = GetIcon(path),
                    CanMove = false,
                };
                // path is a new variable on each pass, so each lambda starts its own item.
                icon.OnLeftClick += (sender, location) => Start(path);
                Controls.Add(icon);
            }
            Refresh();
        }

        /// <summary>
        /// Mono runs a document as a program and refuses it; the desktop opens it instead.
        /// </summary>
        private static void Start(string path)
        {
            try
            {
                try
                {
                    // A Win32Exception means the path could not be started directly, and
                    // Shell.Open is tried instead.
                    Process.Start(path);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    Shell.Open(path);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Gadgets.Launcher", "\"" + path + "\" could not be started: " + ex.Message);
                MessageBox.Show("\"" + path + "\" could not be started.", "Launcher", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
