using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace USBPowerMeter
{
    public partial class SetupMenuControl : UserControl
    {
        private void cmbFPower_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                cmbModulation.Enabled = false;
                EnableOrDisableApplyButton(true);
                lblThreshold.Visible = false;
                txtThreshold.Visible = false;
                lblArrowDuty.Visible = true;
                txtArrowDuty.Visible = true;
                // Reset to a common baseline first; each mode branch below only turns back on what
                // it needs, so the threshold box is shown only for CCDF and the duty box is
                // editable only for arrow.
                txtArrowDuty.Enabled = false;
                
                // cw
                if (cmbFPower.SelectedIndex == 0)
                {
                    cmbBW.Enabled = false;
                    cmbModulation.SelectedIndex = 0;
                    // The text is overwritten with the index as a string ("0"), not the item
                    // caption.
                    cmbModulation.Text = cmbModulation.SelectedIndex.ToString();
                    // duty cycle state leave alone:  user entry

                }
                // avg
                else if (cmbFPower.SelectedIndex == 1)
                {
                    cmbModulation.Enabled = true;
                    cmbBW.Enabled = true;  // should turn off for highest res
                    // duty cycle state leave alone:  user entry
                }
                // arrow 
                else if (cmbFPower.SelectedIndex == 2)
                {
                    txtArrowDuty.Enabled = true;
                    cmbBW.Enabled = true;
                    cmbModulation.SelectedIndex = 0;
                    cmbModulation.Text = cmbModulation.SelectedIndex.ToString();
                }
                // tslot
                else if (cmbFPower.SelectedIndex == 3)
                {
                    cmbModulation.Enabled = true;
                    cmbBW.Enabled = true;

                }
                // scope mode
                else if (cmbFPower.SelectedIndex == 4)
                {
                    cmbBW.Enabled = true;
                    cmbModulation.SelectedIndex = 0;
                    cmbModulation.Text = cmbModulation.SelectedIndex.ToString();
                }
                // ccdf
                else if (cmbFPower.SelectedIndex == 5)
                {
                    cmbBW.Enabled = true;
                    lblThreshold.Visible = true;
                    txtThreshold.Visible = true;
                    cmbModulation.SelectedIndex = 0;
                    cmbModulation.Text = cmbModulation.SelectedIndex.ToString();
                }

                // if Avg setting, then disable relative setting of both on since there is no REL on Average
                if (cmbFPower.SelectedIndex == 1)
                {
                    if (cmbRelativeMode.Items.Contains("Forward On Only"))
                        cmbRelativeMode.Items.Remove("Forward On Only");
                    if (cmbRelativeMode.Items.Contains("Both On"))
                        cmbRelativeMode.Items.Remove("Both On");
                }
                else
                {
                    if (!cmbRelativeMode.Items.Contains("Forward On Only"))
                        cmbRelativeMode.Items.Insert(1, "Forward On Only");

                    // Both On needs the reverse channel in CW as well, so it is re-added here only
                    // when reverse index is 0; the reverse handler keeps the matching rule.
                    if (!cmbRelativeMode.Items.Contains("Both On"))
                        if (this.cmbRPower.SelectedIndex == 0)
                            cmbRelativeMode.Items.Insert(3, "Both On");
                }
                // Removing the selected item can leave nothing chosen, so fall back to Relative Off.
                if (cmbRelativeMode.SelectedIndex < 0)
                    cmbRelativeMode.SelectedIndex = 0;

                // Give some feedback to the user when the apply button changes state.
                btnApplyChanges.BackColor = Color.PaleGreen;

                // The settings are pushed right away; any exception from here or above is
                // swallowed silently, unlike the reverse handler which logs it.
                ApplySingleSensorSettings();
            }
            catch (Exception)
            {
            }
        }

        private void cmbRPower_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableOrDisableApplyButton(true);
            lblThreshold.Visible = false;
            txtThreshold.Visible = false;
            lblArrowDuty.Visible = true;
            txtArrowDuty.Visible = true;

            // now make sure that certain combos are not available between channels
          
            // want to disable relative type of forward on only, if channel is both as we don't
            // support this mode anymore
            // also want to make sure both on is working
            try
            {
                // if rev channel is CW and is enabled
                if (cmbRPower.SelectedIndex == 0)
                {
                    // first re-enable the appropriate ertms
                    if (!cmbRelativeMode.Items.Contains("Reverse On Only"))
                        cmbRelativeMode.Items.Insert(Math.Min(2, cmbRelativeMode.Items.Count), "Reverse On Only");

                    // Both On is only offered when forward is not Avg; this mirrors the forward
                    // handler, which only re-adds it when reverse is CW, so the item needs both
                    // conditions to appear.
                    if (!cmbRelativeMode.Items.Contains("Both On") && this.cmbFPower.SelectedIndex != 1)
                        cmbRelativeMode.Items.Insert(3, "Both On");
                }
                // else if diabled, then remove the reverse and both on files
                else
                {
                    // now disable 
                    if (cmbRelativeMode.Items.Contains("Reverse On Only"))
                        cmbRelativeMode.Items.Remove("Reverse On Only");

                    if (cmbRelativeMode.Items.Contains("Both On"))
                        cmbRelativeMode.Items.Remove("Both On");
                }

                // Removing the selected item can leave nothing chosen, so fall back to the first
                // entry.
                if (cmbRelativeMode.SelectedIndex < 0)
                    cmbRelativeMode.SelectedIndex = 0;

                // Give some feedback to the user when the apply button changes state.
                btnApplyChanges.BackColor = Color.PaleGreen;

                ApplySingleSensorSettings();
            }
            catch
            {
                LogForm.LogStatement("Error in cmbRPower_SelectedIndex");
            }
        }

        private void cmbBW_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableOrDisableApplyButton(true);

            ApplySingleSensorSettings();
        }

        
        private void cmbArrowUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableOrDisableApplyButton(true);

            ApplySingleSensorSettings();
        }
               
        private void txtThreshold_TextChanged(object sender, EventArgs e)
        {
            EnableOrDisableApplyButton(true);
        }

        private void txtThreshold_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Parsed only to test the format; the value is discarded. On failure the text is
                // selected for retyping and, when a sensor is connected, restored from the active
                // CCDF threshold.
                double.Parse(txtThreshold.Text);
            }
            catch
            {
                LogForm.LogStatement("Threshold: invalid format");
                txtThreshold.Focus();
                if (!String.IsNullOrEmpty(txtThreshold.Text))
                {
                    txtThreshold.SelectionStart = 0;
                    txtThreshold.SelectionLength = txtThreshold.Text.Length;
                }
                MessageBox.Show("Invalid parameter passed!", "Field error");
               
                if(MainForm.IsRendalorDeviceConnected)
                    txtThreshold.Text = MainForm.ActiveSensorSettings.dCCDFThreshold.ToString();
            }
        }

        // Property to support the widgets on the setup control
        public int ForwardMode
        {
            // Modes are 1-based outside the control and 0-based in the combo box. Setting this
            // fires the SelectedIndexChanged handler, which reapplies settings, and then the
            // relative item rules are run again here.
            get { return cmbFPower.SelectedIndex + 1; }
            set
            {
                cmbFPower.SelectedIndex = value - 1;
                // if Avg setting, then disable relative setting of both on since there is no REL on Average
                if (cmbFPower.SelectedIndex == 1)
                {
                    if (cmbRelativeMode.Items.Contains("Forward On Only"))
                        cmbRelativeMode.Items.Remove("Forward On Only");
                    if (cmbRelativeMode.Items.Contains("Both On"))
                        cmbRelativeMode.Items.Remove("Both On");
                }
                else
                {
                    if (!cmbRelativeMode.Items.Contains("Forward On Only"))
                        cmbRelativeMode.Items.Insert(1, "Forward On Only");

                    if (!cmbRelativeMode.Items.Contains("Both On"))
                        if (this.cmbRPower.SelectedIndex == 0)
                            cmbRelativeMode.Items.Insert(3, "Both On");
                }
                if (cmbRelativeMode.SelectedIndex < 0)
                    cmbRelativeMode.SelectedIndex = 0;
            }
        }

        public int ReverseMode
        {
            get { return cmbRPower.SelectedIndex + 1; }
            set
            {
                // Setting the index fires cmbRPower_SelectedIndexChanged, so the item rules run
                // twice; both passes leave the same list.
                cmbRPower.SelectedIndex = value - 1;
                // now make sure that certain combos are not available between channels

                // want to disable relative type of forward on only if channel is both as we don't
                // support this mode anymore
                // also want to make sure both on is working
                // if rev channel is CW and is enabled
                if (cmbRPower.SelectedIndex == 0)
                {
                    // first re-enable the appropriate ertms
                    if (!cmbRelativeMode.Items.Contains("Reverse On Only"))
                        cmbRelativeMode.Items.Insert(Math.Min(2, cmbRelativeMode.Items.Count), "Reverse On Only");

                    if (!cmbRelativeMode.Items.Contains("Both On") && this.cmbFPower.SelectedIndex != 1)
                        cmbRelativeMode.Items.Insert(3, "Both On");
                }
                // else if diabled, then remove the reverse and both on files
                else
                {
                    // now disable 
                    if (cmbRelativeMode.Items.Contains("Reverse On Only"))
                        cmbRelativeMode.Items.Remove("Reverse On Only");

                    if (cmbRelativeMode.Items.Contains("Both On"))
                        cmbRelativeMode.Items.Remove("Both On");
                }
                if (cmbRelativeMode.SelectedIndex < 0)
                    cmbRelativeMode.SelectedIndex = 0;
            }
        }

        public int ArrowUnits
        {
            get { return cmbArrowUnits.SelectedIndex; }
            set { cmbArrowUnits.SelectedIndex = value; }
        }

        public int VideoBW
        {
            get
            {
                // Combo position maps to a device code: 0 gives 1 (high resolution), 1 gives 2
                // (low resolution), 2 or no selection gives 0. The setter maps a code back.
                if (cmbBW.SelectedIndex == 2)
                    return 0;
                else if (cmbBW.SelectedIndex == 1)  // low resolution
                    return 2;
                else if (cmbBW.SelectedIndex == 0)  // high resolution
                    return 1;
                else
                    return 0;
            }
            set { cmbBW.SelectedIndex = value == 1 ? 0 : (value == 2 ? 1 : 2); }
        }

        public double ArrowDuty
        {
            // The numeric getters here parse the text boxes with the current culture and throw on
            // empty or malformed text; the setters format with fixed decimals where shown, so a
            // round trip can lose precision.
            get { return Double.Parse(txtArrowDuty.Text); }
            set { txtArrowDuty.Text = value.ToString("0.00"); }
        }

        public int ArrowRelative
        {
            get
            {
                // Any text not matching the first three captions, including an empty box, reads as
                // 3 (Both On). Setting a caption that was removed from the list leaves the
                // selection unchanged.
                if (cmbRelativeMode.Text == "Relative Off")
                    return 0;
                else if (cmbRelativeMode.Text == "Forward On Only")
                    return 1;
                else if (cmbRelativeMode.Text == "Reverse On Only")
                    return 2;
                else
                    return 3;  // both on
            }
            set
            {
                if (value == 0)
                    cmbRelativeMode.SelectedItem = "Relative Off";
                else if (value == 1)
                    cmbRelativeMode.SelectedItem = "Forward On Only";
                else if (value == 2)
                    cmbRelativeMode.SelectedItem = "Reverse On Only";
                else
                    cmbRelativeMode.SelectedItem = "Both On";
            }
        }

        public double ArrowThreshold
        {
            get { return Double.Parse(txtThreshold.Text); }
            set { txtThreshold.Text = Math.Round(value, 3).ToString(); }
        }

        public int Mode
        {
            get
            {
                // Arrow mode shows the scope group too, so the arrow check comes before the
                // scope check.
                if (gbxContAvgMode.Visible == true)
                    return 0;
                else if (gbxTslotMode.Visible == true)
                    return 1;
                else if (gbxArrowMode.Visible == true)
                    return 100;
                else if (gbxScopeMode.Visible == true)
                    return 2;
                else if (gbxListMode.Visible == true)
                    return LIST_MODE;
                else
                    return -1;
            }
            set
            {
                // Values outside 0, 1, 2, LIST_MODE and 100 leave the group boxes as they were.
                if (value == 0)  // avg -  show avg options
                {
                    gbxContAvgMode.Visible = true;
                    gbxTslotMode.Visible = false;
                    gbxScopeMode.Visible = false;
                    gbxListMode.Visible = false;
                    gbxArrowMode.Visible = false;     
                }
                else if (value == 1)  // tslot -  show tslot options
                {
                    gbxContAvgMode.Visible = false;
                    gbxTslotMode.Visible = true;
                    gbxScopeMode.Visible = false;
                    gbxListMode.Visible = false;
                    gbxArrowMode.Visible = false;
                }
                else if (value == 2)  // scope -  show scope options
                {
                    gbxContAvgMode.Visible = false;
                    gbxTslotMode.Visible = false;
                    gbxScopeMode.Visible = true;
                    gbxListMode.Visible = false;
                    gbxArrowMode.Visible = false;
                }
                else if (value == LIST_MODE)  // list -  show list options
                {
                    gbxContAvgMode.Visible = false;
                    gbxTslotMode.Visible = false;
                    gbxScopeMode.Visible = false;
                    gbxListMode.Visible = true;
                    gbxArrowMode.Visible = false;
                }
                else if (value == 100)  // arrow - show scope only
                {
                    gbxContAvgMode.Visible = false;
                    gbxTslotMode.Visible = false;
                    gbxScopeMode.Visible = true;
                    gbxListMode.Visible = false;
                    gbxArrowMode.Visible = true;
                }
            }
        }

        public bool GateEnable
        {
            get { return chkbxEnableGatesFences.Checked; }
            set { chkbxEnableGatesFences.Checked = value; }
        }

        public int Range
        {
            get { return cmbRange.SelectedIndex; }
            set { cmbRange.SelectedIndex = value; }
        }

        public double Chapert
        {
            get { return Double.Parse(tbxApertureTime.Text); }
            set { tbxApertureTime.Text = value.ToString(); }
        }

        public double GateStart
        {
            get { return Double.Parse(txtGateStart.Text); }
            set { txtGateStart.Text = value.ToString("0.000"); }
        }

        public double GateEnd
        {
            get { return Double.Parse(txtGateEnd.Text); }
            set { txtGateEnd.Text = value.ToString("0.000"); }
        }

        public double FenceStart
        {
            get { return Double.Parse(txtFenceStart.Text); }
            set { txtFenceStart.Text = value.ToString("0.000"); }
        }

        public double FenceEnd
        {
            get { return Double.Parse(txtFenceEnd.Text); }
            set { txtFenceEnd.Text = value.ToString("0.000"); }
        }

        public double DutyCycle
        {
            get { return Double.Parse(tbxDutyCycle.Text); }
            set { tbxDutyCycle.Text = value.ToString(); }
        }

        public int Relative
        {
            get { return cmbView.SelectedIndex; }
            set { cmbView.SelectedIndex = value; }
        }

        public int TslotNumSlots
        {
            get { return int.Parse(tbxNumSlots.Text); }
            set { tbxNumSlots.Text = value.ToString(); }
        }

        public double TslotWidth
        {
            get { return Double.Parse(tbxSlotWidth.Text); }
            set { tbxSlotWidth.Text = value.ToString(); }
        }

        public double TslotExclusionStart
        {
            get { return Double.Parse(tbxExclusionStart.Text); }
            set { tbxExclusionStart.Text = value.ToString(); }
        }

        public double TslotExclusionEnd
        {
            get { return Double.Parse(tbxExclusionEnd.Text); }
            set { tbxExclusionEnd.Text = value.ToString(); }
        }

        public double ScopePeriod
        {
            get { return Double.Parse(tbxCollectionPeriod.Text); }
            set { tbxCollectionPeriod.Text = value.ToString(); }
        }

        public int ScopeNumPoints
        {
            get { return int.Parse(tbxScopePoints.Text); }
            set { tbxScopePoints.Text = value.ToString(); }
        }

        public double CalFrequency
        {
            get { return Double.Parse(tbxFrequency.Text); }
            set { tbxFrequency.Text = value.ToString(); }
        }

        public double FixedOffset
        {
            get { return Double.Parse(txtOffset.Text); }
            set { txtOffset.Text = value.ToString(); }
        }

        public int AverageCount
        {
            get { return int.Parse(tbxNumAverages.Text); }
            set { tbxNumAverages.Text = value.ToString(); }
        }

        public int AverageType
        {
            get { return cmbAvgType.SelectedIndex; }
            set { cmbAvgType.SelectedIndex = value; }
        }

        public int AutoAverageType
        {
            get 
            { 
                // Index 0 means averages; every higher index means resolution, and
                // AutoAvgResolution is that index minus 1.
                if (cmbAvgMode.SelectedIndex != 0)      //  resolution
                    return 1;
                else
                    return 0;                           // averages
            }
            set { cmbAvgMode.SelectedIndex = value; }
        }

        public int Unit
        {
            get { return cmbUnits.SelectedIndex; }
            set { cmbUnits.SelectedIndex = value; }
        }

        public int AutoAvgResolution
        {
            get { return cmbAvgMode.SelectedIndex - 1; }
            set
            {
                // The resolution is written only while the type already reads as resolution, so
                // set AutoAverageType first; otherwise the value is dropped.
                if (AutoAverageType == 1)
                    cmbAvgMode.SelectedIndex = value + 1;
            }
        }

        public int AutoAvgSrc
        {
            get { return int.Parse(txtAutoAvgSrc.Text); }
            set { txtAutoAvgSrc.Text = value.ToString(); }
        }

        public int lat
        {
            get
            {
                // Inverted mapping: index 0 returns 1 and any other index, including none, returns
                // 0.
                if (cmbAperture.SelectedIndex == 0)
                    return 1;
                else
                    return 0;
            }
            set
            {
                if (value == 1)
                    cmbAperture.SelectedIndex = 0;
                else
                    cmbAperture.SelectedIndex = 1;
            }
        }

        public bool Hold
        {
            get
            {
                // Only index 1 counts as hold; no selection reads as false.
                if (cmbHold.SelectedIndex == 1)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                    cmbHold.SelectedIndex = 1;
                else
                    cmbHold.SelectedIndex = 0;
            }
        }

        // Properties only needed by the software
        public int ModulationGroup
        {
            get { return modGroup; }
            set { modGroup = value; }
        }

        public string ListFileName
        {
            get { return txtListFile.Text; }
            set { txtListFile.Text = value; }
        }

        public string OutputFileName
        {
            get { return txtOutputFile.Text; }
            set { txtOutputFile.Text = value; }
        }

        private bool ValidScopeModeCaptureTimeDataPoint()
        {
            /*
             * Capture time is the amount of time captured for data collection
             * Sample time is the amount of time that one data point represents (samples per sec)
             * Number of data points is self explanatory
             * 
             */
            double sampleTime = 0;      // this is the sample time the sensor is using for collection (ex. standard 500usec/datapoint)

            // Sample time depends on trigger source and on the sign of the trigger delay; a
            // negative delay uses the separate negative-delay sample time. Source 0 and any other
            // non-external source with a non-negative delay all fall back to the internal positive
            // value.
            if (MainForm.ActiveSensorSettings.trgsrc == EXTERNAL_TRIGGER_MODE)
            {
                if (MainForm.ActiveSensorSettings.trgdly < 0)
                    sampleTime = dSampleTimeExternalNeg;
                else
                    sampleTime = dSampleTimeExternalPos;
            }
            /*
             * There is no key for 2 here because that is the channel trigger and does not take into account
             * the amount of time shorter in the beginning of the trigger.  Will have to look into research
             * to see if we should have this into consideration.
             */
            else if (MainForm.ActiveSensorSettings.trgsrc != 0)
            {
                if (MainForm.ActiveSensorSettings.trgdly < 0)
                    sampleTime = dSampletimeInternalNeg;
                else
                    sampleTime = dSampletimeInternalPos;
            }
            else
                sampleTime = dSampletimeInternalPos;


            //if capture time / sample time for that mode ends up being less than the number of data points
            // then there are not enough points to give upon capture from the sensor hence issue... we'll allow
            // them to exclude the last data point
            if ((this.ScopePeriod * 1000 / sampleTime) < this.ScopeNumPoints)
                return false;

            return true;    // otherwise all is well
        }

    }
}
