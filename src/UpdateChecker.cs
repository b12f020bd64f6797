using System;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using System.Globalization;
using System.Threading;
using DalvaRia.Sidebar.Properties;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar
{
    /// <summary>
    /// Checks the update server on a worker thread and reports a newer version by tray balloon or
    /// message box. Only one check runs at a time.
    /// </summary>
    internal class UpdateChecker
    {
        /// <summary>
        /// Identifies this application relative to the server
        /// </summary>
        private const string APPLICATION_ID = "sidebar";

        /// <summary>
        /// Current application version
        /// </summary>
        private const float APPLICATION_VERSION = 4.0f;

        /// <summary>
        /// Server URL where to download XML file
        /// </summary>
        private const string SERVER_UPDATE_URL = "http://updates.example/Products/update/update.xml";

        /// <summary>
        /// Download referral URL
        /// </summary>
        private const string DOWNLOADUPDATE_URL = "http://www.download.example";

        /// <summary>
        /// Localized texts are read once, when the instance is created.
        /// </summary>
        private string MESSAGEBOX_MESSAGE = LanguageManager.GetValue("Updates_MsgBoxMessage");
        private string BALLOON_MESSAGE = LanguageManager.GetValue("Updates_BalloonMessage");

        internal enum DisplayMode { MessageBalloon, MessageBox }

        private Thread _versionCheckThread;
        private DisplayMode _displayMode;
        private NotifyIcon _icon;
        private bool _isBusy = false;
        private SynchronizationContext _uiContext;

        #region CheckForUpdates

        /// <summary>
        /// A call made while a check is running starts no new thread and keeps the earlier display
        /// mode. In balloon mode it still makes the tray icon visible.
        /// </summary>
        internal void CheckForUpdates(DisplayMode mode)
        {
            // Hook event
            if (ShowMessage == null)
                ShowMessage += new ShowMessageHandler(UpdateChecker_ShowMessage);

            if (mode == DisplayMode.MessageBalloon)
            {
                // The icon is created once and reused by later checks, so its click handlers are
                // attached only once.
                if (_icon == null)
                {
                    _icon = new NotifyIcon();
                    _icon.BalloonTipText = BALLOON_MESSAGE;
                    _icon.BalloonTipTitle = "Updates found";
                    _icon.Icon = Resources.Icon_83;

                    _icon.BalloonTipClicked += delegate(object sender, EventArgs e) { Shell.Open(DOWNLOADUPDATE_URL); };
                    _icon.DoubleClick += delegate(object sender, EventArgs e) { Shell.Open(DOWNLOADUPDATE_URL); };
                }

                // The icon is shown before the result is known. CheckForUpdatesProcess hides it
                // again on failure or in MessageBox mode.
                _icon.Visible = true;
            }

            // Make the async worker thread
            if (!_isBusy)
            {
                _isBusy = true;
                _displayMode = mode;
                _uiContext = SynchronizationContext.Current ?? new SynchronizationContext();

                _versionCheckThread = new Thread(new ThreadStart(CheckForUpdatesProcess));
                _versionCheckThread.Start();
            }
        }

        /// <summary>
        /// Stops a running check and hides the tray icon. A later balloon-mode check creates a new
        /// icon.
        /// </summary>
        internal void CloseResources()
        {
            if (_versionCheckThread != null)
            {
                _versionCheckThread.Abort();
                _versionCheckThread = null;
                _isBusy = false;
            }
            if (_icon != null)
            {
                _icon.Visible = false;
                _icon.Dispose();
                _icon = null;
            }
        }

        /// <summary>
        /// Runs on the worker thread and waits while ShowMessage is raised on the thread that
        /// started the check (the UI thread). The XML is loaded only after the HEAD request
        /// succeeds.
        /// </summary>
        private void CheckForUpdatesProcess()
        {
            // Do the actual check
            bool resultOk = FileIsOnServer(SERVER_UPDATE_URL) && CheckServerForUpdate(SERVER_UPDATE_URL, APPLICATION_ID, APPLICATION_VERSION);

            // When unsuccesful remove the yellow notify icon
            if ((!resultOk || _displayMode == UpdateChecker.DisplayMode.MessageBox) && _icon != null) _icon.Visible = false;

            // Invoke event
            _uiContext.Send(delegate { ShowMessage(resultOk, _displayMode); }, null);

            // Cleared only after the handler returns, so no new check can start while the message
            // box is open.
            _isBusy = false;
        }

        #endregion

        #region Actions

        /// <summary>
        /// Any exception, including a non-success HTTP status or the 3000 ms timeout, gives false.
        /// </summary>
        private bool FileIsOnServer(string path)
        {
            try
            {
                WebRequest wr = WebRequest.Create(new Uri(path));
                wr.Timeout = 3000;
                wr.Method = "HEAD";

                wr.GetResponse();
                wr.Abort();

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// True only when the server version for item_id is strictly greater. For example, "4.1"
        /// against 4.0 gives true and "4.0" gives false. A missing node, unparsable text or a load
        /// error gives false.
        /// </summary>
        private bool CheckServerForUpdate(string xml_url, string item_id, float app_version)
        {
            try
            {
                // Load XML
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(xml_url);

                // Read the version node
                XmlNode nodeVersion = xDoc.SelectSingleNode("xml/update/tool[@id='" + item_id + "']/version");

                if (nodeVersion != null)
                {
                    // Clone current culture
                    CultureInfo culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();

                    // Set value type to a point format
                    culture.NumberFormat.CurrencyDecimalSeparator = ".";

                    float server_version = float.Parse(nodeVersion.InnerText, NumberStyles.Any, culture);

                    return (server_version > app_version);
                }
                else
                    return false;

            }
            catch { return false; }
        }

        #endregion

        #region ShowMessage

        delegate void ShowMessageHandler(bool success, DisplayMode mode);
        private event ShowMessageHandler ShowMessage;

        /// <summary>
        /// The balloon tip or the message box appears only when a newer version was found.
        /// </summary>
        private void UpdateChecker_ShowMessage(bool success, DisplayMode mode)
        {
            if (mode == DisplayMode.MessageBalloon)
            {
                if (success)
                {
                    _icon.ShowBalloonTip(3);
                }
            }
            else if (success)
            {
                if (MessageBox.Show(MESSAGEBOX_MESSAGE, "Updates found.", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    Shell.Open(DOWNLOADUPDATE_URL);
            }
        }

        #endregion
    }
}
