/*
 * xUnit tests for the Calendar gadget. One test checks that its settings dialog shows the stored
 * values at every opening. One checks that the weekday initials stay Monday-first under a culture
 * whose long date begins with the day. One checks that an imported background fills the view and
 * that a missing one resets the stored value. The tests write real files in the user's application
 * data folder and the temp folder, and use PackageTests helpers to find controls and answer
 * dialogs.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadgets;
using Xunit;

namespace DalvaRia.Sidebar.Tests
{
    public class CalendarTests
    {
        /// <summary>
        /// Writes a solid red 40x30 PNG at the given path and returns that path.
        /// </summary>
        private static string RedPicture(string path)
        {
            using (Bitmap bitmap = new Bitmap(40, 30))
            using (FileStream file = File.Create(path))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.Red);
                bitmap.Save(file, ImageFormat.Png);
            }
            return path;
        }

        private static RadioButton Radio(Form dialog, string text)
        {
            // Single throws unless exactly one radio button has that text, so a renamed or
            // duplicated option fails the test.
            return PackageTests.AllControls(dialog).OfType<RadioButton>().Single(r => r.Text == text);
        }

        [Fact]
        public void TheSettingsShowTheStoredBackgroundAndFirstDayAtEveryOpening()
        {
            // An imported copy, as the settings' import names it, beside a file that is no picture.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvaRia\SideBar\BuildIn\Calendar\";
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "0.png", "not a picture");
            string imported = RedPicture(folder + "1.png");

            using (Calendar calendar = new Calendar())
            {
                calendar.Settings.WriteString("Background", imported);
                calendar.Settings.WriteBool("MondayFirst", false);
                // The first opening checks Monday and is answered with Cancel. The second opening
                // must still show Sunday, so the stored false has to be read again rather than the
                // cancelled choice kept.
                PackageTests.Answering("Cancel", calendar.ShowSettings, dialog => Radio(dialog, "Monday").Checked = true);
                bool sunday = false;
                PackageTests.Answering("OK", calendar.ShowSettings, dialog => sunday = Radio(dialog, "Sunday").Checked);

                Assert.True(sunday);
                // After OK the stored background is still the imported copy's path.
                Assert.Equal(imported, calendar.Settings.ReadString("Background", null));
            }
        }

        [Fact]
        public void TheWeekdayHeaderShowsTheDaysInitialsWhateverTheCulturesLongDate()
        {
            // Saved here so the finally block can restore it for other tests on this thread.
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The British long date begins with the day of the month.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            try
            {
                using (Calendar calendar = new Calendar())
                    foreach (object owner in new object[] { calendar, new CalendarSettings() })
                    {
                        // GetCharForDay is a private instance method, reached by reflection on
                        // both Calendar and CalendarSettings.
                        MethodInfo initial = owner.GetType().GetMethod("GetCharForDay", BindingFlags.Instance | BindingFlags.NonPublic);
                        // Days 1 to 7 must give the initials Monday through Sunday, "MTWTFSS",
                        // with no part coming from the culture's date pattern.
                        Assert.Equal("MTWTFSS", string.Concat(Enumerable.Range(1, 7).Select(day => initial.Invoke(owner, new object[] { day }))));
                    }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AnImportedBackgroundIsStretchedIntoTheViewAndAMissingOneFallsBackToBuiltIn()
        {
            string picture = RedPicture(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png"));

            using (Calendar calendar = new Calendar())
            {
                // Stored with backslashes, whatever separators the temp path had.
                calendar.Settings.WriteString("Background", picture.Replace('/', '\\'));
                calendar.ShowWithoutFadeEffects();
                using (Bitmap shown = new Bitmap(131, 141))
                {
                    calendar.DrawToBitmap(shown, new Rectangle(0, 0, 131, 141));
                    // A point near the bottom of the 131x141 view must be red, which shows the
                    // 40x30 picture was stretched over the whole view.
                    Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(60, 132).ToArgb());
                }
                // The picture's own size does not change the gadget's size.
                Assert.Equal(new Size(131, 141), calendar.Size);
            }

            using (Calendar calendar = new Calendar())
            {
                calendar.Settings.WriteString("Background", picture + ".missing");
                calendar.ShowWithoutFadeEffects();
                // For a file that does not exist, the stored background falls back to "0".
                Assert.Equal("0", calendar.Settings.ReadString("Background", null));
            }
        }
    }
}
