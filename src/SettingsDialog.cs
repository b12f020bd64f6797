using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DalvaRia.Sidebar
{
    /// <summary>
    /// The dialog that hosts a SettingPanel: OK saves it when CanSave allows, Cancel or closing
    /// cancels it. The same panel is shown at every opening and its Load runs each time.
    /// </summary>
    internal sealed class SettingsDialog : Form
    {
        private readonly SettingPanel _panel;
        private bool _panelLoaded;

        private SettingsDialog(SettingPanel panel)
        {
            _panel = panel;

            Text = panel.GetTitle();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(panel.Width, panel.Height + 40);

            Button ok = new Button { Text = "OK", Location = new Point(panel.Width - 170, panel.Height + 8) };
            Button cancel = new Button { Text = "Cancel", Location = new Point(panel.Width - 85, panel.Height + 8), DialogResult = DialogResult.Cancel };
            ok.Click += delegate
            {
                if (_panel.CanSave())
                {
                    _panel.Save();
                    DialogResult = DialogResult.OK;
                }
            };
            CancelButton = cancel;

            panel.Location = Point.Empty;
            panel.Load += Panel_Load;
            Controls.Add(panel);
            Controls.Add(ok);
            Controls.Add(cancel);
        }

        private void Panel_Load(object sender, EventArgs e)
        {
            _panelLoaded = true;
        }

        protected override void OnShown(EventArgs e)
        {
            // A panel shown before already has its handle, so Windows Forms does not raise its
            // Load again.
            if (!_panelLoaded)
                typeof(UserControl).GetMethod("OnLoad", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_panel, new object[] { EventArgs.Empty });
            base.OnShown(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                _panel.Cancel();
            base.OnFormClosing(e);
        }

        internal static DialogResult ShowPanel(SettingPanel panel)
        {
            using (SettingsDialog dialog = new SettingsDialog(panel))
            {
                DialogResult result = dialog.ShowDialog();
                panel.UnloadControl();
                panel.Load -= dialog.Panel_Load;
                dialog.Controls.Remove(panel);
                return result;
            }
        }
    }
}
