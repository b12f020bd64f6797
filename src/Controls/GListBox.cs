/*
 * Draws a bordered list of text rows that are 14 pixels high and selects a row on a left click.
 * The list owns a GScrollBar that is not one of the gadget's controls, so it forwards mouse events
 * to it itself, shifted into the bar's coordinates, and paints it itself. UpdateScrollBar moves
 * the bar over the rightmost 15 pixels and sizes it from the item count before each hit test and
 * paint. ItemList keeps the selected index in step when rows are removed.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Controls
{
    /// <summary>
    /// A list of text rows; a click on a row selects it. When the rows overflow, a GScrollBar
    /// along the right edge scrolls them.
    /// </summary>
    public class GListBox : GControl
    {
        /// <summary>
        /// Also the divisor when a click's Y is turned into a row, after the 1-pixel top border.
        /// </summary>
        private const int ROW_HEIGHT = 14;

        private static readonly Font _font = new Font("Segoe UI", 8f);

        private readonly GScrollBar _scrollBar;
        private int _selectedIndex = -1;
        /// <summary>
        /// Set when a press starts in the bar's strip, so later moves and the release still reach
        /// the bar after the pointer has left that strip.
        /// </summary>
        private bool _scrollBarPressed;

        public GListBox()
        {
            CanMove = false;
            Items = new ItemList(this);
            BackgroundColor = Color.White;
            TextColor = Color.Black;
            BorderColor = Color.Gray;

            _scrollBar = new GScrollBar(0, 0, 0) { Step = 1 };
            // The bar is painted as part of this list, so a refresh it asks for repaints the whole
            // list.
            _scrollBar.RequestRefresh += (sender, e) => Refresh();

            Paint += GListBox_Paint;
            MouseDown += GListBox_MouseDown;
            MouseMove += (sender, e) =>
            {
                // Moves go to the bar only while it is shown and either held from a press or under
                // the pointer.
                if (ScrollBarShown && (_scrollBarPressed || InScrollBar(e.Location)))
                    _scrollBar.RaiseMouseMove(ToScrollBar(e));
            };
            MouseUp += (sender, e) =>
            {
                if (_scrollBarPressed)
                    _scrollBar.RaiseMouseUp(ToScrollBar(e));
                // Cleared on every release, even one that began outside the bar.
                _scrollBarPressed = false;
            };
            MouseLeave += (sender, e) => _scrollBar.RaiseMouseLeave(ToScrollBar(e));
        }

        /// <summary>
        /// The rows. The selection follows them: clearing them or removing the selected row leaves
        /// none selected, removing a row before it keeps the same row selected. SelectedIndexChanged
        /// is not raised for that.
        /// </summary>
        public Collection<string> Items { get; private set; }

        private class ItemList : Collection<string>
        {
            private readonly GListBox _owner;

            public ItemList(GListBox owner)
            {
                _owner = owner;
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                // Writes the field rather than SelectedIndex, so no refresh or event follows.
                _owner._selectedIndex = -1;
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                // Example: with row 3 selected, removing row 1 leaves the field at 2, which is the
                // same text; removing row 3 leaves it at -1.
                if (index == _owner._selectedIndex)
                    _owner._selectedIndex = -1;
                else if (index < _owner._selectedIndex)
                    _owner._selectedIndex--;
            }
        }

        public Color BackgroundColor { get; set; }

        public Color TextColor { get; set; }

        public Color BorderColor { get; set; }

        /// <summary>
        /// -1 when nothing is selected. A new index raises SelectedIndexChanged.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value != _selectedIndex)
                {
                    _selectedIndex = value;
                    Refresh();
                    if (SelectedIndexChanged != null)
                        SelectedIndexChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// How many rows fit in the box.
        /// </summary>
        public int VisibleRows
        {
            // Example: a height of 72 gives (72 - 2) / 14 = 5 rows. Any height still gives at
            // least 1.
            get { return Math.Max(1, (Size.Height - 2) / ROW_HEIGHT); }
        }

        /// <summary>
        /// The first row shown: the scroll bar's whole travel covers the rows that do not fit.
        /// </summary>
        public int FirstVisibleRow
        {
            get
            {
                // Example: 20 items and 5 visible rows give hidden = 15. A scroll value of 10
                // gives round(10 * 15 / 20) = round(7.5) = 8. Value 20 gives 15, the last full
                // page.
                int hidden = Items.Count - VisibleRows;
                if (hidden <= 0)
                    return 0;
                return Math.Min(hidden, (int)Math.Round((double)_scrollBar.Value * hidden / Items.Count));
            }
        }

        private bool ScrollBarShown
        {
            // The bar appears only when the rows overflow, and clicks and painting depend on it.
            get { return Items.Count > VisibleRows; }
        }

        private void UpdateScrollBar()
        {
            // The bar sits in the parent's coordinates. Its Maximum is the item count and Viewable
            // is the visible row count, and its value is pulled back when items have been removed.
            _scrollBar.Parent = Parent;
            _scrollBar.Location = new Point(Location.X + Size.Width - 15, Location.Y);
            _scrollBar.Size = new Size(15, Size.Height);
            _scrollBar.Maximum = Items.Count;
            _scrollBar.Viewable = VisibleRows;
            if (_scrollBar.Value > Items.Count)
                _scrollBar.Value = Items.Count;
        }

        private bool InScrollBar(Point location)
        {
            // The same 15-pixel strip width that UpdateScrollBar gives the bar.
            return location.X >= Size.Width - 15;
        }

        private MouseEventArgs ToScrollBar(MouseEventArgs e)
        {
            // Only X shifts, since the bar shares the list's top edge.
            return new MouseEventArgs(e.Button, e.Clicks, e.X - (Size.Width - 15), e.Y, e.Delta);
        }

        private void GListBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Updates the bar first, so items added since the last paint count in the hit test.
            UpdateScrollBar();
            if (ScrollBarShown && InScrollBar(e.Location))
            {
                _scrollBarPressed = true;
                _scrollBar.RaiseMouseDown(ToScrollBar(e));
                return;
            }

            // Example: with FirstVisibleRow 8, a click at Y = 30 gives 8 + 29 / 14 = 10. Y = 0 is
            // the border and is rejected below, and so are clicks below the last row.
            int row = FirstVisibleRow + (e.Y - 1) / ROW_HEIGHT;
            if (e.Button == MouseButtons.Left && e.Y >= 1 && row < Items.Count)
                SelectedIndex = row;
        }

        private void GListBox_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.ClipRectangle;
            // Keeps the bar's geometry current before ScrollBarShown and FirstVisibleRow are read.
            UpdateScrollBar();

            using (Brush background = new SolidBrush(BackgroundColor))
                g.FillRectangle(background, r.X, r.Y, Size.Width, Size.Height);

            // Rows are narrowed by the bar's width only when the bar is drawn.
            int textWidth = Size.Width - (ScrollBarShown ? 15 : 0);
            int first = FirstVisibleRow;
            using (Brush text = new SolidBrush(TextColor))
            {
                for (int i = first; i < Items.Count && i < first + VisibleRows; i++)
                {
                    // Text is inset 2 pixels. The selection fill below spans from just inside the
                    // left border to just short of the text width.
                    RectangleF row = new RectangleF(r.X + 2, r.Y + 1 + (i - first) * ROW_HEIGHT, textWidth - 4, ROW_HEIGHT);
                    if (i == _selectedIndex)
                        g.FillRectangle(Brushes.SteelBlue, r.X + 1, row.Y, textWidth - 2, ROW_HEIGHT);
                    g.DrawString(Items[i], _font, text, row);
                }
            }

            using (Pen border = new Pen(BorderColor))
                g.DrawRectangle(border, r.X, r.Y, Size.Width - 1, Size.Height - 1);

            if (ScrollBarShown)
                _scrollBar.RaisePaint(new PaintEventArgs(g, new Rectangle(_scrollBar.Location, _scrollBar.Size)));
        }
    }
}
