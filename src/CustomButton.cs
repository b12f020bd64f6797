/*
 * A PictureBox button that swaps its BackgroundImage on enter, leave, press and release, and shows
 * DisabledImage while Enable is false. Mouse handlers run their base first, so MouseDown and
 * similar events still fire when disabled. Only Click is held back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar
{
    /// <summary>
    /// A picture button for settings panels, with its own images for rest, hover, pressed and
    /// disabled. While not Enable it shows DisabledImage and ignores clicks.
    /// </summary>
    public class CustomButton : PictureBox
    {
        private bool _enable = true;

        public Image ButtonImage { get; set; }

        public Image ButtonHoverImage { get; set; }

        public Image ButtonPressedImage { get; set; }

        public Image DisabledImage { get; set; }

        public bool Enable
        {
            get { return _enable; }
            set
            {
                _enable = value;
                // Shows the rest image right away, so the button does not keep a hover or pressed
                // image after a change.
                ShowImage(value ? ButtonImage : DisabledImage);
            }
        }

        private void ShowImage(Image image)
        {
            // A state with no image keeps whatever image is already shown.
            if (image != null)
                BackgroundImage = image;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (_enable) ShowImage(ButtonHoverImage);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_enable) ShowImage(ButtonImage);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_enable) ShowImage(ButtonPressedImage);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_enable) ShowImage(ButtonHoverImage);
        }

        protected override void OnClick(EventArgs e)
        {
            // Without base.OnClick no Click handler runs while disabled.
            if (_enable)
                base.OnClick(e);
        }
    }
}
