/*
 * Shows up to eight meter panels side by side, each built from the same set of labels (reading,
 * averages, port, offset, frequency, serial, model, log state, zero state, gate mode,
 * notification, error). MultiDisplayForm_Load gathers the numbered controls into parallel arrays,
 * so a zero-based ID picks one panel across all of them. The public update methods write text
 * through those arrays, which stay null until Load has run. Notification text clears itself: a
 * non-empty message starts that panel's one-second timer, and after DISPLAY_DURATION ticks the
 * label is emptied. Closing the form clears MainForm's reference to it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace USBPowerMeter
{
	public partial class MultiDisplayForm : System.Windows.Forms.Form, IMultiDisplayForm
	{
		/// <summary>
		/// Each array holds one label per panel, in panel order, so index 0 is the control numbered
		/// 1 and index 7 is the control numbered 8; all are filled in MultiDisplayForm_Load.
		/// </summary>
		Label[] lblArray;
		Label[] lblAvgsArray;
		Label[] lblComArray;
		Label[] lblOffsetArray;
		Label[] lblSerialArray;
		Label[] lblModelArray;
		Label[] lblFreqArray;
		Label[] lblLogDataArray;
		Label[] lblZeroArray ;
		Label[] lblGateArray;
		Label[] lblNotificationArray;
		Label[] lblErrorArray;

		#region Form Code

		public MultiDisplayForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}



		#region Windows Form Designer generated code

		/// <summary>
		/// Number of timer ticks a notification stays visible; with the 1000 ms interval set in
		/// InitializeComponent, 5 ticks is about five seconds.
		/// </summary>
		private int DISPLAY_DURATION = 5;
		/// <summary>
		/// Per-panel tick counts for the notification timers, reset to 0 whenever that panel gets
		/// new non-empty notification text.
		/// </summary>
		int timer1Counter;
		int timer2Counter;
		int timer3Counter;
		int timer4Counter;
		int timer5Counter;
		int timer6Counter;
		int timer7Counter;
		int timer8Counter;

		#endregion

		#endregion



		#region Methods

		/// <summary>
		/// Resets all eight panels to placeholder text; emptying the notification labels fires
		/// their TextChanged handlers, which stop the countdown timers.
		/// </summary>
		public void ClearDisplay()
		{
			for (int i = 0; i < 8;++i)
			{
				lblArray[i].Text = "--";
				lblAvgsArray[i].Text = "Avgs";
				lblComArray[i].Text = "Port Num";
				lblOffsetArray[i].Text = "Offset";
				lblFreqArray[i].Text = "Freq";
				lblSerialArray[i].Text = "Serial";
				lblModelArray[i].Text = "Model";
				lblLogDataArray[i].Text = "Log Data: OFF";
				lblZeroArray[i].Text = "Not Zeroed";
				lblGateArray[i].Text = "";
				lblNotificationArray[i].Text = "";
				lblErrorArray[i].Text = "";
			}
			
		}

		/// <summary>
		/// ID is the zero-based panel index (0–7) and indexes every label array directly, so a
		/// value outside that range throws IndexOutOfRangeException. objSettings must be a
		/// MainForm.settingsParam, or the cast fails.
		/// </summary>
		public void UpdateAppropriatePanel(int ID, object objSettings)
		{
			// Copy the settings structure
			MainForm.settingsParam Settings = (MainForm.settingsParam)objSettings;

			// Update the appropriate panel
			if (Settings.power != "")
			{
				lblArray[ID].Text = Settings.power;
			}
			// Zero averages means automatic averaging; otherwise the count is prefixed with no
			// space, e.g. 16 becomes "16Avgs".
			if (Settings.averages == 0)
			{
				lblAvgsArray[ID].Text = "Auto Avgs";
			}
			else
			{
				lblAvgsArray[ID].Text = Settings.averages.ToString() + "Avgs";
			}
			lblComArray[ID].Text = Settings.port;
			// Both values use two decimals: an offset of 1.5 shows "1.50 dB" and a frequency of
			// 2.4 shows "2.40 GHz".
			lblOffsetArray[ID].Text = Settings.offset.ToString("0.00") + " dB";
			lblFreqArray[ID].Text = Settings.freq.ToString("0.00") + " GHz";
			lblSerialArray[ID].Text = Settings.serial;
			lblModelArray[ID].Text = Settings.model;

			if (!Settings.zero)
			{
				lblZeroArray[ID].Text = "Not Zeroed";
			}
			else
			{
				lblZeroArray[ID].Text = "Zeroed";
			}

			if (!Settings.datalog)
			{
				lblLogDataArray[ID].Text = "Log Data:OFF";
			}
			else
			{
				lblLogDataArray[ID].Text = "Log Data:ON";
			}

			// Gate 0 blanks the label and 2 shows "Average Power"; any other value, e.g. 1, falls
			// through to "Gated Average Power".
			if (Settings.gate == 0)
			{
				lblGateArray[ID].Text = ("");
			}
			else if (Settings.gate == 2)
			{
				lblGateArray[ID].Text = ("Average Power");
			}
			else
			{
				lblGateArray[ID].Text = ("Gated Average Power");
			}

		}

		/// <summary>
		/// Non-empty text fires the label's TextChanged handler, which starts the auto-clear
		/// countdown; passing "" clears it and stops the timer.
		/// </summary>
		public void UpdateAppropriateNotifications(int ID, string msg)
		{
			lblNotificationArray[ID].Text = (msg);
		}

		/// <summary>
		/// Does nothing on this form; the message is ignored.
		/// </summary>
		public void UpdateAppropriateNotificationsArrow(int ID, string msg)
		{
			return;
		}

		/// <summary>
		/// Besides showing the error, moves the panel's reading: an empty message centres it, any
		/// other message right-aligns it.
		/// </summary>
		public void UpdateAppropriateErrors(int ID, string msg)
		{
			lblErrorArray[ID].Text = (msg);
            if (msg == "")
            {
                lblArray[ID].TextAlign = ContentAlignment.MiddleCenter;
            }
            else
            {
                lblArray[ID].TextAlign = ContentAlignment.MiddleRight;
            }
		}

		/// <summary>
		/// Does nothing on this form; the message is ignored.
		/// </summary>
		public void UpdateAppropriateErrorsArrow(int ID, string msg)
		{
			return ;
		}

		/// <summary>
		/// Does nothing on this form; the settings are ignored.
		/// </summary>
		public void UpdateAppropriatePanelArrow(int ID, object objSettings)
		{
			return;
		}
		#endregion
		
		/// <summary>
		/// Hiding keeps the form object alive, so FormClosed and AfterClose do not run and
		/// MainForm's reference stays set.
		/// </summary>
		private void btnHide_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

        #region Timers
		/// <summary>
		/// Starts or restarts panel 1's countdown when a message appears, and stops it when the
		/// text becomes empty.
		/// </summary>
		private void lblNotification1_TextChanged(object sender, System.EventArgs e)
        {
            if (lblNotification1.Text != "")
            {
                timer1Counter = 0;
                timer1.Enabled = true;
            }
            else
            {
                timer1.Enabled = false;
            }
        }

        /// <summary>
        /// The timer is disabled while the tick is handled and re-enabled only if counting
        /// continues. Trace: text set, counter 0; ticks raise it to 1, 2, 3, 4; on the fifth tick
        /// it equals DISPLAY_DURATION, is reset, and the label is emptied, whose TextChanged
        /// handler then keeps the timer off.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            timer1Counter++;
            if (timer1Counter == DISPLAY_DURATION)
            {
                timer1Counter = 0;
                lblNotification1.Text = "";
            }
            else
            {
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Same countdown start and stop as panel 1, for panel 2.
        /// </summary>
        private void lblNotification2_TextChanged(object sender, System.EventArgs e)
        {
            if (lblNotification2.Text != "")
            {
                timer2Counter = 0;
                timer2.Enabled = true;
            }
            else
            {
                timer2.Enabled = false;
            }
        }

        /// <summary>
        /// Same five-tick auto-clear as timer1_Tick, for panel 2.
        /// </summary>
        private void timer2_Tick(object sender, System.EventArgs e)
        {
            timer2.Enabled = false;
            timer2Counter++;
            if (timer2Counter == DISPLAY_DURATION)
            {
                timer2Counter = 0;
                lblNotification2.Text = "";
            }
            else
            {
                timer2.Enabled = true;
            }
        }

        /// <summary>
        /// Same countdown start and stop as panel 1, for panel 3.
        /// </summary>
        private void lblNotification3_TextChanged(object sender, System.EventArgs e)
        {
            if (lblNotification3.Text != "")
            {
                timer3Counter = 0;
                timer3.Enabled = true;
            }
            else
            {
                timer3.Enabled = false;
            }
        }

        /// <summary>
        /// Same five-tick auto-clear as timer1_Tick, for panel 3.
        /// </summary>
        private void timer3_Tick(object sender, System.EventArgs e)
        {
            timer3.Enabled = false;
            timer3Counter++;
            if (timer3Counter == DISPLAY_DURATION)
            {
                timer3Counter = 0;
                lblNotification3.Text = "";
            }
            else
            {
                timer3.Enabled = true;
            }
        }

        /// <summary>
        /// Same countdown start and stop as panel 1, for panel 4.
        /// </summary>
        private void lblNotification4_TextChanged(object sender, System.EventArgs e)
        {
            if (lblNotification4.Text != "")
            {
                timer4Counter = 0;
                timer4.Enabled = true;
            }
            else
            {
                timer4.Enabled = false;
            }
        }

        /// <summary>
        /// Same five-tick auto-clear as timer1_Tick, for panel 4.
        /// </summary>
        private void timer4_Tick(object sender, System.EventArgs e)
        {
            timer4.Enabled = false;
            timer4Counter++;
            if (timer4Counter == DISPLAY_DURATION)
            {
                timer4Counter = 0;
                lblNotification4.Text = "";
            }
            else
            {
                timer4.Enabled = true;
            }
        }

        /// <summary>
        /// Same countdown start and stop as panel 1, for panel 5.
        /// </summary>
        private void lblNotification5_TextChanged(object sender, System.EventArgs e)
        {
            if (lblNotification5.Text != "")
            {
                timer5Counter = 0;
                timer5.Enabled = true;
            }
            else
            {
                timer5.Enabled = false;
            }
        }

        /// <summary>
        /// Same five-tick auto-clear as timer1_Tick, for panel 5.
        /// </summary>
        private void timer5_Tick(object sender, System.EventArgs e)
        {
            timer5.Enabled = false;
            timer5Counter++;
            if (timer5Counter == DISPLAY_DURATION)
            {
                timer5Counter = 0;
                lblNotification5.Text = "";
            }
            else
            {
                timer5.Enabled = true;
            }
        }

        /// <summary>
        /// Same countdown start and stop as panel 1, for panel 6.
        /// </summary>
        private void lblNotification6_TextChanged(object sender, System.EventArgs e)
        {
            if (lblNotification6.Text != "")
            {
                timer6Counter = 0;
                timer6.Enabled = true;
            }
            else
            {
                timer6.Enabled = false;
            }
        }

        /// <summary>
        /// Same five-tick auto-clear as timer1_Tick, for panel 6.
        /// </summary>
        private void timer6_Tick(object sender, System.EventArgs e)
        {
            timer6.Enabled = false;
            timer6Counter++;
            if (timer6Counter == DISPLAY_DURATION)
            {
                timer6Counter = 0;
                lblNotification6.Text = "";
            }
            else
            {
                timer6.Enabled = true;
            }
        }

        /// <summary>
        /// Same countdown start and stop as panel 1, for panel 7.
        /// </summary>
        private void lblNotification7_TextChanged(object sender, System.EventArgs e)
        {
            if (lblNotification7.Text != "")
            {
                timer7Counter = 0;
                timer7.Enabled = true;
            }
            else
            {
                timer7.Enabled = false;
            }
        }

        /// <summary>
        /// Same five-tick auto-clear as timer1_Tick, for panel 7.
        /// </summary>
        private void timer7_Tick(object sender, System.EventArgs e)
        {
            timer7.Enabled = false;
            timer7Counter++;
            if (timer7Counter == DISPLAY_DURATION)
            {
                timer7Counter = 0;
                lblNotification7.Text = "";
            }
            else
            {
                timer7.Enabled = true;
            }
        }

        /// <summary>
        /// Same countdown start and stop as panel 1, for panel 8.
        /// </summary>
        private void lblNotification8_TextChanged(object sender, System.EventArgs e)
        {
            if (lblNotification8.Text != "")
            {
                timer8Counter = 0;
                timer8.Enabled = true;
            }
            else
            {
                timer8.Enabled = false;
            }
        }

        /// <summary>
        /// Same five-tick auto-clear as timer1_Tick, for panel 8.
        /// </summary>
        private void timer8_Tick(object sender, System.EventArgs e)
        {
            timer8.Enabled = false;
            timer8Counter++;
            if (timer8Counter == DISPLAY_DURATION)
            {
                timer8Counter = 0;
                lblNotification8.Text = "";
            }
            else
            {
                timer8.Enabled = true;
            }
        }
        #endregion Timers


        /// <summary>
        /// Builds the lookup arrays the update methods rely on; the order in each initializer sets
        /// which control an ID reaches, so every array must list its controls 1 to 8 to keep the
        /// panels aligned.
        /// </summary>
        private void MultiDisplayForm_Load(object sender, System.EventArgs e)
        {
            lblArray = new Label[] { lbl1, lbl2, lbl3, lbl4, lbl5, lbl6, lbl7, lbl8 };
            lblAvgsArray = new Label[] { lblAvgs1, lblAvgs2, lblAvgs3, lblAvgs4, lblAvgs5, lblAvgs6, lblAvgs7, lblAvgs8 };
            lblComArray = new Label[] { lblCom1, lblCom2, lblCom3, lblCom4, lblCom5, lblCom6, lblCom7, lblCom8 };
            lblOffsetArray = new Label[] { lblOffset1, lblOffset2, lblOffset3, lblOffset4, lblOffset5, lblOffset6, lblOffset7, lblOffset8 };
            lblSerialArray = new Label[] { lblSerial1, lblSerial2, lblSerial3, lblSerial4, lblSerial5, lblSerial6, lblSerial7, lblSerial8 };
            lblModelArray = new Label[] { lblModel1, lblModel2, lblModel3, lblModel4, lblModel5, lblModel6, lblModel7, lblModel8 };
            lblFreqArray = new Label[] { lblFreq1, lblFreq2, lblFreq3, lblFreq4, lblFreq5, lblFreq6, lblFreq7, lblFreq8 };
            lblLogDataArray = new Label[] { lblLogData1, lblLogData2, lblLogData3, lblLogData4, lblLogData5, lblLogData6, lblLogData7, lblLogData8 };
            lblZeroArray = new Label[] { lblZero1, lblZero2, lblZero3, lblZero4, lblZero5, lblZero6, lblZero7, lblZero8 };
            lblGateArray = new Label[] { lblGate1, lblGate2, lblGate3, lblGate4, lblGate5, lblGate6, lblGate7, lblGate8 };
            lblNotificationArray = new Label[] { lblNotification1, lblNotification2, lblNotification3, lblNotification4, lblNotification5, lblNotification6, lblNotification7, lblNotification8 };
            lblErrorArray = new Label[] { lblError1, lblError2, lblError3, lblError4, lblError5, lblError6, lblError7, lblError8 };
        }

        private void lblNotification1_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Runs after the window closes and sets MainForm's static frmMultiDisplay field to null,
        /// dropping its reference to this instance.
        /// </summary>
        private void AfterClose(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            MainForm.frmMultiDisplay = null;
        }

        /// <summary>
        /// Wired to lblError1's Click event; clicking the label has no effect.
        /// </summary>
        private void lblError1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to lbl5's Click event; clicking the label has no effect.
        /// </summary>
        private void lbl5_Click(object sender, EventArgs e)
        {

        }
    }
}
