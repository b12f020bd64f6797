/*
 * A sidebar gadget that draws a month grid over a background bitmap, with left and right buttons
 * that step the shown month through 1..12 and wrap around. Each paint reads its colors, week-start
 * and shadow settings, then draws the header, the weekday initials, column separator lines and the
 * day numbers in rows. Today is highlighted only when the shown month is the current month. The
 * background is chosen by the "Background" setting: a number picks a built-in image, any other
 * text is loaded as a file and scaled to 131x141. It is reloaded on Load and whenever the settings
 * dialog closes.
 */
using System;
using DalvaRia.Sidebar.Controls;
using DalvaRia.Sidebar.Properties;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// A gadget that displays the calendar for the current month
    /// </summary>
    internal sealed class Calendar : Gadget
    {
        #region Variables
        /// <summary>
        /// Month being shown, kept in 1..12; the year used everywhere is DateTime.Now.Year, so
        /// stepping past December or January never changes the year.
        /// </summary>
        private int _month;
        #endregion

        public Calendar()
            : base(new CalendarSettings())
        {
            // Shows the orange image until Load applies the configured background.
            SetView(Resources.calendar_single_orange);
            _month = DateTime.Now.Month;

            Paint += Calendar_Paint;

            Load += (sender, e) =>
            {
                LoadBackground();
            };

            SettingsDialogClosed += Calendar_SettingsDialogClosed;

            var btn_arrow_left = new GButton
            {
                Location = new Point(10, 20),
                Size = new Size(16, 16),
                BackgroundImage = Resources.arrow_left,
                BackgroundImageHover = Resources.Arrow_over_left,
                BackgroundImageDown = Resources.arrow_down_left,
            };
            // Stepping back from January wraps to December; Refresh repaints, and Paint reads
            // _month.
            btn_arrow_left.OnLeftClick += (sender, location) =>
            {
                if (--_month < 1) _month = 12;
                Refresh();
            };
            // A double click also steps one month back, with the same wrap.
            btn_arrow_left.OnDoubleClick += (sender, location) =>
            {
                if (--_month < 1) _month = 12;
                Refresh();
            };
            Controls.Add(btn_arrow_left);

            // The x position keeps a 10 px right margin for the 16 px button, using the gadget's
            // width at construction time.
            var btn_arrow_right = new GButton
            {
                Location = new Point(Size.Width - 10 - 16, 20),
                Size = new Size(16, 16),
                BackgroundImage = Resources.arrow_right,
                BackgroundImageHover = Resources.arrow_over_right,
                BackgroundImageDown = Resources.arrow_down_right,
            };
            btn_arrow_right.OnLeftClick += (sender, location) =>
            {
                // Stepping forward from December wraps to January.
                if (++_month > 12) _month = 1;
                Refresh();
            };
            btn_arrow_right.OnDoubleClick += (sender, location) =>
            {
                if (++_month > 12) _month = 1;
                Refresh();
            };
            Controls.Add(btn_arrow_right);
        }

        #region Event handlers
        private void Calendar_SettingsDialogClosed(DialogResult result)
        {
            LoadBackground();
        }

        private void Calendar_Paint(object sender, PaintEventArgs e)
        {
            using Brush textcolor = new SolidBrush(Settings.ReadObject<Color>("TextColor", Color.White));
            var selectbackground = Settings.ReadObject<Color>("SelectBackground", Color.White);
            using var selectbackgroundborder = new Pen(Settings.ReadObject<Color>("SelectBackgroundBorder", Color.White));
            using var selecttextcolor = new SolidBrush(Settings.ReadObject<Color>("SelectTextColor", Color.DodgerBlue));
            var gfx = e.Graphics;
            using var fnt = new Font("verdana", 7, FontStyle.Bold);
            using var fnt_shadow = new Font("verdana", 7, FontStyle.Bold);
            var monday_first = Settings.ReadBool("MondayFirst", true);
            var shadow = Settings.ReadBool("UseTextShadow", true);

            // The header is the abbreviated name of the shown month plus the current two-digit
            // year.
            string header =
                new DateTime(DateTime.Now.Year, _month, 1).ToString("MMM") + " " + DateTime.Now.ToString("yy");
            // The shadow is drawn one pixel down and right in black first, so the colored text
            // lands on top of it.
            if (shadow) gfx.DrawString(header, fnt, Brushes.Black, new PointF(46, 21));
            gfx.DrawString(header, fnt, textcolor, new PointF(45, 20));

            // Day of the month for today, used only when the shown month is the current month.
            int day = DateTime.Now.Day;
            int daysinmonth = DateTime.DaysInMonth(DateTime.Now.Year, _month);

            // GetCharForDay maps 1..7 to Monday..Sunday. With MondayFirst the columns are
            // Monday..Sunday; otherwise column 0 gets day 7 (Sunday), then Monday..Saturday.
            char[] days = new char[7];
            if (monday_first)
            {
                for (int i = 0; i < 7; i++)
                    days[i] = GetCharForDay(i + 1);
            }
            else
            {
                days[0] = GetCharForDay(7);
                for (int i = 1; i < 7; i++)
                    days[i] = GetCharForDay(i);
            }

            // Columns are 16 px wide; the initials start at x 11.
            for (int i = 0; i < 7; i++)
            {
                if (shadow) gfx.DrawString(days[i] + "", fnt_shadow, Brushes.Black, new Point(i * 16 + 12, 36));
                gfx.DrawString(days[i] + "", fnt_shadow, textcolor, new Point(i * 16 + 11, 35));
            }

            // Separators sit between the seven columns at x = i*16+8 for i 1..6. The gradient runs
            // to y 135, but the line stops at 118, so it never reaches the full 100-alpha black.
            for (int i = 1; i < 7; i++)
                using (Brush gradient = new LinearGradientBrush(new Point(i * 16 + 8, 35), new Point(i * 16 + 8, 135),
                    Color.Transparent, Color.FromArgb(100, 0, 0, 0)))
                using (Pen line = new Pen(gradient))
                    gfx.DrawLine(line, new Point(i * 16 + 8, 35), new Point(i * 16 + 8, 118));

            // Row advances each time a day lands in column 0, except on day 1, which always starts
            // row 0.
            int row = 0;
            for (int i = 1; i <= daysinmonth; i++)
            {
                // DayOfWeek counts Sunday as 0 through Saturday as 6.
                int weekday = (int)new DateTime(DateTime.Now.Year, _month, i).DayOfWeek;                

                if (monday_first)
                {
                    // Shifts to a Monday-first order: Monday becomes 0 and Sunday, -1, wraps to
                    // column 6.
                    if (--weekday < 0)
                        weekday = 6;
                }

                // Example, Monday first: a month starting on Wednesday puts day 1 in column 2 of
                // row 0, and day 6, a Monday, opens row 1.
                if (weekday == 0 && i != 1)
                    row++;

                if (i == day && _month == DateTime.Now.Month)
                {
                    // The highlight cell is 16x14, shifted one pixel up and left of the number's
                    // origin.
                    DrawRoundedRectangle(gfx, new Rectangle(8 + weekday * 16 - 1, 50 + row * 14 - 1, 16, 14), 3, selectbackgroundborder, selectbackground);
                    // Single-digit numbers get a leading space so they line up with two-digit
                    // ones.
                    gfx.DrawString((i < 10 ? " " : "") + i, fnt, selecttextcolor, new PointF(8 + weekday * 16, 50 + row * 14));
                }
                else
                {
                    if (shadow) gfx.DrawString((i < 10 ? " " : "") + i, fnt, Brushes.Black, new PointF(8 + weekday * 16 + 1, 50 + row * 14 + 1));
                    gfx.DrawString((i < 10 ? " " : "") + i, fnt, textcolor, new PointF(8 + weekday * 16, 50 + row * 14));
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Takes day 1..7 and returns the first letter of that weekday's name in the current
        /// culture; a day outside 1..31 throws and yields a space.
        /// </summary>
        private char GetCharForDay(int day)
        {
            try
            {
                // January 2007 starts on a Monday, so day 1..7 maps to Monday..Sunday
                var now = new DateTime(2007, 1, day);
                // The first character of the weekday's name in the current culture.
                return now.ToString("dddd")[0];
            }
            catch
            {
                return ' ';
            }
        }

        /// <summary>
        /// The bounds shrink by the pen width rounded up, so the stroke stays inside the cell.
        /// CornerRadius serves as the size of each arc's box. Four arcs are added clockwise from
        /// the top-left, and CloseAllFigures joins them with straight edges. Any drawing error is
        /// shown in a message box.
        /// </summary>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            try
            {
                int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);

                using GraphicsPath gfxPath = new GraphicsPath();
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                gfxPath.CloseAllFigures();
                using (Brush fill = new SolidBrush(FillColor))
                    gfx.FillPath(fill, gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void LoadBackground()
        {
            string name = Settings.ReadString("Background", "0");
            int index;
            Bitmap img = null;

            // A numeric value outside 0..3 leaves img null, so the current view stays and nothing
            // is refreshed.
            if (int.TryParse(name, out index))
            {
                switch (index)
                {
                    case 0:
                        img = Resources.calendar_single_blue;
                        break;
                    case 1:
                        img = Resources.calendar_single_orange;
                        break;
                    case 2:
                        img = Resources.calendar_single_red;
                        break;
                    case 3:
                        img = Resources.calendar_single_purple;
                        break;
                }
            }
            else
            {
                // A non-numeric value is treated as an image path. If it cannot be loaded, the
                // orange image is used and the setting is reset to "0" and saved, so the failing
                // path is not tried again.
                if (!ImageFromFile(name, out img))
                {
                    img = Resources.calendar_single_orange;
                    Settings.WriteString("Background", "0");
                    Settings.Save();
                }
            }

            if (img != null)
            {
                SetView(img);
                Refresh();
            }
        }

        /// <summary>
        /// Draws the loaded picture scaled into a new 131x141 bitmap, so the source can be disposed
        /// at the end of the using. Any exception returns false and leaves image null.
        /// </summary>
        private bool ImageFromFile(string path, out Bitmap image)
        {
            image = null;

            try
            {
                using var img = Utils.Picture.FromFile(path);
                var newimg = new Bitmap(131, 141);

                using (var graphics = Graphics.FromImage(newimg))
                {
                    graphics.DrawImage(img, 0, 0, 131, 141);
                }

                image = newimg;
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
