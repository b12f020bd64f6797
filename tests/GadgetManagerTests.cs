/*
 * Exercises the gadget manager's lists of installed gadgets and placed instances. The tests cover
 * instances saved by Exit and restored by Load with their locations and per-instance settings, the
 * spot a new instance gets, tile clicks in the main window, and the log switch. Each placing test
 * starts and ends with CloseAll, because ActiveGadgets is shared static state that would otherwise
 * carry instances from one test to the next.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadget_Manager;
using DalvaRia.Sidebar.Gadgets;
using Xunit;

namespace DalvaRia.Sidebar.Tests
{
    public class GadgetManagerTests
    {
        /// <summary>
        /// Reloads the installed list and picks the gadget whose DllPath matches; Single fails the
        /// test if none or several match.
        /// </summary>
        internal static ManagerGadgetObject Installed(string dllPath)
        {
            GadgetManager.Load();
            return GadgetManager.Gadgets.Single(g => g.DllPath == dllPath);
        }

        internal static void CloseAll()
        {
            // Copied to an array first, since closing an instance removes it from ActiveGadgets
            // while the loop runs.
            foreach (ManagerActiveGadgetObject active in GadgetManager.ActiveGadgets.ToArray())
                active.Close();
        }

        [Fact]
        public void PlacedGadgetsComeBackAtTheNextStartWhereTheyWereWithTheirOwnSettings()
        {
            CloseAll();
            ManagerGadgetObject calendar = Installed("__calendar");
            // Eleven built-in gadgets are expected among the installed ones.
            Assert.Equal(11, GadgetManager.Gadgets.Count(g => g.IsNative));

            GadgetManager.AddGadgetToActive(calendar);
            GadgetManager.AddGadgetToActive(calendar);
            ManagerActiveGadgetObject[] placed = GadgetManager.ActiveGadgets.ToArray();
            Assert.Equal(2, placed.Length);
            placed[0].Gadget.Location = new Point(321, 123);
            placed[0].Gadget.Settings.WriteBool("MondayFirst", false);
            placed[0].Gadget.Settings.Save();
            // Exit writes out the placed instances, so that Load can bring them back in the same
            // order.
            GadgetManager.Exit();

            // The next start, as Program.Main does it.
            GadgetManager.Load();
            ManagerActiveGadgetObject[] restored = GadgetManager.ActiveGadgets.ToArray();
            Assert.Equal(2, restored.Length);
            Assert.IsType<Calendar>(restored[0].Gadget);
            Assert.Equal(new Point(321, 123), restored[0].Gadget.Location);
            Assert.False(restored[0].Gadget.Settings.ReadBool("MondayFirst", true));
            // The second instance never had MondayFirst written, so reading it with default true
            // shows its settings are kept apart from the first's.
            Assert.True(restored[1].Gadget.Settings.ReadBool("MondayFirst", true));
            Assert.True(GadgetManager.Gadgets.Single(g => g.DllPath == "__calendar").IsNative);

            // A gadget's own close button ends its instance.
            restored[1].Gadget.Close();
            // After a Close, Load restores only the remaining instance.
            GadgetManager.Load();
            Assert.Single(GadgetManager.ActiveGadgets);
            CloseAll();
        }

        [Fact]
        public void ANewGadgetTakesTheFirstSpotThatNoGadgetOnTheDesktopStandsOn()
        {
            CloseAll();
            ManagerGadgetObject uptime = Installed("__uptime");
            for (int i = 0; i < 3; i++)
                GadgetManager.AddGadgetToActive(uptime);
            Point[] spots = GadgetManager.ActiveGadgets.Select(a => a.Gadget.Location).ToArray();
            Assert.Equal(3, spots.Distinct().Count());

            // Closing the first instance frees its spot. Of the two instances added next, the
            // first (index 2 in the list after the removal) must take that freed spot, and the
            // second a new fourth one.
            GadgetManager.ActiveGadgets[0].Gadget.Close();
            GadgetManager.AddGadgetToActive(uptime);
            GadgetManager.AddGadgetToActive(uptime);
            Point[] now = GadgetManager.ActiveGadgets.Select(a => a.Gadget.Location).ToArray();
            Assert.Equal(4, now.Distinct().Count());
            Assert.Equal(spots[0], now[2]);
            CloseAll();
        }

        [Fact]
        public void ClickingATileChecksItAloneAndADoubleClickPlacesItsGadget()
        {
            CloseAll();
            GadgetManager.Load();
            using (MainForm main = new MainForm(new UpdateChecker()))
            {
                Control panel = main.Controls.OfType<FlowLayoutPanel>().Single();
                GadgetButton[] tiles = panel.Controls.OfType<GadgetButton>().ToArray();
                Assert.Equal(GadgetManager.Gadgets.Count, tiles.Length);

                MethodInfo click = typeof(GadgetButton).GetMethod("GadgetButton_MouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
                MethodInfo doubleClick = typeof(GadgetButton).GetMethod("GadgetButton_MouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
                // The handlers are private, so they are called by reflection with a null sender
                // and null event arguments.
                click.Invoke(tiles[0], new object[] { null, null });
                click.Invoke(tiles[1], new object[] { null, null });
                // Clicking tile 1 after tile 0 leaves only tile 1 checked.
                Assert.Equal(new[] { false, true }, tiles.Take(2).Select(t => t.IsChecked()));

                doubleClick.Invoke(tiles[1], new object[] { null, null });
                // The double-click places gadget 1, which is the only active instance since
                // CloseAll ran first.
                Assert.Equal(GadgetManager.Gadgets[1].UniquegadgetId, GadgetManager.ActiveGadgets.Single().GadgetId);
            }
            CloseAll();
        }

        [Fact]
        public void LogIsWrittenOnlyWhileWriteLogIsOnAndOpensInTheEditor()
        {
            string log = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvaRia\SideBar\log.txt";
            // With WRITE_LOG off the line is dropped; with it on, the line is appended to log.txt
            // under the application data folder.
            GadgetManager.Settings.WriteBool("WRITE_LOG", false);
            Logger.WriteLog("Test", "while off");
            GadgetManager.Settings.WriteBool("WRITE_LOG", true);
            Logger.WriteLog("Test", "while on");

            string text = File.ReadAllText(log);
            Assert.Contains("while on", text);
            Assert.DoesNotContain("while off", text);

            // The file named by SIDEBAR_STUB_LOG is expected to receive the log's text once
            // OpenLogFile opens it. It is deleted first so the wait sees a fresh file, polled for
            // up to 5 seconds, then given 200 ms more for the writing to finish.
            string opened = Environment.GetEnvironmentVariable("SIDEBAR_STUB_LOG");
            File.Delete(opened);
            Logger.OpenLogFile();
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
                System.Threading.Thread.Sleep(100);
            System.Threading.Thread.Sleep(200);
            Assert.Contains("while on", File.ReadAllText(opened));
        }
    }
}
