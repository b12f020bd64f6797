/*
 * Checks how the search gadget turns typed words and the chosen engine into an address to open.
 * SearchWith keeps two default engines and a current index, clicks the form, types and clicks
 * again. Opened then reads the address that was asked for from the log named by SIDEBAR_STUB_LOG.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DalvaRia.Sidebar.Gadgets;
using DalvaRia.Sidebar.Gadgets.SearchGadget;
using Xunit;

namespace DalvaRia.Sidebar.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// What the browser stand-in was asked to open after the action, or null.
        /// </summary>
        internal static string Opened(Action action)
        {
            string log = Environment.GetEnvironmentVariable("SIDEBAR_STUB_LOG");
            File.Delete(log);
            action();
            // Polls every 100 ms for up to 5 s for the log to appear, then waits 100 ms more so
            // the line is fully written. When nothing is opened, as for blank words, the full 5 s
            // pass and null is returned.
            for (int i = 0; i < 50 && !File.Exists(log); i++)
                Thread.Sleep(100);
            Thread.Sleep(100);
            return File.Exists(log) ? File.ReadAllLines(log).Last().Replace("xdg-open ", "") : null;
        }

        private static string SearchWith(int currentEngine, string words)
        {
            using (Search search = new Search())
            {
                // Only the first two default engines are kept, Google at index 0 and Bing at index
                // 1, as the tests below expect.
                search.Settings.WriteObject("search_engines", SearchManager.GetDefaultEngines().Take(2).ToList());
                search.Settings.WriteInt("current_engine", currentEngine);
                search.ShowWithoutFadeEffects();
                Input.Press(search, 40, 15);
                Input.Type(search, words);
                return Opened(() => Input.Press(search, 110, 19));
            }
        }

        [Fact]
        public void TypedWordsOpenTheCurrentEnginesResultsEscaped()
        {
            // Each reserved character is percent-encoded: space as %20, & as %26, % as %25 and ?
            // as %3F.
            Assert.Equal("https://www.bing.com/search?q=cats%20%26%20dogs%20100%25%3F", SearchWith(1, "cats & dogs 100%?"));
        }

        [Fact]
        public void AnEngineIndexOutOfRangeSearchesWithTheNearestEngineAndBlankWordsWithNone()
        {
            // With two engines, 7 is taken as index 1 and -3 as index 0.
            Assert.StartsWith("https://www.bing.com/", SearchWith(7, "x"));
            Assert.StartsWith("https://www.google.com/", SearchWith(-3, "x"));
            Assert.Null(SearchWith(0, "   "));
        }

        [Fact]
        public void TheEnginesAreKeptInTheSettingsOnFirstUse()
        {
            using (Search search = new Search())
            {
                search.ShowWithoutFadeEffects();
                List<SearchEngine> kept = search.Settings.ReadObject<List<SearchEngine>>("search_engines");
                Assert.Equal("Google", kept[0].Name);
                Assert.NotNull(kept[0].SearchIcon);
            }

            // An empty list kept earlier counts as none.
            using (Search search = new Search())
            {
                search.Settings.WriteObject("search_engines", new List<SearchEngine>());
                search.ShowWithoutFadeEffects();
                Assert.Equal("Google", search.Settings.ReadObject<List<SearchEngine>>("search_engines")[0].Name);
            }
        }
    }
}
