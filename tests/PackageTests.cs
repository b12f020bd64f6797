/*
 * Builds gadget packages on the fly, each a zip holding a compiled gadget DLL, a thumbnail and a
 * cwgadget.config that names both and carries the DLL's hash, then installs, places, reloads and
 * removes them through the gadget manager. Confirmation dialogs are answered by Answering, which
 * clicks a button of a given text from a timer while the action's modal dialog runs. File type
 * registration is checked in the current user's registry, and the update check runs against an
 * update.xml served by the shared FeedServer through a proxy.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadget_Manager;
using Ionic.Zip;
using Microsoft.Win32;
using Xunit;

namespace DalvaRia.Sidebar.Tests
{
    public class PackageTests : IClassFixture<FeedServer>
    {
        /// <summary>
        /// Each installed gadget gets a subfolder here named by its UniquegadgetId; the tests count
        /// those subfolders and check that they are gone after removal.
        /// </summary>
        private static readonly string _gadgetData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvaRia\SideBar\GadgetData\";
        private readonly FeedServer _server;

        public PackageTests(FeedServer server)
        {
            _server = server;
        }

        /// <summary>
        /// A .cwgf of a gadget DLL built here, its thumbnail and its cwgadget.config.
        /// </summary>
        private static string Package(string name, bool hashMatches = true, string extraEntry = null)
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string dll = Path.Combine(folder, "Hello.dll");
            // Compiles a one-class gadget against the Sidebar assembly, whose constructor sets a
            // 120 by 40 view; the assert stops the test at once if compiling failed.
            CompilerResults built = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { typeof(Gadget).Assembly.Location, "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll" }, dll),
                "public class HelloGadget : DalvaRia.Sidebar.Gadget { public HelloGadget() { SetView(new System.Drawing.Bitmap(120, 40)); } }");
            Assert.Empty(built.Errors);

            string hash = Security.HashFile(dll, "");
            // The config names the DLL and the thumbnail by their entry names; Me is the developer
            // value that the install test reads back.
            string config = "<cwgadget><name>" + name + "</name><description>Says hello.</description><thumbnail>thumb.png</thumbnail>"
                + "<copyrights>Me</copyrights><website>http://me.example</website><developer>Me</developer>"
                + "<dll>Hello.dll</dll><dllhash>" + (hashMatches ? hash : hash.Replace('A', 'B')) + "</dllhash></cwgadget>";
            string package = Path.Combine(folder, name + ".cwgf");
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("cwgadget.config", config);
                // The DLL goes to the zip's root because the folder argument is empty, so its
                // entry name matches the dll element.
                zip.AddFile(dll, "");
                using (MemoryStream thumbnail = new MemoryStream())
                {
                    new System.Drawing.Bitmap(64, 64).Save(thumbnail, System.Drawing.Imaging.ImageFormat.Png);
                    zip.AddEntry("thumb.png", thumbnail.ToArray());
                }
                // When given, the extra entry is a one-character file under the name passed, which
                // may be a relative path leading out of the extraction folder.
                if (extraEntry != null)
                    zip.AddEntry(extraEntry, "x");
                zip.Save(package);
            }
            return package;
        }

        /// <summary>
        /// Runs the action, pressing the button of that text in each dialog it opens, after first
        /// (when given) has had the dialog.
        /// </summary>
        internal static void Answering(string button, Action action, Action<Form> first = null)
        {
            // A Windows Forms timer ticks on this thread, so it fires only while a message loop
            // runs here, which is the modal dialog the action opens; every 200 ms it looks for a
            // visible button with the given text.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    // OpenForms is copied to an array because a click can close a form and change
                    // the collection; after one click the tick returns, so each tick answers at
                    // most one dialog.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        foreach (Button found in AllControls(form).OfType<Button>().Where(b => b.Text == button && b.Visible))
                        {
                            if (first != null)
                                first(form);
                            found.PerformClick();
                            return;
                        }
                };
                timer.Start();
                // The action runs synchronously, and the timer is disposed when it returns, so no
                // later dialog is answered.
                action();
            }
        }

        internal static Control[] AllControls(Control parent)
        {
            // Lists every control under parent depth first, each before its own children, so
            // buttons inside panels are found too.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c))).ToArray();
        }

        private static ManagerGadgetObject Installed(string name)
        {
            return GadgetManager.Gadgets.SingleOrDefault(g => g.Name == name);
        }

        [Fact]
        public void AnInstalledPackageIsListedAtOncePlacedKeptAndRemoved()
        {
            GadgetManager.Load();
            int changes = 0;
            EventHandler changed = (sender, e) => changes++;
            GadgetManager.GadgetsChanged += changed;
            // Installing must raise GadgetsChanged exactly once; the handler is removed before the
            // later steps so their changes are not counted.
            Answering("Install", () => GadgetManager.ImportGadgetFromFilename(Package("Hello"), true));
            GadgetManager.GadgetsChanged -= changed;
            Assert.Equal(1, changes);

            ManagerGadgetObject hello = Installed("Hello");
            Assert.False(hello.IsNative);
            Assert.Equal("Me", hello.Developer);
            GadgetManager.AddGadgetToActive(hello);
            Assert.Equal("HelloGadget", GadgetManager.ActiveGadgets.Last().Gadget.GetType().Name);
            // Exit saves the placed instance; after Load, the instance with this gadget's id must
            // again be a HelloGadget loaded from the installed DLL.
            GadgetManager.Exit();

            GadgetManager.Load();
            hello = Installed("Hello");
            Assert.Equal("HelloGadget", GadgetManager.ActiveGadgets.Single(a => a.GadgetId == hello.UniquegadgetId).Gadget.GetType().Name);

            // Remove takes the gadget off the list, drops its placed instances and deletes its
            // data folder.
            GadgetManager.Remove(hello);
            Assert.Null(Installed("Hello"));
            Assert.DoesNotContain(GadgetManager.ActiveGadgets, a => a.GadgetId == hello.UniquegadgetId);
            Assert.False(Directory.Exists(_gadgetData + hello.UniquegadgetId));
        }

        [Fact]
        public void CancellingLeavesNothingAndAPackInstallsEachOfItsPackages()
        {
            GadgetManager.Load();
            // Comparing the number of data folders before and after the cancelled install shows
            // that nothing was left on disk.
            int folders = Directory.Exists(_gadgetData) ? Directory.GetDirectories(_gadgetData).Length : 0;
            Answering("Cancel", () => GadgetManager.ImportGadgetFromFilename(Package("Cancelled"), true));
            Assert.Null(Installed("Cancelled"));
            Assert.Equal(folders, Directory.Exists(_gadgetData) ? Directory.GetDirectories(_gadgetData).Length : 0);

            // A .cwgp pack holds .cwgf packages at its root; Answering presses Install in each
            // dialog, one per package.
            string pack = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cwgp");
            using (ZipFile zip = new ZipFile())
            {
                zip.AddFile(Package("First"), "");
                zip.AddFile(Package("Second"), "");
                zip.Save(pack);
            }
            Answering("Install", () => GadgetManager.ImportGadgetFromFilename(pack, true));
            Assert.NotNull(Installed("First"));
            Assert.NotNull(Installed("Second"));
            GadgetManager.Remove(Installed("First"));
            GadgetManager.Remove(Installed("Second"));
        }

        [Fact]
        public void APackageWithAnotherHashIsNotPlacedAndOneClimbingOutOfItsFolderIsNotInstalled()
        {
            GadgetManager.Load();
            Answering("Install", () => GadgetManager.ImportGadgetFromFilename(Package("Tampered", hashMatches: false), true));
            ManagerGadgetObject tampered = Installed("Tampered");
            int active = GadgetManager.ActiveGadgets.Count;
            // Placing the gadget whose hash does not match shows a dialog, answered with OK, and
            // adds no instance.
            Answering("OK", () => GadgetManager.AddGadgetToActive(tampered));
            Assert.Equal(active, GadgetManager.ActiveGadgets.Count);
            GadgetManager.Remove(tampered);

            // The extra entry climbs two levels out of the extraction folder; the whole package is
            // refused, and no escaped.txt appears beside the GadgetData folder.
            string climbing = Package("Climbing", extraEntry: "../../escaped.txt");
            Answering("Install", () => GadgetManager.ImportGadgetFromFilename(climbing, true));
            Assert.Null(Installed("Climbing"));
            Assert.False(File.Exists(Path.GetFullPath(Path.Combine(_gadgetData, "../escaped.txt"))));
        }

        [Fact]
        public void TheFileTypesAreAssociatedOnlyWhileAssociateFilesIsOn()
        {
            GadgetManager.Settings.WriteBool("AssociateFiles", true);
            // CheckSettings applies the setting to the registry: with it on, the pack type's open
            // command runs this executable with the file as a quoted argument, and .cwgf points at
            // the CytaNia type.
            FileAssociation.CheckSettings();
            using (RegistryKey command = Registry.CurrentUser.OpenSubKey(@"Software\Classes\CytaNiaPack\shell\open\command"))
                Assert.Equal("\"" + Application.ExecutablePath + "\" \"%1\"", command.GetValue(""));
            using (RegistryKey extension = Registry.CurrentUser.OpenSubKey(@"Software\Classes\.cwgf"))
                Assert.Equal("CytaNia", extension.GetValue(""));

            GadgetManager.Settings.WriteBool("AssociateFiles", false);
            // Turning the setting off deletes both the .cwgf key and the CytaNia type key.
            FileAssociation.CheckSettings();
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\.cwgf"));
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\CytaNia"));
        }

        /// <summary>
        /// Whether a balloon-mode check against the served update.xml leaves the tray icon shown.
        /// </summary>
        private bool OffersUpdate(string version)
        {
            // The server serves its folder, so this file answers the request for
            // Products/update/update.xml.
            Directory.CreateDirectory(Path.Combine(_server.Folder, "Products/update"));
            File.WriteAllText(Path.Combine(_server.Folder, "Products/update/update.xml"),
                "<xml><update><tool id=\"sidebar\"><version>" + version + "</version></tool></update></xml>");

            // As Program.Main does it: the main window first, then the check.
            UpdateChecker checker = new UpdateChecker();
            using (new MainForm(checker))
            {
                checker.CheckForUpdates(UpdateChecker.DisplayMode.MessageBalloon);
                FieldInfo busy = typeof(UpdateChecker).GetField("_isBusy", BindingFlags.Instance | BindingFlags.NonPublic);
                // The result is shown on this thread, so the check waits until this thread takes
                // its messages.
                Thread.Sleep(1000);
                // After DoEvents lets the result through, the loop polls for up to 5 seconds until
                // _isBusy clears.
                Assert.True((bool)busy.GetValue(checker));
                for (int i = 0; i < 100 && (bool)busy.GetValue(checker); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.False((bool)busy.GetValue(checker));
                // A visible tray icon means the download is offered; CloseResources is called
                // before the method returns.
                bool shown = ((NotifyIcon)typeof(UpdateChecker).GetField("_icon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(checker)).Visible;
                checker.CloseResources();
                return shown;
            }
        }

        [Fact]
        public void TheUpdateCheckOffersTheDownloadOnlyForANewerVersion()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Every web request goes through the fixture's server as a proxy, so the check fetches
            // the update.xml written above; the previous proxy is put back in finally.
            WebRequest.DefaultWebProxy = new WebProxy(_server.Proxy);
            try
            {
                // A newer 4.1 must be offered, and an older 3.9 must not.
                Assert.True(OffersUpdate("4.1"));
                Assert.False(OffersUpdate("3.9"));
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }
    }
}
