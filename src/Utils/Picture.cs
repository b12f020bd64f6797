using System.Drawing;
using System.IO;

namespace DalvaRia.Sidebar.Utils
{
    internal static class Picture
    {
        /// <summary>
        /// A picture file read through managed file I/O: GDI+ opens paths natively, so a path
        /// with backslashes fails there under Mono. The file is not kept open.
        /// </summary>
        internal static Bitmap FromFile(string path)
        {
            using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(path)))
            using (Image image = Image.FromStream(stream))
                return new Bitmap(image);
        }
    }
}
