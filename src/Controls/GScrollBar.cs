/*
 * Implements a custom-drawn scroll bar that runs vertically or horizontally, with a 15-pixel arrow
 * button at each end and a draggable slider in the track between them. Mouse handlers record the
 * pointer state in _mouseIsDown and three DisplayStates fields, then repaint, so GScrollBar_Paint
 * draws the resource bitmaps matching those states. GetBarRect, GetBarHeight and GetBarWidth place
 * and size the slider from Value, Minimum, Maximum, Step and Viewable. Pressing an arrow moves
 * Value by Step and starts a 250 ms timer that repeats the move while the button stays held over
 * that arrow. After construction, Value changes go through its setter, which clamps, repaints and
 * raises ValueChanged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace DalvaRia.Sidebar.Controls
{
	public class GScrollBar : GControl
	{
		#region Enums

		/// <summary>
		/// Drawing state of one part of the bar. None is given only to the arrow buttons, and
		/// GScrollBar_Paint has no case for it, so their button faces stay undrawn while the
		/// pointer is outside the control.
		/// </summary>
		private enum DisplayStates : byte
		{
			Normal, Hover, Down, None
		}

		public enum Orientations : byte
		{
			Horizontal, Vertical
		}

		#endregion

		#region Variables

		/// <summary>
		/// The value of the scroll bar
		/// </summary>
		private int _value;

		/// <summary>
		/// Changing it through Orientation may also swap Width and Height.
		/// </summary>
		private Orientations _orientation = Orientations.Vertical;

		/// <summary>
		/// Vertical default of 15 wide by 90 high. The Orientation setter compares the current size
		/// with it, or with its transpose when horizontal, to decide whether to swap the size.
		/// </summary>
		private Size _defaultSize = new Size(15, 90);

		/// <summary>
		/// Current state of the scrolling bar
		/// </summary>
		private DisplayStates _barState = DisplayStates.Normal;

		/// <summary>
		/// State of the up arrow, or the left arrow when horizontal. It starts as None, so the
		/// button face is not drawn until MouseEnter.
		/// </summary>
		private DisplayStates _topState = DisplayStates.None;

		/// <summary>
		/// State of the down arrow, or the right arrow when horizontal. It starts as None like the
		/// top one.
		/// </summary>
		private DisplayStates _bottomState = DisplayStates.None;

		/// <summary>
		/// If the mouse button is currently down.
		/// </summary>
		private bool _mouseIsDown = false;

		/// <summary>
		/// Repeats arrow presses while the button is held. GScrollBar_MouseDown enables it, and it
		/// is turned off only inside its own Tick handler.
		/// </summary>
		private Timer _moveTimer;

		#endregion

		#region Ctors

		/// <summary>
		/// Range 0..100, starting at 0.
		/// </summary>
		public GScrollBar()
			: this(0, 100, 0)
		{
		}

		public GScrollBar(int min, int max, int value)
		{
			// Set variable values
			this.Minimum = min;
			this.Maximum = max;
			// Assigned to the field, so the start value is neither clamped nor reported through
			// ValueChanged.
			this._value = value;
			this.Size = _defaultSize;
			this.Step = 10;
			this.CanMove = false;

			// The first repeat comes one 250 ms interval after the press, which has already moved
			// Value once.
			_moveTimer = new Timer()
			{
				Interval = 250
			};
			// Each tick makes the cursor position from Parent relative to this control by
			// subtracting Location. It then hit-tests that point against the same 15-by-15 arrow
			// squares as GScrollBar_MouseDown. The timer stops itself once the button is no longer
			// down (cleared by MouseUp or MouseLeave) or the cursor is off both arrows.
			_moveTimer.Tick += delegate(object sender, EventArgs e)
			{
				// Get the mouse location
				Point ml = new Point(this.Parent.CursorPosition.X - this.Location.X
					, this.Parent.CursorPosition.Y - this.Location.Y);

				if (_mouseIsDown)
				{
					#region Vertical

					if (this.Orientation == Orientations.Vertical)
					{

						if (new Rectangle(0, 0, 15, 15).Contains(ml))
						{
							// Moves one unit at a time, Step times, so the setter clamps and
							// raises ValueChanged once per unit. With Step 10 and Value 5 on
							// 0..100, Value goes 4, 3, 2, 1, 0, and the last five assignments
							// change nothing.
							for (int i = 0; i < this.Step; i++)
								this.Value -= 1;
						}
						else if (new Rectangle(0, this.Size.Height - 15, 15, 15)
							.Contains(ml))
						{
							// Same one-unit stepping, toward Maximum.
							for (int i = 0; i < this.Step; i++)
								this.Value += 1;
						}
						else
							_moveTimer.Enabled = false;
					}
					#endregion

					#region Horisontal
					else
					{
						// Horizontal uses the left square at the origin and the right square at
						// Width - 15.
						if (new Rectangle(0, 0, 15, 15).Contains(ml))
						{
							for (int i = 0; i < this.Step; i++)
								this.Value -= 1;
						}
						else if (new Rectangle(this.Size.Width - 15, 0, 15, 15)
							.Contains(ml))
						{
							for (int i = 0; i < this.Step; i++)
								this.Value += 1;
						}
						else
							_moveTimer.Enabled = false;
					}
					#endregion
				}
				else
					_moveTimer.Enabled = false;
			};

			// Paint relies on the states that these mouse handlers set.
			this.Paint += new PaintEventHandler(GScrollBar_Paint);
			this.MouseEnter += new MouseEventHandler(GScrollBar_MouseEnter);
			this.MouseLeave += new MouseEventHandler(GScrollBar_MouseLeave);
			this.MouseDown += new MouseEventHandler(GScrollBar_MouseDown);
			this.MouseUp += new MouseEventHandler(GScrollBar_MouseUp);
			this.MouseMove += new MouseEventHandler(GScrollBar_MouseMove);
		}

		#endregion

		#region Mouse functions

		/// <summary>
		/// Clears the press first, so the MouseMove pass below turns Down states back into Hover or
		/// Normal. The repeat timer is left running and stops at its next tick because _mouseIsDown
		/// is now false.
		/// </summary>
		private void GScrollBar_MouseUp(object sender, MouseEventArgs e)
		{
			_mouseIsDown = false;

			GScrollBar_MouseMove(sender, e);
		}

		private void GScrollBar_MouseDown(object sender, MouseEventArgs e)
		{
			_mouseIsDown = true;

			// Runs before the arrow checks, so the pressed part shows Down and a press in the
			// track jumps the slider to the cursor.
			GScrollBar_MouseMove(sender, e);

			Point ml = new Point(e.X, e.Y);

			#region Vertical

			if (this.Orientation == Orientations.Vertical)
			{
				// If the up button
				if (new Rectangle(0, 0, 15, 15).Contains(ml))
				{
					// Moves one Step right away on press. Holding the button continues the
					// movement through the timer.
					this.Value -= this.Step;
					_moveTimer.Enabled = true;
				}

				// If the down button
				if (new Rectangle(0, this.Size.Height - 15, 15, 15)
					.Contains(ml))
				{
					this.Value += this.Step;
					_moveTimer.Enabled = true;
				}
			}
			#endregion

			#region Horisontal
			else
			{
				// If the left button
				if (new Rectangle(0, 0, 15, 15).Contains(ml))
				{
					this.Value -= this.Step;
					_moveTimer.Enabled = true;
				}

				// If the right button
				if (new Rectangle(this.Size.Width - 15, 0, 15, 15)
					.Contains(ml))
				{
					this.Value += this.Step;
					_moveTimer.Enabled = true;
				}
			}
			#endregion
		}

		/// <summary>
		/// Sets each part's state from the pointer position and whether the button is held, and
		/// while held in the track, drags Value to follow the cursor. MouseDown and MouseUp also
		/// call it with their own event coordinates.
		/// </summary>
		private void GScrollBar_MouseMove(object sender, MouseEventArgs e)
		{
			#region Vertical

			if (this.Orientation == Orientations.Vertical)
			{
				// If mouse is over top arrow button
				if (new Rectangle(0, 0, 15, 15).Contains(new Point(e.X, e.Y)))
				{
					if (_mouseIsDown)
						_topState = DisplayStates.Down;
					else
						_topState = DisplayStates.Hover;
				}
				else
				{
					_topState = DisplayStates.Normal;
				}

				// If mouse is over bottom arrow button
				if (new Rectangle(0, this.Size.Height - 15, 15, 15)
					.Contains(new Point(e.X, e.Y)))
				{
					if (_mouseIsDown)
						_bottomState = DisplayStates.Down;
					else
						_bottomState = DisplayStates.Hover;
				}
				else
				{
					_bottomState = DisplayStates.Normal;
				}

				// If mouse is within the track between the buttons
				if (new Rectangle(0, 15, 15, this.Size.Height - 30).Contains(new Point(e.X, e.Y)))
				{
					// The track is the strip between the buttons, from 15 to Height - 15.
					if (_mouseIsDown)
					{
						_barState = DisplayStates.Down;

						// Calc slide height
						int height = GetBarHeight();

						// Subtracting half the slider makes the slider's centre follow the cursor.
						// topHeight + bottomHeight always equals Height - 30 - slider, the free
						// travel also used by GetBarRect. Example: Height 90, slider 16 and e.Y 45
						// give 22 and 22, so percent is 0.5 and Value 50 on 0..100.
						int topHeight = e.Y - 15 - height / 2;
						int bottomHeight = this.Size.Height - (15 + topHeight + height) - 15;

						float percent = (float)topHeight / (topHeight + bottomHeight);
						// Within half a slider of either button, one side goes negative, e.g. e.Y
						// 20 gives topHeight -3. Clamping then pins Value to Minimum or Maximum.
						if (percent > 1.0f)
							percent = 1.0f;
						else if (percent < 0.0f)
							percent = 0.0f;

						// The int cast truncates, so percent 0.999 of range 100 gives 99. The
						// setter repaints only if Value actually changes.
						this.Value = this.Minimum + (int)(percent * (this.Maximum - this.Minimum));
					}
					else
					{
						// Drawing depends on _barState, so the hover and normal branches repaint
						// directly. The dragging branch repaints through the Value setter.
						_barState = DisplayStates.Hover;
						this.Refresh();
					}
				}
				else
				{
					_barState = DisplayStates.Normal;
					this.Refresh();
				}
			}
			#endregion

			#region Horisontal
			else
			{
				// If mouse is over left arrow button
				if (new Rectangle(0, 0, 15, 15).Contains(new Point(e.X, e.Y)))
				{
					if (_mouseIsDown)
						_topState = DisplayStates.Down;
					else
						_topState = DisplayStates.Hover;
				}
				else
				{
					_topState = DisplayStates.Normal;
				}

				// If mouse is over right arrow button
				if (new Rectangle(this.Size.Width - 15, 0, 15, 15)
					.Contains(new Point(e.X, e.Y)))
				{
					if (_mouseIsDown)
						_bottomState = DisplayStates.Down;
					else
						_bottomState = DisplayStates.Hover;
				}
				else
				{
					_bottomState = DisplayStates.Normal;
				}

				// If mouse is within the track between the buttons
				if (new Rectangle(15, 0, this.Size.Width - 30, 15).Contains(new Point(e.X, e.Y)))
				{
					if (_mouseIsDown)
					{
						_barState = DisplayStates.Down;

						// Calc slide width
						int width = GetBarWidth();

						// Same centre-following mapping along X. With Width 90 and slider 16, e.X
						// 45 gives Value 50 on 0..100.
						int leftWidth = e.X - 15 - width / 2;
						int rightWidth = this.Size.Width - (15 + leftWidth + width) - 15;

						float percent = (float)leftWidth / (leftWidth + rightWidth);
						if (percent > 1.0f)
							percent = 1.0f;
						else if (percent < 0.0f)
							percent = 0.0f;

						this.Value = this.Minimum + (int)(percent * (this.Maximum - this.Minimum));
					}
					else
					{
						_barState = DisplayStates.Hover;
						this.Refresh();
					}
				}
				else
				{
					_barState = DisplayStates.Normal;
					this.Refresh();
				}

				// In horizontal mode, every move ends with one more repaint, so arrow state
				// changes are drawn.
				this.Refresh();
			}
			#endregion
		}

		/// <summary>
		/// Clears the press so the repeat timer stops at its next tick. It also sets both arrows to
		/// None, so Paint skips their button faces.
		/// </summary>
		private void GScrollBar_MouseLeave(object sender, MouseEventArgs e)
		{
			_bottomState = DisplayStates.None;
			_topState = DisplayStates.None;
			_barState = DisplayStates.Normal;
			_mouseIsDown = false;
			this.Refresh();
		}

		/// <summary>
		/// Arrows become Normal, so Paint draws their faces again.
		/// </summary>
		private void GScrollBar_MouseEnter(object sender, MouseEventArgs e)
		{
			_bottomState = DisplayStates.Normal;
			_topState = DisplayStates.Normal;
			_barState = DisplayStates.Normal;
			_mouseIsDown = false;
			this.Refresh();
		}

		#endregion

		/// <summary>
		/// Draws three layers in order: the stretched background, the two arrow buttons with their
		/// glyphs, and then the slider. All positions are offsets from e.ClipRectangle, so they
		/// match the hit tests when the clip covers the whole control, as after Refresh.
		/// </summary>
		private void GScrollBar_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			#region Background

			if (this.Orientation == Orientations.Vertical)
			{
				// The background image is stretched into one-pixel rows, one for each row of the
				// clip rectangle.
				for (int i = 0; i < e.ClipRectangle.Height; i++)
					g.DrawImage(Properties.Resources.scroll_bg
						, e.ClipRectangle.X, e.ClipRectangle.Y + i
						, e.ClipRectangle.Width, 1);
			}
			else
			{
				for (int i = 0; i < e.ClipRectangle.Width; i++)
					g.DrawImage(Properties.Resources.hor_scroll_bg
						, e.ClipRectangle.X + i, e.ClipRectangle.Y
						, 1, e.ClipRectangle.Height);
			}

			#endregion

			#region Buttons

			if (this.Orientation == Orientations.Vertical)
			{
				// Draw top arrow button
				switch (_topState)
				{
					case DisplayStates.Normal:
						g.DrawImage(Properties.Resources.arrow_button_normal
							, e.ClipRectangle.X, e.ClipRectangle.Y
							, 15, 15);
						break;

					case DisplayStates.Hover:
						g.DrawImage(Properties.Resources.arrow_button_over
							, e.ClipRectangle.X, e.ClipRectangle.Y
							, 15, 15);
						break;

					case DisplayStates.Down:
						g.DrawImage(Properties.Resources.arrow_button_down
							, e.ClipRectangle.X, e.ClipRectangle.Y
							, 15, 15);
						break;
				}

				// A 7-by-4 glyph at (4, 5) inside the 15-pixel button. It is drawn in every state,
				// including None.
				g.DrawImage(Properties.Resources.arrow_up
					, e.ClipRectangle.X + 4, e.ClipRectangle.Y + 5
					, 7, 4);

				// Draw bottom arrow button
				switch (_bottomState)
				{
					case DisplayStates.Normal:
						g.DrawImage(Properties.Resources.arrow_button_normal
							, e.ClipRectangle.X, e.ClipRectangle.Y + e.ClipRectangle.Height - 15
							, 15, 15);
						break;

					case DisplayStates.Hover:
						g.DrawImage(Properties.Resources.arrow_button_over
							, e.ClipRectangle.X, e.ClipRectangle.Y + e.ClipRectangle.Height - 15
							, 15, 15);
						break;

					case DisplayStates.Down:
						g.DrawImage(Properties.Resources.arrow_button_down
							, e.ClipRectangle.X, e.ClipRectangle.Y + e.ClipRectangle.Height - 15
							, 15, 15);
						break;
				}

				// Height - 9 places the glyph 6 pixels into the bottom button.
				g.DrawImage(Properties.Resources.arrow_down
					, e.ClipRectangle.X + 4, e.ClipRectangle.Y + e.ClipRectangle.Height - 9
					, 7, 4);
			}
			else // Horisontal
			{
				// Draw left arrow button
				switch (_topState)
				{
					case DisplayStates.Normal:
						g.DrawImage(Properties.Resources.hor_arrow_button_normal
							, e.ClipRectangle.X, e.ClipRectangle.Y
							, 15, 15);
						break;

					case DisplayStates.Hover:
						g.DrawImage(Properties.Resources.hor_arrow_button_over
							, e.ClipRectangle.X, e.ClipRectangle.Y
							, 15, 15);
						break;

					case DisplayStates.Down:
						g.DrawImage(Properties.Resources.hor_arrow_button_down
							, e.ClipRectangle.X, e.ClipRectangle.Y
							, 15, 15);
						break;
				}

				g.DrawImage(Properties.Resources.hor_arrow_left
					, e.ClipRectangle.X + 5, e.ClipRectangle.Y + 4
					, 4, 7);

				// Draw right arrow button
				switch (_bottomState)
				{
					case DisplayStates.Normal:
						g.DrawImage(Properties.Resources.hor_arrow_button_normal
							, e.ClipRectangle.X + e.ClipRectangle.Width - 15, e.ClipRectangle.Y
							, 15, 15);
						break;

					case DisplayStates.Hover:
						g.DrawImage(Properties.Resources.hor_arrow_button_over
							, e.ClipRectangle.X + e.ClipRectangle.Width - 15, e.ClipRectangle.Y
							, 15, 15);
						break;

					case DisplayStates.Down:
						g.DrawImage(Properties.Resources.hor_arrow_button_down
							, e.ClipRectangle.X + e.ClipRectangle.Width - 15, e.ClipRectangle.Y
							, 15, 15);
						break;
				}

				g.DrawImage(Properties.Resources.hor_arrow_right
					, e.ClipRectangle.X + e.ClipRectangle.Width - 9, e.ClipRectangle.Y + 4
					, 4, 7);
			}

			#endregion

			#region Bar

			// Two sets of locals, one per orientation. Only the set for the current orientation is
			// assigned.
			Image scrollBgUp;
			Image scrollBgNormal;
			Image scrollBgDown;
			Rectangle barRect;
			int barHeight;
			int barPos;
			Image scrollRibs;

			int barWidth;
			int barPosX;
			Image hor_scrollBgUp;
			Image hor_scrollBgNormal;
			Image hor_scrollBgDown;
			Image hor_scrollRibs;

			if (this.Orientation == Orientations.Vertical)
			{
				// Choose corresponding bar color
				switch (_barState)
				{
					case DisplayStates.Hover:
						scrollBgUp = Properties.Resources.scroll_slider_bg_over_up;
						scrollBgNormal = Properties.Resources.scroll_slider_bg_over;
						scrollBgDown = Properties.Resources.scroll_slider_bg_over_down;
						scrollRibs = Properties.Resources.scroll_slider_ribs_over;
						break;

					case DisplayStates.Down:
						scrollBgUp = Properties.Resources.scroll_slider_bg_down_up;
						scrollBgNormal = Properties.Resources.scroll_slider__down_bg;
						scrollBgDown = Properties.Resources.scroll_slider_bg_down_down;
						scrollRibs = Properties.Resources.scroll_slider_ribs_down;
						break;

					default:
						scrollBgUp = Properties.Resources.scroll_slider_bg_up;
						scrollBgNormal = Properties.Resources.scroll_slider_bg;
						scrollBgDown = Properties.Resources.scroll_slider_bg_down;
						scrollRibs = Properties.Resources.scroll_slider_ribs;
						break;
				}

				barRect = GetBarRect(Orientations.Vertical);
				barHeight = barRect.Height;
				barPos = barRect.Y;

				// The slider is built from a 4-pixel cap, barHeight - 8 one-pixel rows, and a
				// second 4-pixel cap. A 16-pixel slider draws 8 middle rows, and the 12-pixel
				// minimum draws 4.
				g.DrawImage(scrollBgUp
					, e.ClipRectangle.X, e.ClipRectangle.Y + barPos
					, 15, 4);

				for (int i = 0; i < barHeight - 8; i++)
					g.DrawImage(scrollBgNormal
						, e.ClipRectangle.X, e.ClipRectangle.Y + barPos + i + 4
						, 15, 1);

				g.DrawImage(scrollBgDown
					, e.ClipRectangle.X, e.ClipRectangle.Y + barPos + barHeight - 4
					, 15, 4);

				// A 9-by-10 ribs image, centred across the 15-pixel width (3 + 9 + 3) and along
				// the slider at barHeight / 2 - 5.
				g.DrawImage(scrollRibs
					, e.ClipRectangle.X + 3, e.ClipRectangle.Y + barPos + barHeight / 2 - 5
					, 9, 10);
			}
			else
			{
				// Choose corresponding bar color
				switch (_barState)
				{
					case DisplayStates.Hover:
						hor_scrollBgUp = Properties.Resources.hor_scroll_slider_bg_over_left;
						hor_scrollBgNormal = Properties.Resources.hor_scroll_slider_bg_over;
						hor_scrollBgDown = Properties.Resources.hor_scroll_slider_bg_over_right;
						hor_scrollRibs = Properties.Resources.hor_scroll_slider_ribs_over;
						break;

					case DisplayStates.Down:
						hor_scrollBgUp = Properties.Resources.hor_scroll_slider_bg_down_left;
						hor_scrollBgNormal = Properties.Resources.hor_scroll_slider_down_bg;
						hor_scrollBgDown = Properties.Resources.hor_scroll_slider_bg_down_right;
						hor_scrollRibs = Properties.Resources.hor_scroll_slider_ribs_down;
						break;

					default:
						hor_scrollBgUp = Properties.Resources.hor_scroll_slider_bg_left;
						hor_scrollBgNormal = Properties.Resources.hor_scroll_slider_bg;
						hor_scrollBgDown = Properties.Resources.hor_scroll_slider_bg_right;
						hor_scrollRibs = Properties.Resources.hor_scroll_slider_ribs;
						break;
				}

				barRect = GetBarRect(Orientations.Horizontal);
				barWidth = barRect.Width;
				barPosX = barRect.X;

				// Mirrors the vertical slider along X: left cap, barWidth - 8 one-pixel columns,
				// right cap, then centred ribs.
				g.DrawImage(hor_scrollBgUp
					, e.ClipRectangle.X + barPosX, e.ClipRectangle.Y
					, 4, 15);

				for (int i = 0; i < barWidth - 8; i++)
					g.DrawImage(hor_scrollBgNormal
						, e.ClipRectangle.X + barPosX + i + 4, e.ClipRectangle.Y
						, 1, 15);

				g.DrawImage(hor_scrollBgDown
					, e.ClipRectangle.X + barPosX + barWidth - 4, e.ClipRectangle.Y
					, 4, 15);

				g.DrawImage(hor_scrollRibs
					, e.ClipRectangle.X + barPosX + barWidth / 2 - 5, e.ClipRectangle.Y + 3
					, 10, 9);
			}
			#endregion
		}

		/// <summary>
		/// Position along the track follows (_value - Minimum) / (Maximum - Minimum), as the drag
		/// maps it. Example: Height 90, slider 16, value 50 of 0..100 gives 15 + (44 * 0.5) = 37.
		/// Expects Maximum greater than Minimum.
		/// </summary>
		private Rectangle GetBarRect(Orientations orientation)
		{
			if (orientation == Orientations.Vertical)
			{
				int barHeight = GetBarHeight();
				int scrollSize = this.Size.Height - 30 - barHeight;
				float pos = (float)(_value - this.Minimum) / (this.Maximum - this.Minimum);
				// Travel starts just after the first button at 15, and the cast truncates toward
				// that start.
				int yH = 15 + (int)(scrollSize * pos);

				return new Rectangle(0, yH, 15, barHeight);
			}
			else
			{
				int barWidth = GetBarWidth();
				int scrollWidth = this.Size.Width - 30 - barWidth;
				float pos = (float)(_value - this.Minimum) / (this.Maximum - this.Minimum);
				int xH = 15 + (int)(scrollWidth * pos);

				return new Rectangle(xH, 0, barWidth, 15);
			}
		}

		/// <summary>
		/// Gives the slider length in two modes. With Viewable 0, it is 12 plus the track beyond 12
		/// divided by the number of Steps across the range: Height 90, range 100 and Step 10 give
		/// 12 + 48 / 10 = 16 after truncation. Otherwise it is the track scaled by Viewable over
		/// the range, at least 12: Height 90, Viewable 50 and range 100 give 60 * 50 / 100 = 30.
		/// </summary>
		private int GetBarHeight()
		{
			int minSize = 12;
			int height;
			if (this.Viewable == 0)
			{
				float steps = (float)(this.Maximum - this.Minimum) / this.Step;
				height = minSize + (int)((this.Size.Height - (30 + minSize)) / steps);
			}
			else
			{
				height = (int)((float)((this.Size.Height - 30) * this.Viewable) / (this.Maximum - this.Minimum));
				if (height < minSize)
					height = minSize;
			}

			return height;
		}

		/// <summary>
		/// Same rule as GetBarHeight, measured along Width with a track of Width - 30.
		/// </summary>
		private int GetBarWidth()
		{
			int minSize = 12;
			int width;
			if (this.Viewable == 0)
			{
				float steps = (float)(this.Maximum - this.Minimum) / this.Step;
				width = minSize + (int)((this.Size.Width - (30 + minSize)) / steps);
			}
			else
			{
				width = (int)((float)((this.Size.Width - 30) * this.Viewable) / (this.Maximum - this.Minimum));
				if (width < minSize)
					width = minSize;
			}

			return width;
		}

		#region Public properties

		/// <summary>
		/// Backing delegate for ValueChanged. It is invoked only from the Value setter, after the
		/// stored value changes.
		/// </summary>
		private EventHandler _evValueChanged;
		/// <summary>
		/// The value has changed
		/// </summary>
		public event EventHandler ValueChanged
		{
			add { _evValueChanged += value; }
			remove { _evValueChanged -= value; }
		}

		/// <summary>
		/// Setting Minimum does not re-clamp the current value.
		/// </summary>
		public int Minimum { get; set; }

		/// <summary>
		/// Setting Maximum leaves Value as it is.
		/// </summary>
		public int Maximum { get; set; }

		public int Value
		{
			get
			{
				return this._value;
			}
			set
			{
				// Assigning the current value returns without a repaint or an event.
				if (value != this._value)
				{
					if (value > this.Maximum)
						value = this.Maximum;
					else if (value < this.Minimum)
						value = this.Minimum;
					// A value clamped back to the stored one is no change.
					if (value == this._value)
						return;

					this._value = value;
					// Repaints before ValueChanged handlers run.
					this.Refresh();

					if (_evValueChanged != null)
						_evValueChanged(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// The step the value increment each click
		/// </summary>
		public int Step { get; set; }

		/// <summary>
		/// The horisontal or vertical orientation
		/// </summary>
		public Orientations Orientation
		{
			get
			{
				return _orientation;
			}
			set
			{
				if (this._orientation != value)
				{
					// The size is transposed only while it is still the default for the current
					// orientation: 15 by 90 vertical becomes 90 by 15 horizontal, and back. Any
					// other size is kept. The check reads the old orientation, so it must run
					// before the field is updated.
					if ((this._orientation == Orientations.Vertical && this.Size == _defaultSize) ||
						(this._orientation == Orientations.Horizontal && this.Size == new Size(_defaultSize.Height, _defaultSize.Width)))
						this.Size = new Size(this.Size.Height, this.Size.Width);

					this._orientation = value;
				}
			}
		}

		/// <summary>
		/// Size of the window, used to calc the slider length.
		/// </summary>
		public int Viewable { get;set; }

		#endregion
	}
}
