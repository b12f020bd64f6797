using System;
using System.Drawing;

namespace DalvaRia.Sidebar.Gadget_Manager
{
    /// <summary>
    /// A class that wraps a gadget (contains gadget infomation)
    /// </summary>
    [Serializable]
    class ManagerGadgetObject
    {
        #region Variables
        /// <summary>
        /// Id of this gadget
        /// </summary>
        private string _uniquegadgetId;
        /// <summary>
        /// Thumbnail of the gadget used in the GadgetManager
        /// </summary>
        private Image _icon;
        /// <summary>
        /// Name of the gadget
        /// </summary>
        private string _name;
        /// <summary>
        /// A short description of what the gadgets does
        /// </summary>
        private string _description;
        /// <summary>
        /// Copyrights of the gadget (eg. Name developer; CC)
        /// </summary>
        private string _copyrights;
        /// <summary>
        /// Website/Emailad. of the developer
        /// </summary>
        private string _website;
        /// <summary>
        /// Developers name
        /// </summary>
        private string _developers;
        /// <summary>
        /// Path to the instance (if exist)
        /// </summary>
        private string _dllPath;
        /// <summary>
        /// Hash of the dll, for security reasons
        /// </summary>
        private string _dllHash;
        /// <summary>
        /// Whether the gadget is built in (built-in gadgets can't be removed)
        /// </summary>
        [NonSerialized]
        public bool IsNative = false;
        #endregion
        #region Properties
        public string UniquegadgetId
        {
            get { return _uniquegadgetId; }
            set { _uniquegadgetId = value; }
        }
        public Image Thumbnail
        {
            get { return _icon; }
            set { _icon = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public string CopyRights
        {
            get { return _copyrights; }
            set { _copyrights = value; }
        }
        public string Website
        {
            get { return _website; }
            set { _website = value; }
        }
        public string Developer
        {
            get { return _developers; }
            set { _developers = value; }
        }
        public string DllPath
        {
            get { return _dllPath; }
            set { _dllPath = value; }
        }
        public string DllHash
        {
            get { return _dllHash; }
            set { _dllHash = value; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Gets the instance of the gadget that is packed in this object
        /// </summary>
        /// <returns>Gadget (Instance)</returns>
        public Gadget GetGadget()
        {
            // DllPath names starting with "__" select a built-in gadget; any other value, null
            // included, is passed to GadgetDllLoader with DllHash. Each call returns a new
            // instance.
            switch (DllPath)
            {
                case "__clock":
                    return new DalvaRia.Sidebar.Gadgets.Clock();
                case "__calendar":
                    return new DalvaRia.Sidebar.Gadgets.Calendar();
                case "__hdd":
                    return new DalvaRia.Sidebar.Gadgets.HDD();
                case "__launcher":
                    return new DalvaRia.Sidebar.Gadgets.Launcher();
                case "__media":
                    return new DalvaRia.Sidebar.Gadgets.Player();
                case "__slider":
                    return new DalvaRia.Sidebar.Gadgets.Slider();
                case "__uptime":
                    return new DalvaRia.Sidebar.Gadgets.Uptime();
                case "__rss":
                    return new DalvaRia.Sidebar.Gadgets.RSS();
                case "__bin":
                    return new DalvaRia.Sidebar.Gadgets.Bin();
                case "__search":
                    return new DalvaRia.Sidebar.Gadgets.Search();
                case "__cpu":
                    return new DalvaRia.Sidebar.Gadgets.CPU();
                default:
                    return GadgetDllLoader.LoadGadget(DllPath, DllHash);
            }
        }
        /// <summary>
        /// Gets the installlocation for files when installing a gadget
        /// </summary>
        /// <returns></returns>
        public string GetInstallPath()
        {
            // Ends with a backslash so file names can be appended directly. With ApplicationData
            // "C:\Data" and id "abc" the result is "C:\Data\DalvaRia\SideBar\GadgetData\abc\".
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                           "\\DalvaRia\\SideBar\\GadgetData\\" + UniquegadgetId + "\\";
        }
        /// <summary>
        /// Statrts an instance of this object.
        /// </summary>
        /// <returns></returns>
        public ManagerActiveGadgetObject CreateActiveInstance()
        {
            // GadgetId links back to this gadget, so several active instances of one gadget share
            // it but each gets its own SettingsID and SettingsAccesKey from two separate CreateId
            // calls, plus a start position from PositionHelper.
            return new ManagerActiveGadgetObject()
            {
                GadgetId = UniquegadgetId,
                SettingsID = Security.CreateId(),
                SettingsAccesKey = Security.CreateId(),
                Location = PositionHelper.GetStartPosition()
            };
        }
        #endregion
    }
}
