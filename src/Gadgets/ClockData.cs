using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalvaRia.Sidebar.Settings;

namespace DalvaRia.Sidebar.Gadgets
{
    internal class ClockData
    {
        public Image Pointer_h { get; set; }
        public Image Pointer_m { get; set; }
        public Image Pointer_s { get; set; }
        public Image Pointer_dot { get; set; }
        public Image Background { get; set; }
        public Point CenterPoint { get; set; }
        public int NameY { get; set; }

        public void Save(string path)
        {
            throw new NotImplementedException();
        }
    }

    internal static class ClockDataExtensions
    {
        public static int GetCount(SettingsManager settings)
        {
            throw new NotImplementedException();
        }

        public static ClockData LoadClock(int index, SettingsManager settings, bool editable)
        {
            throw new NotImplementedException();
        }

        public static bool IsCustom(int index)
        {
            throw new NotImplementedException();
        }

        public static void DeleteAtIndex(int index, SettingsManager settings)
        {
            throw new NotImplementedException();
        }
    }

    internal class ClockPointer
    {
        public ClockPointer(Image image)
        {
            throw new NotImplementedException();
        }

        public void Draw(Graphics g, float angle, Point center)
        {
            throw new NotImplementedException();
        }
    }

    internal class ClockSkinCreator : Form
    {
        public bool AddMode { get; set; }
        public ClockData Data { get; set; }

        public void LoadClockImages(ClockData data)
        {
            throw new NotImplementedException();
        }
    }
}
