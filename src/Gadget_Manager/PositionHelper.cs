using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Gadget_Manager
{
    static class PositionHelper
    {
        /// <summary>
        /// A start point for a new gadget near the right edge of the primary screen's working
        /// area: the first of ten spots, each one step lower, on which no gadget on the desktop
        /// stands, so a new one does not cover them. When all ten are taken, one of them is reused.
        /// </summary>
        internal static Point GetStartPosition()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Point[] spots = Enumerable.Range(0, 10).Select(i => new Point(area.Right - 250 - i * 30, area.Top + 20 + i * 30)).ToArray();
            foreach (Point spot in spots)
            {
                if (!GadgetManager.ActiveGadgets.Any(x => (x.Gadget?.Location ?? x.Location) == spot))
                    return spot;
            }
            return spots[GadgetManager.ActiveGadgets.Count % 10];
        }
    }
}
