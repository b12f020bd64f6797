using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Gadget_Manager
{
    static class PositionHelper
    {
        /// <summary>
        /// A start point for a new gadget near the right edge of the primary screen's working
        /// area, one step lower for each gadget already on the desktop so a new one does not cover
        /// them.
        /// </summary>
        internal static Point GetStartPosition()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            int step = (GadgetManager.ActiveGadgets.Count % 10) * 30;
            return new Point(area.Right - 250 - step, area.Top + 20 + step);
        }
    }
}
