/*
 * Stretches an optional image over the control's bounds. Setting Image repaints at once.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Controls
{
    /// <summary>
    /// Shows an image stretched over its bounds.
    /// </summary>
    public class GPictureBox : GControl
    {
        private Image _image;

        public GPictureBox()
        {
            Paint += GPictureBox_Paint;
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                Refresh();
            }
        }

        private void GPictureBox_Paint(object sender, PaintEventArgs e)
        {
            // A null image leaves the area unpainted.
            if (_image != null)
                e.Graphics.DrawImage(_image, e.ClipRectangle.X, e.ClipRectangle.Y, Size.Width, Size.Height);
        }
    }
}
