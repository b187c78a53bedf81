/*
 * Hosts the meter's readout labels and clears any notification message five timer ticks after it
 * is set; setting new text restarts the count.
 */
using System;
using System.Windows.Forms;

namespace USBPowerMeter
{
    public partial class NormalDigitalDisplayControl : UserControl
    {
        private int DISPLAY_DURATION = 5;
        private int timerCounter;

        public NormalDigitalDisplayControl()
        {
            InitializeComponent();
        }

        #region UI events
        /// <summary>
        /// Show text message in notification label for 5 seconds
        /// </summary>
        private void lblNotification_TextChanged(object sender, EventArgs e)
        {
            if (lblNotification.Text != "")
            {
                // Resetting the count gives each new message its own full display time, even if an
                // earlier one was still showing.
                timerCounter = 0;

                timer.Enabled = true;
            }
            else
                timer.Enabled = false;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Enabled = false;

            timerCounter++;

            // With the designer's 1000 ms interval, the fifth tick clears the label after about 5
            // seconds; clearing fires TextChanged, which leaves the timer off.
            if (timerCounter == DISPLAY_DURATION)
            {
                // Display duration surpassed, 
                // clear notification message
                timerCounter = 0;
                lblNotification.Text = "";
            }
            else
                timer.Enabled = true;
        }
        #endregion
    }
}
