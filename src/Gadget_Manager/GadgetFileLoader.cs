/*
 * Installs gadgets from password-protected zip packages. InstallGadgetFromFile extracts one gadget
 * into a new folder named by a fresh id under the user's application data, reads and deletes its
 * cwgadget.config, and shows an info dialog. It then either returns the gadget description or
 * deletes the folder. InstallGadgetPackFromFile extracts a pack to a temporary folder and passes
 * each top-level file to GadgetManager.ImportGadgetFromFilename. Both check every entry with
 * IsInsideFolder before extracting anything, and UninstallGadgetFromId removes a gadget's folder
 * by its id.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

namespace DalvaRia.Sidebar.Gadget_Manager
{
    static class GadgetFileLoader
    {
        internal static ManagerGadgetObject InstallGadgetFromFile(string filepath)
        {            
            try
            {
                // The id names the gadget's folder and becomes UniquegadgetId, which
                // UninstallGadgetFromId later uses to find the same folder.
                string uniqueid = Security.CreateId();

                string gadgetFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvaRia\SideBar\GadgetData\" + uniqueid + @"\";
                ZipFile zip;
                // A file that cannot be read as a zip returns null silently, unlike later
                // failures, which reach the outer catch and show a message.
                try { zip = ZipFile.Read(filepath); }
                catch { return null; }

                zip.Password = "{GADGET-PACKAGE-PASSWORD}";
                // All entries are checked before any is extracted, so a package with even one
                // entry resolving outside the folder writes nothing.
                foreach (ZipEntry e in zip)
                {
                    if (!IsInsideFolder(gadgetFolder, e.FileName))
                    {
                        zip.Dispose();
                        return null;
                    }
                }
                // The finally block disposes the zip even when an extraction throws; that
                // exception then reaches the outer catch and leaves any already extracted files in
                // place.
                try { foreach (ZipEntry e in zip) e.Extract(gadgetFolder, ExtractExistingFileAction.OverwriteSilently); }
                finally { zip.Dispose(); }

                // The config is read first and then deleted, so it does not stay among the
                // gadget's files; its DllPath is joined onto the gadget folder.
                GadgetConfigFileFormat file = GadgetConfigFileFormat.FromFile(gadgetFolder + "cwgadget.config");
                if (File.Exists(gadgetFolder + "cwgadget.config")) File.Delete(gadgetFolder + "cwgadget.config");
                if (file != null)
                {
                    ManagerGadgetObject mg_gadget = new ManagerGadgetObject { UniquegadgetId = uniqueid, Name = file.Name, Description = file.Description, Thumbnail = file.Thumbnail, CopyRights = file.CopyRights, Website = file.Website, Developer = file.Developer, DllPath = gadgetFolder + file.DllPath, DllHash = file.DllHash };

                    GadgetInfoForm gf = new GadgetInfoForm();
                    gf.AddExtraOptionPanel();
                    gf.SetInfo(mg_gadget);

                    // Only DialogResult.Yes accepts the install; any other result deletes the
                    // whole extracted folder.
                    if (gf.ShowDialog() == System.Windows.Forms.DialogResult.Yes) return mg_gadget;
                    else
                    {
                        //Cancel installation
                        if (Directory.Exists(gadgetFolder)) Directory.Delete(gadgetFolder, true);
                        return null;
                    }
                }
                else return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        internal static void InstallGadgetPackFromFile(string filepath, bool triggerChange)
        {
            if (System.IO.File.Exists(filepath))
            {
                ZipFile zip;
                try { zip = ZipFile.Read(filepath); }
                catch { return; }
                zip.Password = "{GADGET-PACKAGE-PASSWORD}";

                // The temporary folder is a random non-negative integer under the system temp
                // path, for example Temp\123456789\.
                string tempPath = Path.GetTempPath() + new Random().Next() + @"\";
                try
                {
                    foreach (ZipEntry e in zip)
                    {
                        // Returning here still runs the finally block, so the zip is disposed and
                        // nothing has been extracted.
                        if (!IsInsideFolder(tempPath, e.FileName)) return;
                    }
                    zip.ExtractAll(tempPath, ExtractExistingFileAction.OverwriteSilently);
                }
                catch { return; }
                finally { zip.Dispose(); }
                
                // GetFiles lists only top-level files, so files inside subfolders of the pack are
                // not imported.
                string[] files = Directory.GetFiles(tempPath);
                
                // triggerChange is passed unchanged to every import.
                foreach(string file in files) GadgetManager.ImportGadgetFromFilename(file, triggerChange);

                try { Directory.Delete(tempPath, true); }
                catch { }
            }
            else
            {
                MessageBox.Show("Gadget Pack not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logger.WriteLog("Core.PackLoader", "\"" + filepath + "\" does not exists");
            }
        }

        /// <summary>
        /// Resolves the entry name against the folder and accepts it only if the full path starts
        /// with the folder, ignoring case. The trailing separator keeps a sibling such as ...\abc2
        /// from matching ...\abc. Example: with folder C:\t\, entry ..\x resolves to C:\x and is
        /// rejected, while sub\a.dll resolves to C:\t\sub\a.dll and is accepted.
        /// </summary>
        private static bool IsInsideFolder(string folder, string entryName)
        {
            string baseFull = Path.GetFullPath(folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString())) baseFull += Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(baseFull, entryName));
            return target.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        internal static void UninstallGadgetFromId(string uniqueId)
        {
            // Builds the same path that InstallGadgetFromFile used for this id.
            string gadgetFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvaRia\SideBar\GadgetData\" + uniqueId + @"\";
            
            try
            {
            // A missing folder is skipped, and deletion errors are swallowed.
            if (Directory.Exists(gadgetFolder)) Directory.Delete(gadgetFolder, true);
            }
            catch { }
        }
    }
}
