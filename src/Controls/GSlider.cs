/*
 * Maps a press or drag along the control to a value between Minimum and Maximum and paints a
 * track, a filled part up to the thumb, and the thumb. Value clamps every assignment and raises
 * ValueChanged. SetValueFromPoint also raises ValueChangedByUser, so code that sets Value itself
 * can tell its own changes from the user's.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Controls
{
    /// <summary>
    /// A slider from Minimum to Maximum; a vertical one has its Maximum at the top. ValueChanged
    /// comes with every change, ValueChangedByUser only when the user clicks or drags.
    /// </summary>
    public class GSlider : GControl
    {
        public enum Orientations { Horizontal, Vertical }

        private const int THUMB = 7;

        /// <summary>
        /// Starts at 0 whatever Minimum is, until Value is first assigned.
        /// </summary>
        private int _value;
        private bool _dragging;

        public GSlider()
        {
            CanMove = false;
            Orientation = Orientations.Horizontal;
            Paint += GSlider_Paint;
            MouseDown += (sender, e) =>
            {
                // A press both starts the drag and jumps the value to the pointer. Moves count
                // only while held, and MouseUp ends the drag.
                _dragging = true;
                SetValueFromPoint(e.Location);
            };
            MouseMove += (sender, e) =>
            {
                if (_dragging)
                    SetValueFromPoint(e.Location);
            };
            MouseUp += (sender, e) => _dragging = false;
        }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public Orientations Orientation { get; set; }

        /// <summary>
        /// Kept within Minimum..Maximum.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                // Example: with 0..100, 150 becomes 100 and -5 becomes 0. If Minimum exceeds
                // Maximum, the result is always Minimum.
                value = Math.Max(Minimum, Math.Min(Maximum, value));
                if (value != _value)
                {
                    _value = value;
                    Refresh();
                    if (ValueChanged != null)
                        ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ValueChanged;

        public event EventHandler ValueChangedByUser;

        private void SetValueFromPoint(Point location)
        {
            // Example: a width of 101 and X = 50 give 50 / 100 = 0.5, and with 0..10 that rounds
            // to 5. When vertical, Y = 0 gives fraction 1, so the top is Maximum. Positions
            // outside the control are clamped to 0..1.
            float fraction = Orientation == Orientations.Horizontal
                ? (float)location.X / Math.Max(1, Size.Width - 1)
                : 1f - (float)location.Y / Math.Max(1, Size.Height - 1);
            fraction = Math.Max(0f, Math.Min(1f, fraction));

            // Kept so that ValueChangedByUser follows ValueChanged, and only when the clamped
            // value really changed.
            int old = _value;
            Value = Minimum + (int)Math.Round(fraction * (Maximum - Minimum));
            if (_value != old && ValueChangedByUser != null)
                ValueChangedByUser(this, EventArgs.Empty);
        }

        private void GSlider_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = e.ClipRectangle;
            // An empty or inverted range draws the thumb at the start instead of dividing by zero.
            float fraction = Maximum > Minimum ? (float)(_value - Minimum) / (Maximum - Minimum) : 0f;

            if (Orientation == Orientations.Horizontal)
            {
                int y = r.Y + Size.Height / 2;
                // The thumb travels Size.Width - THUMB pixels so it stays inside. The blue fill
                // runs from the left edge up to the thumb.
                int x = r.X + (int)(fraction * (Size.Width - THUMB));
                e.Graphics.FillRectangle(Brushes.DimGray, r.X, y - 1, Size.Width, 3);
                e.Graphics.FillRectangle(Brushes.SteelBlue, r.X, y - 1, x - r.X, 3);
                e.Graphics.FillRectangle(Brushes.WhiteSmoke, x, r.Y + 1, THUMB, Size.Height - 2);
            }
            else
            {
                int x = r.X + Size.Width / 2;
                // Inverted so that Maximum puts the thumb at the top. The blue fill runs from the
                // thumb down to the bottom edge.
                int y = r.Y + (int)((1f - fraction) * (Size.Height - THUMB));
                e.Graphics.FillRectangle(Brushes.DimGray, x - 1, r.Y, 3, Size.Height);
                e.Graphics.FillRectangle(Brushes.SteelBlue, x - 1, y, 3, r.Bottom - y);
                e.Graphics.FillRectangle(Brushes.WhiteSmoke, r.X + 1, y, Size.Width - 2, THUMB);
            }
        }
    }
}
