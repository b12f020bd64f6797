using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Controls
{
    /// <summary>
    /// A control that lives inside a Gadget: the gadget paints it and hands it the mouse (in the
    /// control's own coordinates) and, while it has the focus, the keys.
    /// </summary>
    public class GControl
    {
        public delegate void MouseClickedEventHandler(GControl sender, Point location);

        private bool _visible = true;

        public GControl()
        {
            CanMove = true;
        }

        #region Properties

        public Gadget Parent { get; set; }

        /// <summary>
        /// The top left corner in gadget coordinates.
        /// </summary>
        public Point Location { get; set; }

        public Size Size { get; set; }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                Refresh();
            }
        }

        public bool Focused { get; set; }

        /// <summary>
        /// Whether dragging on this control moves the gadget.
        /// </summary>
        public bool CanMove { get; set; }

        #endregion

        #region Events

        public event PaintEventHandler Paint;
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event KeyPressEventHandler KeyPress;
        public event MouseClickedEventHandler OnLeftClick;
        public event MouseClickedEventHandler OnDoubleClick;

        /// <summary>
        /// Asks the parent gadget to draw the control again.
        /// </summary>
        public event EventHandler RequestRefresh;

        #endregion

        public void Refresh()
        {
            if (RequestRefresh != null)
                RequestRefresh(this, EventArgs.Empty);
        }

        public virtual void Dispose()
        {
        }

        #region Raised by the parent gadget

        internal void RaisePaint(PaintEventArgs e)
        {
            if (Paint != null) Paint(this, e);
        }

        internal void RaiseMouseEnter(MouseEventArgs e)
        {
            if (MouseEnter != null) MouseEnter(this, e);
        }

        internal void RaiseMouseLeave(MouseEventArgs e)
        {
            if (MouseLeave != null) MouseLeave(this, e);
        }

        internal void RaiseMouseDown(MouseEventArgs e)
        {
            if (MouseDown != null) MouseDown(this, e);
        }

        internal void RaiseMouseUp(MouseEventArgs e)
        {
            if (MouseUp != null) MouseUp(this, e);
        }

        internal void RaiseMouseMove(MouseEventArgs e)
        {
            if (MouseMove != null) MouseMove(this, e);
        }

        internal void RaiseKeyPress(KeyPressEventArgs e)
        {
            if (KeyPress != null) KeyPress(this, e);
        }

        internal void RaiseLeftClick(Point location)
        {
            if (OnLeftClick != null) OnLeftClick(this, location);
        }

        internal void RaiseDoubleClick(Point location)
        {
            if (OnDoubleClick != null) OnDoubleClick(this, location);
        }

        #endregion
    }
}
