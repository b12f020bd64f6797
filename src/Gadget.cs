/*
 * Shows a borderless form with a view image and its own list of GControls, which it paints and
 * feeds input to itself. Painting draws the view, then each visible control clipped to its bounds,
 * then the corner chrome while the pointer is inside. Mouse input is hit-tested from the topmost
 * control down and passed on in control coordinates. The pressed control keeps the pointer until
 * release, and a left press outside any fixed control drags the window. Settings begin in memory,
 * and UnlockSettings swaps in the instance's own store and hands it to the settings panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DalvaRia.Sidebar.Controls;
using DalvaRia.Sidebar.Settings;

namespace DalvaRia.Sidebar
{
    public delegate void SettingsDialogClosedEventHandler(DialogResult result);

    /// <summary>
    /// A borderless desktop window that shows its view image and draws its GControls over it.
    /// While the pointer is over it, its chrome shows in the top right corner: close, settings
    /// (when it has a SettingPanel) and enlarge (when ShowEnlargeButton).
    /// </summary>
    public class Gadget : Form
    {
        public enum EnlargeButtonStates { Bigger, Smaller }

        private enum ChromeButtons { None, Close, Settings, Enlarge }

        /// <summary>
        /// Side of each square chrome button in pixels, with a 2-pixel gap between buttons.
        /// </summary>
        private const int CHROME_SIZE = 10;

        private readonly SettingPanel _settingPanel;
        private Image _view;
        /// <summary>
        /// The control that last received MouseEnter, so it can get MouseLeave when the pointer
        /// moves off it.
        /// </summary>
        private GControl _hovered;
        private GControl _pressed;
        /// <summary>
        /// The click count at the press, so the second press of a double-click does not also raise
        /// a left click.
        /// </summary>
        private int _pressedClicks;
        private bool _dragging;
        /// <summary>
        /// The cursor's screen position when the drag started; _dragFrom is the window location at
        /// that moment.
        /// </summary>
        private Point _dragStart;
        private Point _dragFrom;
        /// <summary>
        /// Set by the first move inside and cleared on leave; the chrome is drawn only while it is
        /// true.
        /// </summary>
        private bool _pointerInside;

        public Gadget()
            : this(null)
        {
        }

        public Gadget(SettingPanel settingPanel)
        {
            _settingPanel = settingPanel;
            // Hides Form.Controls, so GControls are kept in this collection and never become child
            // windows.
            Controls = new GadgetControlCollection(this);
            // In memory until UnlockSettings opens the instance's own store.
            Settings = new SettingsManager(null, null);
            // The panel and the gadget share one SettingsManager.
            if (_settingPanel != null)
                _settingPanel.Settings = Settings;

            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            DoubleBuffered = true;
            BackColor = Color.Black;
        }

        #region Properties and events

        public new GadgetControlCollection Controls { get; private set; }

        public SettingsManager Settings { get; private set; }

        public string InstallationFolder { get; set; }

        public bool ShowEnlargeButton { get; set; }

        public EnlargeButtonStates EnlargeButtonState { get; set; }

        /// <summary>
        /// The gadget's place on the desktop.
        /// </summary>
        public Point ILocation
        {
            get { return Location; }
            set { Location = value; }
        }

        /// <summary>
        /// The pointer in gadget coordinates.
        /// </summary>
        public Point CursorPosition
        {
            get { return PointToClient(Cursor.Position); }
        }

        public event SettingsDialogClosedEventHandler SettingsDialogClosed;

        public event EventHandler EnlargeButtonClicked;

        /// <summary>
        /// Raised once the gadget has closed.
        /// </summary>
        public new event EventHandler Closing;

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the image as the gadget's background; the gadget takes its size.
        /// </summary>
        public void SetView(Image view)
        {
            _view = view;
            // The form takes the image's size, so a null view throws here.
            Size = view.Size;
            Invalidate();
        }

        /// <summary>
        /// Opens this instance's own settings store, encrypted with its access key.
        /// </summary>
        public void UnlockSettings(string id, string key)
        {
            // Replaces the in-memory manager, and the panel is pointed at the new one as well.
            Settings = new SettingsManager(SettingsManager.GetGadgetStorePath(id), key);
            if (_settingPanel != null)
                _settingPanel.Settings = Settings;
        }

        public void ShowWithoutFadeEffects()
        {
            Show();
        }

        public void HideWithoutFadeEffects()
        {
            Hide();
        }

        /// <summary>
        /// Opens the settings dialog on the gadget's SettingPanel, then raises SettingsDialogClosed.
        /// </summary>
        public void ShowSettings()
        {
            if (_settingPanel == null)
                return;

            // The dialog's result is passed to SettingsDialogClosed, and the gadget is repainted
            // after the dialog returns.
            DialogResult result = SettingsDialog.ShowPanel(_settingPanel);
            if (SettingsDialogClosed != null)
                SettingsDialogClosed(result);
            Refresh();
        }

        internal void item_RequestRefresh(object sender, EventArgs e)
        {
            // Any control's refresh request repaints the whole form, since controls have no
            // windows of their own.
            Invalidate();
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (_view != null)
                g.DrawImage(_view, 0, 0, _view.Width, _view.Height);

            // Paint handlers draw over the view but under the GControls and the chrome.
            base.OnPaint(e);

            for (int i = 0; i < Controls.Count; i++)
            {
                GControl control = Controls[i];
                if (!control.Visible)
                    continue;

                Rectangle bounds = new Rectangle(control.Location, control.Size);
                // The bounds passed in are in form coordinates. This is why controls draw from
                // ClipRectangle.X and Y, and the clip keeps them inside their own area.
                g.SetClip(bounds);
                control.RaisePaint(new PaintEventArgs(g, bounds));
                g.ResetClip();
            }

            // Drawn last, so it covers any control in the corner.
            if (_pointerInside)
                DrawChrome(g);
        }

        private void DrawChrome(Graphics g)
        {
            using (Pen pen = new Pen(Color.White, 1.5f))
            {
                Rectangle r = GetChromeRectangle(ChromeButtons.Close);
                g.FillRectangle(Brushes.DimGray, r);
                g.DrawLine(pen, r.Left + 2, r.Top + 2, r.Right - 3, r.Bottom - 3);
                g.DrawLine(pen, r.Right - 3, r.Top + 2, r.Left + 2, r.Bottom - 3);

                r = GetChromeRectangle(ChromeButtons.Settings);
                if (!r.IsEmpty)
                {
                    g.FillRectangle(Brushes.DimGray, r);
                    g.DrawEllipse(pen, r.Left + 2, r.Top + 2, r.Width - 5, r.Height - 5);
                }

                r = GetChromeRectangle(ChromeButtons.Enlarge);
                if (!r.IsEmpty)
                {
                    g.FillRectangle(Brushes.DimGray, r);
                    // An arrow pointing the way the gadget will grow or shrink.
                    int tip = EnlargeButtonState == EnlargeButtonStates.Bigger ? r.Left + 2 : r.Right - 3;
                    int tail = EnlargeButtonState == EnlargeButtonStates.Bigger ? r.Right - 3 : r.Left + 2;
                    g.DrawLine(pen, tail, r.Top + 2, tip, r.Top + r.Height / 2);
                    g.DrawLine(pen, tip, r.Top + r.Height / 2, tail, r.Bottom - 3);
                }
            }
        }

        /// <summary>
        /// Empty for a button the gadget does not show.
        /// </summary>
        private Rectangle GetChromeRectangle(ChromeButtons button)
        {
            // Slots count from the right edge. Example: at width 200, Close is at x = 188,
            // Settings at 176, and Enlarge at 164, or at 176 when there is no settings panel.
            List<ChromeButtons> shown = new List<ChromeButtons> { ChromeButtons.Close };
            if (_settingPanel != null)
                shown.Add(ChromeButtons.Settings);
            if (ShowEnlargeButton)
                shown.Add(ChromeButtons.Enlarge);

            int slot = shown.IndexOf(button);
            if (slot < 0)
                return Rectangle.Empty;
            return new Rectangle(Width - (CHROME_SIZE + 2) * (slot + 1), 2, CHROME_SIZE, CHROME_SIZE);
        }

        private ChromeButtons GetChromeButtonAt(Point location)
        {
            // A button that is not shown has an empty rectangle, so it never matches.
            foreach (ChromeButtons button in new[] { ChromeButtons.Close, ChromeButtons.Settings, ChromeButtons.Enlarge })
            {
                if (GetChromeRectangle(button).Contains(location))
                    return button;
            }
            return ChromeButtons.None;
        }

        #endregion

        #region Mouse and keys

        /// <summary>
        /// The topmost visible control under the point, or null.
        /// </summary>
        internal GControl GetControlAt(Point location)
        {
            // Controls are painted in list order, so searching from the end finds the one drawn on
            // top.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                GControl control = Controls[i];
                if (control.Visible && new Rectangle(control.Location, control.Size).Contains(location))
                    return control;
            }
            return null;
        }

        private static MouseEventArgs ToControl(GControl control, MouseEventArgs e)
        {
            return new MouseEventArgs(e.Button, e.Clicks, e.X - control.Location.X, e.Y - control.Location.Y, e.Delta);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A press on the chrome reaches no control and starts no drag; the button acts on
            // release.
            if (GetChromeButtonAt(e.Location) != ChromeButtons.None)
                return;

            _pressed = GetControlAt(e.Location);
            _pressedClicks = e.Clicks;
            if (_pressed != null)
            {
                Controls.Focus(_pressed);
                _pressed.RaiseMouseDown(ToControl(_pressed, e));
            }
            else
                Controls.DefocusAll();

            // A left press on empty space or on a control with CanMove starts moving the window.
            if (e.Button == MouseButtons.Left && (_pressed == null || _pressed.CanMove))
            {
                _dragging = true;
                _dragStart = Cursor.Position;
                _dragFrom = Location;
            }
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_pointerInside)
            {
                _pointerInside = true;
                Invalidate();
            }

            // Screen coordinates, since moves queued before the window moved are relative to
            // where it was.
            if (_dragging)
            {
                Point cursor = Cursor.Position;
                // Example: a window at (100,100) with the cursor moved 15 right and 5 down goes to
                // (115,105).
                Location = new Point(_dragFrom.X + cursor.X - _dragStart.X, _dragFrom.Y + cursor.Y - _dragStart.Y);
                // While dragging, controls get no hover or move events.
                return;
            }

            GControl over = GetControlAt(e.Location);
            if (over != _hovered)
            {
                // The old control gets its leave before the new one gets its enter.
                if (_hovered != null)
                    _hovered.RaiseMouseLeave(ToControl(_hovered, e));
                _hovered = over;
                if (over != null)
                    over.RaiseMouseEnter(ToControl(over, e));
            }

            // The pressed control keeps the pointer until the button is let go.
            GControl target = _pressed ?? over;
            if (target != null)
                target.RaiseMouseMove(ToControl(target, e));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Any released button ends a drag.
            _dragging = false;

            GControl pressed = _pressed;
            _pressed = null;
            // A release that ends a control press never triggers a chrome button, even over the
            // corner.
            if (pressed != null)
            {
                pressed.RaiseMouseUp(ToControl(pressed, e));
                // The second click of a double-click raises OnDoubleClick instead.
                if (e.Button == MouseButtons.Left && _pressedClicks < 2 && GetControlAt(e.Location) == pressed)
                    pressed.RaiseLeftClick(ToControl(pressed, e).Location);
                return;
            }

            // Chrome acts only on a left release over a chrome button.
            if (e.Button != MouseButtons.Left)
                return;

            switch (GetChromeButtonAt(e.Location))
            {
                case ChromeButtons.Close:
                    // Closing the form leads to OnFormClosed, which raises this class's Closing
                    // event.
                    Close();
                    break;
                case ChromeButtons.Settings:
                    ShowSettings();
                    break;
                case ChromeButtons.Enlarge:
                    if (EnlargeButtonClicked != null)
                        EnlargeButtonClicked(this, EventArgs.Empty);
                    break;
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            GControl control = GetControlAt(e.Location);
            if (control != null && e.Button == MouseButtons.Left)
                control.RaiseDoubleClick(ToControl(control, e).Location);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_hovered != null)
                _hovered.RaiseMouseLeave(new MouseEventArgs(MouseButtons.None, 0, -1, -1, 0));
            _hovered = null;
            _pointerInside = false;
            Invalidate();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Every control marked Focused receives the key.
            for (int i = 0; i < Controls.Count; i++)
            {
                if (Controls[i].Focused)
                    Controls[i].RaiseKeyPress(e);
            }
        }

        #endregion

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // This Closing hides Form.Closing and is raised only after the form has closed.
            if (Closing != null)
                Closing(this, EventArgs.Empty);
        }
    }
}
