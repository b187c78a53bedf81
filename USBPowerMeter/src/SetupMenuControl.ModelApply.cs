/*
 * Checks the values typed into a sensor setup menu and, for three sensor models, turns each
 * changed setting into a command queued to the current sensor. Each Apply method first tests
 * frequency, average count, offset and model-specific fields against range fields. On the first
 * failure it shows a message, puts the sensor's stored value back in the box, focuses and selects
 * it, and returns before any setting command is queued. It then compares each value with
 * MainForm.ActiveSensorSettings and calls Qcontroller.EnqueueToSensor only where they differ,
 * reusing the issueCmd field. Helpers round stored values, switch control visibility and widths
 * between two menu layouts, and set the Apply and Save buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace USBPowerMeter
{
    public partial class SetupMenuControl : UserControl
    {
        /// <summary>
        /// Rounds nine double properties by formatting each with a fixed number of decimals and
        /// parsing the text back. For example, Chapert 1.23456 becomes "1.23" and then 1.23.
        /// CalFrequency keeps four decimals, so 2.123456 becomes 2.1235. ToString and Double.Parse
        /// both use the current culture, so the decimal separator written is the one read back.
        /// </summary>
        private void LimitDigits()
        {
            string str;
            
            str = Chapert.ToString("0.00");
            Chapert = Double.Parse(str);

            str = CalFrequency.ToString("0.0000");
            CalFrequency = Double.Parse(str);

            str = DutyCycle.ToString("0.00");
            DutyCycle = Double.Parse(str);

            str = FixedOffset.ToString("0.00");
            FixedOffset = Double.Parse(str);

            str = TslotWidth.ToString("0.00");
            TslotWidth = Double.Parse(str);

            str = TslotExclusionStart.ToString("0.00");
            TslotExclusionStart = Double.Parse(str);

            str = TslotExclusionEnd.ToString("0.00");
            TslotExclusionEnd = Double.Parse(str);

            str = ScopePeriod.ToString("0.00");
            ScopePeriod = Double.Parse(str);

            str = ArrowDuty.ToString("0.00");
            ArrowDuty = Double.Parse(str);

        }
        /// <summary>
        /// Tests frequency, average count and fixed offset, then queues one command for each of
        /// seven settings that differ from ActiveSensorSettings. In this method
        /// ActiveSensorSettings is only read, not written, so the comparisons are made against
        /// whatever values the settings object already holds.
        /// </summary>
        private void ApplyMA24106AChanges()
        {
            try
            {
                string str;

                // Rounds the frequency to six decimals here, where LimitDigits keeps four. For
                // example, 1.23456789 becomes 1.234568. Both values are rounded before the range
                // checks below, so the checks and the commands see the rounded numbers.
                str = CalFrequency.ToString("0.000000");
                CalFrequency = Double.Parse(str);

                str = FixedOffset.ToString("0.00");
                FixedOffset = Double.Parse(str);

                // The Apply button is disabled before validation. A rejected field therefore also
                // leaves it disabled until a change handler calls EnableOrDisableApplyButton(true)
                // again.
                EnableOrDisableApplyButton(false);

                // Both ends of the range are inclusive, so a value equal to dFreqMin or dFreqMax
                // passes. The message gives the limits in GHz.
                if (CalFrequency < dFreqMin || CalFrequency > dFreqMax)
                {
                    MessageBox.Show("Set calibration frequency within the range " + dFreqMin + " to " + dFreqMax + " GHz!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // On rejection, the box shows the sensor's current frequency again. Focus and
                    // full selection mean the next keystroke replaces that text.
                    tbxFrequency.Text = MainForm.ActiveSensorSettings.frequency.ToString();
                    tbxFrequency.Focus();
                    // Selection is set only when there is text. With an empty box, there is
                    // nothing to select.
                    if (!string.IsNullOrEmpty(tbxFrequency.Text))
                    {
                        tbxFrequency.SelectionStart = 0;
                        tbxFrequency.SelectionLength = tbxFrequency.Text.Length;
                    }
                    // Returning here means that no command is queued, even for other fields that
                    // were valid. Because of the order of the checks, frequency is reported before
                    // averages, and averages before offset.
                    return;
                }

                // AverageCount is an integer checked against iAveragesMin and iAveragesMax, both
                // inclusive. A rejected count is replaced by the sensor's stored averages value.
                if (AverageCount < iAveragesMin || AverageCount > iAveragesMax)
                {
                    MessageBox.Show("Set average count within the range " + iAveragesMin + " to " + iAveragesMax, "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxNumAverages.Text = MainForm.ActiveSensorSettings.averages.ToString();
                    tbxNumAverages.Focus();
                    if (!string.IsNullOrEmpty(tbxNumAverages.Text))
                    {
                        tbxNumAverages.SelectionStart = 0;
                        tbxNumAverages.SelectionLength = tbxNumAverages.Text.Length;
                    }
                    return;
                }

                // The offset is tested after it has been rounded to two decimals. For example, a
                // typed value that rounds onto dOffsetMax is accepted.
                if (FixedOffset < dOffsetMin || FixedOffset > dOffsetMax)
                {
                    MessageBox.Show("Fixed offset should be between " + dOffsetMin + "dB to " + dOffsetMax + "dB", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtOffset.Text = MainForm.ActiveSensorSettings.offset.ToString();
                    txtOffset.Focus();
                    if (!string.IsNullOrEmpty(txtOffset.Text))
                    {
                        txtOffset.SelectionStart = 0;
                        txtOffset.SelectionLength = txtOffset.Text.Length;
                    }
                    return;
                }
                
                // Each block below queues a command only when the edited value differs from
                // ActiveSensorSettings, so settings that did not change produce no traffic. Every
                // block sets all four issueCmd fields before enqueueing, so no parameter is
                // carried over from the previous command.
                if (MainForm.ActiveSensorSettings.frequency != CalFrequency)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_FREQUENCY_AND_UPDATE;
                    issueCmd.doubleParam = CalFrequency;
                    issueCmd.integerParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                
                if (MainForm.ActiveSensorSettings.offset != FixedOffset)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_FIXED_OFFSET_AND_UPDATE;
                    issueCmd.doubleParam = FixedOffset;
                    issueCmd.integerParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.averages != AverageCount)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_AVERAGES_AND_UPDATE;
                    // Averages travel in integerParam, and doubleParam is set to zero. Frequency
                    // and offset use the opposite layout.
                    issueCmd.integerParam = AverageCount;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.lat != lat)
                {
                    // The latch setting uses a new MainForm.cmdParam instead of issueCmd. Only
                    // cmdCode and integerParam are set on it.
                    MainForm.cmdParam sensorIssueCmd = new MainForm.cmdParam();

                    // Only lat == 1 sends 1. Any other value that differs from the stored one
                    // sends 0, so lat 2 is sent as 0.
                    if (lat == 1)
                    {
                        sensorIssueCmd.cmdCode = (int)sensorCommand.SET_LAT_AND_UPDATE;
                        sensorIssueCmd.integerParam = 1;
                        Qcontroller.EnqueueToSensor(currentSensorID, sensorIssueCmd);
                    }
                    else
                    {
                        sensorIssueCmd.cmdCode = (int)sensorCommand.SET_LAT_AND_UPDATE;
                        sensorIssueCmd.integerParam = 0;
                        Qcontroller.EnqueueToSensor(currentSensorID, sensorIssueCmd);
                    }
                }

                if (MainForm.ActiveSensorSettings.relative != Relative)
                {
                    // Relative is an integer passed unchanged in integerParam.
                    issueCmd.cmdCode = (int)sensorCommand.SET_RELATIVE_AND_UPDARE;
                    issueCmd.integerParam = Relative;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.unit != Unit)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_UNIT;
                    issueCmd.integerParam = Unit;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.hold != Hold)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_HOLD;
                    // The bool Hold is sent as 1 for true and 0 for false.
                    if (Hold)
                        issueCmd.integerParam = 1;
                    else
                        issueCmd.integerParam = 0;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
            }
            catch
            {
                // Any exception inside the try block ends up here with one generic message,
                // whether it comes from Double.Parse or from enqueueing. Commands queued before
                // the exception stay queued.
                MessageBox.Show("Invalid parameter passed!", "Field error");

            }
        }
        /// <summary>
        /// Tests the common fields plus ArrowDuty and ArrowThreshold, then queues commands for up
        /// to fourteen changed settings. Unlike the other two Apply methods, each changed value is
        /// written into ActiveSensorSettings just before its command is queued. A second Apply with
        /// the same values therefore queues nothing.
        /// </summary>
        private void ApplyMA24105AChanges()
        {
            try
            {
                // The Apply button is disabled only in single sensor mode. In other modes it keeps
                // whatever state it had.
                if (DisplayMode == SensorMode.SingleSensor)
                {
                    //cmbFPower.SelectedIndex::0 - Average, 1 - CCDF
                    EnableOrDisableApplyButton(false);
                }

                if (CalFrequency < dFreqMin || CalFrequency > dFreqMax)
                {
                    MessageBox.Show("Set calibration frequency within the range " + dFreqMin + " to " + dFreqMax + " GHz!", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxFrequency.Text = MainForm.ActiveSensorSettings.frequency.ToString();
                    tbxFrequency.Focus();
                    if (!string.IsNullOrEmpty(tbxFrequency.Text))
                    {
                        tbxFrequency.SelectionStart = 0;
                        tbxFrequency.SelectionLength = tbxFrequency.Text.Length;
                    }
                    return;
                }

                if (AverageCount < iAveragesMin || AverageCount > iAveragesMax)
                {
                    MessageBox.Show("Set average count within the range " + iAveragesMin + " to " + iAveragesMax, "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxNumAverages.Text = MainForm.ActiveSensorSettings.averages.ToString();
                    tbxNumAverages.Focus();
                    if (!string.IsNullOrEmpty(tbxNumAverages.Text))
                    {
                        tbxNumAverages.SelectionStart = 0;
                        tbxNumAverages.SelectionLength = tbxNumAverages.Text.Length;
                    }
                    return;
                }

                if (FixedOffset < dOffsetMin || FixedOffset > dOffsetMax)
                {
                    MessageBox.Show("Fixed offset should be between " + dOffsetMin + "dB to " + dOffsetMax + "dB", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtOffset.Text = MainForm.ActiveSensorSettings.offset.ToString();
                    txtOffset.Focus();
                    if (!string.IsNullOrEmpty(txtOffset.Text))
                    {
                        txtOffset.SelectionStart = 0;
                        txtOffset.SelectionLength = txtOffset.Text.Length;
                    }
                    return;
                }

                // Limits are inclusive and fixed in code. For example, 0.005 is rejected, 100 is
                // accepted and 100.01 is rejected. A rejected value is replaced by the stored
                // cwduty.
                if (ArrowDuty < 0.01 || ArrowDuty > 100)
                {
                    MessageBox.Show("Set duty cycle within the range 0.01 to 100 ", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtArrowDuty.Text = MainForm.ActiveSensorSettings.cwduty.ToString();
                    txtArrowDuty.Focus();
                    if (!string.IsNullOrEmpty(txtArrowDuty.Text))
                    {
                        txtArrowDuty.SelectionStart = 0;
                        txtArrowDuty.SelectionLength = txtArrowDuty.Text.Length;
                    }
                    return;
                }

                // The threshold is refused only when cmbFPower is at index 5 (CCDF), or at index 1
                // in single sensor mode; in the other modes the changed settings are still applied.
                if (ArrowThreshold < 3 || ArrowThreshold > 54.77)
                {
                    if (this.cmbFPower.SelectedIndex == 5 || (DisplayMode == SensorMode.SingleSensor && this.cmbFPower.SelectedIndex == 1))
                    {
                        MessageBox.Show("Set threshold within the range 3 to 54.77 dBm", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // The box is reset to the stored CCDF threshold, not to any default.
                        txtThreshold.Text = MainForm.ActiveSensorSettings.dCCDFThreshold.ToString();
                        txtThreshold.Focus();
                        if (!string.IsNullOrEmpty(txtThreshold.Text))
                        {
                            txtThreshold.SelectionStart = 0;
                            txtThreshold.SelectionLength = txtThreshold.Text.Length;
                        }
                        return;
                    }
                }

                // The cache is updated before the command is enqueued. If the enqueue throws,
                // ActiveSensorSettings already holds the new frequency and the catch block below
                // shows the error.
                if (MainForm.ActiveSensorSettings.frequency != CalFrequency)
                {
                    MainForm.ActiveSensorSettings.frequency = CalFrequency;
                    issueCmd.cmdCode = (int)sensorCommand.SET_FREQUENCY_AND_UPDATE;
                    issueCmd.doubleParam = CalFrequency;
                    issueCmd.integerParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.offset != FixedOffset)
                {
                    MainForm.ActiveSensorSettings.offset = FixedOffset;
                    issueCmd.cmdCode = (int)sensorCommand.SET_FIXED_OFFSET_AND_UPDATE;
                    issueCmd.doubleParam = FixedOffset;
                    issueCmd.integerParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.averages != AverageCount)
                {
                    MainForm.ActiveSensorSettings.averages = AverageCount;
                    issueCmd.cmdCode = (int)sensorCommand.SET_AVERAGES_AND_UPDATE;
                    issueCmd.integerParam = AverageCount;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.relative != ArrowRelative)
                {
                    MainForm.ActiveSensorSettings.relative = ArrowRelative;
                    issueCmd.cmdCode = (int)sensorCommand.SET_RELATIVE_AND_UPDARE;
                    issueCmd.integerParam = ArrowRelative;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.unit != ArrowUnits)
                {
                    MainForm.ActiveSensorSettings.unit = ArrowUnits;
                    issueCmd.cmdCode = (int)sensorCommand.SET_UNIT;
                    issueCmd.integerParam = ArrowUnits;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                // Forward mode, reverse mode and video bandwidth are integer codes sent in
                // integerParam, with doubleParam set to zero.
                if (MainForm.ActiveSensorSettings.iForwardMode != ForwardMode)
                {
                    MainForm.ActiveSensorSettings.iForwardMode = ForwardMode;
                    issueCmd.cmdCode = (int)sensorCommand.SET_FORWARD_MODEAND_UPDATE;
                    issueCmd.integerParam = ForwardMode;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                if (MainForm.ActiveSensorSettings.iReverseMode != ReverseMode)
                {
                    MainForm.ActiveSensorSettings.iReverseMode = ReverseMode;
                    issueCmd.cmdCode = (int)sensorCommand.SET_REVERSE_MODEAND_UPDATE;
                    issueCmd.integerParam = ReverseMode;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                if (MainForm.ActiveSensorSettings.iVideoBW != VideoBW)
                {
                    MainForm.ActiveSensorSettings.iVideoBW = VideoBW;
                    issueCmd.cmdCode = (int)sensorCommand.SET_VIDEO_BW_AND_UPDATE;
                    issueCmd.integerParam = VideoBW;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                // The duty cycle is a double, so it goes in doubleParam and integerParam is set to
                // zero.
                if (MainForm.ActiveSensorSettings.cwduty != ArrowDuty)
                {
                    MainForm.ActiveSensorSettings.cwduty = ArrowDuty;
                    issueCmd.cmdCode = (int)sensorCommand.SET_DUTY_CYCLE;
                    issueCmd.integerParam = 0;
                    issueCmd.doubleParam = ArrowDuty;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                // An out-of-range threshold can reach this point when cmbFPower is not at an index
                // that refuses it. For example, 60 dBm with index 0 in single sensor mode is
                // stored and sent here.
                if (MainForm.ActiveSensorSettings.dCCDFThreshold != ArrowThreshold)
                {
                    MainForm.ActiveSensorSettings.dCCDFThreshold = ArrowThreshold;
                    issueCmd.cmdCode = (int)sensorCommand.SET_THRESHOLD;
                    issueCmd.integerParam = 0;
                    issueCmd.doubleParam = ArrowThreshold;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.range != Range)
                {
                    MainForm.ActiveSensorSettings.range = Range;
                    issueCmd.cmdCode = (int)sensorCommand.SET_RANGE;
                    issueCmd.doubleParam = 0;
                    issueCmd.integerParam = Range;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                // ModulationGroup is the code chosen by SetModulationGroupID, with 0 for an
                // unrecognised name.
                if (MainForm.ActiveSensorSettings.modType != ModulationGroup)
                {
                    MainForm.ActiveSensorSettings.modType = ModulationGroup;
                    issueCmd.cmdCode = (int)sensorCommand.SET_MOD_TYPE;
                    issueCmd.integerParam = ModulationGroup;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
            }
            catch
            {
                // Shows one message for any exception. Cache values and commands already handled
                // before the exception are not undone.
                MessageBox.Show("Invalid parameter passed!", "Field error");
                return;
            }
        }
        /// <summary>
        /// Applies the MA24240A settings. The arm type is switched to 3 before anything else is
        /// sent. It is put back to the sensor's previous arm type at the end, and also on each
        /// field error path.
        /// </summary>
        private void ApplyMA24240AChanges()
        {
            try
            {
                // This local holds the sensor's arm type as read before anything is queued. It
                // hides the armtyp field, and each restore below uses this saved value.
                Int32 armtyp;

                armtyp = MainForm.ActiveSensorSettings.armtyp;
                if(armtyp != 3)
                {
                    // Arm type 3 is queued before any setting command in this method. When the
                    // sensor is already at 3, nothing is queued and nothing is restored later.
                    QueueArmType(3);
                }

                // The button is disabled after the arm type command is queued. A validation
                // failure below leaves it disabled.
                EnableOrDisableApplyButton(false);

                if (CalFrequency < dFreqMin || CalFrequency > dFreqMax)
                {
                    MessageBox.Show("Set calibration frequency within the range " + dFreqMin + " to " + dFreqMax + " GHz!", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxFrequency.Text = MainForm.ActiveSensorSettings.frequency.ToString();
                    tbxFrequency.Focus();
                    if (!string.IsNullOrEmpty(tbxFrequency.Text))
                    {
                        tbxFrequency.SelectionStart = 0;
                        tbxFrequency.SelectionLength = tbxFrequency.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        // This restore runs before returning, so a rejected field does not leave
                        // the sensor at arm type 3. The same step repeats in every validation
                        // branch below.
                        QueueArmType(armtyp);
                    }
                    return;
                }

                if (AverageCount < iAveragesMin || AverageCount > iAveragesMax)
                {
                    MessageBox.Show("Set average count within the range " + iAveragesMin + " to " + iAveragesMax, "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxNumAverages.Text = MainForm.ActiveSensorSettings.averages.ToString();
                    tbxNumAverages.Focus();
                    if (!string.IsNullOrEmpty(tbxNumAverages.Text))
                    {
                        tbxNumAverages.SelectionStart = 0;
                        tbxNumAverages.SelectionLength = tbxNumAverages.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        QueueArmType(armtyp);
                    }
                    return;
                }

                if (FixedOffset < dOffsetMin || FixedOffset > dOffsetMax)
                {
                    MessageBox.Show("Fixed offset should be between " + dOffsetMin + "dB to " + dOffsetMax + "dB", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtOffset.Text = MainForm.ActiveSensorSettings.offset.ToString();
                    txtOffset.Focus();
                    if (!string.IsNullOrEmpty(txtOffset.Text))
                    {
                        txtOffset.SelectionStart = 0;
                        txtOffset.SelectionLength = txtOffset.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        QueueArmType(armtyp);
                    }
                    return;
                }

                // The duty cycle range is 0.01 to 100 inclusive. Rejected input is replaced by the
                // stored cwduty.
                if (DutyCycle < 0.01 || DutyCycle > 100)
                {
                    MessageBox.Show("Set duty cycle within the range 0.01 to 100 ", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxDutyCycle.Text = MainForm.ActiveSensorSettings.cwduty.ToString();
                    tbxDutyCycle.Focus();
                    if(!string.IsNullOrEmpty(tbxDutyCycle.Text))
                    {
                        tbxDutyCycle.SelectionStart = 0;
                        tbxDutyCycle.SelectionLength = tbxDutyCycle.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        QueueArmType(armtyp);
                    }
                    return;
                }

                // Chapert holds the aperture time, which the message gives in ms. Limits come from
                // dApertureMin and dApertureMax, both inclusive.
                if(Chapert < dApertureMin || Chapert > dApertureMax)
                {
                    MessageBox.Show("Set aperture time within the range " + dApertureMin + " to " + dApertureMax + "ms!", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxApertureTime.Text = MainForm.ActiveSensorSettings.aperture.ToString();
                    tbxApertureTime.Focus();
                    if (!string.IsNullOrEmpty(tbxApertureTime.Text))
                    {
                        tbxApertureTime.SelectionStart = 0;
                        tbxApertureTime.SelectionLength = tbxApertureTime.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        QueueArmType(armtyp);
                    }
                    return;
                }

                if (DutyCycle < 0.01 || DutyCycle > 100)
                {
                    MessageBox.Show("Set duty cycle within the range 0.01 to 100 ", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxDutyCycle.Text = MainForm.ActiveSensorSettings.cwduty.ToString();
                    tbxDutyCycle.Focus();
                    if (!string.IsNullOrEmpty(tbxDutyCycle.Text))
                    {
                        tbxDutyCycle.SelectionStart = 0;
                        tbxDutyCycle.SelectionLength = tbxDutyCycle.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        QueueArmType(armtyp);
                    }
                    return;
                }

                if (MainForm.ActiveSensorSettings.aperture != Chapert)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_APERTURE_TIME;
                    issueCmd.integerParam = 0;
                    issueCmd.doubleParam = Chapert;
                    issueCmd.stringParam = "";
                    // A result of -1 from EnqueueToSensor ends the method here, so none of the
                    // later commands in this method are queued.
                    if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                        return;
                }

                if (MainForm.ActiveSensorSettings.cwduty != DutyCycle)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_DUTY_CYCLE;
                    issueCmd.integerParam = 0;
                    issueCmd.doubleParam = DutyCycle;
                    issueCmd.stringParam = "";
                    // This method does not write the cache, so every comparison below is against
                    // the values ActiveSensorSettings held when Apply started.
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.relative != Relative)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_RELATIVE_AND_UPDARE;
                    issueCmd.integerParam = Relative;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.unit != Unit)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_UNIT;
                    issueCmd.integerParam = Unit;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.hold != Hold)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_HOLD;
                    if (Hold)
                        issueCmd.integerParam = 1;
                    else
                        issueCmd.integerParam = 0;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.frequency != CalFrequency)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_FREQUENCY_AND_UPDATE;
                    issueCmd.doubleParam = CalFrequency;
                    issueCmd.integerParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                // AverageType is compared and sent as an integer code.
                if (MainForm.ActiveSensorSettings.avgType != AverageType)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_AVERAGE_TYPE;
                    issueCmd.integerParam = AverageType;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                // AutoAverageType is cast to int both for the comparison and for the parameter
                // sent.
                if (MainForm.ActiveSensorSettings.autoAvgType != (int)AutoAverageType)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_AUTO_AVG_TYPE;
                    issueCmd.integerParam = (int)AutoAverageType;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                // Averages are sent when the count changed, or when the auto-average type is being
                // switched to 0. Example: stored autoAvgType 1, new AutoAverageType 0 and an
                // unchanged count of 16 still queue SET_AVERAGES_AND_UPDATE with 16, after the
                // SET_AUTO_AVG_TYPE command above.
                if (MainForm.ActiveSensorSettings.averages != AverageCount || 
                    ((MainForm.ActiveSensorSettings.autoAvgType != (int)AutoAverageType) && (int)AutoAverageType == 0))
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_AVERAGES_AND_UPDATE;
                    issueCmd.integerParam = AverageCount;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                // Resolution is sent only while the auto-average type is nonzero. With type 0, a
                // changed AutoAvgResolution is not sent.
                if (MainForm.ActiveSensorSettings.autoAvgRes != AutoAvgResolution && (int)AutoAverageType != 0)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_AUTO_AVG_RESOLUTION;
                    issueCmd.integerParam = AutoAvgResolution;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.offset != FixedOffset)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_FIXED_OFFSET_AND_UPDATE;
                    issueCmd.doubleParam = FixedOffset;
                    issueCmd.integerParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                if (MainForm.ActiveSensorSettings.range != Range)
                {
                    issueCmd.cmdCode = (int)sensorCommand.SET_RANGE;
                    issueCmd.doubleParam = 0;
                    issueCmd.integerParam = Range;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                // Puts back the arm type saved at the start, after every setting command has been
                // queued.
                if(armtyp != 3)
                {
                    QueueArmType(armtyp);
                }
            }
            catch
            {
                MessageBox.Show("Invalid parameter passed!", "Field error");
                return;
            }
        }
        /// <summary>
        /// Queues an arm type for the current sensor, as the MA24240A apply and Zero do.
        /// </summary>
        private void QueueArmType(int armType)
        {
            // Uses the shared issueCmd and sets all four fields, so any command built earlier in
            // issueCmd is overwritten.
            issueCmd.cmdCode = (int)sensorCommand.SET_ARM_TYPE_AND_UPDATE;
            issueCmd.integerParam = armType;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
        }
        private void chkbxEnableGatesFences_CheckedChanged(object sender, EventArgs e)
        {
            // Any toggle marks changes as pending. The button is enabled only if a power sensor is
            // connected.
            EnableOrDisableApplyButton(true);
            // The four gate and fence boxes follow the check state, enabled when checked and
            // disabled when not.
            if (chkbxEnableGatesFences.Checked)
            {
                txtGateStart.Enabled = true;
                txtGateEnd.Enabled = true;
                txtFenceStart.Enabled = true;
                txtFenceEnd.Enabled = true;
            }
            else
            {
                txtGateStart.Enabled = false;
                txtGateEnd.Enabled = false;
                txtFenceStart.Enabled = false;
                txtFenceEnd.Enabled = false;
            }
        }
        /// <summary>
        /// These paint, enter and click handlers have empty bodies, so the events they are attached
        /// to cause no action in this code.
        /// </summary>
        private void splitContainer2_Panel2_Paint(object sender, PaintEventArgs e)
        {

        }
        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }
        private void gbxAveraging_Enter(object sender, EventArgs e)
        {

        }
        private void gbxListModeGeneral_Enter(object sender, EventArgs e)
        {

        }
        private void gbxTslotMode_Enter(object sender, EventArgs e)
        {

        }
        private void gbxContAvgMode_Enter(object sender, EventArgs e)
        {

        }
        private void label9_Click(object sender, EventArgs e)
        {

        }

        private void gbxScopeMode_Enter(object sender, EventArgs e)
        {

        }
        private void gbxListMode_Enter(object sender, EventArgs e)
        {

        }

        private void gbxTslotMode_Enter_1(object sender, EventArgs e)
        {

        }

        private void btnZero_Click(object sender, EventArgs e)
        {
            // Unlike the local in ApplyMA24240AChanges, this assigns the armtyp field. The saved
            // arm type therefore stays readable by other members after the click.
            armtyp = MainForm.ActiveSensorSettings.armtyp;
            if(armtyp != 3)
            {
                // Arm type 3 is queued before the zero command when the sensor is not already at
                // 3. This handler does not queue a restore afterwards.
                QueueArmType(3);
            }
            // The zero command is built in a new cmdParam rather than issueCmd. All its parameters
            // are set to zero or empty.
            MainForm.cmdParam sensorIssuedCmd = new MainForm.cmdParam();

            sensorIssuedCmd.cmdCode = (int)sensorCommand.FREQUENCY_OFFSET_ZERO;
            sensorIssuedCmd.integerParam = 0;
            sensorIssuedCmd.doubleParam = 0;
            sensorIssuedCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, sensorIssuedCmd);
        }

        private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void label28_Click(object sender, EventArgs e)
        {

        }

        private void splitContainer1_Panel2_Paint_1(object sender, PaintEventArgs e)
        {

        }

        private void cmbModulation_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the selected item's text into the combo text before testing it.
            cmbModulation.Text = cmbModulation.SelectedItem.ToString();
            if (cmbModulation.Text != "")
            {
                // The change is accepted when forward mode is 4 on an MA24103A or MA24105A, or
                // when forward mode is 2 on any sensor type. An accepted change is applied at once
                // through ApplySingleSensorSettings, with no press of Apply.
                if ((((sensorType == "MA24103A" || sensorType == "MA24105A") && MainForm.ActiveSensorSettings.iForwardMode == 4) || MainForm.ActiveSensorSettings.iForwardMode == 2))
                {
                    SetModulationGroupID(cmbModulation.Text);
                    EnableOrDisableApplyButton(true);
                    ApplySingleSensorSettings();
                }
                else
                {
                    // Otherwise the selection falls back to the first item. Setting SelectedIndex
                    // to a different value raises this handler again. That second call arrives
                    // with index 0 already selected, so setting index 0 again raises no further
                    // event.
                    cmbModulation.SelectedIndex = 0;
                    cmbModulation.Text = cmbModulation.SelectedItem.ToString();
                }
            }
        }
        /// <summary>
        /// Maps a modulation name to a group code: "GSM_GPRS_EDGE" gives 1 and
        /// "CDMA_IS95_2000_EVDO" gives 5. Matching is exact and case sensitive, and any other
        /// string, including the combo's first entry if it is not listed here, leaves the code at
        /// 0.
        /// </summary>
        private void SetModulationGroupID(string modType)
        {
            int mod = 0;

            switch (modType)
            {
                case "GSM_GPRS_EDGE":
                    {
                        mod = 1;
                        break;
                    }
                case "WCDMA_HSPA_SINGLE_CARRIER":
                    {
                        mod = 2;
                        break;
                    }
                case "WCDMA_HSPA_MULTI_CARRIER":
                    {
                        mod = 3;
                        break;
                    }
                case "ISDB_T":
                    {
                        mod = 4;
                        break;
                    }
                case "CDMA_IS95_2000_EVDO":
                    {
                        mod = 5;
                        break;
                    }
            }
            ModulationGroup = mod;
        }

        private void cmbModType_Leave(object sender, EventArgs e)
        {
            // Leaving the modulation combo only marks changes as pending. It does not apply them.
            EnableOrDisableApplyButton(true);
        }
        /// <summary>
        /// Switches the menu to one layout: it hides the event mode, auto-average source and
        /// averaging method controls, and sets five controls to a width of 122.
        /// </summary>
        private void Arrow2GeneralSettingMenuMode()
        {
            Int32 btnWidth = 122;
            
            // The modulation controls are shown only when IsRendalorDeviceConnected is true.
            if (MainForm.IsRendalorDeviceConnected)
            {
                lblModType.Visible = true;
                cmbModulation.Visible = true;
            }
            label16.Visible = false;            //Event Mode
            cmbAvgMode.Visible = false;
            lblAutoAvgSrc.Visible = false;      //Auto Avg Source
            txtAutoAvgSrc.Visible = false;
            lblAveragingMethod.Visible = false; //Averaging Method
            cmbAvgType.Visible = false;

            btnZero.Width = btnWidth;
            tbxFrequency.Width = btnWidth;
            tbxNumAverages.Width = btnWidth;
            txtOffset.Width = btnWidth;
            cmbRange.Width = btnWidth;
        }
        private void GeneralSettingMenuMode()
        {
            // Restores the other layout, which is the reverse of Arrow2GeneralSettingMenuMode. It
            // hides gbxGSGeneralSettings and the modulation controls, shows the averaging controls
            // again and sets the five widths to 109.
            gbxGSGeneralSettings.Visible = false;
            Int32 btnWidth = 109;
            // The modulation controls are hidden only when IsRendalorDeviceConnected is true,
            // which is the same condition under which Arrow2GeneralSettingMenuMode shows them.
            if (MainForm.IsRendalorDeviceConnected)
            {
                lblModType.Visible = false;
                cmbModulation.Visible = false;
            }
            label16.Visible = true;     //Event Mode
            cmbAvgMode.Visible = true;
            lblAutoAvgSrc.Visible = true;   //Auto Avg Source
            txtAutoAvgSrc.Visible = true;
            lblAveragingMethod.Visible = true;  //Averaging Method
            cmbAvgType.Visible = true;

            btnZero.Width = btnWidth;
            tbxFrequency.Width = btnWidth;
            tbxNumAverages.Width = btnWidth;
            txtOffset.Width = btnWidth;
            cmbRange.Width = btnWidth;
        }
        public void EnableOrDisableApplyButton(bool isEnable)
        {
            // The button is enabled only when both isEnable is true and a power sensor is
            // connected. Otherwise it is disabled, even when isEnable is true. Its colour follows:
            // PaleGreen when enabled, GhostWhite when disabled.
            if (isEnable && MainForm.IsPowerSensorConnected)
            {
                btnApplyChanges.Enabled = true;
                btnApplyChanges.BackColor = Color.PaleGreen;
            }
            else
            {
                btnApplyChanges.Enabled = false;
                btnApplyChanges.BackColor = Color.GhostWhite;
            }
        }
        public void UpdateSaveButtonEnabled()
        {
            // Save is enabled only when OutputFileName is neither null nor empty and listDone is
            // true. If either condition fails, the button is disabled.
            if (!string.IsNullOrEmpty(OutputFileName) && listDone)
                btnSaveResults.Enabled = true;
            else
                btnSaveResults.Enabled = false;
        }
    }
}
