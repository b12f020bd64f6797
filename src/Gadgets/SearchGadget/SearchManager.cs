using System;
using System.Collections.Generic;

namespace DalvaRia.Sidebar.Gadgets.SearchGadget
{
    internal static class SearchManager
    {
        public static List<SearchEngine> GetDefaultEngines() { throw new NotImplementedException(); }
        public static void Search(SearchEngine engine, string text) { throw new NotImplementedException(); }
    }
}
