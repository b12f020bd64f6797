/*
 * Serves a generated RSS feed from a local Python web server shared by the whole test class. The
 * tests check that the feed reader takes its fields, that the RSS gadget pages through and opens
 * items, and that the slide show gadget keeps its interval and cycles through the pictures of a
 * folder. The fixture writes the feed before starting the process and returns only once the feed
 * can be read, so each test can use Address at once.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadgets;
using DalvaRia.Sidebar.Gadgets.RSSGadget;
using Xunit;

namespace DalvaRia.Sidebar.Tests
{
    /// <summary>
    /// The web server stand-in on a folder of its own, holding a feed of six items (the third
    /// without a guid).
    /// </summary>
    public sealed class FeedServer : IDisposable
    {
        private readonly Process _server;

        public FeedServer()
        {
            string folder = Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // Six items with pubDate hours 01 to 06; item 3 gets no guid element, so one field is
            // left unset.
            string items = "";
            for (int i = 1; i <= 6; i++)
                items += "<item><title>Story " + i + "</title><link>http://news.example/story/" + i + "</link>"
                    + (i == 3 ? "" : "<guid>story-" + i + "</guid>") + "<pubDate>Mon, 14 Dec 2026 0" + i + ":00:00 GMT</pubDate></item>";
            File.WriteAllText(Path.Combine(folder, "feed.xml"),
                "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Example News</title><link>http://news.example/</link>" + items + "</channel></rss>");

            // The port is drawn from 20000 to 39999; the script, four folders above the test
            // output folder, gets the feed folder and the port as its arguments.
            int port = 20000 + new Random().Next(20000);
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
            _server = Process.Start(new ProcessStartInfo("python3", Path.Combine(stubs, "webserver.py") + " " + folder + " " + port) { UseShellExecute = false });
            Proxy = "http://127.0.0.1:" + port;
            Address = Proxy + "/feed.xml";
            // Polls up to 50 times, 100 ms apart (about 5 seconds), until the reader gets items,
            // which means the server answers; if it never does, the constructor still returns and
            // the tests fail on their own asserts.
            for (int i = 0; i < 50 && RssManager.GetRssItems(Address).Count == 0; i++)
                Thread.Sleep(100);
        }

        public string Folder { get; private set; }

        public string Proxy { get; private set; }

        public string Address { get; private set; }

        public void Dispose()
        {
            _server.Kill();
        }
    }

    /// <summary>
    /// IClassFixture gives every test of this class the same FeedServer, created before the first
    /// test and disposed after the last.
    /// </summary>
    public class FeedTests : IClassFixture<FeedServer>
    {
        private readonly FeedServer _feed;

        public FeedTests(FeedServer feed)
        {
            _feed = feed;
        }

        [Fact]
        public void ItemsAreReadFromTheServedFeedWithMissingFieldsLeftUnset()
        {
            Assert.Equal("Example News", RssManager.GetRssInfo(_feed.Address).Title);
            var items = RssManager.GetRssItems(_feed.Address);
            Assert.Equal(6, items.Count);
            Assert.Equal("http://news.example/story/3", items[2].Link);
            // Story 3 was written without a guid, so the reader leaves Guid null.
            Assert.Null(items[2].Guid);
            Assert.Equal("story-4", items[3].Guid);

            // A path the server does not have yields an empty list, not an exception.
            Assert.Empty(RssManager.GetRssItems(_feed.Address.Replace("feed.xml", "missing.xml")));
        }

        /// <summary>
        /// Checks the condition up to 100 times, 50 ms apart, running Application.DoEvents each
        /// time so that work posted to this thread can run; on time-out it returns without failing.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void TheGadgetPagesThroughTheItemsAndOpensTheClickedOne()
        {
            using (RSS rss = new RSS())
            {
                rss.Settings.WriteString("feed_url", _feed.Address);
                rss.ShowWithoutFadeEffects();
                // Six items on two pages, with the last page holding only stories 5 and 6 (row 2
                // opens story 6, row 3 nothing), means four rows a page; rows are 30 pixels tall
                // from y = 26, so 26 + 30 + 5 falls in the second row.
                WaitFor(() => rss.PageCount == 2);
                Assert.Equal(2, rss.PageCount);

                // Next twice stays on the last page; previous three times on the first.
                Input.Press(rss, 185, 155);
                Input.Press(rss, 185, 155);
                Assert.Equal("http://news.example/story/6", SearchTests.Opened(() => Input.Press(rss, 50, 26 + 30 + 5)));
                Assert.Null(SearchTests.Opened(() => Input.Press(rss, 50, 26 + 2 * 30 + 5)));
                for (int i = 0; i < 3; i++)
                    Input.Press(rss, 12, 155);
                Assert.Equal("http://news.example/story/1", SearchTests.Opened(() => Input.Press(rss, 50, 30)));
            }
        }

        [Fact]
        public void EachIntervalTypedInTheSlideShowSettingsIsTaken()
        {
            using (Slider slider = new Slider())
            {
                // Each value is typed as the text of the dialog's only NumericUpDown just before
                // OK is pressed, and each one must be saved, not only the first.
                foreach (string typed in new[] { "2", "4", "3" })
                {
                    PackageTests.Answering("OK", slider.ShowSettings, dialog => PackageTests.AllControls(dialog).OfType<NumericUpDown>().Single().Text = typed);
                    Assert.Equal(int.Parse(typed), slider.Settings.ReadInt(SliderSettings.INTERVAL_KEY, 0));
                }
            }
        }

        [Fact]
        public void TheSlideShowShowsThePicturesOfItsFolderInTurnAndPassesOverOtherFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (Color color in new[] { Color.Red, Color.Blue })
            {
                using (Bitmap bitmap = new Bitmap(30, 20))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                        g.Clear(color);
                    bitmap.Save(Path.Combine(folder, color.Name + ".png"), ImageFormat.Png);
                }
            }
            // A .jpg that is not an image and a .txt file sit beside the two pictures; the slide
            // show must pass over both.
            File.WriteAllText(Path.Combine(folder, "broken.jpg"), "not a picture");
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a picture");

            using (Slider slider = new Slider())
            {
                slider.Settings.WriteString("folder", folder);
                slider.ShowWithoutFadeEffects();
                Color[] shown = new Color[4];
                for (int i = 0; i < shown.Length; i++)
                {
                    using (Bitmap view = new Bitmap(slider.Width, slider.Height))
                    {
                        slider.DrawToBitmap(view, new Rectangle(Point.Empty, slider.Size));
                        shown[i] = view.GetPixel(slider.Width / 2, slider.Height / 2);
                    }
                    slider.NextSlide();
                }
                // With only two showable pictures the slides alternate, so frames 0 and 2 match,
                // frames 1 and 3 match, and frames 0 and 1 differ; which colour comes first is not
                // fixed.
                Assert.NotEqual(shown[0].ToArgb(), shown[1].ToArgb());
                Assert.Equal(shown[0].ToArgb(), shown[2].ToArgb());
                Assert.Equal(shown[1].ToArgb(), shown[3].ToArgb());
                Assert.Contains(shown[0].ToArgb(), new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() });
            }
        }
    }
}
