/*
 * Edits the Search gadget's list of engines and which one is current, kept in the settings under
 * "search_engines" and "current_engine". On Load the stored list, or the defaults when none is
 * stored, goes into _engines and is shown in the list box. Add and Remove change only _engines and
 * then refill the list box, so list box index i is always engine i. Nothing is written back until
 * Save stores both the list and the selected index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadgets.SearchGadget;
using DalvaRia.Sidebar.Properties;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// The Search gadget's settings: the engine it searches with, and adding and removing
    /// engines.
    /// </summary>
    internal class SearchSettings : SettingPanel
    {
        private readonly ListBox lbEngines;
        private readonly TextBox txtName;
        private readonly TextBox txtAddress;
        /// <summary>
        /// Null until Load runs; Add, Remove and Save all assume Load has filled it.
        /// </summary>
        private List<SearchEngine> _engines;

        public SearchSettings()
        {
            Label label1 = new Label { Text = "Search with:", Location = new Point(12, 12), AutoSize = true };
            lbEngines = new ListBox { Location = new Point(12, 32), Size = new Size(268, 95) };
            Button btnRemove = new Button { Text = "Remove", Location = new Point(205, 132) };
            Label label2 = new Label { Text = "New engine: name, and address with {0} for the words", Location = new Point(12, 158), Size = new Size(268, 30) };
            txtName = new TextBox { Location = new Point(12, 190), Size = new Size(268, 20) };
            txtAddress = new TextBox { Location = new Point(12, 216), Size = new Size(268, 20), Text = "https://" };
            Button btnAdd = new Button { Text = "Add", Location = new Point(205, 242) };

            btnRemove.Click += btnRemove_Click;
            btnAdd.Click += btnAdd_Click;
            Controls.AddRange(new Control[] { label1, lbEngines, btnRemove, label2, txtName, txtAddress, btnAdd });
            Size = new Size(292, 276);

            Load += SearchSettings_Load;
        }

        private void SearchSettings_Load(object sender, EventArgs e)
        {
            // ReadObject gets null as its default, so the ?? falls back to the defaults only when
            // no list is stored.
            _engines = Settings.ReadObject<List<SearchEngine>>("search_engines", null) ?? SearchManager.GetDefaultEngines();
            ShowEngines();
            int current = Settings.ReadInt("current_engine", 0);
            // Clamps the stored index into the list: with 3 engines a stored 7 gives Min(7, 2) =
            // 2, and a stored -4 gives Max(0, -4) = 0.
            lbEngines.SelectedIndex = Math.Max(0, Math.Min(current, _engines.Count - 1));
        }

        private void ShowEngines()
        {
            // Rebuilt from scratch each time, so items and engines never drift out of order.
            lbEngines.Items.Clear();
            foreach (SearchEngine engine in _engines)
                lbEngines.Items.Add(engine.Name);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // A name of only spaces is refused, and so is an address with no {0} for the words to
            // go into.
            if (txtName.Text.Trim() == "" || !txtAddress.Text.Contains("{0}"))
            {
                MessageBox.Show("Give the engine a name, and an address with {0} where the words go.", GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The icon is the shared search_normal bitmap from Resources, so every added engine
            // holds the same Bitmap object.
            _engines.Add(new SearchEngine { Name = txtName.Text.Trim(), SearchUrl = txtAddress.Text.Trim(), SearchIcon = Resources.search_normal });
            ShowEngines();
            // The new engine is always last, so it is selected.
            lbEngines.SelectedIndex = _engines.Count - 1;
            txtName.Text = "";
            // Back to the panel's starting text, ready for another engine.
            txtAddress.Text = "https://";
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The last engine stays, so there is always one to search with.
            int index = lbEngines.SelectedIndex;
            // An index of -1 means nothing is selected.
            if (index < 0 || _engines.Count == 1)
                return;

            _engines.RemoveAt(index);
            ShowEngines();
            // Keeps the selection at the same place, or moves it to the new last engine: removing
            // index 2 of 3 leaves 2 engines and selects Min(2, 1) = 1.
            lbEngines.SelectedIndex = Math.Min(index, _engines.Count - 1);
        }

        public override void Save()
        {
            Settings.WriteObject<List<SearchEngine>>("search_engines", _engines);
            // Stores 0 rather than -1 when nothing is selected.
            Settings.WriteInt("current_engine", Math.Max(0, lbEngines.SelectedIndex));
            Settings.Save();
        }

        public override string GetTitle()
        {
            return "Search Settings";
        }
    }
}
