using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using DalvaRia.Sidebar.Properties;
using DalvaRia.Sidebar.Settings;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// The clock skins: eight built-in ones (indexes 0 to 7, "trad" first), then the custom ones
    /// whose files the "CUSTOM_CLOCKS" setting lists.
    /// </summary>
    internal static class ClockDataExtensions
    {
        internal const int BUILT_IN_COUNT = 8;

        private const string CUSTOM_KEY = "CUSTOM_CLOCKS";

        /// <summary>
        /// The built-in faces after "trad" and their hands' colour; the art is missing, so they
        /// are plain placeholders drawn here.
        /// </summary>
        private static readonly Color[][] _builtInColors =
        {
            new[] { Color.SteelBlue, Color.White },
            new[] { Color.DarkSlateGray, Color.Gold },
            new[] { Color.Maroon, Color.White },
            new[] { Color.WhiteSmoke, Color.Black },
            new[] { Color.DarkGreen, Color.White },
            new[] { Color.Black, Color.OrangeRed },
            new[] { Color.Lavender, Color.Indigo },
        };

        public static int GetCount(SettingsManager settings)
        {
            return BUILT_IN_COUNT + GetCustomClocks(settings).Count;
        }

        public static bool IsCustom(int index)
        {
            return index >= BUILT_IN_COUNT;
        }

        /// <summary>
        /// Null past the last skin, for a custom skin whose file is gone, and when a built-in
        /// skin is asked for editing (only custom skins are edited).
        /// </summary>
        public static ClockData LoadClock(int index, SettingsManager settings, bool forEditing)
        {
            if (!IsCustom(index))
                return forEditing ? null : GetBuiltInClock(index);

            List<string> clocks = GetCustomClocks(settings);
            return index - BUILT_IN_COUNT < clocks.Count ? ClockData.Load(clocks[index - BUILT_IN_COUNT]) : null;
        }

        /// <summary>
        /// Drops a custom skin: its file and its entry in the settings, which are saved.
        /// </summary>
        public static void DeleteAtIndex(int index, SettingsManager settings)
        {
            List<string> clocks = GetCustomClocks(settings);
            string path = clocks[index - BUILT_IN_COUNT];
            if (File.Exists(path))
                File.Delete(path);

            clocks.RemoveAt(index - BUILT_IN_COUNT);
            settings.WriteObject<List<string>>(CUSTOM_KEY, clocks);
            settings.Save();
        }

        private static List<string> GetCustomClocks(SettingsManager settings)
        {
            return settings.ReadObject<List<string>>(CUSTOM_KEY, new List<string>());
        }

        private static ClockData GetBuiltInClock(int index)
        {
            Color hands = index == 0 ? Color.Black : _builtInColors[index - 1][1];
            Bitmap face = index == 0 ? Resources.trad : new Bitmap(131, 141);
            if (index != 0)
            {
                using (Graphics g = Graphics.FromImage(face))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.Clear(Color.Transparent);
                    using (Brush brush = new SolidBrush(_builtInColors[index - 1][0]))
                        g.FillEllipse(brush, 5, 10, 121, 121);
                }
            }

            return new ClockData
            {
                Background = face,
                Pointer_h = DrawHand(5, 32, hands),
                Pointer_m = DrawHand(3, 46, hands),
                Pointer_s = DrawHand(1, 52, Color.Red),
                Pointer_dot = DrawHand(9, 0, hands),
                CenterPoint = new Point(65, 70),
                NameY = 95
            };
        }

        /// <summary>
        /// A hand as long as given, pointing at 12 from the image's centre; length 0 gives a dot.
        /// </summary>
        private static Bitmap DrawHand(int width, int length, Color color)
        {
            Bitmap hand = new Bitmap(width + 2, length * 2 + width + 2);
            using (Graphics g = Graphics.FromImage(hand))
            using (Brush brush = new SolidBrush(color))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                int centre = hand.Height / 2;
                if (length == 0)
                    g.FillEllipse(brush, 1, centre - width / 2, width, width);
                else
                    g.FillRectangle(brush, 1, centre - length, width, length + 2);
            }
            return hand;
        }
    }
}
