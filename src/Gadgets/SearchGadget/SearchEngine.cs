using System;
using System.Drawing;

namespace DalvaRia.Sidebar.Gadgets.SearchGadget
{
    [Serializable]
    internal class SearchEngine
    {
        public Image SearchIcon { get; set; }
    }
}
