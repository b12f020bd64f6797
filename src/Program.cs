using System;
using System.IO;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadget_Manager;

namespace DalvaRia.Sidebar
{
    static class Program
    {
        /// <summary>
        /// A .cwgf or .cwgp path on the command line (as the file association passes it) is
        /// installed at start.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            GadgetManager.Load();
            FileAssociation.CheckSettings();

            if (args.Length > 0 && File.Exists(args[0]))
                GadgetManager.ImportGadgetFromFilename(args[0], false);

            // The check starts once the main window exists, so its message is shown on this thread.
            UpdateChecker updateChecker = new UpdateChecker();
            MainForm mainForm = new MainForm(updateChecker);
            updateChecker.CheckForUpdates(UpdateChecker.DisplayMode.MessageBalloon);

            // Saved as the main window closes, before the message loop ends and closes the gadgets.
            mainForm.FormClosed += delegate
            {
                GadgetManager.Exit();
                updateChecker.CloseResources();
            };
            Application.Run(mainForm);
        }
    }
}
