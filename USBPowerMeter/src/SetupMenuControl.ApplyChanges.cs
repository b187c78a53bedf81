/*
 * Validates the settings edited in the setup panel and sends only the changed ones to the current
 * sensor as queued commands. The MA24106A, MA24104A, NI USB-5680, MA24103A, MA24105A and MA24240A
 * types go to their own apply methods. Other types go through the generic path: unless the stored
 * arm type is 3, it first queues an ARM command with 3, then checks each field. Most failed checks
 * restore the field from MainForm.ActiveSensorSettings, select its text, queue the stored arm type
 * again and return. Values equal to MainForm.ActiveSensorSettings send nothing, and the shared
 * issueCmd is refilled before each enqueue.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Management;
using SolvaRel;
using System.IO.Ports;
using BBFirmwareUpdater;

namespace USBPowerMeter
{
    public partial class SetupMenuControl : UserControl
    {
        /// <summary>
        /// Handles the Apply click. Routing depends on the sensorType string, and validation
        /// depends on Mode, because time-slot, scope and continuous-average modes each have their
        /// own limits and commands. Settings shared by every mode (frequency, averaging, offset,
        /// range) are checked or sent after the mode block, and the arm type is restored last.
        /// </summary>
        private void btnApplyChanges_Click(object sender, EventArgs e)
        {
            // These three sensor types bypass everything below, including LimitDigits, the disarm
            // command and all range checks; ApplyMA24106AChanges handles them.
            if (sensorType == "MA24106A" || sensorType == "MA24104A" || sensorType == "NI USB-5680")
            {
                ApplyMA24106AChanges();
                return;
            }

            // LimitDigits runs for every remaining type, so the MA24103A, MA24105A and MA24240A
            // branches below see its effect while the three types above do not.
            LimitDigits();

            // The MA24103A and MA24105A share one apply method and return before the generic
            // validation path.
            if(sensorType == "MA24103A" || sensorType == "MA24105A" )
            {
                ApplyMA24105AChanges();
                return;
            }
            if (sensorType == "MA24240A")
            {
                // For the MA24240A the aperture is forced to a whole number before its apply
                // method runs. Math.Round uses round-half-to-even by default, so 12.6 becomes 13
                // and 2.5 becomes 2. The "0" format and Double.Parse then turn that whole value
                // into a string and back, leaving it the same.
                Chapert = Math.Round(Chapert);
                String strP;
                double result = Chapert;
                strP = result.ToString("0");
                Chapert = Double.Parse(strP);
                // Runs with the rounded Chapert and ends the handler; no generic checks follow for
                // this type.
                ApplyMA24240AChanges();
                return;
            }

            // armtyp is the arm type the sensor has now. The field keeps it so it can be queued
            // again on the exit paths below.
            armtyp = MainForm.ActiveSensorSettings.armtyp;
            // An arm type of 3 skips this ARM command and every later ARM re-send. For any other
            // value, ARM with 3 is queued before any setting changes and the stored value is
            // queued back later.
            if (armtyp != 3)
            {
                // issueCmd is one shared command object, so each send sets the code and all three
                // parameters to stop values from an earlier command leaking into this one.
                issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                issueCmd.integerParam = 0x03;
                issueCmd.doubleParam = 0x00;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }
            
            // The Apply button is disabled before any check runs; nothing in this method enables
            // it again on any path.
            EnableOrDisableApplyButton(false);
            // Anything thrown inside this block, such as a failed conversion, reaches the catch at
            // the end. That catch shows a generic message and restores the arm type.
            try
            {
                //Frequency
                if (CalFrequency < dFreqMin || CalFrequency > dFreqMax)
                {
                    // The range is inclusive at both ends. The message gives the limits in GHz,
                    // and the text box is reset to the last applied frequency so the user edits
                    // from a known value.
                    MessageBox.Show("Set calibration frequency within the range " +
                        dFreqMin + " to " + dFreqMax + " GHz!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxFrequency.Text = MainForm.ActiveSensorSettings.frequency.ToString();
                    tbxFrequency.Focus();
                    // Focus plus full selection lets the user type over the restored value.
                    // Selection is skipped when the restored text is empty.
                    if (!String.IsNullOrEmpty(tbxFrequency.Text))
                    {
                        tbxFrequency.SelectionStart = 0;
                        tbxFrequency.SelectionLength = tbxFrequency.Text.Length;
                    }
                    // Before returning, the stored arm type is queued back so a rejected Apply
                    // does not leave the sensor in arm type 3. The same block follows each
                    // rejection below.
                    if (armtyp != 3)
                    {
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                        issueCmd.integerParam = (int)armtyp;
                        issueCmd.doubleParam = 0x00;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    return;
                }

                //Average count 
                if (AverageCount < iAveragesMin || AverageCount > iAveragesMax)
                {
                    // The average count must lie between iAveragesMin and iAveragesMax inclusive,
                    // in every mode. A rejection restores the last applied count.
                    MessageBox.Show("Set average count within the range " +
                        iAveragesMin + " to " + iAveragesMax, "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxNumAverages.Text = MainForm.ActiveSensorSettings.averages.ToString();
                    tbxNumAverages.Focus();
                    if (!String.IsNullOrEmpty(tbxNumAverages.Text))
                    {
                        tbxNumAverages.SelectionStart = 0;
                        tbxNumAverages.SelectionLength = tbxNumAverages.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                        issueCmd.integerParam = (int)armtyp;
                        issueCmd.doubleParam = 0x00;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    return;
                }
                //Slot number
                if ((Mode == TIME_SLOT_MODE && TslotNumSlots < iSlotNumMin) ||
                    TslotNumSlots > iSlotNumMax)
                {
                    // By the grouping of the condition, the lower slot limit applies only in
                    // time-slot mode, while the upper limit iSlotNumMax is checked in every mode.
                    MessageBox.Show("Set number of slots within the range " + iSlotNumMin + " to " + iSlotNumMax + ".", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxNumSlots.Text = MainForm.ActiveSensorSettings.tsltnum.ToString();
                    tbxNumSlots.Focus();
                    if (!String.IsNullOrEmpty(tbxNumSlots.Text))
                    {
                        tbxNumSlots.SelectionStart = 0;
                        tbxNumSlots.SelectionLength = tbxNumSlots.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                        issueCmd.integerParam = (int)armtyp;
                        issueCmd.doubleParam = 0x00;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    return;
                }
                //Bucket number
                if (Mode == SCOPE_MODE && (ScopeNumPoints < iBucketMin || ScopeNumPoints > iBucketMax))
                {
                    // The point count is checked only in scope mode. Passing this check also keeps
                    // ScopeNumPoints inside the bucket range before it is used as a divisor in the
                    // next check.
                    MessageBox.Show("Set number of points within the range " + iBucketMin + " to " + iBucketMax + ".",
                        "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxScopePoints.Text = MainForm.ActiveSensorSettings.numScopePoints.ToString();
                    tbxScopePoints.Focus();
                    if (!String.IsNullOrEmpty(tbxScopePoints.Text))
                    {
                        tbxScopePoints.SelectionStart = 0;
                        tbxScopePoints.SelectionLength = tbxScopePoints.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                        issueCmd.integerParam = (int)armtyp;
                        issueCmd.doubleParam = 0x00;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    return;
                }
                if (Mode == SCOPE_MODE && AverageCount > (iFloatMemoryMax / ScopeNumPoints))
                {
                    // In scope mode, averages times points is limited by iFloatMemoryMax. For
                    // example, a limit of 10000 with 400 points allows at most 25 averages. The
                    // allowed maximum shown in the message is converted to an integer.
                    MessageBox.Show("Please set average count less than or equal to " + Convert.ToInt32(iFloatMemoryMax / ScopeNumPoints), "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    tbxNumAverages.Text = MainForm.ActiveSensorSettings.averages.ToString();
                    tbxNumAverages.Focus();
                    if (!String.IsNullOrEmpty(tbxNumAverages.Text))
                    {
                        tbxNumAverages.SelectionStart = 0;
                        tbxNumAverages.SelectionLength = tbxNumAverages.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                        issueCmd.integerParam = (int)armtyp;
                        issueCmd.doubleParam = 0x00;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    return;
                }
                // Auto averaging settting
                if (AutoAvgSrc < 1 || (Mode != CONTINUOUS_AVG_MODE && AutoAvgSrc > (Mode == SCOPE_MODE ? ScopeNumPoints : TslotNumSlots)))
                {
                    // The auto-average reference must be at least 1 in every mode. Outside
                    // continuous-average mode it also must not exceed the point count (scope) or
                    // the slot count (other modes). For example, with 8 time slots a reference of
                    // 9 is rejected, and 8 is written to the box.
                    int setting = (Mode == SCOPE_MODE ? ScopeNumPoints : TslotNumSlots);
                    MessageBox.Show("Auto average reference should be between 1 and " + setting, "Field Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    // Unlike the other checks, this one writes the upper limit into the text
                    // box, instead of restoring the last applied value.
                    txtAutoAvgSrc.Text = setting.ToString();
                    txtAutoAvgSrc.Focus();
                    if (!String.IsNullOrEmpty(txtAutoAvgSrc.Text))
                    {
                        txtAutoAvgSrc.SelectionStart = 0;
                        txtAutoAvgSrc.SelectionLength = txtAutoAvgSrc.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                        issueCmd.integerParam = (int)armtyp;
                        issueCmd.doubleParam = 0x00;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    return;
                }


                // Offset 
                // Set offset
                if ((FixedOffset < dOffsetMin) || (FixedOffset > dOffsetMax))
                {
                    // The fixed offset is range-checked in dB against dOffsetMin and dOffsetMax in
                    // all modes. It is applied further down, after the mode-specific commands.
                    MessageBox.Show("Fixed offset should be between " + dOffsetMin +
                                "dB to " + dOffsetMax + "dB", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtOffset.Text = MainForm.ActiveSensorSettings.offset.ToString();
                    txtOffset.Focus();
                    if (!String.IsNullOrEmpty(txtOffset.Text))
                    {
                        txtOffset.SelectionStart = 0;
                        txtOffset.SelectionLength = txtOffset.Text.Length;
                    }
                    if (armtyp != 3)
                    {
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                        issueCmd.integerParam = (int)armtyp;
                        issueCmd.doubleParam = 0x00;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    return;
                }

                // Continuous-average mode checks aperture and duty cycle first. It then sends
                // aperture, duty cycle, relative mode, units and hold, but only those that differ
                // from the applied settings. Relative, unit and hold are sent only in this mode.
                if (Mode == CONTINUOUS_AVG_MODE)
                {
                    //Aperture time
                    if ((Chapert < dApertureMin) ||
                        (Chapert > dApertureMax))
                    {
                        // The aperture is checked against dApertureMin and dApertureMax in ms. The
                        // rounding done for the MA24240A does not happen here.
                        MessageBox.Show("Set aperture time within the range " + dApertureMin +
                                        " to " + dApertureMax + "ms!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        tbxApertureTime.Text = MainForm.ActiveSensorSettings.aperture.ToString();
                        tbxApertureTime.Focus();
                        if (!String.IsNullOrEmpty(tbxApertureTime.Text))
                        {
                            tbxApertureTime.SelectionStart = 0;
                            tbxApertureTime.SelectionLength = tbxApertureTime.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }
                    //Duty Cycle
                    if (DutyCycle < 0.01 || DutyCycle > 100.0)
                    {
                        // Duty cycle uses fixed limits of 0.01 and 100 inclusive rather than
                        // fields, so 0.005 or 100.1 is rejected.
                        MessageBox.Show("Set duty cycle within the range 0.01 to 100 ", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        tbxDutyCycle.Text = MainForm.ActiveSensorSettings.cwduty.ToString();
                        tbxDutyCycle.Focus();
                        if (!String.IsNullOrEmpty(tbxDutyCycle.Text))
                        {
                            tbxDutyCycle.SelectionStart = 0;
                            tbxDutyCycle.SelectionLength = tbxDutyCycle.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }

                    //Apply aperture
                    if (MainForm.ActiveSensorSettings.aperture != Chapert)
                    {
                        // The aperture goes as a double. If the enqueue returns -1, the method
                        // returns at once, so none of the later commands, including the closing
                        // ARM, are queued.
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_Aperture_NewValue;
                        issueCmd.integerParam = 0x00;
                        issueCmd.doubleParam = Chapert;
                        issueCmd.stringParam = "";
                        if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                            return;
                    }

                    //Apply duty cycle
                    if (MainForm.ActiveSensorSettings.cwduty != DutyCycle)
                    {
                        // Unlike the aperture send, the enqueue result here is not checked, so the
                        // method continues whatever it returns.
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_CWDUTYCYCLE;
                        issueCmd.integerParam = 0x00;
                        issueCmd.doubleParam = DutyCycle;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }

                    if (MainForm.ActiveSensorSettings.relative != Relative)

                    {
                            // Relative is passed as the integer parameter as it stands; the value
                            // is not mapped.
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_RELMODE;
                            issueCmd.integerParam = Relative;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }

                    if (MainForm.ActiveSensorSettings.unit != Unit)

                    {
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_SENSER_UNITS;
                        issueCmd.integerParam = Unit;
                        issueCmd.doubleParam = 0x00;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }

                    if (MainForm.ActiveSensorSettings.hold != Hold)

                    {
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_HOLD;
                        // The boolean Hold is encoded as 1 for on and 0 for off.
                        if (Hold)
                            issueCmd.integerParam = 0x01;
                        else
                            issueCmd.integerParam = 0x00;
                        issueCmd.doubleParam = 0x00;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }

                }
                // Time-slot mode checks slot width, both exclusions, total capture time, exclusion
                // total, negative trigger delay and trigger holdoff, in that order. It sends one
                // combined slot command only when one of the four slot values changed.
                if (Mode == TIME_SLOT_MODE)
                {
                    if ((TslotWidth < dSlotWidthMin) ||
                        (TslotWidth > dSlotWidthMax))
                    {
                        // Slot width must lie within dSlotWidthMin and dSlotWidthMax inclusive. A
                        // rejection restores the last applied width.
                        MessageBox.Show("Set slot width within the range " + dSlotWidthMin +
                                        " to " + dSlotWidthMax + ".", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        tbxSlotWidth.Text = MainForm.ActiveSensorSettings.tsltwdth.ToString();
                        tbxSlotWidth.Focus();
                        if (!String.IsNullOrEmpty(tbxSlotWidth.Text))
                        {
                            tbxSlotWidth.SelectionStart = 0;
                            tbxSlotWidth.SelectionLength = tbxSlotWidth.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }
                    // The start exclusion may be zero but not negative, and may not exceed
                    // dStartExclMax. The end exclusion is checked the same way against its own
                    // limit next.
                    if (TslotExclusionStart < 0 || TslotExclusionStart > dStartExclMax)
                    {
                        MessageBox.Show("Set time exclusions within the range 0 ms to " + dStartExclMax + " ms.", "Field Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        tbxExclusionStart.Text = MainForm.ActiveSensorSettings.tsltexs.ToString();
                        tbxExclusionStart.Focus();
                        if (!String.IsNullOrEmpty(tbxExclusionStart.Text))
                        {
                            tbxExclusionStart.SelectionStart = 0;
                            tbxExclusionStart.SelectionLength = tbxExclusionStart.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }
                    if (TslotExclusionEnd < 0 || TslotExclusionEnd > dEndExclMax)
                    {
                        MessageBox.Show("Set time exclusions within the range 0 ms to " + dEndExclMax + " ms.", "Field Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        tbxExclusionEnd.Text = MainForm.ActiveSensorSettings.tsltexe.ToString();
                        tbxExclusionEnd.Focus();
                        if (!String.IsNullOrEmpty(tbxExclusionEnd.Text))
                        {
                            tbxExclusionEnd.SelectionStart = 0;
                            tbxExclusionEnd.SelectionLength = tbxExclusionEnd.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }

                    // Total capture time is slots times width and must not exceed dApertureMax.
                    // For example, 10 slots of 3 ms give 30 ms, which fails if dApertureMax is 25.
                    // Both slot fields are restored because either could be the cause.
                    if (TslotNumSlots * TslotWidth > dApertureMax)
                    {
                        MessageBox.Show("Total aperture time exceeding " + dApertureMax.ToString() + "ms, please check the values! ", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        tbxNumSlots.Text = MainForm.ActiveSensorSettings.tsltnum.ToString();
                        
                        tbxSlotWidth.Text = MainForm.ActiveSensorSettings.tsltwdth.ToString();
                        tbxNumSlots.Focus();
                        if (!String.IsNullOrEmpty(tbxNumSlots.Text))
                        {
                            tbxNumSlots.SelectionStart = 0;
                            tbxNumSlots.SelectionLength = tbxNumSlots.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }

                    // Start plus end exclusion must be strictly less than the slot width. Width
                    // 1.0 with exclusions 0.3 and 0.7 gives 1.0 >= 1.0 and is rejected. All three
                    // related boxes are restored.
                    if (TslotExclusionEnd + TslotExclusionStart >= TslotWidth)
                    {
                        MessageBox.Show("Total exclusion time must be less than slot width! ", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        
                        tbxSlotWidth.Text = MainForm.ActiveSensorSettings.tsltwdth.ToString();
                        tbxExclusionEnd.Text = MainForm.ActiveSensorSettings.tsltexe.ToString();
                        tbxExclusionStart.Text = MainForm.ActiveSensorSettings.tsltexs.ToString();
                       
                        tbxSlotWidth.Focus();
                        if (!String.IsNullOrEmpty(tbxSlotWidth.Text))
                        {
                            tbxSlotWidth.SelectionStart = 0;
                            tbxSlotWidth.SelectionLength = tbxSlotWidth.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }

                    // This check runs only when the trigger source is not 0 and the applied
                    // trigger delay is negative. Capture time must then be larger than the delay's
                    // magnitude. Delay −5 with 4 slots of 1 ms gives 4 <= 5 and is rejected.
                    if ((MainForm.ActiveSensorSettings.trgsrc != 0) && (MainForm.ActiveSensorSettings.trgdly < 0) && (TslotNumSlots * TslotWidth <= -1 * MainForm.ActiveSensorSettings.trgdly))
                    {
                        MessageBox.Show("Negative trigger delay should be less than the capture time!", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        tbxSlotWidth.Text = MainForm.ActiveSensorSettings.tsltwdth.ToString();
                        tbxNumSlots.Text = MainForm.ActiveSensorSettings.tsltnum.ToString();
                        
                        tbxSlotWidth.Focus();
                        if (!String.IsNullOrEmpty(tbxSlotWidth.Text))
                        {
                            tbxSlotWidth.SelectionStart = 0;
                            tbxSlotWidth.SelectionLength = tbxSlotWidth.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }

                    // A non-zero applied holdoff must not be less than the minimum
                    // TriggerMenuControl.CalculateMinimumHoldoff gives for this capture time and
                    // slot count. On failure the slot properties, not the text boxes, go back to
                    // the applied values. The branch has no return, so the shared settings further
                    // down are still processed.
                    if ((MainForm.ActiveSensorSettings.trgsrc != 0) && (MainForm.ActiveSensorSettings.trgholddly != 0) && (MainForm.ActiveSensorSettings.trgholddly < TriggerMenuControl.CalculateMinimumHoldoff(MainForm.ActiveSensorSettings, sensorType,TslotNumSlots * TslotWidth, TslotNumSlots)))
                    {
                        MessageBox.Show("Trigger holdoff too small for given slot width and number of slots!", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        TslotNumSlots = MainForm.ActiveSensorSettings.tsltnum;
                        TslotWidth = MainForm.ActiveSensorSettings.tsltwdth;
                        tbxNumSlots.Focus();
                        if (!String.IsNullOrEmpty(tbxNumSlots.Text))
                        {
                            tbxNumSlots.SelectionStart = 0;
                            tbxNumSlots.SelectionLength = tbxNumSlots.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                    }
                    else if ((MainForm.ActiveSensorSettings.tsltwdth != TslotWidth)
                         || (MainForm.ActiveSensorSettings.tsltnum != TslotNumSlots)
                         || (MainForm.ActiveSensorSettings.tsltexs != TslotExclusionStart)
                         || (MainForm.ActiveSensorSettings.tsltexe != TslotExclusionEnd))
                    {
                        // The slot command carries the count as integer parameter and all four
                        // values as "count,width,start,end" in the string. The current culture's
                        // decimal separator is replaced by "." so that, for example, a width shown
                        // as "0,5" under a comma-decimal culture is sent as "0.5".
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_Slot_TPeriod;
                        issueCmd.doubleParam = 0.0;
                        issueCmd.integerParam = TslotNumSlots;
                        issueCmd.stringParam = String.Concat(TslotNumSlots, ",", TslotWidth.ToString().Replace(
                            System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."),
                            ",", TslotExclusionStart.ToString().Replace(
                            System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."), ",",
                            TslotExclusionEnd.ToString().Replace(
                            System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                        // A return of -1 from the enqueue stops the method before the mode update
                        // and all later commands.
                        if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                            return;
                        // The same issueCmd is reused as a set-mode command with 1 and handed to
                        // UpgradeMainFormEvent, not to the sensor queue. Its double and string
                        // parameters still hold the slot command's values.
                        issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_SetMode;
                        issueCmd.integerParam = 0x01;
                         
                        UpgradeMainFormEvent(issueCmd, e);

                    }
                }
                // Scope mode checks the collection period, gates and fences, the sample-per-point
                // rule, negative trigger delay and holdoff. It then sends the period and points,
                // the gate and fence window and the gate enable flag as needed.
                if (Mode == SCOPE_MODE)
                {
                    if ((ScopePeriod < dScopeMin) ||
                        (ScopePeriod > dScopeMax))
                    {
                        // The collection period must lie within dScopeMin and dScopeMax in ms.
                        // Later gate and fence checks are measured against this period.
                        MessageBox.Show("Set data collection period within the range " + dScopeMin +
                                        " to " + dScopeMax + "ms.", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        tbxCollectionPeriod.Text = MainForm.ActiveSensorSettings.period.ToString();
                        tbxCollectionPeriod.Focus();
                        if (!String.IsNullOrEmpty(tbxCollectionPeriod.Text))
                        {
                            tbxCollectionPeriod.SelectionStart = 0;
                            tbxCollectionPeriod.SelectionLength = tbxCollectionPeriod.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }

                    // Gate/Fence checking
                    if (chkbxEnableGatesFences.Checked)
                    {
                        // With gates enabled, the gate must start at 0 or later and lie within the
                        // period, with the end strictly after the start. For example, period 10
                        // with gate 2 to 2 is rejected because the end is not after the start.
                        if (GateStart < 0 || GateStart > ScopePeriod || GateEnd  > ScopePeriod || GateEnd <= GateStart)
                        {
                        MessageBox.Show("Please correct Gate Start/Stop values", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            txtGateStart.Text = MainForm.ActiveSensorSettings.gatestart.ToString();
                            txtGateEnd.Text = MainForm.ActiveSensorSettings.gateend.ToString();
                            txtGateStart.Focus();
                            if (!String.IsNullOrEmpty(txtGateStart.Text))
                            {
                                txtGateStart.SelectionStart = 0;
                                txtGateStart.SelectionLength = txtGateStart.Text.Length;
                            }
                            if (armtyp != 3)
                            {
                                issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                                issueCmd.integerParam = (int)armtyp;
                                issueCmd.doubleParam = 0x00;
                                issueCmd.stringParam = "";
                                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                            }
                            return;
                        }
                    }
                    if (chkbxEnableGatesFences.Checked)
                    {
                        // Fences must lie inside the gate, with end not before start, except that
                        // a fence of 0 to 0 is always accepted. With gate 1 to 5, fence 0–0
                        // passes, and fence 2–6 fails because 6 is past the gate end.
                        if ((FenceStart < GateStart || FenceStart > GateEnd || FenceEnd > GateEnd || FenceEnd < FenceStart) && !(FenceStart == 0 && FenceEnd == 0))
                        {
                            MessageBox.Show("Please correct Fence Start/Stop values", "Field Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            txtFenceStart.Text = MainForm.ActiveSensorSettings.fencestart.ToString();
                            txtFenceEnd.Text = MainForm.ActiveSensorSettings.fenceend.ToString();
                            txtFenceStart.Focus();
                            if (!String.IsNullOrEmpty(txtFenceStart.Text))
                            {
                                txtFenceStart.SelectionStart = 0;
                                txtFenceStart.SelectionLength = txtFenceStart.Text.Length;
                            }
                            if (armtyp != 3)
                            {
                                issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                                issueCmd.integerParam = (int)armtyp;
                                issueCmd.doubleParam = 0x00;
                                issueCmd.stringParam = "";
                                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                            }
                            return;
                        }
                    }

                    // ValidScopeModeCaptureTimeDataPoint decides whether the period and point
                    // count fit together. On false, both boxes go back to their applied values,
                    // since either may be the cause.
                    if (!ValidScopeModeCaptureTimeDataPoint())
                    {
                        MessageBox.Show("Less than one sample per point! Please check the values. ", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        tbxScopePoints.Text =   MainForm.ActiveSensorSettings.numScopePoints.ToString();
                        tbxCollectionPeriod.Text = MainForm.ActiveSensorSettings.period.ToString();
                        tbxScopePoints.Focus();
                        if (!String.IsNullOrEmpty(tbxScopePoints.Text))
                        {
                            tbxScopePoints.SelectionStart = 0;
                            tbxScopePoints.SelectionLength = tbxScopePoints.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }
                    // This is the scope version of the negative-delay rule: with a trigger source
                    // set and a negative delay, the period must be greater than the delay's
                    // magnitude. Here the ScopePeriod property is reset instead of the text box.
                    if(MainForm.ActiveSensorSettings.trgsrc!=0 && MainForm.ActiveSensorSettings.trgdly <0 && ScopePeriod <= (-1*MainForm.ActiveSensorSettings.trgdly))
                    {
                        MessageBox.Show("Negative trigger delay should be less than capture time!", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        ScopePeriod = MainForm.ActiveSensorSettings.period;
                        tbxCollectionPeriod.Focus();
                        if (!String.IsNullOrEmpty(tbxCollectionPeriod.Text))
                        {
                            tbxCollectionPeriod.SelectionStart = 0;
                            tbxCollectionPeriod.SelectionLength = tbxCollectionPeriod.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        return;
                    }
                    // This is the same holdoff rule as time-slot mode, using period and point
                    // count. On failure it resets both properties and re-arms without returning,
                    // so the shared settings below still run. Only the else branch sends the
                    // scope-specific commands.
                    if ((MainForm.ActiveSensorSettings.trgsrc != 0) && (MainForm.ActiveSensorSettings.trgholddly != 0) && (MainForm.ActiveSensorSettings.trgholddly < TriggerMenuControl.CalculateMinimumHoldoff(MainForm.ActiveSensorSettings, sensorType, ScopePeriod, ScopeNumPoints)))
                    {
                        MessageBox.Show("Trigger holdoff too small for given capture time and number of points!", "Field Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        ScopePeriod = MainForm.ActiveSensorSettings.period;
                        ScopeNumPoints = MainForm.ActiveSensorSettings.numScopePoints;
                        tbxCollectionPeriod.Focus();
                        if (!String.IsNullOrEmpty(tbxCollectionPeriod.Text))
                        {
                            tbxCollectionPeriod.SelectionStart = 0;
                            tbxCollectionPeriod.SelectionLength = tbxCollectionPeriod.Text.Length;
                        }
                        if (armtyp != 3)
                        {
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                            issueCmd.integerParam = (int)armtyp;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                    }
                    else
                    {
                        //NO VALIDATION IS LEFT OUT
                        //Apply period and number of points
                        if (MainForm.ActiveSensorSettings.period != ScopePeriod
                            || MainForm.ActiveSensorSettings.numScopePoints != ScopeNumPoints)
                        {
                            // The period goes both as the double parameter and as the string
                            // "period,points", with "." as the decimal separator. For example, 0.5
                            // ms and 200 points become "0.5,200". The point count is also the
                            // integer parameter.
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_Scope_PeriodPoint;
                            issueCmd.integerParam = ScopeNumPoints;
                            issueCmd.doubleParam = ScopePeriod;
                            issueCmd.stringParam = ScopePeriod.ToString().Replace(
                                System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                ".") + "," + ScopeNumPoints.ToString();
                            if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                                return;
                            // After a successful enqueue, the command is reused as set-mode 2 and
                            // passed to UpgradeMainFormEvent, which mirrors the slot branch's use
                            // of mode 1.
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_SetMode;
                            issueCmd.integerParam = 0x02;
                            UpgradeMainFormEvent(issueCmd, e);
                        }
                        //Apply gates
                        if (MainForm.ActiveSensorSettings.gatestart != GateStart
                            || MainForm.ActiveSensorSettings.gateend != GateEnd || MainForm.ActiveSensorSettings.fencestart != FenceStart
                            || MainForm.ActiveSensorSettings.fenceend != FenceEnd)

                        {
                            // A change to any gate or fence value is sent only while gates are
                            // enabled. With the box unchecked, the new values stay unsent.
                            if (chkbxEnableGatesFences.Checked)
                            {
                                issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_Gate_FenceWindow;
                                issueCmd.integerParam = 0x00;
                                issueCmd.doubleParam = 0x00;

                                // Each gate and fence time is snapped to the nearest point
                                // boundary: round(t × points / period) × (period / points). With a
                                // 10 ms period and 100 points the step is 0.1 ms, so a gate start
                                // of 1.234 becomes round(12.34) = 12, which is 1.2 ms.
                                double dGateValToLookup = (int)(Math.Round((GateStart * ScopeNumPoints / ScopePeriod))) * (ScopePeriod / ScopeNumPoints);
                                double doEndGateValToLookup = (int)(Math.Round((GateEnd * ScopeNumPoints / ScopePeriod))) * (ScopePeriod / ScopeNumPoints);

                                double dfEndFenceValToLookup = (int)(Math.Round((FenceEnd * ScopeNumPoints / ScopePeriod))) * (ScopePeriod / ScopeNumPoints);
                                double dfStartFenceValToLookup = (int)(Math.Round((FenceStart * ScopeNumPoints / ScopePeriod))) * (ScopePeriod / ScopeNumPoints);

                                // The window string is gate start, gate end, fence start, fence
                                // end, each with three decimals and "." as separator, for example
                                // "1.200,4.500,2.000,3.000".
                                issueCmd.stringParam = dGateValToLookup.ToString("0.000").Replace(
                                    System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                    ".") + "," + doEndGateValToLookup.ToString("0.000").Replace(
                                    System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                    ".") + "," + dfStartFenceValToLookup.ToString("0.000").Replace(
                                    System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                    ".") + "," + dfEndFenceValToLookup.ToString("0.000").Replace(
                                    System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                    ".");

                                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                                // A gate command follows the window. Because this branch runs only
                                // when the box is checked, its parameter is always 1 here.
                                issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_Gate;
                                issueCmd.integerParam = chkbxEnableGatesFences.Checked ? 0x01 : 0x00;
                                issueCmd.doubleParam = 0x00;
                                issueCmd.stringParam = "";
                                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                            }
                        }

                        // Gate mode change - Enable disable
                        if (MainForm.ActiveSensorSettings.gateEnable != chkbxEnableGatesFences.Checked)
                        {
                            // The enable flag is sent whenever the checkbox differs from the
                            // applied state, independently of the window. Unchecking gates
                            // therefore sends 0 without any window command.
                            issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_Gate;
                            issueCmd.integerParam = chkbxEnableGatesFences.Checked ? 0x01 : 0x00;
                            issueCmd.doubleParam = 0x00;
                            issueCmd.stringParam = "";
                            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        }
                        
                    }
                }
                //Frequency
                if (MainForm.ActiveSensorSettings.frequency != CalFrequency)
                {
                    // From here on, commands are shared by every mode and run only after the
                    // mode-specific checks have passed or been skipped.
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_Freq_NewValue;
                    issueCmd.doubleParam = CalFrequency;
                    issueCmd.integerParam = 0x00;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                //Average type
                if (MainForm.ActiveSensorSettings.avgType != AverageType)
                {
                    // The average type is sent as an integer without its own range check in this
                    // method.
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_AVERAGETYPE;
                    issueCmd.integerParam = AverageType;
                    issueCmd.doubleParam = 0x00;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                //Auto Average type
                if (MainForm.ActiveSensorSettings.autoAvgType != AutoAverageType)
                {
                    // The auto-average type is sent before the count, so the sensor has the new
                    // type when a count follows.
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_AUTO_AVERAGETYPE;
                    issueCmd.integerParam = AutoAverageType;
                    issueCmd.doubleParam = 0x00;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                //Number of averages.
                if (MainForm.ActiveSensorSettings.averages != AverageCount ||
                    (MainForm.ActiveSensorSettings.autoAvgType != AutoAverageType && AutoAverageType == (int) keyAutoAvgSetting.FixedAverage))
                {
                    // The count is sent when it changed, or when the auto type has just changed to
                    // FixedAverage even if the count is the same. For example, changing from auto
                    // to fixed with the count still at 16 sends 16 again.
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_AVERAGE;
                    issueCmd.integerParam = AverageCount;
                    issueCmd.doubleParam = 0x00;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                //Auto Average refrence.
                if (MainForm.ActiveSensorSettings.autoAvgSrc != AutoAvgSrc)
                {
                    // The reference was already range-checked above, so only a changed value in
                    // range reaches this point.
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ResolScal_AutoAverageRef;
                    issueCmd.integerParam = AutoAvgSrc;
                    issueCmd.doubleParam = 0x00;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                //Auto Average resolution.
                if (MainForm.ActiveSensorSettings.autoAvgRes != AutoAvgResolution
                    && AutoAverageType != (int) keyAutoAvgSetting.FixedAverage)
                {
                    // Resolution is sent only when the auto-average type is not FixedAverage.
                    // Under fixed averaging a changed resolution is not sent.
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ResolutionScale;
                    issueCmd.integerParam = AutoAvgResolution;
                    issueCmd.doubleParam = 0x00;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }

                // Offset
                // Set offset 
                if (MainForm.ActiveSensorSettings.offset != FixedOffset)
                {
                    // The offset change is first passed to UpgradeMainFormEvent as a delta, then
                    // queued to the sensor as the new absolute value. Moving from 2 dB to 3.5 dB
                    // gives a delta of 1.5 and a new value of 3.5. The delta command's integer and
                    // string parameters keep whatever the previous command left.
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_Offset_Delta;
                    issueCmd.doubleParam = FixedOffset - MainForm.ActiveSensorSettings.offset;
                    UpgradeMainFormEvent(issueCmd, e);
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_Offset_NewValue;
                    issueCmd.doubleParam = FixedOffset;
                    issueCmd.integerParam = 0x00;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                //Power Ranfge
                if (MainForm.ActiveSensorSettings.range != Range)
                {
                    // The power range is sent as an integer with a zero double parameter, and only
                    // when it differs from the applied range.
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_Range;
                    issueCmd.doubleParam = 0.0;
                    issueCmd.integerParam = Range;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                
                if (armtyp != 3)
                {
                    // The stored arm type is queued again after every changed setting, ending the
                    // disarmed period that began with the ARM 3 at the start.
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                    issueCmd.integerParam = (int)armtyp;
                    issueCmd.doubleParam = 0x00;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
            }
            catch
            {
                // Any exception shows one generic message without restoring or focusing a field.
                // The stored arm type is then queued back, as on the validation failures.
                MessageBox.Show("Invalid parameter passed!", "Field error");

                if (armtyp != 3)
                {
                    issueCmd.cmdCode = (uint)BBCommands.BBCmdType.BB_ARM;
                    issueCmd.integerParam = (int)armtyp;
                    issueCmd.doubleParam = 0x00;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
            }
        }
    }
}
