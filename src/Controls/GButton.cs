/*
 * Draws a button from one image per state, choosing the image by the pointer's enter, leave, press
 * and release. Each state change repaints the button, and a state with no image of its own falls
 * back to the normal image when painting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Controls
{
    /// <summary>
    /// A button drawn from one image for each of its states.
    /// </summary>
    public class GButton : GControl
    {
        public enum ButtonStates { Normal, Hover, Down }

        /// <summary>
        /// Indexed by ButtonStates cast to int: Normal 0, Hover 1, Down 2; entries may stay null.
        /// </summary>
        private readonly Image[] _backgrounds = new Image[3];
        private ButtonStates _state = ButtonStates.Normal;

        public GButton()
        {
            CanMove = false;
            Paint += GButton_Paint;
            MouseEnter += (sender, e) => SetState(ButtonStates.Hover);
            MouseLeave += (sender, e) => SetState(ButtonStates.Normal);
            MouseDown += (sender, e) => SetState(ButtonStates.Down);
            // On release the state goes back to Hover only if the pointer is still inside the
            // button's own bounds; otherwise it goes to Normal.
            MouseUp += (sender, e) => SetState(new Rectangle(Point.Empty, Size).Contains(e.Location) ? ButtonStates.Hover : ButtonStates.Normal);
        }

        public Image BackgroundImage
        {
            get { return _backgrounds[(int)ButtonStates.Normal]; }
            set { SetBackgroundForState(ButtonStates.Normal, value); }
        }

        public Image BackgroundImageHover
        {
            get { return _backgrounds[(int)ButtonStates.Hover]; }
            set { SetBackgroundForState(ButtonStates.Hover, value); }
        }

        public Image BackgroundImageDown
        {
            get { return _backgrounds[(int)ButtonStates.Down]; }
            set { SetBackgroundForState(ButtonStates.Down, value); }
        }

        public void SetBackgroundForState(ButtonStates state, Image image)
        {
            _backgrounds[(int)state] = image;
            Refresh();
        }

        private void SetState(ButtonStates state)
        {
            // Repaints only on a real change, so repeated enter or down events for the same state
            // cost nothing.
            if (_state != state)
            {
                _state = state;
                Refresh();
            }
        }

        private void GButton_Paint(object sender, PaintEventArgs e)
        {
            // A state without its own image shows the normal one.
            Image image = _backgrounds[(int)_state] ?? _backgrounds[(int)ButtonStates.Normal];
            // The clip rectangle's origin is where the gadget places this control; the image is
            // stretched to the control's full Size.
            if (image != null)
                e.Graphics.DrawImage(image, e.ClipRectangle.X, e.ClipRectangle.Y, Size.Width, Size.Height);
        }
    }
}
