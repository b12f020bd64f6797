/*
 * A search-box gadget made of a text box, an icon for the current search engine and a button that
 * passes the engine and the typed text to SearchManager. On load, and again whenever the settings
 * dialog closes, it reads the engine list from Settings and stores the defaults when none are
 * saved. It then picks the engine by the saved current_engine id and shows that engine's icon. The
 * order matters: the list must be loaded before an engine is chosen, and an engine must be chosen
 * before the icon is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.Timers;

using DalvaRia.Sidebar.Controls;
using DalvaRia.Sidebar.Gadgets.SearchGadget;

namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed class Search : Gadget
    {
        /// <summary>
        /// Engine list read from Settings; it stays null until the gadget loads.
        /// </summary>
        private List<SearchEngine> searchEngines = null;
        private SearchEngine currentEngine = null;

        private GPictureBox searchIcon;
        private GTextBox searchTbx;
        private GButton searchBtn;

        public Search()
            :
            base(new SearchSettings())
        {
            SetView(Properties.Resources.hdd_background);

            this.Paint += new PaintEventHandler(search_Paint);
            this.Load += new EventHandler(Search_Load);
            this.SettingsDialogClosed += new SettingsDialogClosedEventHandler(Search_SettingsDialogClosed);

            InitializeComponent();

            this.Refresh();
        }

        void Search_Load(object sender, EventArgs e)
        {
            loadSearchEngineSettings();
            int currentId = this.Settings.ReadInt("current_engine", 0);
            loadSearchEngine(currentId);
            refreshSearchEngine();
        }

        private void search_Paint(object sender, PaintEventArgs e)
        {
        }

        private void Search_SettingsDialogClosed(DialogResult dlgr)
        {
            loadSearchEngineSettings();

            int currentId = this.Settings.ReadInt("current_engine", 0);
            loadSearchEngine(currentId);
            refreshSearchEngine();
        }

        private void InitializeComponent()
        {
            searchIcon = new GPictureBox();
            this.searchIcon.Size = new System.Drawing.Size(24, 24);
            this.searchIcon.Location = new System.Drawing.Point(3, 7);
            this.searchIcon.Image = global::DalvaRia.Sidebar.Properties.Resources.google_icon;
            this.Controls.Add(this.searchIcon);

            searchTbx = new GTextBox();
            this.searchTbx.Size = new System.Drawing.Size(68, 19);
            this.searchTbx.Location = new System.Drawing.Point(30,9);
            this.Controls.Add(this.searchTbx);

            searchBtn = new GButton();
            this.searchBtn.Location = new System.Drawing.Point(102, 11);
            this.searchBtn.Size = new System.Drawing.Size(16, 16);
            this.searchBtn.OnLeftClick += new GControl.MouseClickedEventHandler(searchBtn_OnClick);
            this.searchBtn.SetBackgroundForState(
                        GButton.ButtonStates.Normal,
                        global::DalvaRia.Sidebar.Properties.Resources.search_normal);
            this.searchBtn.SetBackgroundForState(
                        GButton.ButtonStates.Hover,
                        global::DalvaRia.Sidebar.Properties.Resources.search_over);
            this.searchBtn.SetBackgroundForState(
                        GButton.ButtonStates.Down,
                        global::DalvaRia.Sidebar.Properties.Resources.search_normal);
            this.Controls.Add(this.searchBtn);
        }

        private void nextBtn_OnRightClick(GControl sender, Point Location)
        {
        }

        private void previousBtn_OnRightClick(GControl sender, Point Location)
        {
        }

        private void searchBtn_OnClick(GControl sender, Point Location)
        {
            SearchManager.Search(currentEngine, this.searchTbx.Text);
        }

        private void loadSearchEngineSettings()
        {
            // A missing or empty saved list is replaced by the default engines, which are also
            // written back so later reads find them.
            List<SearchEngine> list = this.Settings.ReadObject<List<SearchEngine>>("search_engines", null);
            if (list == null || list.Count == 0)
            {
                this.searchEngines = SearchManager.GetDefaultEngines();
                this.Settings.WriteObject<List<SearchEngine>>("search_engines", this.searchEngines);
                this.Settings.Save();
            }
            else
            {
                this.searchEngines = list;
            }
        }

        private void loadSearchEngine(int id)
        {
            // Without a list, the current engine is left as it was.
            if (this.searchEngines == null)
                return;

            // Clamps the saved id into the list: with 3 engines, id 7 selects index 2, and a
            // negative id selects index 0.
            if (id >= this.searchEngines.Count)
            {
                id = this.searchEngines.Count - 1;
                this.currentEngine = this.searchEngines[id];
            }
            else if (id <= 0)
            {
                this.currentEngine = this.searchEngines[0];
            }
            else
            {
                this.currentEngine = this.searchEngines[id];
            }
        }

        private void refreshSearchEngine()
        {
            // Relies on loadSearchEngine having set currentEngine first.
            this.searchIcon.Image = this.currentEngine.SearchIcon;
            this.searchIcon.Refresh();
        }
    }
}
