/*
 * Builds a fixed-size About dialog. Its title and name label show MainForm.COMPANY_CAPTION, or the
 * application's product name when that is null or empty, and its version label shows the executing
 * assembly's version.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace USBPowerMeter
{
    /// <summary>
    /// The About box: the program's name, its version and an OK button. The name is the caption
    /// the traits give (MainForm.COMPANY_CAPTION), or the product name while that is still empty.
    /// </summary>
    public class AboutForm : Form
    {
        private Label lblName;
        private Label lblVersion;
        private Button btnOK;

        public AboutForm()
        {
            InitializeComponent();

            string name = MainForm.COMPANY_CAPTION;
            if (string.IsNullOrEmpty(name))
            {
                name = Application.ProductName;
            }

            this.Text = "About " + name;
            this.lblName.Text = name;
            this.lblVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// OK is both the accept and the cancel button, so Enter and Escape each close the dialog
        /// with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.lblVersion = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();

            this.lblName.AutoSize = true;
            this.lblName.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            this.lblName.Location = new Point(20, 20);
            this.lblName.Name = "lblName";

            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new Point(22, 55);
            this.lblVersion.Name = "lblVersion";

            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(195, 90);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(290, 130);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
