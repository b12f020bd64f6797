/*
 * Provides the settings panel for a calendar gadget: it picks a background image, the first day of
 * the week, several text and highlight colours and a text shadow, and draws a live month preview
 * with those choices. On Load, four built-in backgrounds are put in one list, followed by user
 * images found in an application-data folder. The Add and Remove links copy files into that folder
 * or delete them from it, and keep the image list and a parallel path list in step. Save writes
 * everything to Settings. The background is stored either as a built-in index string or as a user
 * file path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

namespace DalvaRia.Sidebar.Gadgets
{
	/// <summary>
	/// Each colour panel's BackColor holds the chosen colour, and both the preview painter and Save
	/// read it from there.
	/// </summary>
	class CalendarSettings: SettingPanel
	{
		/// <summary>
		/// The first four entries of _backgrounds are built-in resources. Any index below this
		/// value is a built-in; any index at or above it is a user image.
		/// </summary>
		private const Int32 NATIVE_COUNT = 4;

		private Label label1;
		private RadioButton rbSunday;
		private Label lblCount;
		private PictureBox pbPreview;
		private CustomButton btnPrev;
		private CustomButton btnNext;
		private RadioButton rbMonday;
		private PictureBox pictureBox1;
		private LinkLabel linkLabel1;
		private Label label3;
		private Label label4;
		private Label label2;
		private Label label5;
		private Label label6;
		private Panel cTextColor;
		private Panel cCurrentTextColor;
		private Panel cCurrentBackground;
		private Panel cCurrentBorder;
		private CheckBox cbShadow;
		private PictureBox pbRemove;
		private LinkLabel llRemove;

		/// <summary>
		/// Position in _backgrounds of the image shown now, and the one Save will store.
		/// </summary>
		private Int32 _bgIndex = 0;
		private List<Image> _backgrounds;
		/// <summary>
		/// User file paths only. Entry k belongs to _backgrounds[k + NATIVE_COUNT], so both lists
		/// must be added to and removed from together.
		/// </summary>
		private List<String> _loadedPaths;

		public CalendarSettings()
		{
			this.InitializeComponent();

			// The lists are only created in Load, so every handler that touches them depends on
			// Load having run.
			this.Load += this.CalendarSettings_Load;
		}

		private void CalendarSettings_Load(Object sender, EventArgs e)
		{
			this._backgrounds = new List<Image>();

			this._backgrounds.Add(Properties.Resources.calendar_single_blue);
			this._backgrounds.Add(Properties.Resources.calendar_single_orange);
			this._backgrounds.Add(Properties.Resources.calendar_single_red);
			this._backgrounds.Add(Properties.Resources.calendar_single_purple);

			this._loadedPaths = new List<String>();

			// The radio buttons are set from the stored value here, which overrides the designer
			// default of Sunday.
			this.rbMonday.Checked = this.Settings.ReadBool("MondayFirst", true);
			this.rbSunday.Checked = !this.rbMonday.Checked;

			// This is the same folder that the Add link copies files into.
			String folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvaRia\SideBar\BuildIn\Calendar\";
			String bg = this.Settings.ReadString("Background", "0");
			Int32 native = -1;

			// A numeric value selects a built-in by index. Anything else is kept as a path and
			// matched against the scanned files below; if no file matches, the index stays 0.
			if(Int32.TryParse(bg, out native))
				this._bgIndex = native;
			else
				native = -1;

			if(Directory.Exists(folder))
			{
				String[] files = Directory.GetFiles(folder);

				for(Int32 i = 0; i < files.Length; i++)
				{
					Image image;
					// The path is rebuilt as folder plus file name so that it compares equal to
					// the string Save wrote for a user image.
					String path = folder + Path.GetFileName(files[i]);
					// Files that ImageFromFile cannot load are skipped, so they get no entry in
					// either list.
					if(this.ImageFromFile(path, out image))
					{
						this._backgrounds.Add(image);
						this._loadedPaths.Add(path);

						if(native == -1 && path == bg)
							this._bgIndex = this._backgrounds.Count - 1;
					}
				}
			}

			this.cTextColor.BackColor = this.Settings.ReadObject<Color>("TextColor", Color.White);
			this.cCurrentBackground.BackColor = this.Settings.ReadObject<Color>("SelectBackground", Color.White);
			this.cCurrentBorder.BackColor = this.Settings.ReadObject<Color>("SelectBackgroundBorder", Color.White);
			this.cCurrentTextColor.BackColor = this.Settings.ReadObject<Color>("SelectTextColor", Color.DodgerBlue);
			this.cbShadow.Checked = this.Settings.ReadBool("UseTextShadow", true);

			this.pbPreview.BackgroundImage = this._backgrounds[this._bgIndex];
			this.lblCount.Text = (this._bgIndex + 1) + " of " + this._backgrounds.Count;

			// Remove is offered only for user images, because built-in resources have no file to
			// delete.
			this.pbRemove.Visible = this._bgIndex >= NATIVE_COUNT;
			this.llRemove.Visible = this._bgIndex >= NATIVE_COUNT;
		}

		private void btnPrev_Click(Object sender, EventArgs e)
		{
			// Pre-decrement with wrap-around. With 6 backgrounds, going back from index 0 gives
			// -1, which becomes 5.
			if((--this._bgIndex) < 0)
				this._bgIndex = this._backgrounds.Count - 1;

			this.pbPreview.BackgroundImage = this._backgrounds[this._bgIndex];
			this.lblCount.Text = (this._bgIndex + 1) + " of " + this._backgrounds.Count;

			this.pbRemove.Visible = this._bgIndex >= NATIVE_COUNT;
			this.llRemove.Visible = this._bgIndex >= NATIVE_COUNT;
		}

		private void btnNext_Click(Object sender, EventArgs e)
		{
			// Wraps past the last entry to the first. With 6 backgrounds, index 5 becomes 0.
			if((++this._bgIndex) >= this._backgrounds.Count)
				this._bgIndex = 0;

			this.pbPreview.BackgroundImage = this._backgrounds[this._bgIndex];
			this.lblCount.Text = (this._bgIndex + 1) + " of " + this._backgrounds.Count;

			this.pbRemove.Visible = this._bgIndex >= NATIVE_COUNT;
			this.llRemove.Visible = this._bgIndex >= NATIVE_COUNT;
		}

		private void linkLabel1_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			using(OpenFileDialog openDialog = new OpenFileDialog())
			{
				openDialog.Filter = "Image Files|*.jpg;*.gif;*.bmp;*.png;*.jpeg;";
				if(openDialog.ShowDialog() == DialogResult.OK)
				{
					if(File.Exists(openDialog.FileName))
					{
						Image image;
						if(this.ImageFromFile(openDialog.FileName, out image))
						{
							String folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\DalvaRia\SideBar\BuildIn\Calendar\";
							if(!Directory.Exists(folder))
								Directory.CreateDirectory(folder);

							// The copy gets a random number as its name and keeps the original
							// extension. The stored path is this copy, not the file the user
							// picked.
							String filename = folder + new Random().Next() + Path.GetExtension(openDialog.FileName);
							File.Copy(openDialog.FileName, filename);
							// The path is added before the image so that the offset NATIVE_COUNT
							// between the two lists still holds.
							this._loadedPaths.Add(filename);

							this._backgrounds.Add(image);
							this._bgIndex = this._backgrounds.Count - 1;

							this.pbPreview.BackgroundImage = this._backgrounds[this._bgIndex];
							this.lblCount.Text = (this._bgIndex + 1) + " of " + this._backgrounds.Count;

							this.pbRemove.Visible = this._bgIndex >= NATIVE_COUNT;
							this.llRemove.Visible = this._bgIndex >= NATIVE_COUNT;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works only on user images. It deletes the file and both list entries, then steps back
		/// one place.
		/// </summary>
		private void llRemove_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			if(this._bgIndex >= NATIVE_COUNT)
			{
				// If the saved background is the file being deleted, the setting falls back to
				// built-in index "0".
				if(this._loadedPaths[this._bgIndex - NATIVE_COUNT] == this.Settings.ReadString("Background", "0"))
					this.Settings.WriteString("Background", "0");

				File.Delete(this._loadedPaths[this._bgIndex - NATIVE_COUNT]);
				this._loadedPaths.RemoveAt(this._bgIndex - NATIVE_COUNT);
				this._backgrounds.RemoveAt(this._bgIndex);

				// The index was at least NATIVE_COUNT, so after the decrement it is at least 3 and
				// still valid. Removing the first user image (index 4) shows the last built-in
				// (index 3).
				this._bgIndex--;
				this.pbPreview.BackgroundImage = this._backgrounds[this._bgIndex];
				this.lblCount.Text = (this._bgIndex + 1) + " of " + this._backgrounds.Count;

				this.pbRemove.Visible = this._bgIndex >= NATIVE_COUNT;
				this.llRemove.Visible = this._bgIndex >= NATIVE_COUNT;
			}
		}

		/// <summary>
		/// Scales the image to 131x141, the size of pbPreview, and disposes the loaded source. Any
		/// exception gives false and a null image, so a bad file is rejected instead of thrown.
		/// </summary>
		private Boolean ImageFromFile(String path, out Image image)
		{
			image = null;

			try
			{
				using Bitmap source = Utils.Picture.FromFile(path);
				Bitmap scaled = new Bitmap(131, 141);
				using(Graphics g = Graphics.FromImage(scaled))
				{
					g.DrawImage(source, 0, 0, 131, 141);
				}
				image = scaled;

				return true;
			}
			catch
			{
				return false;
			}
		}

		public override void Save()
		{
			this.Settings.WriteBool("MondayFirst", this.rbMonday.Checked);

			// A built-in is stored as its index, such as "2". A user image is stored as its full
			// copied path, which Load later compares against.
			if(this._bgIndex < NATIVE_COUNT)
				this.Settings.WriteString("Background", this._bgIndex + "");
			else
				this.Settings.WriteString("Background", this._loadedPaths[this._bgIndex - NATIVE_COUNT]);

			this.Settings.WriteObject<Color>("TextColor", this.cTextColor.BackColor);
			this.Settings.WriteObject<Color>("SelectBackground", this.cCurrentBackground.BackColor);
			this.Settings.WriteObject<Color>("SelectBackgroundBorder", this.cCurrentBorder.BackColor);
			this.Settings.WriteObject<Color>("SelectTextColor", this.cCurrentTextColor.BackColor);
			this.Settings.WriteBool("UseTextShadow", this.cbShadow.Checked);

			// The writes above are only persisted by this final Save call.
			this.Settings.Save();
		}

		/// <summary>
		/// Nothing is undone here. Files copied by Add or deleted by Remove stay that way on disk.
		/// </summary>
		public override void Cancel()
		{ }

		public override String GetTitle()
		{
			return "Calendar Settings";
		}

		/// <summary>
		/// Creates and places the controls and wires every event handler except Load, which the
		/// constructor wires.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.rbSunday = new RadioButton();
			this.rbMonday = new RadioButton();
			this.lblCount = new Label();
			this.linkLabel1 = new LinkLabel();
			this.label3 = new Label();
			this.label4 = new Label();
			this.label2 = new Label();
			this.label5 = new Label();
			this.label6 = new Label();
			this.cTextColor = new Panel();
			this.cCurrentTextColor = new Panel();
			this.cCurrentBackground = new Panel();
			this.cCurrentBorder = new Panel();
			this.cbShadow = new CheckBox();
			this.llRemove = new LinkLabel();
			this.pbRemove = new PictureBox();
			this.pictureBox1 = new PictureBox();
			this.btnNext = new CustomButton();
			this.btnPrev = new CustomButton();
			this.pbPreview = new PictureBox();
			((ISupportInitialize)(this.pbRemove)).BeginInit();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			((ISupportInitialize)(this.btnNext)).BeginInit();
			((ISupportInitialize)(this.btnPrev)).BeginInit();
			((ISupportInitialize)(this.pbPreview)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.label1.Location = new Point(9, 356);
			this.label1.Name = "label1";
			this.label1.Size = new Size(130, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "First day of week:";
			// 
			// rbSunday
			// 
			this.rbSunday.AutoSize = true;
			this.rbSunday.Checked = true;
			this.rbSunday.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.rbSunday.Location = new Point(145, 357);
			this.rbSunday.Name = "rbSunday";
			this.rbSunday.Size = new Size(68, 21);
			this.rbSunday.TabIndex = 1;
			this.rbSunday.TabStop = true;
			this.rbSunday.Text = "Sunday";
			this.rbSunday.UseVisualStyleBackColor = true;
			this.rbSunday.CheckedChanged += new EventHandler(this.rbSunday_CheckedChanged);
			// 
			// rbMonday
			// 
			this.rbMonday.AutoSize = true;
			this.rbMonday.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.rbMonday.Location = new Point(213, 357);
			this.rbMonday.Name = "rbMonday";
			this.rbMonday.Size = new Size(74, 21);
			this.rbMonday.TabIndex = 2;
			this.rbMonday.Text = "Monday";
			this.rbMonday.UseVisualStyleBackColor = true;
			// 
			// lblCount
			// 
			this.lblCount.BackColor = Color.Transparent;
			this.lblCount.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.lblCount.Location = new Point(0, 197);
			this.lblCount.Name = "lblCount";
			this.lblCount.Size = new Size(292, 21);
			this.lblCount.TabIndex = 5;
			this.lblCount.Text = "1 of 4";
			this.lblCount.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.BackColor = Color.Transparent;
			this.linkLabel1.Location = new Point(232, 23);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new Size(35, 13);
			this.linkLabel1.TabIndex = 11;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Add...";
			this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.label3.Location = new Point(9, 234);
			this.label3.Name = "label3";
			this.label3.Size = new Size(58, 21);
			this.label3.TabIndex = 13;
			this.label3.Text = "Colors:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.label4.Location = new Point(18, 260);
			this.label4.Name = "label4";
			this.label4.Size = new Size(68, 17);
			this.label4.TabIndex = 14;
			this.label4.Text = "Text Color";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.label2.Location = new Point(18, 282);
			this.label2.Name = "label2";
			this.label2.Size = new Size(146, 17);
			this.label2.TabIndex = 15;
			this.label2.Text = "Current Date Text Color";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.label5.Location = new Point(18, 304);
			this.label5.Name = "label5";
			this.label5.Size = new Size(156, 17);
			this.label5.TabIndex = 16;
			this.label5.Text = "Current Date background";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.label6.Location = new Point(18, 326);
			this.label6.Name = "label6";
			this.label6.Size = new Size(126, 17);
			this.label6.TabIndex = 17;
			this.label6.Text = "Current Date Border";
			// 
			// cTextColor
			// 
			this.cTextColor.BackColor = Color.White;
			this.cTextColor.BorderStyle = BorderStyle.FixedSingle;
			this.cTextColor.Location = new Point(191, 261);
			this.cTextColor.Name = "cTextColor";
			this.cTextColor.Size = new Size(16, 16);
			this.cTextColor.TabIndex = 18;
			this.cTextColor.Click += new EventHandler(this.cTextColor_Click);
			// 
			// cCurrentTextColor
			// 
			this.cCurrentTextColor.BackColor = Color.DodgerBlue;
			this.cCurrentTextColor.BorderStyle = BorderStyle.FixedSingle;
			this.cCurrentTextColor.Location = new Point(191, 283);
			this.cCurrentTextColor.Name = "cCurrentTextColor";
			this.cCurrentTextColor.Size = new Size(16, 16);
			this.cCurrentTextColor.TabIndex = 19;
			this.cCurrentTextColor.Click += new EventHandler(this.cCurrentTextColor_Click);
			// 
			// cCurrentBackground
			// 
			this.cCurrentBackground.BackColor = Color.White;
			this.cCurrentBackground.BorderStyle = BorderStyle.FixedSingle;
			this.cCurrentBackground.Location = new Point(191, 305);
			this.cCurrentBackground.Name = "cCurrentBackground";
			this.cCurrentBackground.Size = new Size(16, 16);
			this.cCurrentBackground.TabIndex = 20;
			this.cCurrentBackground.Click += new EventHandler(this.cCurrentBackground_Click);
			// 
			// cCurrentBorder
			// 
			this.cCurrentBorder.BackColor = Color.White;
			this.cCurrentBorder.BorderStyle = BorderStyle.FixedSingle;
			this.cCurrentBorder.Location = new Point(191, 327);
			this.cCurrentBorder.Name = "cCurrentBorder";
			this.cCurrentBorder.Size = new Size(16, 16);
			this.cCurrentBorder.TabIndex = 21;
			this.cCurrentBorder.Click += new EventHandler(this.cCurrentBorder_Click);
			// 
			// cbShadow
			// 
			this.cbShadow.AutoSize = true;
			this.cbShadow.Location = new Point(215, 260);
			this.cbShadow.Name = "cbShadow";
			this.cbShadow.Size = new Size(65, 17);
			this.cbShadow.TabIndex = 22;
			this.cbShadow.Text = "Shadow";
			this.cbShadow.UseVisualStyleBackColor = true;
			this.cbShadow.CheckedChanged += new EventHandler(this.cbShadow_CheckedChanged);
			// 
			// llRemove
			// 
			this.llRemove.AutoSize = true;
			this.llRemove.BackColor = Color.Transparent;
			this.llRemove.Location = new Point(232, 45);
			this.llRemove.Name = "llRemove";
			this.llRemove.Size = new Size(47, 13);
			this.llRemove.TabIndex = 24;
			this.llRemove.TabStop = true;
			this.llRemove.Text = "Remove";
			this.llRemove.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llRemove_LinkClicked);
			// 
			// pbRemove
			// 
			this.pbRemove.BackColor = Color.Transparent;
			this.pbRemove.BackgroundImage = Properties.Resources.picture_delete;
			this.pbRemove.Location = new Point(216, 42);
			this.pbRemove.Name = "pbRemove";
			this.pbRemove.Size = new Size(16, 16);
			this.pbRemove.TabIndex = 23;
			this.pbRemove.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = Color.Transparent;
			this.pictureBox1.BackgroundImage = Properties.Resources.blue_folder_open_image;
			this.pictureBox1.Location = new Point(216, 20);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(16, 16);
			this.pictureBox1.TabIndex = 10;
			this.pictureBox1.TabStop = false;
			// 
			// btnNext
			// 
			this.btnNext.BackgroundImage = Properties.Resources.settings_right_rest;
			this.btnNext.BackgroundImageLayout = ImageLayout.Stretch;
			this.btnNext.ButtonHoverImage = Properties.Resources.settings_right_hover;
			this.btnNext.ButtonImage = Properties.Resources.settings_right_rest;
			this.btnNext.ButtonPressedImage = Properties.Resources.settings_right_pressed;
			this.btnNext.DisabledImage = null;
			this.btnNext.Enable = true;
			this.btnNext.Location = new Point(177, 199);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new Size(19, 19);
			this.btnNext.TabIndex = 9;
			this.btnNext.TabStop = false;
			this.btnNext.Click += new EventHandler(this.btnNext_Click);
			// 
			// btnPrev
			// 
			this.btnPrev.BackgroundImage = Properties.Resources.settings_left_rest;
			this.btnPrev.BackgroundImageLayout = ImageLayout.Stretch;
			this.btnPrev.ButtonHoverImage = Properties.Resources.settings_left_hover;
			this.btnPrev.ButtonImage = Properties.Resources.settings_left_rest;
			this.btnPrev.ButtonPressedImage = Properties.Resources.settings_left_pressed;
			this.btnPrev.DisabledImage = null;
			this.btnPrev.Enable = true;
			this.btnPrev.Location = new Point(93, 199);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Size = new Size(19, 19);
			this.btnPrev.TabIndex = 8;
			this.btnPrev.TabStop = false;
			this.btnPrev.Click += new EventHandler(this.btnPrev_Click);
			// 
			// pbPreview
			// 
			this.pbPreview.BackColor = Color.Transparent;
			this.pbPreview.BackgroundImage = Properties.Resources.calendar_single_orange;
			this.pbPreview.BackgroundImageLayout = ImageLayout.Stretch;
			this.pbPreview.Location = new Point(77, 36);
			this.pbPreview.Name = "pbPreview";
			this.pbPreview.Size = new Size(131, 141);
			this.pbPreview.TabIndex = 6;
			this.pbPreview.TabStop = false;
			this.pbPreview.Paint += new PaintEventHandler(this.pbPreview_Paint);
			// 
			// CalendarSettings
			// 
			this.BackColor = SystemColors.Control;
			this.Controls.Add(this.pbRemove);
			this.Controls.Add(this.llRemove);
			this.Controls.Add(this.cbShadow);
			this.Controls.Add(this.cCurrentBorder);
			this.Controls.Add(this.cCurrentBackground);
			this.Controls.Add(this.cCurrentTextColor);
			this.Controls.Add(this.cTextColor);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnPrev);
			this.Controls.Add(this.pbPreview);
			this.Controls.Add(this.lblCount);
			this.Controls.Add(this.rbMonday);
			this.Controls.Add(this.rbSunday);
			this.Controls.Add(this.label1);
			this.Name = "CalendarSettings";
			this.Size = new Size(292, 392);
			this.Paint += new PaintEventHandler(this.CalendarSettings_Paint);
			((ISupportInitialize)(this.pbRemove)).EndInit();
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			((ISupportInitialize)(this.btnNext)).EndInit();
			((ISupportInitialize)(this.btnPrev)).EndInit();
			((ISupportInitialize)(this.pbPreview)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region Custom

		/// <summary>
		/// Both frames share the top edge. The taller grey one (height 210) is drawn first, then
		/// the white one (178) covers its upper part, leaving a grey strip for the navigation row.
		/// </summary>
		private void CalendarSettings_Paint(Object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int x = 10;

			this.DrawRoundedRectangle(g, new Rectangle(x, 15, this.Width - x * 2, 210), 7, Pens.Silver, SystemColors.Control);
			this.DrawRoundedRectangle(g, new Rectangle(x, 15, this.Width - x * 2, 178), 7, Pens.Silver, Color.White);
		}

		/// <summary>
		/// The rectangle is shrunk by the pen width rounded up; with Pens.Silver, width 1, each
		/// side moves in by 1. Four corner arcs of size CornerRadius are joined into a closed path,
		/// which is filled and then outlined. Errors are shown in a message box instead of being
		/// thrown.
		/// </summary>
		private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
		{
			try
			{
				//-- Подправить размеры для контура
				int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));

				//-- Удаляем контур
				Bounds = Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);

				//-- Создаём траекторию
				using GraphicsPath gfxPath = new GraphicsPath();

				//-- Добавляем всё, что нам нужно
				gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
				// The arcs go clockwise: top-left, top-right, bottom-right, bottom-left.
				// CloseAllFigures adds the straight edges between them.
				gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
				gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
				gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);

				//-- Закрываем
				gfxPath.CloseAllFigures();

				//-- Рисуем заливку
				using(Brush fill = new SolidBrush(FillColor))
					gfx.FillPath(fill, gfxPath);

				//-- Рисуем контур
				gfx.DrawPath(DrawPen, gfxPath);
			}
			catch(Exception ex)
			{
				//-- Выводим ошибку
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// The dialog starts at the current colour. The preview is refreshed even when the dialog
		/// is cancelled.
		/// </summary>
		private void cTextColor_Click(Object sender, EventArgs e)
		{
			ColorDialog dialog = new ColorDialog();
			dialog.Color = this.cTextColor.BackColor;

			if(dialog.ShowDialog() == DialogResult.OK)
			{
				this.cTextColor.BackColor = dialog.Color;
			}

			this.pbPreview.Refresh();
		}

		private void cCurrentTextColor_Click(Object sender, EventArgs e)
		{
			ColorDialog dialog = new ColorDialog();
			dialog.Color = this.cCurrentTextColor.BackColor;

			if(dialog.ShowDialog() == DialogResult.OK)
			{
				this.cCurrentTextColor.BackColor = dialog.Color;
			}

			this.pbPreview.Refresh();
		}

		private void cCurrentBackground_Click(Object sender, EventArgs e)
		{
			ColorDialog dialog = new ColorDialog();
			dialog.Color = this.cCurrentBackground.BackColor;

			if(dialog.ShowDialog() == DialogResult.OK)
			{
				this.cCurrentBackground.BackColor = dialog.Color;
			}

			this.pbPreview.Refresh();
		}

		private void cCurrentBorder_Click(Object sender, EventArgs e)
		{
			ColorDialog dialog = new ColorDialog();
			dialog.Color = this.cCurrentBorder.BackColor;

			if(dialog.ShowDialog() == DialogResult.OK)
			{
				this.cCurrentBorder.BackColor = dialog.Color;
			}

			this.pbPreview.Refresh();
		}

		/// <summary>
		/// Draws a mock calendar of the current month with the colours, week start and shadow now
		/// chosen in the panel's controls.
		/// </summary>
		private void pbPreview_Paint(Object sender, PaintEventArgs e)
		{
			Int32 _currentMonth = DateTime.Now.Month;

			using Brush brush = new SolidBrush(cTextColor.BackColor);
			Color rectFill = cCurrentBackground.BackColor;
			using Pen rectBorder = new Pen(cCurrentBorder.BackColor);
			using Brush highlightBrush = new SolidBrush(cCurrentTextColor.BackColor);

			Graphics g = e.Graphics;
			using Font fnt = new Font("verdana", 7, FontStyle.Bold);
			using Font fntSmaller = new Font("verdana", 7, FontStyle.Bold);
			Boolean mondayFirst = this.rbMonday.Checked;
			Boolean showShadow = this.cbShadow.Checked;

			// Gives an abbreviated month name plus a two-digit year in the current culture.
			String header = new DateTime(DateTime.Now.Year, _currentMonth, DateTime.Now.Day).ToString("MMM") + " " + DateTime.Now.ToString("yy");

			// The shadow is the same text in black, offset by one pixel right and down, drawn
			// before the coloured text.
			if(showShadow)
				g.DrawString(header, fnt, Brushes.Black, new PointF(46, 21));
			g.DrawString(header, fnt, brush, new PointF(45, 20));

			int _thisDay = DateTime.Now.Day;
			int _daysInThisMonth = DateTime.DaysInMonth(DateTime.Now.Year, _currentMonth);
			char[] _weekDay = new char[7];

			// GetCharForDay(1..7) gives Monday..Sunday. With Sunday first, Sunday (7) goes in
			// column 0 and Monday..Saturday follow.
			if(mondayFirst)
				for(Int32 i = 0; i < 7; i++)
					_weekDay[i] = this.GetCharForDay(i + 1);
			else
			{
				_weekDay[0] = this.GetCharForDay(7);
				for(Int32 i = 1; i < 7; i++)
					_weekDay[i] = this.GetCharForDay(i);
			}

			for(Int32 i = 0; i < 7; i++)
			{
				if(showShadow)
					g.DrawString(_weekDay[i] + "", fntSmaller, Brushes.Black, new Point(i * 16 + 12, 36));
				g.DrawString(_weekDay[i] + "", fntSmaller, brush, new Point(i * 16 + 11, 35));
			}

			// Six separators between the seven 16-pixel columns, at x = i*16+8. Each is shaded
			// from transparent down to semi-opaque black.
			for(Int32 i = 1; i < 7; i++)
			{
				using Brush gradient = new LinearGradientBrush(new Point(i * 16 + 8, 35), new Point(i * 16 + 8, 135), Color.Transparent, Color.FromArgb(100, 0, 0, 0));
				using Pen border = new Pen(gradient);

				g.DrawLine(border, new Point(i * 16 + 8, 35), new Point(i * 16 + 8, 118));
			}

			Int32 line = 0;
			for(Int32 i = 1; i <= _daysInThisMonth; i++)
			{
				// DayOfWeek counts Sunday as 0. With Monday first, every value is shifted down by
				// one and Sunday wraps to 6.
				int _thisDayOfWeek = (Int32)new DateTime(DateTime.Now.Year, _currentMonth, i).DayOfWeek;

				if(mondayFirst)
					if((--_thisDayOfWeek) < 0)
						_thisDayOfWeek = 6;

				// A day landing in column 0 starts a new row. Day 1 is excluded so that a month
				// starting in column 0 does not leave row 0 empty.
				if(_thisDayOfWeek == 0 && i != 1)
					line++;

				// Today is drawn on a 16x14 rounded box, one pixel up and left of the text. For
				// example, day 15 on a Wednesday with Monday first falls in column 2, so its text
				// is at x = 40.
				if((i == _thisDay) && (_currentMonth == DateTime.Now.Month))
				{
					this.DrawRoundedRectangle(g, new Rectangle(8 + _thisDayOfWeek * 16 - 1, 50 + line * 14 - 1, 16, 14), 3, rectBorder, rectFill);
					// Single-digit days get a leading space so they line up with two-digit days.
					g.DrawString((i < 10 ? " " : "") + i, fnt, highlightBrush, new PointF(8 + _thisDayOfWeek * 16, 50 + line * 14));
				}
				else
				{
					if(showShadow)
						g.DrawString((i < 10 ? " " : "") + i, fnt, Brushes.Black, new PointF(8 + _thisDayOfWeek * 16 + 1, 50 + line * 14 + 1));
					g.DrawString((i < 10 ? " " : "") + i, fnt, brush, new PointF(8 + _thisDayOfWeek * 16, 50 + line * 14));
				}
			}
		}

		/// <summary>
		/// 1 January 2007 was a Monday, so days 1..7 give Monday..Sunday. The result is the first
		/// letter of the culture's day name. Out-of-range input returns a space.
		/// </summary>
		private Char GetCharForDay(Int32 day)
		{
			try
			{
				DateTime dt = new DateTime(2007, 1, day);
				return dt.ToString("dddd")[0];
			}
			catch { }

			return ' ';
		}

		/// <summary>
		/// The two radio buttons share a container, so switching to either one fires this handler.
		/// That makes it enough to redraw the preview for both.
		/// </summary>
		private void rbSunday_CheckedChanged(Object sender, EventArgs e)
		{
			this.pbPreview.Refresh();
		}

		private void cbShadow_CheckedChanged(Object sender, EventArgs e)
		{
			this.pbPreview.Refresh();
		}

		#endregion
	}
}
