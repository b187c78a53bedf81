using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace PowerXpert
{
    /// <summary>
    /// Asks for the IP address of a network sensor. The port is not asked for: the sensor class
    /// always connects to port 23. OK with an entry that is not a dotted IPv4 address shows why
    /// and closes the dialog with Retry, and the caller shows it again with the text kept.
    /// </summary>
    public class TCPSettings : Form
    {
        private string ip = "";
        private Label lblIP;
        private TextBox tbxIP;
        private Button btnOK;
        private Button btnCancel;

        public TCPSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by the caller; when set, the dialog is centred on it.
        /// </summary>
        public Form MyParentForm { get; set; }

        /// <summary>
        /// The address accepted with OK, for example "192.168.0.10".
        /// </summary>
        public string IP
        {
            get
            {
                return this.ip;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.MyParentForm != null)
            {
                this.Location = new Point(
                    this.MyParentForm.Left + (this.MyParentForm.Width - this.Width) / 2,
                    this.MyParentForm.Top + (this.MyParentForm.Height - this.Height) / 2);
            }
            this.tbxIP.SelectAll();
            this.tbxIP.Focus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string text = this.tbxIP.Text.Trim();
            IPAddress address;
            // IPAddress.TryParse also takes short forms such as "10" or "10.1", so four parts are
            // required as well.
            if (text.Split('.').Length != 4 || !IPAddress.TryParse(text, out address) || address.AddressFamily != AddressFamily.InterNetwork)
            {
                MessageBox.Show(this, "Enter the sensor's IP address, for example 192.168.0.10.", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.DialogResult = DialogResult.Retry;
                return;
            }
            this.ip = address.ToString();
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblIP = new Label();
            this.tbxIP = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblIP.AutoSize = true;
            this.lblIP.Location = new Point(15, 22);
            this.lblIP.Name = "lblIP";
            this.lblIP.Text = "Sensor IP address:";

            this.tbxIP.Location = new Point(130, 19);
            this.tbxIP.Name = "tbxIP";
            this.tbxIP.Size = new Size(120, 20);

            this.btnOK.Location = new Point(94, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "Connect";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(175, 60);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(270, 100);
            this.Controls.Add(this.lblIP);
            this.Controls.Add(this.tbxIP);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TCPSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Connect Network Sensor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
