/*
 * A dialog that builds a ClockData from picture files and three numbers and previews it. Each
 * picture button opens a file dialog and hands the loaded image to a setter lambda that writes
 * into _data. The number boxes reach _data only when the Data getter copies them in; both the
 * preview's paint and callers go through that getter. LoadClockImages makes the caller's object
 * the one being edited, so every change lands directly in that object. OK stays disabled until a
 * face picture exists, and it returns DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar.Gadgets
{
    /// <summary>
    /// Makes or edits a custom clock skin: the face, the hands and the dot from picture files
    /// (each hand pointing at 12 with its pivot at the picture's centre), the centre and the
    /// height of the clock's name, with a preview at 10:08:30.
    /// </summary>
    internal class ClockSkinCreator : Form
    {
        private readonly PictureBox pbPreview;
        private readonly NumericUpDown nudCenterX;
        private readonly NumericUpDown nudCenterY;
        private readonly NumericUpDown nudNameY;
        private readonly Button btnOk;
        /// <summary>
        /// Starts as an empty skin for add mode; LoadClockImages replaces it.
        /// </summary>
        private ClockData _data = new ClockData();

        public ClockSkinCreator()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 300);

            pbPreview = new PictureBox { Location = new Point(12, 12), Size = new Size(200, 240), BackColor = Color.White };
            pbPreview.Paint += pbPreview_Paint;
            Controls.Add(pbPreview);

            AddPictureButton("Face...", 12, image => _data.Background = image);
            AddPictureButton("Hour hand...", 42, image => _data.Pointer_h = image);
            AddPictureButton("Minute hand...", 72, image => _data.Pointer_m = image);
            AddPictureButton("Second hand...", 102, image => _data.Pointer_s = image);
            AddPictureButton("Centre dot...", 132, image => _data.Pointer_dot = image);

            // All three boxes range from 0 to 1000, the maximum set in AddNumber.
            nudCenterX = AddNumber("Centre X:", 170);
            nudCenterY = AddNumber("Centre Y:", 196);
            nudNameY = AddNumber("Name height:", 222);

            // Disabled at first, so OK cannot return a skin without a face.
            btnOk = new Button { Text = "OK", Location = new Point(232, 265), DialogResult = DialogResult.OK, Enabled = false };
            Button btnCancel = new Button { Text = "Cancel", Location = new Point(313, 265), DialogResult = DialogResult.Cancel };
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Adding a new skin, or editing one.
        /// </summary>
        public bool AddMode
        {
            // The mode is kept only in the title text, so the getter compares against the same
            // string the setter writes.
            get { return Text == "Add clock skin"; }
            set { Text = value ? "Add clock skin" : "Edit clock skin"; }
        }

        /// <summary>
        /// The skin as the dialog shows it.
        /// </summary>
        public ClockData Data
        {
            get
            {
                // Reading Data writes the boxes' current values into _data, so the returned object
                // is the one the dialog keeps editing.
                _data.CenterPoint = new Point((int)nudCenterX.Value, (int)nudCenterY.Value);
                _data.NameY = (int)nudNameY.Value;
                return _data;
            }
        }

        /// <summary>
        /// Shows a skin to edit.
        /// </summary>
        public void LoadClockImages(ClockData data)
        {
            _data = data;
            // Values are clamped to 0..Maximum because setting a NumericUpDown outside its range
            // throws; for example, a centre X of 1200 shows as 1000.
            nudCenterX.Value = Math.Min(nudCenterX.Maximum, Math.Max(0, data.CenterPoint.X));
            nudCenterY.Value = Math.Min(nudCenterY.Maximum, Math.Max(0, data.CenterPoint.Y));
            nudNameY.Value = Math.Min(nudNameY.Maximum, Math.Max(0, data.NameY));
            // Setting the values above already triggers repaints when they change; this Invalidate
            // also covers a skin whose numbers stay the same.
            btnOk.Enabled = data.Background != null;
            pbPreview.Invalidate();
        }

        private void AddPictureButton(string text, int y, Action<Image> set)
        {
            // y is the button's top edge, and the five buttons sit 30 pixels apart.
            Button button = new Button { Text = text, Location = new Point(232, y), Size = new Size(156, 24) };
            button.Click += delegate
            {
                // The dialog title drops the trailing dots of the button text, so "Face..." gives
                // "Face".
                using (OpenFileDialog dialog = new OpenFileDialog { Title = text.TrimEnd('.'), Filter = "Image Files|*.png;*.gif;*.bmp;*.jpg;*.jpeg" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    // Only ArgumentException is treated as "not a picture", and in that case the
                    // image set earlier stays in place.
                    try
                    {
                        set(Picture.FromFile(dialog.FileName));
                    }
                    catch (ArgumentException)
                    {
                        MessageBox.Show(this, "\"" + dialog.FileName + "\" is no picture.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // A new face puts the centre in its middle.
                if (text == "Face..." && !btnOk.Enabled)
                {
                    // The !btnOk.Enabled check means this runs only for the first face of a skin
                    // that had none. Example: a 200×240 face puts the centre at 100,120 and the
                    // name at height 160.
                    nudCenterX.Value = Math.Min(nudCenterX.Maximum, _data.Background.Width / 2);
                    nudCenterY.Value = Math.Min(nudCenterY.Maximum, _data.Background.Height / 2);
                    nudNameY.Value = Math.Min(nudNameY.Maximum, _data.Background.Height * 2 / 3);
                }
                // Enabled is updated only after the check above, so that check still sees the
                // state from before this picture.
                btnOk.Enabled = _data.Background != null;
                pbPreview.Invalidate();
            };
            Controls.Add(button);
        }

        private NumericUpDown AddNumber(string text, int y)
        {
            // The label sits 3 pixels lower so it lines up with the text in the box.
            Controls.Add(new Label { Text = text, Location = new Point(232, y + 3), AutoSize = true });
            NumericUpDown number = new NumericUpDown { Location = new Point(318, y), Size = new Size(70, 20), Maximum = 1000 };
            // Any change repaints the preview, which picks up the new value through Data.
            number.ValueChanged += (sender, e) => pbPreview.Invalidate();
            Controls.Add(number);
            return number;
        }

        private void pbPreview_Paint(object sender, PaintEventArgs e)
        {
            // Going through Data copies the boxes into _data on every paint.
            ClockData data = Data;
            if (data.Background == null)
                return;

            Graphics g = e.Graphics;
            // The face is drawn at its own size, not scaled to the 200×240 preview.
            g.DrawImage(data.Background, 0, 0, data.Background.Width, data.Background.Height);
            // The name is centred horizontally across the face's width, at the chosen height.
            g.DrawString("Name", Font, Brushes.Black, (data.Background.Width - g.MeasureString("Name", Font).Width) / 2, data.NameY);
            // A fixed time keeps the preview the same on every repaint.
            Clock.DrawHands(g, data, new DateTime(2000, 1, 1, 10, 8, 30), true);
        }
    }
}
