using System;
using System.Drawing;
using System.Windows.Forms;

namespace USBPowerMeter
{
    /// <summary>
    /// The "please wait" window MainForm shows modally while a sensor is busy or a file is being
    /// written. It has no close box: MainForm ends it with Hide or Close when the work is done.
    /// A closed modal form is only hidden, so the same instance is shown again next time.
    /// </summary>
    public class progressbar : Form
    {
        private Label lblWait;
        private ProgressBar pbBusy;

        public progressbar()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblWait = new Label();
            this.pbBusy = new ProgressBar();
            this.SuspendLayout();

            this.lblWait.AutoSize = true;
            this.lblWait.Location = new Point(15, 15);
            this.lblWait.Name = "lblWait";
            this.lblWait.Text = "Please wait...";

            this.pbBusy.Location = new Point(15, 40);
            this.pbBusy.MarqueeAnimationSpeed = 30;
            this.pbBusy.Name = "pbBusy";
            this.pbBusy.Size = new Size(260, 20);
            this.pbBusy.Style = ProgressBarStyle.Marquee;

            this.ClientSize = new Size(290, 75);
            this.ControlBox = false;
            this.Controls.Add(this.lblWait);
            this.Controls.Add(this.pbBusy);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "progressbar";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Please wait";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
