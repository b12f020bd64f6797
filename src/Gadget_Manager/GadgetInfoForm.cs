/*
 * A fixed-size dialog that shows one gadget's thumbnail and details, filled in by SetInfo before
 * it is shown. By default its only button is Close, which returns DialogResult.Cancel and also
 * answers Escape. Calling AddExtraOptionPanel turns it into an install prompt whose buttons return
 * Yes or No. A caller that wants to read Yes as consent must call AddExtraOptionPanel before
 * showing the dialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalvaRia.Sidebar.Gadget_Manager
{
    /// <summary>
    /// Shows what a gadget is; with the extra option panel it asks whether to install it
    /// (Install gives DialogResult.Yes).
    /// </summary>
    class GadgetInfoForm : Form
    {
        private readonly PictureBox _thumbnail;
        private readonly Label _info;
        private readonly FlowLayoutPanel _buttons;

        public GadgetInfoForm()
        {
            Text = "Gadget Info";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 200);

            _thumbnail = new PictureBox { Location = new Point(12, 12), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom };
            _info = new Label { Location = new Point(90, 12), Size = new Size(318, 140) };
            // The panel lays buttons out right to left, so the first button added sits at the
            // right edge.
            _buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };

            Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            _buttons.Controls.Add(close);
            CancelButton = close;

            Controls.Add(_thumbnail);
            Controls.Add(_info);
            Controls.Add(_buttons);
        }

        internal void SetInfo(ManagerGadgetObject gadget)
        {
            _thumbnail.Image = gadget.Thumbnail;
            // Each detail goes on its own line, and a null property appears as nothing after its
            // label, because string concatenation treats null as empty.
            _info.Text = gadget.Name + "\n\n" + gadget.Description + "\n\n"
                + "Developer: " + gadget.Developer + "\n"
                + "Copyrights: " + gadget.CopyRights + "\n"
                + "Website: " + gadget.Website;
        }

        /// <summary>
        /// Replaces Close with Install and Cancel.
        /// </summary>
        internal void AddExtraOptionPanel()
        {
            // Clearing first keeps Close from staying beside the new buttons.
            _buttons.Controls.Clear();
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.No };
            Button install = new Button { Text = "Install", DialogResult = DialogResult.Yes };
            // Because the panel flows right to left, Cancel, which is added first, ends at the
            // right and Install sits to its left.
            _buttons.Controls.Add(cancel);
            _buttons.Controls.Add(install);
            // Escape now answers No and Enter answers Yes.
            CancelButton = cancel;
            AcceptButton = install;
        }
    }
}
