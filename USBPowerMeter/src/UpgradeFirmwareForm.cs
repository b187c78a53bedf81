using System;
using System.Drawing;
using System.Windows.Forms;

namespace USBPowerMeter
{
    /// <summary>
    /// Opened once a non-BB sensor has been found in firmware upgrade mode. It names the port the
    /// sensor is on and starts the upgrade utility (FirmwareLoader) when the user presses Upgrade.
    /// The firmware file was already checked by the upgrade wizard (FileVerifier), and the utility
    /// does the writing itself, so the dialog closes as soon as the utility has been launched.
    /// </summary>
    public class UpgradeFirmwareForm : Form
    {
        private Label lblPort;
        private Label lblSteps;
        private Button btnUpgrade;
        private Button btnCancel;

        /// <param name="portName">The port of the sensor in upgrade mode, for example "COM5".</param>
        public UpgradeFirmwareForm(string portName)
        {
            InitializeComponent();
            // One caller (the Rendalor branch of command 52 in MainForm.PowerSensor18Thread.cs) opens the dialog
            // without checking that a port was found, so an empty name is allowed.
            if (string.IsNullOrEmpty(portName))
            {
                this.lblPort.Text = "Sensor in firmware upgrade mode.";
            }
            else
            {
                this.lblPort.Text = "Sensor in firmware upgrade mode found on " + portName + ".";
            }
        }

        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            FirmwareLoader loader = new FirmwareLoader();
            loader.LoadFirmware();
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblPort = new Label();
            this.lblSteps = new Label();
            this.btnUpgrade = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblPort.AutoSize = true;
            this.lblPort.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.lblPort.Location = new Point(15, 15);
            this.lblPort.Name = "lblPort";

            this.lblSteps.Location = new Point(15, 40);
            this.lblSteps.Name = "lblSteps";
            this.lblSteps.Size = new Size(390, 75);
            this.lblSteps.Text = "Press 'Upgrade' to start the sensor upgrade utility, then follow its steps."
                + "\n\nWhen the upgrade has finished, disconnect and reconnect the USB cable and restart the application.";

            this.btnUpgrade.Location = new Point(249, 125);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new Size(75, 25);
            this.btnUpgrade.Text = "Upgrade";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new EventHandler(this.btnUpgrade_Click);

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(330, 125);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            this.AcceptButton = this.btnUpgrade;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(420, 165);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.lblSteps);
            this.Controls.Add(this.btnUpgrade);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpgradeFirmwareForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Firmware Upgrade";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
