/*
 * Holds a trigger time-out in sensorTimeOut and mirrors it in the text box. The constructor shows
 * the default, the SensorTimeOut setter writes both the field and the box, and OK writes the field
 * only after the text parses within range. Cancel or Retry therefore leaves the earlier value in
 * place.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace USBPowerMeter
{
    /// <summary>
    /// Asks for the sensor's trigger time-out in whole seconds. OK with a value that is not a
    /// whole number from MIN_SECONDS to MAX_SECONDS shows why and closes the dialog with Retry, and
    /// the caller shows it again with the text still in the box.
    /// </summary>
    public class TimeOut : Form
    {
        private const int MIN_SECONDS = 1;
        private const int MAX_SECONDS = 3600;

        private int sensorTimeOut = 10;
        private Label lblTimeOut;
        private TextBox tbxTimeOut;
        private Button btnOK;
        private Button btnCancel;

        public TimeOut()
        {
            InitializeComponent();
            this.tbxTimeOut.Text = this.sensorTimeOut.ToString();
        }

        /// <summary>
        /// Set by the caller; when set, the dialog is centred on it.
        /// </summary>
        public Form MyParentForm { get; set; }

        /// <summary>
        /// The time-out in seconds: the value the caller set, or the one accepted with OK.
        /// </summary>
        public int SensorTimeOut
        {
            get
            {
                return this.sensorTimeOut;
            }
            set
            {
                this.sensorTimeOut = value;
                this.tbxTimeOut.Text = value.ToString();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.MyParentForm != null)
            {
                // Integer centring on the parent: a parent at Left 100 and 800 wide with a
                // 286-wide dialog gives Left 100 + (800 - 286) / 2 = 357.
                this.Location = new Point(
                    this.MyParentForm.Left + (this.MyParentForm.Width - this.Width) / 2,
                    this.MyParentForm.Top + (this.MyParentForm.Height - this.Height) / 2);
            }
            // The text is selected so that typing replaces it.
            this.tbxTimeOut.SelectAll();
            this.tbxTimeOut.Focus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int value;
            // " 45 " is trimmed and accepted, while "0", "3601", "1.5" and an empty box are
            // rejected.
            if (!int.TryParse(this.tbxTimeOut.Text.Trim(), out value) || value < MIN_SECONDS || value > MAX_SECONDS)
            {
                MessageBox.Show(this, "Enter a time-out from " + MIN_SECONDS + " to " + MAX_SECONDS + " seconds.", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Setting DialogResult closes the modal dialog, so Retry ends this showing and the
                // caller decides whether to show it again.
                this.DialogResult = DialogResult.Retry;
                return;
            }
            this.sensorTimeOut = value;
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblTimeOut = new Label();
            this.tbxTimeOut = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblTimeOut.AutoSize = true;
            this.lblTimeOut.Location = new Point(15, 22);
            this.lblTimeOut.Name = "lblTimeOut";
            this.lblTimeOut.Text = "Sensor time-out (seconds):";

            this.tbxTimeOut.Location = new Point(170, 19);
            this.tbxTimeOut.Name = "tbxTimeOut";
            this.tbxTimeOut.Size = new Size(80, 20);

            this.btnOK.Location = new Point(94, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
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
            this.Controls.Add(this.lblTimeOut);
            this.Controls.Add(this.tbxTimeOut);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimeOut";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sensor Time-out";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
