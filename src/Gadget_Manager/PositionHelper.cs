using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Gadget_Manager
{
    static class PositionHelper
    {
        private static int _placed;

        /// <summary>
        /// A start point for a new gadget near the right edge of the primary screen's working
        /// area, each one a little lower than the one before so they do not cover each other.
        /// </summary>
        internal static Point GetStartPosition()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            int step = (_placed++ % 10) * 30;
            return new Point(area.Right - 250 - step, area.Top + 20 + step);
        }
    }
}
