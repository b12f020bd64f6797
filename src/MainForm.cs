/*
 * Main window: a menu of program commands over a scrolling panel with one GadgetButton tile for
 * each gadget in GadgetManager.Gadgets. The tiles are rebuilt whenever GadgetManager raises
 * GadgetsChanged. The form subscribes in its constructor and unsubscribes when it closes. A click
 * on a tile unchecks the other tiles, and a double-click passes that tile's gadget to
 * AddGadgetToActive. Settings opens one reused MainSettings page, which is given the manager's
 * Settings first each time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadget_Manager;

namespace DalvaRia.Sidebar
{
    /// <summary>
    /// The main window: a tile for each installed gadget and the program's commands.
    /// </summary>
    internal sealed class MainForm : Form
    {
        private readonly UpdateChecker _updateChecker;
        private readonly FlowLayoutPanel _gadgetPanel;
        /// <summary>
        /// Created once and shown again at every opening, so its Load handler must reload its
        /// values each time.
        /// </summary>
        private readonly MainSettings _settingsPanel = new MainSettings();

        public MainForm(UpdateChecker updateChecker)
        {
            _updateChecker = updateChecker;

            Text = "CytaNia Sidebar";
            Icon = Properties.Resources.Icon_83;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 420);

            MenuStrip menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("Install gadget...", null, (sender, e) => InstallGadget()));
            menu.Items.Add(new ToolStripMenuItem("Settings", null, (sender, e) => ShowSettings()));
            // Asks for the result to be shown in a message box, since the user started the check
            // from the menu.
            menu.Items.Add(new ToolStripMenuItem("Check for updates", null, (sender, e) => _updateChecker.CheckForUpdates(UpdateChecker.DisplayMode.MessageBox)));
            menu.Items.Add(new ToolStripMenuItem("Open log file", null, (sender, e) => Logger.OpenLogFile()));

            _gadgetPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.White, Padding = new Padding(6) };

            // The panel is added first and the menu last. Docking runs in reverse z-order, so the
            // menu takes the top strip before the Fill panel takes what is left, and the menu does
            // not cover any tiles.
            Controls.Add(_gadgetPanel);
            Controls.Add(menu);
            MainMenuStrip = menu;

            // GadgetManager is reached through its type, so the event lives on after this form.
            // OnFormClosed removes the handler so the closed form is not rebuilt or kept alive by
            // it.
            GadgetManager.GadgetsChanged += GadgetManager_GadgetsChanged;
            ShowGadgets();
        }

        private void GadgetManager_GadgetsChanged(object sender, EventArgs e)
        {
            ShowGadgets();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            GadgetManager.GadgetsChanged -= GadgetManager_GadgetsChanged;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// One tile for each installed gadget; a click checks that tile alone and a double-click
        /// places the gadget.
        /// </summary>
        private void ShowGadgets()
        {
            // All tiles are dropped and made again from the current gadget list.
            _gadgetPanel.Controls.Clear();
            foreach (ManagerGadgetObject gadget in GadgetManager.Gadgets)
            {
                // Each double-click lambda captures its own gadget.
                ManagerGadgetObject placed = gadget;
                GadgetButton button = new GadgetButton(gadget);
                button.Click += GadgetButton_Click;
                button.DoubleClick += (sender, e) => GadgetManager.AddGadgetToActive(placed);
                _gadgetPanel.Controls.Add(button);
            }
        }

        private void GadgetButton_Click(object sender, EventArgs e)
        {
            foreach (Control control in _gadgetPanel.Controls)
            {
                GadgetButton button = control as GadgetButton;
                // Compared by reference: every other checked tile is unchecked, and the clicked
                // one keeps whatever state its own click gave it.
                if (button != null && button != sender && button.IsChecked())
                    button.UnCheck();
            }
        }

        private void InstallGadget()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Install gadget";
                dialog.Filter = "CytaNia gadgets (*.cwgf;*.cwgp)|*.cwgf;*.cwgp";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    GadgetManager.ImportGadgetFromFilename(dialog.FileName, true);
            }
        }

        private void ShowSettings()
        {
            // Taken fresh at each opening before the page is shown.
            _settingsPanel.Settings = GadgetManager.Settings;
            SettingsDialog.ShowPanel(_settingsPanel);
        }
    }
}
