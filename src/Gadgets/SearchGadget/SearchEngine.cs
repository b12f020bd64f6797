using System;
using System.Drawing;

namespace DalvaRia.Sidebar.Gadgets.SearchGadget
{
    /// <summary>
    /// A search engine: its name, its icon and the address of its results, where {0} stands for
    /// the escaped words.
    /// </summary>
    [Serializable]
    internal class SearchEngine
    {
        public string Name { get; set; }

        public string SearchUrl { get; set; }

        public Image SearchIcon { get; set; }
    }
}
