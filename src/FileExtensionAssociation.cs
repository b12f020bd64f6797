/*
 * Writes the per-user file-type entries under HKCU\Software\Classes and removes them again. The
 * extension key's default value names ProgrammID, and that key holds the description, the
 * DefaultIcon and the shell\open\command line. CreateSubKey opens existing keys as well as
 * creating them, so calling CreateAssociation again overwrites the values.
 */
using Microsoft.Win32;

namespace DalvaRia.Sidebar
{
    /// <summary>
    /// Registers a program as the handler of a file extension in the current user's registry
    /// classes.
    /// </summary>
    class FileExtensionAssociation
    {
        private const string CLASSES = @"Software\Classes";

        public string Extension { get; set; }
        public string ProgrammID { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
        public string Application { get; set; }

        public void CreateAssociation()
        {
            using (RegistryKey classes = Registry.CurrentUser.CreateSubKey(CLASSES))
            {
                using (RegistryKey extension = classes.CreateSubKey(Extension))
                    extension.SetValue("", ProgrammID);

                using (RegistryKey program = classes.CreateSubKey(ProgrammID))
                {
                    program.SetValue("", Description);
                    using (RegistryKey icon = program.CreateSubKey("DefaultIcon"))
                        icon.SetValue("", Icon);
                    using (RegistryKey command = program.CreateSubKey(@"shell\open\command"))
                        command.SetValue("", "\"" + Application + "\" \"%1\"");
                }
            }
        }

        public void DeleteAssociation()
        {
            using (RegistryKey classes = Registry.CurrentUser.CreateSubKey(CLASSES))
            {
                // Passing false means a missing key is skipped rather than raising an exception.
                classes.DeleteSubKeyTree(Extension, false);
                classes.DeleteSubKeyTree(ProgrammID, false);
            }
        }
    }
}
