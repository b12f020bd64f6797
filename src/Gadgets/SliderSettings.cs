/*
 * Settings page for the slide show: a folder of pictures and the seconds each one stays, stored
 * under FOLDER_KEY and INTERVAL_KEY, which Slider reads. Load copies the stored values into the
 * controls. Browse only fills the text box. Save writes both values, with the seconds clamped to 1
 * to 3600, and then saves the settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// The Slide Show's settings: the folder of pictures and the seconds each one shows.
    /// </summary>
    internal class SliderSettings : SettingPanel
    {
        /// <summary>
        /// Slider reads these same keys, so renaming one changes where both sides look.
        /// </summary>
        internal const string FOLDER_KEY = "folder";
        internal const string INTERVAL_KEY = "interval";

        private readonly TextBox txtFolder;
        private readonly NumericUpDown nudInterval;

        public SliderSettings()
        {
            Label label1 = new Label { Text = "Folder of pictures:", Location = new Point(12, 12), AutoSize = true };
            txtFolder = new TextBox { Location = new Point(12, 32), Size = new Size(187, 20) };
            Button btnBrowse = new Button { Text = "Browse...", Location = new Point(205, 31) };
            Label label2 = new Label { Text = "Seconds for each picture:", Location = new Point(12, 66), AutoSize = true };
            // The seconds are limited to 1 to 3600.
            nudInterval = new NumericUpDown { Location = new Point(205, 64), Size = new Size(75, 20), Minimum = 1, Maximum = 3600 };

            btnBrowse.Click += btnBrowse_Click;
            Controls.AddRange(new Control[] { label1, txtFolder, btnBrowse, label2, nudInterval });
            Size = new Size(292, 96);

            Load += (sender, e) =>
            {
                txtFolder.Text = Settings.ReadString(FOLDER_KEY, "");
                // Clamped before it is assigned, because a Value outside Minimum and Maximum
                // throws. A stored 0 becomes 1, and 7200 becomes 3600.
                nudInterval.Value = Math.Max(1, Math.Min(3600, Settings.ReadInt(INTERVAL_KEY, 5)));
            };
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The dialog opens at the folder already typed; Cancel leaves the text unchanged.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = txtFolder.Text })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    txtFolder.Text = dialog.SelectedPath;
            }
        }

        public override void Save()
        {
            Settings.WriteString(FOLDER_KEY, txtFolder.Text.Trim());
            // The typed text, since Mono's NumericUpDown can leave Value behind an edit.
            int typed;
            // Typed "90" stores 90, typed "0" stores 1, and text that is not a number falls back
            // to Value.
            Settings.WriteInt(INTERVAL_KEY, int.TryParse(nudInterval.Text, out typed) ? Math.Max(1, Math.Min(3600, typed)) : (int)nudInterval.Value);
            Settings.Save();
        }

        public override string GetTitle()
        {
            return "Slide Show Settings";
        }
    }
}
