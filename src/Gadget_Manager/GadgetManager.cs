using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using DalvaRia.Sidebar.Properties;
using DalvaRia.Sidebar.Settings;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar.Gadget_Manager
{
    /// <summary>
    /// Keeps the installed gadgets (the built-in ones and those installed from packages) and the
    /// active instances on the desktop. Both lists are saved and restored at the next start, the
    /// active instances with their places and their own settings.
    /// </summary>
    static class GadgetManager
    {
        private static readonly string _folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvaRia\SideBar\";

        private static SettingsManager _settings;

        private static bool _exiting;

        /// <summary>
        /// The program's own settings.
        /// </summary>
        internal static SettingsManager Settings
        {
            get
            {
                if (_settings == null)
                    _settings = new SettingsManager(_folder + "settings.dat", null);
                return _settings;
            }
        }

        internal static List<ManagerGadgetObject> Gadgets { get; private set; } = new List<ManagerGadgetObject>();

        internal static List<ManagerActiveGadgetObject> ActiveGadgets { get; private set; } = new List<ManagerActiveGadgetObject>();

        /// <summary>
        /// Raised when the installed gadgets change and the main window should show them again.
        /// </summary>
        internal static event EventHandler GadgetsChanged;

        /// <summary>
        /// Reads the installed gadgets and shows the active ones where they were.
        /// </summary>
        internal static void Load()
        {
            _exiting = false;
            Gadgets = Serializer.FromFile<List<ManagerGadgetObject>>(_folder + "gadgets.dat") ?? GetNativeGadgets();
            // IsNative is not serialized.
            foreach (ManagerGadgetObject gadget in Gadgets)
                gadget.IsNative = gadget.DllPath != null && gadget.DllPath.StartsWith("__");

            ActiveGadgets = Serializer.FromFile<List<ManagerActiveGadgetObject>>(_folder + "active.dat") ?? new List<ManagerActiveGadgetObject>();
            foreach (ManagerActiveGadgetObject active in ActiveGadgets.ToArray())
            {
                if (active.CreateInstance(Gadgets))
                {
                    Track(active);
                    active.Show();
                }
                else
                    ActiveGadgets.Remove(active);
            }
        }

        internal static void AddGadgetToActive(ManagerGadgetObject gadget)
        {
            ManagerActiveGadgetObject active = gadget.CreateActiveInstance();
            if (!active.CreateInstance(Gadgets))
                return;

            ActiveGadgets.Add(active);
            Track(active);
            active.Show();
            SaveActive();
        }

        internal static void ShowGadgetInfo(ManagerGadgetObject gadget)
        {
            using (GadgetInfoForm form = new GadgetInfoForm())
            {
                form.SetInfo(gadget);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Uninstalls a gadget: its active instances close and its folder goes.
        /// </summary>
        internal static void Remove(ManagerGadgetObject gadget)
        {
            foreach (ManagerActiveGadgetObject active in ActiveGadgets.ToArray())
            {
                if (active.GadgetId == gadget.UniquegadgetId)
                    active.Close();
            }

            Gadgets.Remove(gadget);
            GadgetFileLoader.UninstallGadgetFromId(gadget.UniquegadgetId);
            SaveGadgets();
            OnGadgetsChanged();
        }

        /// <summary>
        /// Installs a .cwgf package, or each package of a .cwgp pack. triggerChange: whether the
        /// main window shows the new list at once.
        /// </summary>
        internal static void ImportGadgetFromFilename(string file, bool triggerChange)
        {
            if (Path.GetExtension(file).ToLower() == ".cwgp")
            {
                GadgetFileLoader.InstallGadgetPackFromFile(file, triggerChange);
                return;
            }

            ManagerGadgetObject gadget = GadgetFileLoader.InstallGadgetFromFile(file);
            if (gadget == null)
                return;

            Gadgets.Add(gadget);
            SaveGadgets();
            if (triggerChange)
                OnGadgetsChanged();
        }

        /// <summary>
        /// Saves the active instances with their current places.
        /// </summary>
        internal static void SaveActive()
        {
            foreach (ManagerActiveGadgetObject active in ActiveGadgets)
                active.UpdateLocation();
            Serializer.ToFile(_folder + "active.dat", ActiveGadgets);
        }

        /// <summary>
        /// Saves the active instances as the program ends; gadgets closed from then on stay in
        /// the list.
        /// </summary>
        internal static void Exit()
        {
            SaveActive();
            _exiting = true;
        }

        private static void SaveGadgets()
        {
            Serializer.ToFile(_folder + "gadgets.dat", Gadgets);
        }

        private static void OnGadgetsChanged()
        {
            if (GadgetsChanged != null)
                GadgetsChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// An instance that the user closes leaves the active list.
        /// </summary>
        private static void Track(ManagerActiveGadgetObject active)
        {
            active.Gadget.FormClosed += delegate
            {
                if (_exiting)
                    return;
                ActiveGadgets.Remove(active);
                SaveActive();
            };
        }

        private static List<ManagerGadgetObject> GetNativeGadgets()
        {
            return new List<ManagerGadgetObject>
            {
                Native("__clock", "Clock", "An analog clock with skins, for any time zone.", Resources.trad),
                Native("__calendar", "Calendar", "The days of the month.", Resources.calendar_single_blue),
                Native("__hdd", "Drives", "Used and free space of each drive.", Resources.hdd_background),
                Native("__launcher", "Launcher", "Starts your favourite programs and files.", Resources.hdd_background),
                Native("__media", "Media Player", "Plays a playlist of MP3 files.", Resources.player_background),
                Native("__slider", "Slide Show", "Shows the pictures of a folder one after another.", Resources.hdd_background),
                Native("__uptime", "Uptime", "The time since the system started.", Resources.hdd_background),
                Native("__rss", "RSS", "The latest items of a news feed.", Resources.hdd_background),
                Native("__bin", "Recycle Bin", "Counts and empties the recycle bin.", Resources.hdd_background),
                Native("__search", "Search", "Searches the web with the engine of your choice.", Resources.google_icon),
                Native("__cpu", "CPU", "The processor load.", Resources.hdd_background)
            };
        }

        private static ManagerGadgetObject Native(string dllPath, string name, string description, Image thumbnail)
        {
            return new ManagerGadgetObject
            {
                UniquegadgetId = dllPath,
                DllPath = dllPath,
                Name = name,
                Description = description,
                Thumbnail = thumbnail,
                Developer = "DalvaRia",
                CopyRights = "DalvaRia",
                IsNative = true
            };
        }
    }
}
