using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadgets;
using Xunit;

namespace DalvaRia.Sidebar.Tests
{
    public class CalendarTests
    {
        [Fact]
        public void AnImportedBackgroundIsStretchedIntoTheViewAndAMissingOneFallsBackToBuiltIn()
        {
            string picture = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            using (Bitmap bitmap = new Bitmap(40, 30))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.Red);
                bitmap.Save(picture, ImageFormat.Png);
            }

            using (Calendar calendar = new Calendar())
            {
                calendar.Settings.WriteString("Background", picture.Replace('/', '\\'));
                calendar.ShowWithoutFadeEffects();
                using (Bitmap shown = new Bitmap(131, 141))
                {
                    calendar.DrawToBitmap(shown, new Rectangle(0, 0, 131, 141));
                    Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(60, 132).ToArgb());
                }
                Assert.Equal(new Size(131, 141), calendar.Size);
            }

            using (Calendar calendar = new Calendar())
            {
                calendar.Settings.WriteString("Background", picture + ".missing");
                calendar.ShowWithoutFadeEffects();
                Assert.Equal("0", calendar.Settings.ReadString("Background", null));
            }
        }
    }
}
