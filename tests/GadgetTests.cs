/*
 * Drives gadgets and their drawn controls by calling the gadget's nonpublic input and paint
 * handlers directly. The tests check hit testing and focus, painting in gadget coordinates,
 * z-order in the control collection, the scroll bar and list box, and the settings dialog. Every
 * test sends input through Input.Press and Input.Type, and NewGadget gives each gadget a 200 by
 * 100 view so drawing and hit testing have a surface.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DalvaRia.Sidebar.Controls;
using Xunit;

// Windows Forms wants one thread, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalvaRia.Sidebar.Tests
{
    /// <summary>
    /// Hands mouse and key input to a gadget as Windows Forms does.
    /// </summary>
    internal static class Input
    {
        /// <summary>
        /// Looks the handler up on Gadget with nonpublic binding and invokes it, so a derived
        /// gadget still goes through Gadget's declaration while any override is called virtually.
        /// </summary>
        private static void Raise(Gadget gadget, string handler, EventArgs e)
        {
            typeof(Gadget).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gadget, new object[] { e });
        }

        internal static void Press(Gadget gadget, int x, int y, int clicks = 1)
        {
            // A press is a down followed by an up at one point; clicks is the press count, so 2
            // makes it the second press of a double-click.
            Raise(gadget, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0));
            Raise(gadget, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0));
        }

        internal static void Type(Gadget gadget, string text)
        {
            foreach (char c in text)
                Raise(gadget, "OnKeyPress", new KeyPressEventArgs(c));
        }

        internal static Gadget NewGadget(SettingPanel panel = null)
        {
            Gadget gadget = new Gadget(panel);
            gadget.SetView(new Bitmap(200, 100));
            return gadget;
        }
    }

    public class GadgetTests
    {
        [Fact]
        public void TheTopmostControlUnderThePointerGetsTheClickInItsOwnCoordinatesAndTheFocus()
        {
            Gadget gadget = Input.NewGadget();
            GTextBox below = new GTextBox { Location = new Point(10, 10), Size = new Size(100, 20) };
            GButton above = new GButton { Location = new Point(50, 5), Size = new Size(30, 30) };
            gadget.Controls.Add(below);
            gadget.Controls.Add(above);
            List<Point> clicks = new List<Point>();
            above.OnLeftClick += (sender, location) => clicks.Add(location);

            // Both controls contain (60, 15), but the button was added last, so it is on top and
            // gets the click in its own coordinates: (60 − 50, 15 − 5) = (10, 10).
            Input.Press(gadget, 60, 15);
            Assert.Equal(new[] { new Point(10, 10) }, clicks);
            Assert.True(above.Focused);

            Input.Press(gadget, 20, 15);
            // The backspace removes the b, so the text goes "a b", then "a ", then "a c".
            Input.Type(gadget, "a b\bc");
            Assert.Equal("a c", below.Text);
            Assert.False(above.Focused);

            // A press on empty space takes the focus away, so the typed x reaches no control.
            Input.Press(gadget, 150, 80);
            Assert.False(below.Focused);
            Input.Type(gadget, "x");
            Assert.Equal("a c", below.Text);

            // The second press of a double-click is not a second left click.
            Input.Press(gadget, 60, 15, 2);
            Assert.Single(clicks);
        }

        [Fact]
        public void ControlsArePaintedInTheirBoundsInGadgetCoordinates()
        {
            Gadget gadget = Input.NewGadget();
            GScrollBar bar = new GScrollBar { Location = new Point(120, 10), Size = new Size(15, 60) };
            Rectangle painted = Rectangle.Empty;
            // ClipRectangle carries the control's bounds in gadget coordinates, not starting at
            // (0, 0).
            bar.Paint += (sender, e) => painted = e.ClipRectangle;
            gadget.Controls.Add(bar);

            using (Bitmap bitmap = new Bitmap(200, 100))
                gadget.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 100));

            Assert.Equal(new Rectangle(120, 10, 15, 60), painted);
        }

        [Fact]
        public void AControlBroughtToFrontTakesTheClickAndAnInsertedOneBelongsToTheGadget()
        {
            Gadget gadget = Input.NewGadget();
            GButton first = new GButton { Location = new Point(10, 10), Size = new Size(30, 30) };
            GButton second = new GButton { Location = new Point(10, 10), Size = new Size(30, 30) };
            GButton inserted = new GButton();
            gadget.Controls.AddRange(new[] { first, second });
            // Inserting at index 0 sets the parent just as Add does.
            gadget.Controls.Insert(0, inserted);
            Assert.Same(gadget, inserted.Parent);

            int clicks = 0;
            first.OnLeftClick += (sender, location) => clicks++;
            // second was added after first and would be on top at (20, 20); BringToFront makes
            // first take the click instead.
            gadget.Controls.BringToFront(first);
            Input.Press(gadget, 20, 20);
            Assert.Equal(1, clicks);
            gadget.Controls.SetIndex(first, 1);
            Assert.Same(first, gadget.Controls[1]);
        }

        [Fact]
        public void AScrollBarAtItsMinimumDrawsItsSliderAtTheStartOfTheTrack()
        {
            Gadget gadget = Input.NewGadget();
            GScrollBar vertical = new GScrollBar(10, 110, 10) { Location = new Point(120, 10), Size = new Size(15, 90) };
            GScrollBar horizontal = new GScrollBar(10, 110, 10) { Orientation = GScrollBar.Orientations.Horizontal, Location = new Point(10, 10), Size = new Size(90, 15) };
            gadget.Controls.AddRange(new GControl[] { vertical, horizontal });

            using (Bitmap bitmap = new Bitmap(200, 100))
            {
                gadget.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 100));
                // The slider (grey 150) starts where the track (grey 70) does, right after the arrow.
                Assert.Equal(150, bitmap.GetPixel(120 + 2, 10 + 16).R);
                Assert.Equal(150, bitmap.GetPixel(10 + 16, 10 + 2).R);
            }
        }

        [Fact]
        public void ListBoxSelectsTheClickedRowAndScrollsWhenRowsOverflow()
        {
            Gadget gadget = Input.NewGadget();
            GListBox list = new GListBox { Location = new Point(10, 10), Size = new Size(100, 44) };
            gadget.Controls.Add(list);
            int changes = 0;
            list.SelectedIndexChanged += (sender, e) => changes++;
            for (int i = 0; i < 10; i++)
                list.Items.Add("track " + i);

            // Rows are 14 pixels high under a 1 pixel border, so y = 10 + 1 + 14 + 5 lands in row
            // 1.
            Input.Press(gadget, 30, 10 + 1 + 14 + 5);
            Assert.Equal(1, list.SelectedIndex);
            // Setting the index the list already has raises no change.
            list.SelectedIndex = 1;
            Assert.Equal(1, changes);

            // Three rows fit; a press on the scroll bar's lower arrow scrolls the list down.
            Assert.Equal(0, list.FirstVisibleRow);
            // (105, 49) is 5 pixels in from the list's bottom right corner, where the lower arrow
            // is.
            Input.Press(gadget, 10 + 100 - 5, 10 + 44 - 5);
            Assert.True(list.FirstVisibleRow > 0);
            // The top visible row after scrolling is row FirstVisibleRow, so a press on it selects
            // that index.
            Input.Press(gadget, 30, 10 + 1 + 5);
            Assert.Equal(list.FirstVisibleRow, list.SelectedIndex);

            // The selection follows the rows without a change being raised.
            int selected = list.SelectedIndex, raised = changes;
            // Removing a row above the selection moves the selection up by one, removing the
            // selected row clears it, and Clear clears it too; of all these steps, only setting
            // SelectedIndex to 2 raises a change.
            list.Items.RemoveAt(0);
            Assert.Equal(selected - 1, list.SelectedIndex);
            list.Items.RemoveAt(list.SelectedIndex);
            Assert.Equal(-1, list.SelectedIndex);
            list.SelectedIndex = 2;
            list.Items.Clear();
            Assert.Equal(-1, list.SelectedIndex);
            Assert.Equal(raised + 1, changes);
        }

        /// <summary>
        /// Counts loads and saves. On each Load it posts a click on the dialog's second control,
        /// the OK button, through BeginInvoke, so the click runs once the modal dialog's loop takes
        /// messages.
        /// </summary>
        private sealed class CountingPanel : SettingPanel
        {
            public int Loads, Saves;

            public CountingPanel()
            {
                Load += (sender, e) =>
                {
                    Loads++;
                    // Press OK once the dialog is up.
                    BeginInvoke(new Action(() => ((Button)FindForm().Controls[1]).PerformClick()));
                };
            }

            public override void Save()
            {
                Saves++;
            }
        }

        [Fact]
        public void TheSettingsDialogLoadsTheSamePanelAtEveryOpeningAndSavesOnOk()
        {
            CountingPanel panel = new CountingPanel();
            Gadget gadget = Input.NewGadget(panel);
            List<DialogResult> results = new List<DialogResult>();
            gadget.SettingsDialogClosed += result => results.Add(result);

            gadget.ShowSettings();
            gadget.ShowSettings();

            // Both openings reuse the one panel, load it again and save it on OK, and the panel
            // shares the gadget's settings object.
            Assert.Equal(2, panel.Loads);
            Assert.Equal(2, panel.Saves);
            Assert.Equal(new List<DialogResult> { DialogResult.OK, DialogResult.OK }, results);
            Assert.Same(gadget.Settings, panel.Settings);
        }
    }
}
