/*
 * A settings panel with one text box for the feed address. Load shows the value saved under
 * FEED_KEY, and Save writes it back trimmed and saves the settings. The RSS gadget reads the same
 * key and treats an empty value as no feed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// The RSS gadget's settings: the feed's address.
    /// </summary>
    internal class RssSettings : SettingPanel
    {
        internal const string FEED_KEY = "feed_url";

        private readonly TextBox txtAddress;

        public RssSettings()
        {
            Label label1 = new Label { Text = "Feed address:", Location = new Point(12, 12), AutoSize = true };
            txtAddress = new TextBox { Location = new Point(12, 32), Size = new Size(268, 20) };
            Controls.Add(label1);
            Controls.Add(txtAddress);
            Size = new Size(292, 64);

            Load += (sender, e) => txtAddress.Text = Settings.ReadString(FEED_KEY, "");
        }

        public override void Save()
        {
            // Trimmed so an address of only spaces saves as empty and counts as no feed.
            Settings.WriteString(FEED_KEY, txtAddress.Text.Trim());
            Settings.Save();
        }

        public override string GetTitle()
        {
            return "RSS Settings";
        }
    }
}
