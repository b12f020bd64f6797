using System;
using System.Drawing;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// A clock skin: the face, the hands (each pointing at 12 with its pivot at the image's
    /// centre), the centre dot, the centre on the face and the height of the clock's name.
    /// </summary>
    [Serializable]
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
            Serializer.ToFile(path, this);
        }

        /// <summary>
        /// Null when the file is missing or is no skin.
        /// </summary>
        public static ClockData Load(string path)
        {
            return Serializer.FromFile<ClockData>(path);
        }
    }
}
