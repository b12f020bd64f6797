/*
 * Checks the analogue clock gadget: the hand angles computed from a time, the hands drawn for the
 * time of a chosen zone, the zone saved from the settings dialog, and a skin list of eight
 * built-in faces followed by custom skin files named in the settings. The drawing test writes its
 * settings before showing the gadget, then reads pixels back from a bitmap the gadget draws itself
 * into.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DalvaRia.Sidebar.Gadgets;
using DalvaRia.Sidebar.Settings;
using Xunit;

namespace DalvaRia.Sidebar.Tests
{
    public class ClockTests
    {
        [Fact]
        public void HandsTurnWithTheTime()
        {
            // Angles are degrees clockwise from twelve, in the order hour, minute, second. For
            // 22:08:30 the hour hand is 10 × 30 + 8.5 × 0.5 = 304.25, the minute hand 8 × 6 + 30 ×
            // 0.1 = 51 and the seconds hand 30 × 6 = 180.
            Assert.Equal(new[] { 304.25f, 51f, 180f }, Clock.GetHandAngles(new DateTime(2026, 1, 1, 22, 8, 30)));
            Assert.Equal(new[] { 90f, 0f, 0f }, Clock.GetHandAngles(new DateTime(2026, 1, 1, 15, 0, 0)));
        }

        /// <summary>
        /// Maps an angle and a distance from the face centre at (65, 70) to a pixel. Sine gives x
        /// and minus cosine gives y because screen y grows downward, so 90 degrees at radius 20 is
        /// (85, 70).
        /// </summary>
        private static Point OnHand(float angle, int radius)
        {
            double radians = angle * Math.PI / 180;
            return new Point(65 + (int)Math.Round(radius * Math.Sin(radians)), 70 - (int)Math.Round(radius * Math.Cos(radians)));
        }

        [Fact]
        public void TheClockShowsTheTimeOfItsZone()
        {
            TimeZoneInfo tokyo = TimeZoneInfo.GetSystemTimeZones().Single(z => z.Id == "Asia/Tokyo");
            using (Clock clock = new Clock())
            {
                // A light face with black hands, and no seconds hand.
                clock.Settings.WriteInt("ClockIndex", 4);
                clock.Settings.WriteBool("ShowSeconds", false);
                clock.Settings.WriteString("TimeZone", tokyo.ToSerializedString());
                clock.ShowWithoutFadeEffects();

                // One instant feeds both expected angle sets, so the Tokyo and UTC hour angles
                // differ only by the zone offset; it is taken just before drawing, and the hour
                // hand moves only half a degree a minute.
                DateTime now = DateTime.UtcNow;
                using (Bitmap shown = new Bitmap(clock.Width, clock.Height))
                {
                    clock.DrawToBitmap(shown, new Rectangle(Point.Empty, clock.Size));
                    float[] there = Clock.GetHandAngles(TimeZoneInfo.ConvertTimeFromUtc(now, tokyo));
                    float[] utc = Clock.GetHandAngles(now);

                    // Twenty pixels out along the Tokyo hour angle lies on the hour hand, which
                    // this face draws black.
                    Point hour = OnHand(there[0], 20);
                    Assert.Equal(Color.Black.ToArgb(), shown.GetPixel(hour.X, hour.Y).ToArgb());
                    if (Math.Abs(utc[0] - there[1]) > 15 && Math.Abs(utc[0] - there[1]) < 345)
                    {
                        Point wrong = OnHand(utc[0], 20);
                        Assert.Equal(Color.WhiteSmoke.ToArgb(), shown.GetPixel(wrong.X, wrong.Y).ToArgb());
                    }
                }
            }
        }

        [Fact]
        public void ASavedZoneThatNoSystemZoneMatchesAnyMoreIsShownAndSavedAsTheLocalOne()
        {
            using (Clock clock = new Clock())
            {
                // Tokyo as older zone data held it.
                clock.Settings.WriteString("TimeZone", TimeZoneInfo.CreateCustomTimeZone("Asia/Tokyo", TimeSpan.FromHours(9), "JST", "JST").ToSerializedString());
                // The settings dialog is opened and OK is pressed, which saves the zone again; the
                // test expects the local zone's serialized form in place of the fixed-offset zone.
                PackageTests.Answering("OK", clock.ShowSettings);
                Assert.Equal(TimeZoneInfo.Local.ToSerializedString(), clock.Settings.ReadString("TimeZone", null));
            }
        }

        [Fact]
        public void CustomSkinsFollowTheEightBuiltInOnesAndAreSavedLoadedAndDeleted()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string skin = Path.Combine(folder, "skin.dat");
            new ClockData { Background = new Bitmap(150, 160), Pointer_h = new Bitmap(8, 70), CenterPoint = new Point(75, 80), NameY = 30 }.Save(skin);

            SettingsManager settings = new SettingsManager(null, null);
            settings.WriteObject("CUSTOM_CLOCKS", new List<string> { skin, Path.Combine(folder, "gone.dat") });

            // Eight built-in faces at indexes 0 to 7 plus the two listed files give 10, even
            // though the second file does not exist.
            Assert.Equal(10, ClockDataExtensions.GetCount(settings));
            Assert.False(ClockDataExtensions.IsCustom(7));
            Assert.True(ClockDataExtensions.IsCustom(8));
            Assert.NotNull(ClockDataExtensions.LoadClock(7, settings, false));
            // With the last argument true, built-in index 7 loads nothing, while custom index 8
            // does.
            Assert.Null(ClockDataExtensions.LoadClock(7, settings, true));

            ClockData loaded = ClockDataExtensions.LoadClock(8, settings, true);
            Assert.Equal(new Size(150, 160), loaded.Background.Size);
            Assert.Equal(new Size(8, 70), loaded.Pointer_h.Size);
            Assert.Null(loaded.Pointer_s);
            Assert.Equal(new Point(75, 80), loaded.CenterPoint);
            Assert.Equal(30, loaded.NameY);
            // Index 9 names the missing file and index 10 lies past the end, so both give null.
            Assert.Null(ClockDataExtensions.LoadClock(9, settings, false));
            Assert.Null(ClockDataExtensions.LoadClock(10, settings, false));

            // Deleting a custom skin removes its file and its entry, bringing the count back to 9.
            ClockDataExtensions.DeleteAtIndex(8, settings);
            Assert.False(File.Exists(skin));
            Assert.Equal(9, ClockDataExtensions.GetCount(settings));
        }
    }
}
