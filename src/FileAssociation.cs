/*
 * Registers or removes the shell associations for the two gadget file extensions according to the
 * AssociateFiles setting. CheckSettings picks Create or Remove, and each of those builds one
 * FileExtensionAssociation per extension and swallows any failure.
 */
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadget_Manager;

namespace DalvaRia.Sidebar
{ 
    static class FileAssociation
    {
        internal static void Create()
        {
            // Both associations open the running executable and take their icons from the icons
            // folder beside it.
            FileExtensionAssociation extension_Cwgf = new FileExtensionAssociation()
            {
                Extension = ".cwgf",
                ProgrammID = "CytaNia",
                Description = "CytaNia Gadget",
                Icon = Application.StartupPath + @"\icons\gadget_icon.ico",
                Application = Application.ExecutablePath
            };
            FileExtensionAssociation extension_Cwgp = new FileExtensionAssociation()
            {
                Extension = ".cwgp",
                ProgrammID = "CytaNiaPack",
                Description = "CytaNia Gadget Pack",
                Icon = Application.StartupPath + @"\icons\pack_icon.ico",
                Application = Application.ExecutablePath
            };

            // Exceptions are discarded, so if the first association throws, the second is never
            // attempted and the caller gets no signal.
            try
            {
                extension_Cwgf.CreateAssociation();
                extension_Cwgp.CreateAssociation();
            }
            catch { }
        }

        internal static void Remove()
        {
            // Removal sets only the extension and program id, using the same values that Create
            // registers.
            FileExtensionAssociation extension_Cwgf = new FileExtensionAssociation()
            {
                Extension = ".cwgf",
                ProgrammID = "CytaNia"
            };
            FileExtensionAssociation extension_Cwgp = new FileExtensionAssociation()
            {
                Extension = ".cwgp",
                ProgrammID = "CytaNiaPack"
            };

            try
            {
                extension_Cwgf.DeleteAssociation();
                extension_Cwgp.DeleteAssociation();
            }
            catch { }
        }

        internal static void CheckSettings()
        {
            // The value true is passed alongside the AssociateFiles key as the value to use when
            // the setting is absent.
            if (GadgetManager.Settings.ReadBool("AssociateFiles",true)) Create();
            else Remove();
        }
    }
}
