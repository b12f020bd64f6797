using System.Drawing;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// A clock hand: its image, pointing at 12, turned about the image's centre.
    /// </summary>
    internal class ClockPointer
    {
        private readonly Image _image;

        public ClockPointer(Image image)
        {
            _image = image;
        }

        /// <summary>
        /// Draws the hand turned clockwise by angle degrees, its pivot on the centre.
        /// </summary>
        public void Draw(Graphics g, float angle, Point centre)
        {
            if (_image == null)
                return;

            var state = g.Save();
            g.TranslateTransform(centre.X, centre.Y);
            g.RotateTransform(angle);
            g.DrawImage(_image, -_image.Width / 2f, -_image.Height / 2f, _image.Width, _image.Height);
            g.Restore(state);
        }
    }
}
