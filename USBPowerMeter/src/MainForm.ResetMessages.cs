/*
 * Looks up a calibration offset for the sensor's current frequency and shows two user-facing
 * messages: a firmware-upgrade reconnect prompt and a no-sensor warning. The offset lookup treats
 * the frequency table as ending at its first zero, clamps at both ends and interpolates between
 * neighbouring points. Each public message entry point checks InvokeRequired and either invokes
 * its private worker on the UI thread through a delegate or calls it directly, logging any
 * exception. ShowUpgradeFirmwareForm always goes through Invoke, so its caller waits until the
 * dialog closes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Management;
using System.Linq;
using BBSensorDriver;
using BBFirmwareUpdater;
using SolvaRel;

namespace USBPowerMeter
{
    public partial class MainForm : Form
    {
        private double GetOffsetFromTable(ref PowerSensor4 pSensor)
        {
            // The first zero marks the end of the used entries, and freqCount ends up as the index
            // of the last valid point. For example, {1, 2, 5, 0} gives IndexOf 3, so freqCount is
            // 2; with no zero it is the last index; a zero at index 0 leaves it 0.
            int freqCount = Array.IndexOf(pSensor.freqArray, 0d);
            if (freqCount == -1)
                freqCount = pSensor.freqArray.Length - 1;
            else if (freqCount != 0)
                freqCount--;

            //accept any input beyond first and last point
            if (pSensor.dFreq <= pSensor.freqArray[0])
            {
                // Frequencies at or below the first point take its offset unchanged, with no
                // extrapolation.
                return pSensor.offsetArray[0];
            }
            else if (pSensor.dFreq >= pSensor.freqArray[freqCount])
            {
                return pSensor.offsetArray[freqCount];
            }

            // Each segment between count and count+1 is tested in order, so a frequency on a
            // shared point is handled by the lower segment first.
            for (int count = 0; count < freqCount; count++)
            {
                if (pSensor.dFreq >= pSensor.freqArray[count] && pSensor.dFreq <= pSensor.freqArray[count + 1])
                {
                    // Arguments are the two offsets, then the two frequencies, then the target
                    // frequency.
                    double ddValueToDisplay = InterpolateXY(pSensor.offsetArray[count], pSensor.offsetArray[count + 1], pSensor.freqArray[count], pSensor.freqArray[count + 1], pSensor.dFreq);
                    return ddValueToDisplay;
                }
            }

            // Reached only if no segment brackets dFreq, such as with a table not in ascending
            // order or a NaN frequency.
            return 0;
        }

        #region resetmessages
        public void displayUsbCableConnectionResetMessage()
        {
            try
            {
                // Invoke is synchronous, so a background caller blocks until the user dismisses
                // the message box.
                if (this.InvokeRequired)
                    this.Invoke(new UpdateFirmwareMessageDelegate(DisplayMessage));
                else
                    DisplayMessage();
            }
            catch (Exception ex)
            {
                LogForm.LogStatement(ex.Message);
            }
        }

        /// <summary>
        /// Shows the firmware upgrade form for the sensor found in upgrade mode, modally on the UI
        /// thread, and disposes it; a sensor thread that calls this waits until it is closed.
        /// </summary>
        private void ShowUpgradeFirmwareForm(string sensor)
        {
            Invoke(new Action(() => { using (UpgradeFirmwareForm form = new UpgradeFirmwareForm(sensor)) form.ShowDialog(this); }));
        }

        private void DisplayMessage()
        {
            string driverPath = @"C:\Program Files";
            // The x86 program folder, when present, takes precedence over the plain one for the
            // driver location shown to the user.
            if (System.IO.Directory.Exists(@"C:\Program Files (x86)"))
                driverPath = @"C:\Program Files (x86)";
            // The connected device type picks which vendor's driver folder is named in the note.
            string folderPath = IsRendalorDeviceConnected ? driverPath + @"\Anritsu\PowerXpert\Drivers" : driverPath + @"\National Instruments\NI-568x Soft Front Panel\Drivers";

            NoSensorWarningMessage.Visible = false;
            MessageBox.Show("Step 1. Disconnect USB cable from sensor side.\n\nStep 2: Connect USB cable back to sensor. Wait for 3 seconds." +
                "\n\nStep 3: Press OK.\n\nNotes:\n(1) If you are upgrading your sensor for the first time, then you will need to install upgrade mode drivers." +
                "\n(2) Drivers can be found where the application is installed. (Default location is " + folderPath + ")" +
                "\n(3) Follow firmware upgrade instructions from the user guide to install driver.", "Firmware Upgrade Wizard", MessageBoxButtons.OK);
            // The upgrade-mode button is hidden only after the modal message box returns.
            this.foundSensorInUpgradeModeButton.Visible = false;
        }

        public void applicationResetMessage(bool bVisible)
        {
            try
            {
                if (this.InvokeRequired)
                    this.Invoke(new UpdateSensorWarningMessage(ResetMessage), new object[] { bVisible });
                else
                    ResetMessage(bVisible);
            }
            catch (Exception ex)
            {
                LogForm.LogStatement(ex.Message);
            }
        }

        private void ResetMessage(bool bVisible)
        {
            try
            {
                if (bVisible)
                {
                    this.NoSensorWarningMessage.Visible = true;
                    string message = "If sensor does not respond:\n1. Disconnect and connect USB cable." + "Wait for few seconds." +
                        "\n2. Close PowerXpert.\n3. Restart PowerXpert.\nNote:\n If you see a button  on main menu stating 'Found a sensor in upgrade mode..'" +
                        "\n click on that button to start upgrade or restore process";
                    // The warning text is written through UpdateDigitalDisplay after the label has
                    // been made visible.
                    UpdateDigitalDisplay(NoSensorWarningMessage, message);
                }
                else
                {
                    this.NoSensorWarningMessage.Visible = false;
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
