/*
 * Holds one placed gadget's id, settings keys, position and sidebar page in serializable form, and
 * drives the live window built from it. CreateInstance must run first; until then Show, Hide,
 * Close and UpdateLocation do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Gadget_Manager
{
    [Serializable()]
    class ManagerActiveGadgetObject
    {
        /// <summary>
        /// Not serialized, so after loading it is null until CreateInstance runs.
        /// </summary>
        [NonSerialized()]
        public Gadget Gadget;

        private string gadgetId;
        public string GadgetId { get => gadgetId; set => gadgetId = value; }

        private string settingsId;
        public string SettingsID { get => settingsId; set => settingsId = value; }

        private string settingsAccessKey;
        public string SettingsAccesKey { get => settingsAccessKey; set => settingsAccessKey = value; }

        private Point location;
        public Point Location { get => location; set => location = value; }

        private int sidebarPage;
        public int SidebarPage { get => sidebarPage; set => sidebarPage = value; }

        internal bool CreateInstance(List<ManagerGadgetObject> gadgets)
        {
            try
            {
                // If no installed gadget has a matching id, indexing the empty list throws and the
                // catch returns false.
                ManagerGadgetObject thisGadget = gadgets.Where(x => x.UniquegadgetId == GadgetId).ToList()[0];

                Gadget = thisGadget.GetGadget();
                if(Gadget == null)
                {
                    MessageBox.Show(LanguageManager.GetValue("GadgetManager_ErrorLoadingGadget"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Logger.WriteLog("Core.InstanceCreator", "Error loading gadget");
                    return false;
                }
                Gadget.InstallationFolder = thisGadget.GetInstallPath();
                Gadget.UnlockSettings(SettingsID, SettingsAccesKey);
                return true;
            }
            catch
            {
                // Any exception gives false with no message shown.
                return false;
            }
        }

        internal void Show()
        {
            if (Gadget == null) { return; }
            // Position is applied only to a hidden window, so a visible one stays where it is.
            if(!Gadget.Visible) { Gadget.ILocation = Location; Gadget.ShowWithoutFadeEffects(); }
        }

        internal void Hide()
        {
            if (Gadget == null) { return; }
            Gadget.HideWithoutFadeEffects();
        }

        internal void Close()
        {
            if (Gadget == null) { return; }
            Gadget.Close();
            // Clearing it makes later calls do nothing until CreateInstance runs again.
            Gadget = null;
        }

        internal void UpdateLocation()
        {
            // A hidden gadget keeps its last recorded position.
            if (Gadget != null && Gadget.Visible) { Location = Gadget.Location; }
        }        
    }
}
