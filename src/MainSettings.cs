/*
 * The program's own settings page: two check boxes stored as "AssociateFiles" and "WRITE_LOG",
 * both true when nothing is stored. Load reads them from Settings each time the page opens. Save
 * writes them, saves, and then calls FileAssociation.CheckSettings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar
{
    /// <summary>
    /// The program's own settings page: the file association and the log.
    /// </summary>
    internal sealed class MainSettings : SettingPanel
    {
        private readonly CheckBox cbAssociateFiles;
        private readonly CheckBox cbWriteLog;

        public MainSettings()
        {
            cbAssociateFiles = new CheckBox { Text = "Open .cwgf and .cwgp files with CytaNia", Location = new Point(12, 16), AutoSize = true };
            cbWriteLog = new CheckBox { Text = "Write a log file", Location = new Point(12, 44), AutoSize = true };
            Controls.Add(cbAssociateFiles);
            Controls.Add(cbWriteLog);
            Size = new Size(300, 80);

            Load += MainSettings_Load;
        }

        private void MainSettings_Load(object sender, EventArgs e)
        {
            // Both keys default to true when they are absent.
            cbAssociateFiles.Checked = Settings.ReadBool("AssociateFiles", true);
            cbWriteLog.Checked = Settings.ReadBool("WRITE_LOG", true);
        }

        public override void Save()
        {
            Settings.WriteBool("AssociateFiles", cbAssociateFiles.Checked);
            Settings.WriteBool("WRITE_LOG", cbWriteLog.Checked);
            Settings.Save();
            // Runs last, after both values have been written and saved.
            FileAssociation.CheckSettings();
        }

        public override string GetTitle()
        {
            return "CytaNia Settings";
        }
    }
}
