/*
 * Builds a search engine's results address from typed words and opens it with Shell.Open. Each
 * engine's SearchUrl holds a {0} placeholder, which GetSearchAddress replaces with the trimmed,
 * escaped text. Search returns early for a null engine or blank text, and logs any failure to
 * open.
 */
using System;
using System.Collections.Generic;
using DalvaRia.Sidebar.Properties;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar.Gadgets.SearchGadget
{
    internal static class SearchManager
    {
        public static List<SearchEngine> GetDefaultEngines()
        {
            return new List<SearchEngine>
            {
                new SearchEngine { Name = "Google", SearchUrl = "https://www.google.com/search?q={0}", SearchIcon = Resources.google_icon },
                new SearchEngine { Name = "Bing", SearchUrl = "https://www.bing.com/search?q={0}", SearchIcon = Resources.search_normal },
                new SearchEngine { Name = "DuckDuckGo", SearchUrl = "https://duckduckgo.com/?q={0}", SearchIcon = Resources.search_normal },
                new SearchEngine { Name = "Wikipedia", SearchUrl = "https://en.wikipedia.org/w/index.php?search={0}", SearchIcon = Resources.search_normal }
            };
        }

        /// <summary>
        /// The engine's results address for the words, escaped as one query value.
        /// </summary>
        public static string GetSearchAddress(SearchEngine engine, string text)
        {
            // EscapeDataString escapes spaces and reserved characters, so "c# tips" becomes
            // "c%23%20tips" and the words stay one query value. Every {0} in the address is
            // replaced.
            return engine.SearchUrl.Replace("{0}", Uri.EscapeDataString(text.Trim()));
        }

        /// <summary>
        /// Opens the engine's results for the words in the browser; blank words search nothing.
        /// </summary>
        public static void Search(SearchEngine engine, string text)
        {
            // Null, empty or whitespace-only text returns before any address is built.
            if (engine == null || string.IsNullOrWhiteSpace(text))
                return;

            try
            {
                Shell.Open(GetSearchAddress(engine, text));
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Gadgets.Search", ex.Message);
            }
        }
    }
}
