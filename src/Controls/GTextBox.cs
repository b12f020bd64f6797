/*
 * A one-line text box that appends typed characters and removes the last one on backspace. It
 * repaints on each change and on a press, so the focus border and caret show. When painting, it
 * drops leading characters until the text fits.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Controls
{
    /// <summary>
    /// A one-line text box, typed into while it has the focus.
    /// </summary>
    public class GTextBox : GControl
    {
        private static readonly Font _font = new Font("Segoe UI", 8.25f);
        /// <summary>
        /// Never null, because the setter turns null into an empty string.
        /// </summary>
        private string _text = "";

        public GTextBox()
        {
            CanMove = false;
            Paint += GTextBox_Paint;
            KeyPress += GTextBox_KeyPress;
            // The gadget focuses a control before passing it the press, so this repaint already
            // shows the focused look.
            MouseDown += (sender, e) => Refresh();
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? "";
                Refresh();
            }
        }

        private void GTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace on empty text does nothing, other control characters are ignored, and
            // every key is marked handled.
            if (e.KeyChar == '\b')
            {
                if (_text.Length > 0)
                    Text = _text.Substring(0, _text.Length - 1);
            }
            else if (!char.IsControl(e.KeyChar))
                Text = _text + e.KeyChar;
            e.Handled = true;
        }

        private void GTextBox_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = new Rectangle(e.ClipRectangle.X, e.ClipRectangle.Y, Size.Width - 1, Size.Height - 1);
            e.Graphics.FillRectangle(Brushes.White, r);
            e.Graphics.DrawRectangle(Focused ? Pens.DodgerBlue : Pens.Gray, r);

            // The end of a long text stays in sight, with a caret while focused.
            string shown = _text + (Focused ? "|" : "");
            // Keeps at least one character even if that one alone is too wide.
            while (shown.Length > 1 && e.Graphics.MeasureString(shown, _font).Width > Size.Width - 4)
                shown = shown.Substring(1);
            // Centred vertically using the font's line height.
            e.Graphics.DrawString(shown, _font, Brushes.Black, r.X + 1, r.Y + (Size.Height - _font.Height) / 2);
        }
    }
}
