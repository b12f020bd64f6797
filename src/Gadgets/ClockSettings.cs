/*
 * Settings panel for the clock gadget. It shows a live preview of one clock skin at a time and
 * lets the user page through built-in and custom skins, and add, edit or remove custom ones. It
 * also sets the title, the title colour, the time zone and whether the seconds hand is drawn. Load
 * reads the stored values into the controls, starts the half-second timer and loads the skin
 * images. The timer repaints the preview, whose paint handler draws the hands for the current time
 * in the chosen zone. Save writes the controls back to Settings, and both Save and Cancel stop the
 * timer and release the skin images.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Gadgets
{
    internal class ClockSettings : SettingPanel
    {
        private CustomButton btnNext;
        private CustomButton btnPrev;
        private PictureBox pbPreview;
        private Label lblCount;
        private Timer clockTick;
        private IContainer components;
        /// <summary>
        /// Total number of selectable clocks, re-read from Settings on every LoadClockImages call;
        /// the previous and next buttons wrap around against it.
        /// </summary>
        private int _itemCount;
        private Label label3;
        private TextBox txtName;
        private ComboBox cbTimeZones;
        private Label label1;
        private CheckBox cbSecondsHand;
        /// <summary>
        /// Position of the shown clock in the combined list. Built-in clocks come first, so a
        /// custom clock's entry in CUSTOM_CLOCKS is at this index minus BUILT_IN_COUNT.
        /// </summary>
        private int _index;
        private ClockPointer _pointer_h;
        private ClockPointer _pointer_m;
        private ClockPointer _pointer_s;
        private Image _pointer_dot;
        private Bitmap _background;
        private PictureBox pbNameColor;
        /// <summary>
        /// Hand pivot taken from the skin; if its X or Y is zero, the paint handler uses the
        /// preview's own centre instead.
        /// </summary>
        private Point _centerPoint;
        /// <summary>
        /// Vertical position of the title text inside the preview, taken from the skin.
        /// </summary>
        private int _nameY;
        private PictureBox pbRemove;
        private LinkLabel llRemove;
        private PictureBox pictureBox1;
        private LinkLabel llAdd;
        private PictureBox pbEdit;
        private LinkLabel llEdit;
        private Font _font;

        internal ClockSettings()
        {
            _font = new Font("Segoe UI", 10f, FontStyle.Regular);
            this.Paint += new PaintEventHandler(ClockSettings_Paint);
            Load += new EventHandler(ClockSettings_Load);
            InitializeComponent();
        }

        public override string GetTitle()
        {
            return "Clock Settings";
        }

        public override void Save()
        {
            Settings.WriteInt("ClockIndex", _index);
            Settings.WriteBool("ShowSeconds", this.cbSecondsHand.Checked);
            // Picks the zone by its position in GetSystemTimeZones, which works because Load fills
            // the combo box from that same list in the same order.
            Settings.WriteString("TimeZone", TimeZoneInfo.GetSystemTimeZones()[(this.cbTimeZones.SelectedIndex)].ToSerializedString());
            Settings.WriteString("Title", this.txtName.Text);
            Settings.WriteObject<System.Drawing.Color>("TitleColor", pbNameColor.BackColor);
            Settings.Save();

            // Stops the repaint ticks, so the preview is no longer redrawn once the images are
            // released.
            clockTick.Enabled = false;
            UnloadClockImages();
        }

        public override void Cancel()
        {
            clockTick.Enabled = false;
            UnloadClockImages();
        }

        void ClockSettings_Load(object sender, EventArgs e)
        {
            _index = Settings.ReadInt("ClockIndex", 0);
            txtName.Text = Settings.ReadString("Title", "");
            pbNameColor.BackColor = Settings.ReadObject<System.Drawing.Color>("TitleColor", System.Drawing.Color.Black);
            string savedTimeZone = Settings.ReadString("TimeZone", TimeZoneInfo.Local.ToSerializedString());
            // A saved zone that no system zone matches any more (the zone data changed) shows the
            // local one, as the clock then does.
            if (!TimeZoneInfo.GetSystemTimeZones().Any(z => z.ToSerializedString() == savedTimeZone))
                savedTimeZone = TimeZoneInfo.Local.ToSerializedString();

            // Items hold only display text. The matching zone is selected as it is added, so the
            // selected index equals that zone's position in GetSystemTimeZones.
            cbTimeZones.Items.Clear();
            foreach (TimeZoneInfo z in TimeZoneInfo.GetSystemTimeZones())
            {
                cbTimeZones.Items.Add(z.ToString());
                if (z.ToSerializedString() == savedTimeZone)
                    cbTimeZones.SelectedIndex = cbTimeZones.Items.Count - 1;
            }
            cbSecondsHand.Checked = Settings.ReadBool("ShowSeconds", true);

            // The timer starts before the images load; until they do, the hand fields are null and
            // the paint handler skips them.
            clockTick.Enabled = true;
            this.LoadClockImages();
        }

        private void InitializeComponent()
        {
            components = new Container();
            lblCount = new Label();
            clockTick = new Timer(components);
            label3 = new Label();
            txtName = new TextBox();
            cbTimeZones = new ComboBox();
            label1 = new Label();
            cbSecondsHand = new CheckBox();
            pbNameColor = new PictureBox();
            btnNext = new CustomButton();
            btnPrev = new CustomButton();
            pbPreview = new PictureBox();
            pbRemove = new PictureBox();
            llRemove = new LinkLabel();
            pictureBox1 = new PictureBox();
            llAdd = new LinkLabel();
            pbEdit = new PictureBox();
            llEdit = new LinkLabel();
            ((ISupportInitialize)(this.pbNameColor)).BeginInit();
            ((ISupportInitialize)(this.btnNext)).BeginInit();
            ((ISupportInitialize)(this.btnPrev)).BeginInit();
            ((ISupportInitialize)(this.pbPreview)).BeginInit();
            ((ISupportInitialize)(this.pbRemove)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pbEdit)).BeginInit();
            base.SuspendLayout();
            lblCount.BackColor = Color.Transparent;
            lblCount.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblCount.Location = new Point(0, 197);
            lblCount.Name = "lblCount";
            lblCount.Size = new Size(292, 21);
            lblCount.TabIndex = 25;
            lblCount.Text = "1 of 4";
            lblCount.TextAlign = ContentAlignment.MiddleCenter;
            clockTick.Interval = 500;
            clockTick.Tick += new EventHandler(clockTick_Tick);
            label3.AutoSize = true;
            label3.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            label3.Location = new Point(9, 234);
            label3.Name = "label3";
            label3.Size = new Size(94, 21);
            label3.TabIndex = 29;
            label3.Text = "Clock name:";
            txtName.Location = new Point(13, 258);
            txtName.Name = "txtName";
            txtName.Size = new Size(266, 20);
            txtName.TabIndex = 30;
            cbTimeZones.DropDownStyle = ComboBoxStyle.DropDownList;
            cbTimeZones.FormattingEnabled = true;
            cbTimeZones.Location = new Point(13, 305);
            cbTimeZones.Name = "cbTimeZones";
            cbTimeZones.Size = new Size(266, 21);
            cbTimeZones.TabIndex = 31;
            label1.AutoSize = true;
            label1.Font = new Font("Segoe UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.Location = new Point(9, 281);
            label1.Name = "label1";
            label1.Size = new Size(80, 21);
            label1.TabIndex = 32;
            label1.Text = "Timezone:";
            cbSecondsHand.AutoSize = true;
            cbSecondsHand.Checked = true;
            cbSecondsHand.CheckState = CheckState.Checked;
            cbSecondsHand.Location = new Point(13, 334);
            cbSecondsHand.Name = "cbSecondsHand";
            cbSecondsHand.Size = new Size(130, 17);
            cbSecondsHand.TabIndex = 33;
            cbSecondsHand.Text = "Display seconds hand";
            cbSecondsHand.UseVisualStyleBackColor = true;
            pbNameColor.BackColor = Color.Black;
            pbNameColor.BorderStyle = BorderStyle.FixedSingle;
            pbNameColor.Location = new Point(262, 261);
            pbNameColor.Name = "pbNameColor";
            pbNameColor.Size = new Size(14, 14);
            pbNameColor.TabIndex = 34;
            pbNameColor.TabStop = false;
            pbNameColor.Click += new EventHandler(pbNameColor_Click);
            btnNext.BackgroundImage = Properties.Resources.settings_right_rest;
            btnNext.BackgroundImageLayout = ImageLayout.Stretch;
            btnNext.ButtonHoverImage = Properties.Resources.settings_right_hover;
            btnNext.ButtonImage = Properties.Resources.settings_right_rest;
            btnNext.ButtonPressedImage = Properties.Resources.settings_right_pressed;
            btnNext.DisabledImage = null;
            btnNext.Enable = true;
            btnNext.Location = new Point(177, 199);
            btnNext.Name = "btnNext";
            btnNext.Size = new Size(19, 19);
            btnNext.TabIndex = 28;
            btnNext.TabStop = false;
            btnNext.Click += new EventHandler(btnNext_Click);
            btnPrev.BackgroundImage = Properties.Resources.settings_left_rest;
            btnPrev.BackgroundImageLayout = ImageLayout.Stretch;
            btnPrev.ButtonHoverImage = Properties.Resources.settings_left_hover;
            btnPrev.ButtonImage = Properties.Resources.settings_left_rest;
            btnPrev.ButtonPressedImage = Properties.Resources.settings_left_pressed;
            btnPrev.DisabledImage = null;
            btnPrev.Enable = true;
            btnPrev.Location = new Point(93, 199);
            btnPrev.Name = "btnPrev";
            btnPrev.Size = new Size(19, 19);
            btnPrev.TabIndex = 27;
            btnPrev.TabStop = false;
            btnPrev.Click += new EventHandler(btnPrev_Click);
            pbPreview.BackColor = Color.Transparent;
            pbPreview.BackgroundImage = Properties.Resources.trad;
            pbPreview.BackgroundImageLayout = ImageLayout.None;
            pbPreview.Location = new Point(77, 36);
            pbPreview.Name = "pbPreview";
            pbPreview.Size = new Size(131, 141);
            pbPreview.TabIndex = 26;
            pbPreview.TabStop = false;
            pbPreview.Paint += new PaintEventHandler(pbPreview_Paint);
            pbRemove.BackColor = Color.Transparent;
            pbRemove.BackgroundImage = Properties.Resources.picture_delete;
            pbRemove.Location = new Point(213, 44);
            pbRemove.Name = "pbRemove";
            pbRemove.Size = new Size(16, 16);
            pbRemove.TabIndex = 37;
            pbRemove.TabStop = false;
            llRemove.AutoSize = true;
            llRemove.BackColor = Color.Transparent;
            llRemove.Location = new Point(229, 47);
            llRemove.Name = "llRemove";
            llRemove.Size = new Size(47, 13);
            llRemove.TabIndex = 38;
            llRemove.TabStop = true;
            llRemove.Text = "Remove";
            llRemove.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llRemove_LinkClicked);
            pictureBox1.BackColor = Color.Transparent;
            pictureBox1.BackgroundImage = Properties.Resources.blue_folder_open_image;
            pictureBox1.Location = new Point(213, 22);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(16, 16);
            pictureBox1.TabIndex = 35;
            pictureBox1.TabStop = false;
            llAdd.AutoSize = true;
            llAdd.BackColor = Color.Transparent;
            llAdd.Location = new Point(229, 25);
            llAdd.Name = "llAdd";
            llAdd.Size = new Size(35, 13);
            llAdd.TabIndex = 36;
            llAdd.TabStop = true;
            llAdd.Text = "Add...";
            llAdd.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llAdd_LinkClicked);
            pbEdit.BackColor = Color.Transparent;
            pbEdit.BackgroundImage = Properties.Resources.image_edit;
            pbEdit.Location = new Point(213, 68);
            pbEdit.Name = "pbEdit";
            pbEdit.Size = new Size(16, 16);
            pbEdit.TabIndex = 39;
            pbEdit.TabStop = false;
            llEdit.AutoSize = true;
            llEdit.BackColor = Color.Transparent;
            llEdit.Location = new Point(229, 71);
            llEdit.Name = "llEdit";
            llEdit.Size = new Size(25, 13);
            llEdit.TabIndex = 40;
            llEdit.TabStop = true;
            llEdit.Text = "Edit";
            llEdit.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llEdit_LinkClicked);
            base.Controls.Add(this.pbEdit);
            base.Controls.Add(this.llEdit);
            base.Controls.Add(this.pbRemove);
            base.Controls.Add(this.llRemove);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.llAdd);
            base.Controls.Add(this.pbNameColor);
            base.Controls.Add(this.cbSecondsHand);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.cbTimeZones);
            base.Controls.Add(this.txtName);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.btnNext);
            base.Controls.Add(this.btnPrev);
            base.Controls.Add(this.pbPreview);
            base.Controls.Add(this.lblCount);
            base.Name = "ClockSettings";
            base.Size = new Size(292, 361);
            ((ISupportInitialize)(this.pbNameColor)).EndInit();
            ((ISupportInitialize)(this.btnNext)).EndInit();
            ((ISupportInitialize)(this.btnPrev)).EndInit();
            ((ISupportInitialize)(this.pbPreview)).EndInit();
            ((ISupportInitialize)(this.pbRemove)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pbEdit)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Draws two overlapping rounded boxes: a 210-high grey one with a 178-high white one on
        /// top. This leaves a grey band from about y 193 to 225, where the counter and arrow
        /// buttons sit (lblCount is at y 197).
        /// </summary>
        private void ClockSettings_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            int x = 10;
            this.DrawRoundedRectangle(g, new Rectangle(x, 15, base.Width - (x * 2), 210), 7, Pens.Silver, SystemColors.Control);
            this.DrawRoundedRectangle(g, new Rectangle(x, 15, base.Width - (x * 2), 178), 7, Pens.Silver, Color.White);
        }

        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            try
            {
                // Shrinks the box on every side by the pen width, rounded up, so the stroke stays
                // inside the given bounds; Pens.Silver is 1 pixel wide, so each edge moves in by
                // 1.
                int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);

                using GraphicsPath gfxPath = new GraphicsPath();
                // Each corner arc lies in a CornerRadius by CornerRadius square at its corner and
                // sweeps 90 degrees, taken clockwise from the top-left; CloseAllFigures then joins
                // the arcs with straight edges.
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius,
                               CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                gfxPath.CloseAllFigures();


                using (Brush fill = new SolidBrush(FillColor))
                    gfx.FillPath(fill, gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);

            }
            catch (Exception ex)
            {
                // Any drawing error is shown to the user rather than propagating out of the paint
                // handler.
                MessageBox.Show(ex.Message);
            }
        }

        private void pbPreview_Paint(object sender, PaintEventArgs e)
        {
            // The title is centred horizontally using its measured width and drawn at the skin's
            // NameY; an empty name draws nothing.
            if (!string.IsNullOrEmpty(txtName.Text))
                using (Brush brush = new System.Drawing.SolidBrush(pbNameColor.BackColor))
                    e.Graphics.DrawString(txtName.Text, _font, brush,
                        new PointF((this.pbPreview.Width - (int)e.Graphics.MeasureString(txtName.Text, _font).Width) / 2, _nameY));

            // Current time converted into the zone selected in the combo box, whose index matches
            // GetSystemTimeZones as arranged in Load.
            DateTime d = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.GetSystemTimeZones()[(this.cbTimeZones.SelectedIndex)]);

            // Angles are in degrees clockwise from twelve: 6 per second and per minute, 30 per
            // hour, with each hand also advanced by the smaller unit. At 3:30:00 the minute angle
            // is 180 and the hour angle is 3*30 + 180/12 = 105.
            float s_angle = d.Second * 6f;
            float m_angle = d.Minute * 6f + s_angle / 60;
            float h_angle = (d.Hour % 12) * 30f + (m_angle / 12);

            Point centerPoint = new Point(
                this.pbPreview.Width / 2 - 1,
                this.pbPreview.Height / 2 - 1);

            // The default centre of a 131 by 141 box is (64, 69); the skin's own point replaces it
            // only when both of its coordinates are non-zero.
            if (_centerPoint.X != 0 && _centerPoint.Y != 0)
                centerPoint = _centerPoint;

            if (_pointer_h != null)
                _pointer_h.Draw(e.Graphics, h_angle, centerPoint);

            if (_pointer_m != null)
                _pointer_m.Draw(e.Graphics, m_angle, centerPoint);

            // The centre dot is drawn after the hour and minute hands so it covers their pivots,
            // and the seconds hand is drawn last, over the dot.
            if (_pointer_dot != null)
                e.Graphics.DrawImage(_pointer_dot,
                    centerPoint.X - _pointer_dot.Width / 2, 
                    centerPoint.Y - _pointer_dot.Height / 2,
                    _pointer_dot.Width, 
                    _pointer_dot.Height);

            if (cbSecondsHand.Checked && _pointer_s != null)
                _pointer_s.Draw(e.Graphics, s_angle, centerPoint);
            
        }

        /// <summary>
        /// Fires every 500 ms, so the seconds hand moves at least once per second.
        /// </summary>
        private void clockTick_Tick(object sender, EventArgs e)
        {
            this.pbPreview.Refresh();
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            // Steps back with wrap-around: from index 0 it goes to the last clock.
            if (--_index < 0)
            {
                _index = _itemCount-1;
            }
            this.LoadClockImages();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Steps forward, wrapping from the last clock back to index 0.
            if (++_index == _itemCount)
            {
                _index = 0;
            }
            this.LoadClockImages();
        }

        private void pbNameColor_Click(object sender, EventArgs e)
        {
            using ColorDialog cd = new ColorDialog();
            cd.Color = pbNameColor.BackColor;
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                pbNameColor.BackColor = cd.Color;
            }
            // Repaints even when the dialog is cancelled, so the title always shows the current
            // colour.
            pbPreview.Refresh();
        }

        private void LoadClockImages()
        {
            // The count is re-read on every call because adding or removing custom clocks changes
            // it.
            _itemCount = ClockDataExtensions.GetCount(Settings);
            ClockData cd = ClockDataExtensions.LoadClock(_index, Settings, false);

            // When no clock exists at this index, for example after the last one was removed, the
            // index steps back one and loading is retried.
            if (cd == null)
            {
                _index--;
                LoadClockImages();
                return;
            }

            _pointer_h = new ClockPointer(cd.Pointer_h);
            _pointer_m = new ClockPointer(cd.Pointer_m);
            _pointer_s = new ClockPointer(cd.Pointer_s);
            _pointer_dot = cd.Pointer_dot;
            // The previous background is disposed before it is replaced. The new Bitmap is this
            // panel's own copy of the skin's image.
            if (_background != null)
                _background.Dispose();
            _background = new Bitmap(cd.Background);
            _centerPoint = cd.CenterPoint;
            _nameY = cd.NameY;

            pbPreview.BackgroundImage = _background;
            pbPreview.Size = _background.Size;

            // Centres the preview in the white area. With the panel 292 wide, w is 268 wide, so a
            // 131 by 141 image lands at ((268-131)/2+12, (170-141)/2+16) = (80, 30).
            Rectangle w = new Rectangle(12,
                                        16,
                                        Size.Width - (12 * 2),
                                        170);
            pbPreview.Location = new Point((w.Width - pbPreview.Width) / 2 + w.X, (w.Height - pbPreview.Height) / 2 + w.Y);

            pbPreview.Refresh();
            lblCount.Text = (_index + 1) + " of " + _itemCount;

            // Edit and Remove, with their icons, are shown only for custom clocks.
            bool edit = ClockDataExtensions.IsCustom(_index);
            llEdit.Visible = edit;
            llRemove.Visible = edit;
            pbEdit.Visible = edit;
            pbRemove.Visible = edit;
        }

        /// <summary>
        /// Drops every skin image reference and clears the preview's background, then forces a
        /// garbage collection.
        /// </summary>
        private void UnloadClockImages()
        {
            _pointer_h = null;
            _pointer_m = null;
            _pointer_s = null;
            _pointer_dot = null;
            _background = null;
            pbPreview.BackgroundImage = null;
            System.GC.Collect();
        }

        private void llAdd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using ClockSkinCreator cs = new ClockSkinCreator();
            cs.AddMode = true;
            if (cs.ShowDialog() == DialogResult.OK)
            {
                // New skins are stored in the BuildIn\Clock folder under the user's application
                // data, with a random numeric file name.
                string s = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                    + "\\DalvaRia\\SideBar" + "\\BuildIn\\Clock";

                System.IO.Directory.CreateDirectory(s);

                s += "\\" + new Random().Next() + ".dat";

                cs.Data.Save(s);


                // The file path is appended to CUSTOM_CLOCKS, so the new clock becomes the last
                // item.
                List<string> clocks = Settings.ReadObject<List<string>>("CUSTOM_CLOCKS", new List<string>());
                clocks.Add(s);
                Settings.WriteObject<List<string>>("CUSTOM_CLOCKS", clocks);
                Settings.Save();

                // The old count equals the index of the new last item once LoadClockImages
                // re-reads the count.
                _index = _itemCount;
                LoadClockImages();
            }
        }

        private void llRemove_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ClockDataExtensions.IsCustom(_index))
            {
                // The current index is passed for deletion and only then decremented, so the clock
                // before the removed one is shown next.
                ClockDataExtensions.DeleteAtIndex(_index--, Settings);
                LoadClockImages();
            }
        }

        private void llEdit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ClockDataExtensions.IsCustom(_index))
            {
                List<string> clocks = Settings.ReadObject<List<string>>("CUSTOM_CLOCKS", new List<string>());
                using ClockSkinCreator cs = new ClockSkinCreator();
                cs.AddMode = false;
                cs.LoadClockImages(ClockDataExtensions.LoadClock(_index, Settings, true));

                if (cs.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string s = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                        + "\\DalvaRia\\SideBar" + "\\BuildIn\\Clock";

                    System.IO.Directory.CreateDirectory(s);

                    s += "\\" + new Random().Next() + ".dat";

                    cs.Data.Save(s);
                    
                    // The edited skin is saved to a new file, and its path replaces this clock's
                    // entry. Custom entries follow the built-in clocks, so index BUILT_IN_COUNT
                    // maps to entry 0.
                    clocks[_index - ClockDataExtensions.BUILT_IN_COUNT] = s;
                    Settings.WriteObject<List<string>>("CUSTOM_CLOCKS", clocks);
                    Settings.Save();
                    
                    LoadClockImages();
                }
            }
        }
    }
}
