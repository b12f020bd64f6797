/*
 * A settings panel that edits the Launcher's list of paths in a list box. Load refills the box
 * from the saved list each time the panel loads. Add appends a file chosen in a file dialog,
 * Remove deletes the selected entry, and Save writes the whole list under ITEMS_KEY and saves the
 * settings. Nothing is stored until Save is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// The Launcher's settings: the programs and files it shows.
    /// </summary>
    internal class LauncherSettings : SettingPanel
    {
        /// <summary>
        /// Shared with Launcher, which reads the list under this key.
        /// </summary>
        internal const string ITEMS_KEY = "launcher_items";

        private readonly ListBox lbItems;

        public LauncherSettings()
        {
            lbItems = new ListBox { Location = new Point(12, 12), Size = new Size(268, 160), HorizontalScrollbar = true };
            Button btnAdd = new Button { Text = "Add...", Location = new Point(12, 180) };
            Button btnRemove = new Button { Text = "Remove", Location = new Point(93, 180) };
            btnAdd.Click += btnAdd_Click;
            btnRemove.Click += (sender, e) =>
            {
                // Nothing is removed when no entry is selected, because SelectedIndex is then -1.
                if (lbItems.SelectedIndex >= 0)
                    lbItems.Items.RemoveAt(lbItems.SelectedIndex);
            };

            Controls.Add(lbItems);
            Controls.Add(btnAdd);
            Controls.Add(btnRemove);
            Size = new Size(292, 214);

            Load += (sender, e) =>
            {
                // Cleared first so loading the panel again does not repeat entries.
                lbItems.Items.Clear();
                foreach (string item in Settings.ReadObject<List<string>>(ITEMS_KEY, new List<string>()))
                    lbItems.Items.Add(item);
            };
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = "Add a program or file" })
            {
                // Nothing stops the same path being added twice; each copy becomes its own icon.
                if (dialog.ShowDialog() == DialogResult.OK)
                    lbItems.Items.Add(dialog.FileName);
            }
        }

        public override void Save()
        {
            List<string> items = new List<string>();
            // The box holds only the strings added here and on Load, so each entry casts to
            // string.
            foreach (string item in lbItems.Items)
                items.Add(item);
            Settings.WriteObject<List<string>>(ITEMS_KEY, items);
            Settings.Save();
        }

        public override string GetTitle()
        {
            return "Launcher Settings";
        }
    }
}
