/*
 * Base WinForms control for a settings page; it holds a settings manager and offers overridable
 * save, cancel, unload and title hooks that do nothing by default.
 */
using System.Windows.Forms;
using DalvaRia.Sidebar.Settings;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar
{
    public class SettingPanel : UserControl
    {
        private SettingsManager settingsManager;

        public SettingsManager Settings
        {
            get
            {
                return this.settingsManager;
            }
            set
            {
                this.settingsManager = value;
            }
        }

        public virtual void Save()
        {
        }

        /// <summary>
        /// Returns true unless a subclass overrides it.
        /// </summary>
        public virtual bool CanSave()
        {
            return true;
        }

        public virtual void Cancel()
        {
        }

        public virtual string GetTitle()
        {
            return "Settings";
        }

        public virtual void UnloadControl()
        {
        }
    }
}
