/*
 * A gadget-picker tile that shows a gadget's thumbnail and name and changes its background image
 * to show hover, pressed and selected states. The picture box and label send their mouse events to
 * the same handlers as the tile, so the whole tile acts as one control. A click marks the tile
 * checked and raises the tile's Click with null args; Check, UnCheck and IsChecked let a container
 * manage selection. The context menu fills in its translated texts each time it opens, and its
 * items pass the wrapped gadget to GadgetManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DalvaRia.Sidebar.Gadget_Manager;
using DalvaRia.Sidebar.Properties;

namespace DalvaRia.Sidebar
{
    /// <summary>
    /// A class wich represent a gadgetlooking button
    /// </summary>
    class GadgetButton :UserControl
    {
        /// <summary>
        /// Constuctor for wrapping
        /// </summary>
        /// <param name="gadget">Gadget this button represents</param>
        public GadgetButton(ManagerGadgetObject gadget)
            : this()
        {
            this._icon = gadget.Thumbnail;
            this._title = gadget.Name;
            this._gadget = gadget;

            pbIcon.BackgroundImage = _icon;
            lblName.Text = _title;
            // Native gadgets get no remove entry, so Remove is only reachable for installed ones.
            removeGadgetToolStripMenuItem1.Visible = !gadget.IsNative;

            this.DoubleBuffered = true;
            
        }

        #region Variables
        /// <summary>
        /// Property remembering the icon of this object
        /// </summary>
        private Image _icon;

        /// <summary>
        /// Selection flag. It is set by a click or Check and cleared only by UnCheck; while it is
        /// set, MouseLeave leaves the background as it is.
        /// </summary>
        private bool _check = false;
        /// <summary>
        /// Property remembering the title of this object
        /// </summary>
        private string _title;

        /// <summary>
        /// ManagerGadgetObject this button represents
        /// </summary>
        private ManagerGadgetObject _gadget;

        private System.Windows.Forms.ContextMenuStrip gadgetMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem placeGadgetOnScreenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gadgetInfoToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem removeGadgetToolStripMenuItem1;
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.Label lblName;
        private System.ComponentModel.IContainer components = null;

        #endregion
        
        #region Constuction & Intialization
        /// <summary>
        /// Empty constructor
        /// </summary>
        GadgetButton()
        {
            // Must run first: it creates pbIcon, lblName and gadgetMenuStrip, which the handler
            // wiring below dereferences.
            InitializeComponent();

            this.MouseEnter += new EventHandler(GadgetButton_MouseEnter);
            
            //Pass on events
            pbIcon.MouseEnter += new EventHandler(GadgetButton_MouseEnter);
            lblName.MouseEnter += new EventHandler(GadgetButton_MouseEnter);

            this.MouseHover += new EventHandler(GadgetButton_MouseHover);

            // Hover and leave are forwarded as well, so moving between the icon and the label
            // keeps the highlight consistent.
            pbIcon.MouseHover += new EventHandler(GadgetButton_MouseHover);
            lblName.MouseHover += new EventHandler(GadgetButton_MouseHover);


            this.MouseLeave += new EventHandler(GadgetButton_MouseLeave);

            pbIcon.MouseLeave += new EventHandler(GadgetButton_MouseLeave);
            lblName.MouseLeave += new EventHandler(GadgetButton_MouseLeave);


            this.MouseClick += new MouseEventHandler(GadgetButton_MouseClick);
            //Pass on events
            pbIcon.MouseClick += new MouseEventHandler(GadgetButton_MouseClick);
            lblName.MouseClick += new MouseEventHandler(GadgetButton_MouseClick);


            this.MouseDoubleClick += new MouseEventHandler(GadgetButton_MouseDoubleClick);
            //Pass on events
            pbIcon.MouseDoubleClick += new MouseEventHandler(GadgetButton_MouseDoubleClick);
            lblName.MouseDoubleClick += new MouseEventHandler(GadgetButton_MouseDoubleClick);


            // Shows the pressed image until the following click replaces it with the selected
            // image.
            this.MouseDown += new MouseEventHandler(GadgetButton_MouseDown);
            pbIcon.MouseDown += new MouseEventHandler(GadgetButton_MouseDown);
            lblName.MouseDown += new MouseEventHandler(GadgetButton_MouseDown);


            // The menu texts are set here instead of once in the constructor, so the current
            // language is read every time the menu opens.
            gadgetMenuStrip.Opening += new CancelEventHandler(gadgetMenuStrip_Opening);
        }

        void GadgetButton_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click first selects the tile and raises Click, then raises DoubleClick with
            // null args, so listeners must not read the EventArgs. The tile's own double-click has
            // already raised DoubleClick.
            GadgetButton_MouseClick(null, null);
            if (sender != this)
                this.OnDoubleClick(null);
        }

        void gadgetMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // These overwrite the English defaults from InitializeComponent.
            placeGadgetOnScreenToolStripMenuItem.Text = LanguageManager.GetValue("Main_PlaceGadgetOnScreen");
            gadgetInfoToolStripMenuItem1.Text = LanguageManager.GetValue("Main_GadgetInfo");
            removeGadgetToolStripMenuItem1.Text = LanguageManager.GetValue("Main_RemoveGadget");

            // Opening the menu by right-click also selects the tile and raises Click once.
            GadgetButton_MouseClick(null, null);
        }

        void GadgetButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.BackgroundImage = Resources.gadget_button_down;
        }

        void GadgetButton_MouseClick(object sender, MouseEventArgs e)
        {
            // The selected image differs from the hover image, so a clicked tile looks different
            // from a hovered one until the next enter or hover event.
            this.BackgroundImage = Resources.menu_gadget_over1;
            _check = true;
            // Listeners get a null EventArgs from this call.
            this.OnClick(null);
        }

        void GadgetButton_MouseLeave(object sender, EventArgs e)
        {
            // An unchecked tile clears its highlight when the mouse leaves; a checked tile keeps
            // whatever image it has.
            if(!_check)
                this.BackgroundImage = null;
        }
        void GadgetButton_MouseHover(object sender, EventArgs e)
        {
            // Enter and hover overwrite the background even on a checked tile, which replaces the
            // selected image with the hover image.
            this.BackgroundImage = Resources.menu_gadget_over;           
        }

        void GadgetButton_MouseEnter(object sender, EventArgs e)
        {
            this.BackgroundImage = Resources.menu_gadget_over;
        }

        public void Check()
        {
            _check = true;
            // Check uses the hover image, not the image a mouse click sets.
            this.BackgroundImage = Resources.menu_gadget_over;
        }

        public void UnCheck()
        {
            _check = false;
            // Clears the highlight even if the mouse is still over the tile.
            this.BackgroundImage = null;
        }

        public bool IsChecked()
        {
            return _check;
        }
        #endregion

        private void placeGadgetOnScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Every menu action works on the gadget given to the public constructor.
            GadgetManager.AddGadgetToActive(_gadget);
        }

        private void gadgetInfoToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            GadgetManager.ShowGadgetInfo(_gadget);
        }

        private void removeGadgetToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            GadgetManager.Remove(_gadget);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu strip, so disposing it also disposes the menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gadgetMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.placeGadgetOnScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gadgetInfoToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.removeGadgetToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.lblName = new System.Windows.Forms.Label();
            this.gadgetMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // gadgetMenuStrip
            // 
            this.gadgetMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.placeGadgetOnScreenToolStripMenuItem,
            this.gadgetInfoToolStripMenuItem1,
            this.removeGadgetToolStripMenuItem1});
            this.gadgetMenuStrip.Name = "gadgetMenuStrip";
            this.gadgetMenuStrip.Size = new System.Drawing.Size(198, 70);
            // 
            // placeGadgetOnScreenToolStripMenuItem
            // 
            this.placeGadgetOnScreenToolStripMenuItem.Image = global::DalvaRia.Sidebar.Properties.Resources.add;
            this.placeGadgetOnScreenToolStripMenuItem.Name = "placeGadgetOnScreenToolStripMenuItem";
            this.placeGadgetOnScreenToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.placeGadgetOnScreenToolStripMenuItem.Text = "Place Gadget on screen";
            this.placeGadgetOnScreenToolStripMenuItem.Click += new System.EventHandler(this.placeGadgetOnScreenToolStripMenuItem_Click);
            // 
            // gadgetInfoToolStripMenuItem1
            // 
            this.gadgetInfoToolStripMenuItem1.Image = global::DalvaRia.Sidebar.Properties.Resources.settings;
            this.gadgetInfoToolStripMenuItem1.Name = "gadgetInfoToolStripMenuItem1";
            this.gadgetInfoToolStripMenuItem1.Size = new System.Drawing.Size(197, 22);
            this.gadgetInfoToolStripMenuItem1.Text = "Gadget Info";
            this.gadgetInfoToolStripMenuItem1.Click += new System.EventHandler(this.gadgetInfoToolStripMenuItem1_Click);
            // 
            // removeGadgetToolStripMenuItem1
            // 
            this.removeGadgetToolStripMenuItem1.Image = global::DalvaRia.Sidebar.Properties.Resources.remove;
            this.removeGadgetToolStripMenuItem1.Name = "removeGadgetToolStripMenuItem1";
            this.removeGadgetToolStripMenuItem1.Size = new System.Drawing.Size(197, 22);
            this.removeGadgetToolStripMenuItem1.Text = "Remove Gadget";
            this.removeGadgetToolStripMenuItem1.Click += new System.EventHandler(this.removeGadgetToolStripMenuItem1_Click);
            // 
            // pbIcon
            // 
            this.pbIcon.BackColor = System.Drawing.Color.Transparent;
            this.pbIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbIcon.Location = new System.Drawing.Point(19, 10);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(64, 64);
            this.pbIcon.TabIndex = 1;
            this.pbIcon.TabStop = false;
            // 
            // lblName
            // 
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblName.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.Location = new System.Drawing.Point(0, 77);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(102, 26);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "[Name]";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // GadgetButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ContextMenuStrip = this.gadgetMenuStrip;
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.pbIcon);
            this.Name = "GadgetButton";
            this.Size = new System.Drawing.Size(102, 103);
            this.gadgetMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
