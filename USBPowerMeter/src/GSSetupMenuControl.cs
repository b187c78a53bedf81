/*
 * Hosts the settings panel for a power sensor in three layouts (continuous, power hunter and
 * channel monitor). It turns form values into command records that go to the sensor through
 * Qcontroller.EnqueueToSensor or to the host through UpgradeMainFormEvent, and it checks edits
 * against the values held in MainForm.ActiveSensorSettings. The active layout is not stored
 * anywhere: Mode is read back from whichever group box is visible, and PowerMode, Hold, Resolution
 * and PowerUnits follow Mode to pick the combo they read. The mode setup methods switch the layout
 * first and then send zeroing, threshold, power mode, hold, span, center frequency and resolution
 * in a fixed order. Change handlers only enable the apply button, and btnApplyChanges_Click
 * validates the fields, resets bad ones from stored settings and sends only the values that
 * differ.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;

namespace USBPowerMeter
{
    /// <summary>
    /// GS Sensor Setup Menu Control
    /// </summary>
    public class GSSetupMenuControl : UserControl
    {
        #region ControlValues
        /// <summary>
        /// Values the Mode property returns and accepts; the getter derives them from which group
        /// box is visible and returns -1 when none is.
        /// </summary>
        public const int CONTINUOUS_MODE = 0;
        public const int POWER_HUNTER_MODE = 1;
        public const int CHANNEL_MONITOR_MODE = 2;

        /// <summary>
        /// Limits are in GHz, the unit ConvertToGHz produces, so 0.000009 is 9 kHz and 70.000 is 70
        /// GHz. CheckAndResetFreq and CheckAndResetStartStopFreq apply this pair when
        /// currentSensorName equals the matching model string. CheckAndResetSpan uses
        /// MA24507A_MAX_FREQ as the span ceiling for every sensor outside channel power.
        /// </summary>
        public const double MA24507A_MIN_FREQ = 0.000009;
        public const double MA24507A_MAX_FREQ = 70.000;

        /// <summary>
        /// Second limit pair, used by the same validators when currentSensorName equals the other
        /// model string; any other name skips these range checks.
        /// </summary>
        public const double MA24510A_MIN_FREQ = 0.000009;
        public const double MA24510A_MAX_FREQ = 110.000;

        /// <summary>
        /// Target id for every EnqueueToSensor call in this class; it is set through
        /// UpdateSensorID.
        /// </summary>
        public int currentSensorID;
        /// <summary>
        /// Selects the limit set in the validators. While it is null, the text handlers that test
        /// it ignore edits, so the apply button cannot be enabled by those edits until
        /// UpdateSensorName supplies a name.
        /// </summary>
        public string currentSensorName;
        /// <summary>
        /// Last center frequency in GHz that parsed. CenterFreq returns it when txtCenterFreq holds
        /// text that does not parse, so that getter never throws.
        /// </summary>
        private double centerFreqInGHz = 0.00000025;

        #endregion ControlValues

        #region Events

        //Event for MainForm Control to Load.
        public event EventHandler UpgradeMainFormEvent;

        #endregion Events

        #region Variables

        /// <summary>
        /// Shared empty argument passed with every UpgradeMainFormEvent raise; the command record
        /// itself travels as the sender.
        /// </summary>
        EventArgs e = new EventArgs();
        /// <summary>
        /// Single command record reused by most commands here, with its members overwritten before
        /// each send. Blocks that set only cmdCode and integerParam before raising the event pass
        /// along whatever doubleParam and stringParam the previous command left.
        /// </summary>
        MainForm.cmdParam issueCmd = new MainForm.cmdParam();
        /// <summary>
        /// Gates ChangeStartStopFreq: while it is false, edits to the start or stop boxes or their
        /// unit combos do not enable the apply button.
        /// </summary>
        private bool handleStartStopFreqTextChange = true;
        /// <summary>
        /// Gates ChangeCenterFreq, covering both the center frequency text and its unit combo.
        /// </summary>
        private bool handleCenterFreqChange = true;
        /// <summary>
        /// Gates both ChangeSpan and ChangeCMSpan, so one flag controls the continuous span box and
        /// the channel monitor span box.
        /// </summary>
        private bool handleSpanChange = true;
        /// <summary>
        /// Latch used by EnableApplyButton. It is only ever assigned true in this class; after
        /// that, any EnableApplyButton call enables the button, even one passing false.
        /// </summary>
        private bool isEnable = false;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// InitializeComponent has already wired the SelectedIndexChanged handlers, so the index
        /// assignments below run cmbUnits_SelectedIndexChanged and ChangeStartStopFreq during
        /// construction.
        /// </summary>
        public GSSetupMenuControl()
        {
            InitializeComponent();
            // The button starts disabled; only EnableApplyButton turns it on, after a change
            // handler finds a value that differs from stored settings.
            this.btnApplyChanges.Enabled = false;
            this.cmbUnits.SelectedIndex = 0;
            this.cmbPHUnits.SelectedIndex = 0; //Power Hunter Units
            // Index 2 is GHz in the kHz, MHz, GHz item order, so the designer texts 34 and 36 read
            // as 34 GHz and 36 GHz.
            this.StartFreqUnits = 2;
            this.StopFreqUnits = 2;
        }

        #endregion Constructor

        #region GS Control Panel Properties

        /// <summary>
        /// Current Mode of the Sensor.
        /// </summary>
        public int Mode
        {
            // Checked in continuous, power hunter, channel monitor order. Control.Visible reads
            // false while any parent is hidden, so Mode is -1 whenever this control itself is not
            // shown, and the mode-dependent properties then fall to their default branches.
            get
            {
                if (this.gbxGSContinuousMode.Visible == true)
                    return CONTINUOUS_MODE;
                if (this.gbxGSPowerHunterMode.Visible == true)
                    return POWER_HUNTER_MODE;
                if (this.gbxGSChannelMonitor.Visible == true)
                    return CHANNEL_MONITOR_MODE;
                return -1;
            }



            // Shows exactly one group box; a value other than the three constants leaves every
            // box's visibility as it was.
            set
            {
                if (value == CONTINUOUS_MODE)
                {
                    this.gbxGSContinuousMode.Visible = true;
                    this.gbxGSChannelMonitor.Visible = false;
                    this.gbxGSPowerHunterMode.Visible = false;
                }
                else if (value == POWER_HUNTER_MODE)
                {
                    this.gbxGSContinuousMode.Visible = false;
                    this.gbxGSChannelMonitor.Visible = false;
                    this.gbxGSPowerHunterMode.Visible = true;
                }
                else if (value == CHANNEL_MONITOR_MODE)
                {
                    this.gbxGSContinuousMode.Visible = false;
                    this.gbxGSPowerHunterMode.Visible = false;
                    this.gbxGSChannelMonitor.Visible = true;
                }
            }
        }


        /// <summary>
        /// Sets all the required setting related to Continuous mode.
        /// </summary>
        public void setupContinuousMode()
        {
            // Continuous layout without a start: it raises ZERO_SENSOR 0 to the host instead of
            // queuing it, and it sends no stop-state, START or ADC select command, unlike
            // setContinuousMode.
            this.btnApplyChanges.Enabled = false;
            // Visibility must change before PowerMode is read below, because PowerMode reads
            // cmbMode only while Mode evaluates to continuous.
            this.gbxGSContinuousMode.Visible = true;
            this.gbxGSPowerHunterMode.Visible = false;
            this.gbxGSChannelMonitor.Visible = false;
            // Splitter positions differ per layout: 315 here, 260 for power hunter and 170 for
            // channel monitor. The designer heights of those group boxes are 298, 250 and 160.
            this.splitContainer1.SplitterDistance = 315;
            this.gbxGSContinuousMode.Dock = DockStyle.None;
            this.btnApplyChanges.Visible = true;
            this.btnApplyChanges.Dock = DockStyle.None;
            // In this layout start/stop edits are ignored, while center frequency and span edits
            // can enable apply.
            this.handleStartStopFreqTextChange = false;
            this.handleCenterFreqChange = true;
            this.handleSpanChange = true;
            this.lblAverages.Visible = true;
            this.txtAverages.Visible = true;
            // The averages row is visible, so offset sits in the second row at y=48; the channel
            // monitor setups hide averages and move offset up to y=21.
            this.lblOffset.Location = new System.Drawing.Point(7, 48);
            this.txtOffset.Location = new System.Drawing.Point(102, 43);

            // Raises cmbUnits_SelectedIndexChanged. powerUnit must be -1 to 4 (dBm, nW, uW, mW,
            // W), or WinForms throws ArgumentOutOfRangeException.
            this.cmbUnits.SelectedIndex = MainForm.ActiveSensorSettings.powerUnit;

            //Resume Zero
            issueCmd.cmdCode = (uint)GS_SENSOR.ZERO_SENSOR;
            issueCmd.integerParam = 0;
            // Invokes the event directly, so a subscriber must already be attached; with none, the
            // null delegate throws NullReferenceException. issueCmd is passed as the sender.
            UpgradeMainFormEvent(issueCmd, e);

            issueCmd.cmdCode = (uint)GS_SENSOR.SET_THRESH_STATE;
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            // Threshold state 0 is the value ThreshState reports for an unchecked minimum-power
            // box.
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            issueCmd.cmdCode = (uint)GS_SENSOR.POWERMODE;
            // PowerMode reads cmbMode here because only the continuous box was left visible above.
            issueCmd.integerParam = PowerMode;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            
            // Measurement Hold
            issueCmd.cmdCode = (uint)GS_SENSOR.HOLD;
            // Hold is taken from the stored settings, not from cmbHold.
            if (MainForm.ActiveSensorSettings.hold == true)
                issueCmd.integerParam = 1;
            else
                issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            
            // ConfigureResolutionDisplay swaps in the Auto combo for channel power (PowerMode 1).
            // Resolution is queued only for PowerMode 0, so channel power sends no RESOLUTION
            // command.
            ConfigureResolutionDisplay();
            // In continuous mode this queues SPAN from txtSpan and then CENTER_FREQ, both in GHz.
            // Span uses Double.Parse, so txtSpan must hold a number at this point.
            SetCenterFreqAndSpanToSensor();
            if (PowerMode == 0)
            {
                SetResolution();
            }
        }

        /// <summary>
        /// Gets the Threshold State
        /// </summary>
        public int ThreshState
        {
            // 1 when the minimum-power box is checked, else 0. This value is sent as
            // SET_THRESH_STATE and compared with the stored threshState.
            get
            {
                if (this.chkMinimumPower.Checked == false)
                {
                    return 0;
                }
                return 1;
            }
            // Any value other than 1 unchecks the box; either change raises
            // chkMinimumPower_CheckedChanged, which enables or disables the minimum power field.
            set
            {
                if (value == 1)
                {
                    this.chkMinimumPower.CheckState = CheckState.Checked;
                }
                else
                {
                    this.chkMinimumPower.CheckState = CheckState.Unchecked;
                }
            }

        }

        /// <summary>
        /// Gets the Minimum Power
        /// </summary>
        public double MinPower
        {
            // Double.Parse throws FormatException on empty or non-numeric text;
            // btnApplyChanges_Click reads this only after CheckAndRestMinPower has passed.
            get
            {
                return Double.Parse(txtMinPower.Text);
            }
            set
            {
                // Formats through decimal so small values print in fixed notation; for example,
                // -0.0000001 shows as -0.0000001 rather than -1E-07, which CheckKeyPress would not
                // let a user type.
                this.txtMinPower.Text = Convert.ToDecimal(value).ToString();
            }

        }

        /// <summary>
        /// Sets all the required setting related to Continuous mode.
        /// </summary>
        public void setContinuousMode()
        {
            // Full continuous entry: clears the stop state, queues ZERO_SENSOR 0 and stops if that
            // fails, then queues START and ADC select before repeating the continuous settings
            // sequence.
            this.btnApplyChanges.Enabled = false;

            //Clear stopped state 
            issueCmd.cmdCode = (uint)GS_SENSOR.SET_STOP_STATE;
            // Stop-state value 3 is the same one btnZero_Click queues when the stored armtyp is
            // not 3.
            issueCmd.integerParam = 3;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            // The splitter and units are set before the Mode switch; cmbUnits only raises its
            // change handler if the stored unit differs from the current index.
            this.splitContainer1.SplitterDistance = 315;
            this.cmbUnits.SelectedIndex = MainForm.ActiveSensorSettings.powerUnit;
            this.btnApplyChanges.Visible = true;
            this.btnApplyChanges.BackColor = System.Drawing.Color.GhostWhite;
            // The Mode setter already applies this visibility; the next three lines set the same
            // state again.
            this.Mode = CONTINUOUS_MODE;
            this.gbxGSContinuousMode.Visible = true;
            this.gbxGSPowerHunterMode.Visible = false;
            this.gbxGSChannelMonitor.Visible = false;
            this.handleStartStopFreqTextChange = false;
            this.handleCenterFreqChange = true;
            this.handleSpanChange = true;
            this.lblAverages.Visible = true;
            this.txtAverages.Visible = true;
            this.lblOffset.Location = new System.Drawing.Point(7, 48);
            this.txtOffset.Location = new System.Drawing.Point(102, 43);

            //Don't Zero
            issueCmd.cmdCode = (uint)GS_SENSOR.ZERO_SENSOR;
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            // A -1 result from the queue ends setup here, leaving the layout switched but sending
            // no START, ADC, threshold, power mode, hold, span, frequency or resolution command.
            if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                return;

            //Normal Start
            issueCmd.cmdCode = (uint)GS_SENSOR.START;
            issueCmd.integerParam = 1;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            // START 1 is queued before the ADC selection and before the measurement settings.
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            //Select ADC mode
            issueCmd.cmdCode = (uint)GS_SENSOR.AC_SELECT_MODE;
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            //Select ADC mode
            issueCmd.cmdCode = (uint)GS_SENSOR.AC_SELECT_MODE;
            // The same ADC code is also raised to the host. Only cmdCode and integerParam are set
            // fresh, and the other members still hold the values from the queued command above.
            issueCmd.integerParam = 0;
            UpgradeMainFormEvent(issueCmd, e);

            //Resume Zero
            issueCmd.cmdCode = (uint)GS_SENSOR.ZERO_SENSOR;
            issueCmd.integerParam = 0;
            // Raises ZERO_SENSOR 0 to the host after the queued ZERO_SENSOR 0 and START, in
            // addition to those queued commands.
            UpgradeMainFormEvent(issueCmd, e);

            issueCmd.cmdCode = (uint)GS_SENSOR.SET_THRESH_STATE;
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            issueCmd.cmdCode = (uint)GS_SENSOR.POWERMODE;
            issueCmd.integerParam = PowerMode;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            // Measurement Hold
            issueCmd.cmdCode = (uint)GS_SENSOR.HOLD;
            if (MainForm.ActiveSensorSettings.hold == true)
                issueCmd.integerParam = 1;
            else
                issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            
            ConfigureResolutionDisplay();
            SetCenterFreqAndSpanToSensor();
            if (PowerMode == 0)
            {
                SetResolution();
            }
        }

        /// <summary>
        /// Sets all the required setting related to Channel Monitoring mode.
        /// </summary>
        /// 
        public void SetChannelMonitorMode()
        {
            // Channel monitor entry that queues ZERO_SENSOR 2 and stops if the queue refuses it.
            // Unlike setupChannelMonitorMode, it does not reload cmbCMUnits from stored settings,
            // and it both queues and raises the POWERMODE command.
            this.btnApplyChanges.Enabled = false;
            this.gbxGSContinuousMode.Visible = false;
            this.gbxGSPowerHunterMode.Visible = false;
            this.gbxGSChannelMonitor.Visible = true;
            this.btnApplyChanges.Visible = true;
            this.btnApplyChanges.BackColor = System.Drawing.Color.GhostWhite;
            // Start/stop and center frequency edits are ignored in this layout; span edits still
            // count, which lets ChangeCMSpan enable apply for txtCMSpan.
            this.handleStartStopFreqTextChange = false;
            this.handleCenterFreqChange = false;
            this.handleSpanChange = true;
            this.lblAverages.Visible = false;
            this.txtAverages.Visible = false;
            // The averages row is hidden, so offset moves up into its slot at y=21.
            this.lblOffset.Location = new System.Drawing.Point(7, 21);
            this.txtOffset.Location = new System.Drawing.Point(102, 17);
            this.splitContainer1.SplitterDistance = 170;
            // Mode is switched before PowerMode is read below, so PowerMode reads cmbCMMode.
            this.Mode = CHANNEL_MONITOR_MODE;
            this.gbxGSChannelMonitor.Dock = DockStyle.Top;
            this.gbxGSGeneralSettings.Dock = DockStyle.None;
            this.btnApplyChanges.Dock = DockStyle.None;

            //Zero
            issueCmd.cmdCode = (uint)GS_SENSOR.ZERO_SENSOR;
            issueCmd.integerParam = 2;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";

            // A -1 result stops setup before the threshold, power mode, hold, span, frequency and
            // resolution commands.
            if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                return;

            issueCmd.cmdCode = (uint)GS_SENSOR.SET_THRESH_STATE;
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            issueCmd.cmdCode = (uint)GS_SENSOR.POWERMODE;
            issueCmd.integerParam = PowerMode;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            // Raised after queuing with the same record, so the host receives the POWERMODE code
            // and value that were just queued.
            UpgradeMainFormEvent(issueCmd, e);

            // Measurement Hold
            issueCmd.cmdCode = (uint)GS_SENSOR.HOLD;
            if (MainForm.ActiveSensorSettings.hold == true)
                issueCmd.integerParam = 1;
            else
                issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            ConfigureResolutionDisplay();
            // In this layout, SetCenterFreqAndSpanToSensor sends CMSpan divided by 1000, turning
            // the MHz box value into GHz; for example, 20 becomes 0.02.
            SetCenterFreqAndSpanToSensor();
            if (PowerMode == 0)
            {
                SetResolution();
            }
        }

        /// <summary>
        /// Channel monitor entry that raises ZERO_SENSOR 2 to the host instead of queuing it and
        /// reloads cmbCMUnits from stored settings. It then queues the threshold, power mode, hold,
        /// span, center frequency and resolution sequence; no queue result is checked, so it has no
        /// early return.
        /// </summary>
        public void setupChannelMonitorMode()
        {
            this.btnApplyChanges.Enabled = false;
            // Visibility is set directly rather than through Mode, and PowerMode below still reads
            // cmbCMMode because only the monitor box is visible.
            this.gbxGSContinuousMode.Visible = false;
            this.gbxGSPowerHunterMode.Visible = false;
            this.gbxGSChannelMonitor.Visible = true;
            this.splitContainer1.SplitterDistance = 170;
            this.gbxGSChannelMonitor.Dock = DockStyle.Top;
            this.gbxGSGeneralSettings.Dock = DockStyle.None;
            this.btnApplyChanges.Dock = DockStyle.None;
            this.handleStartStopFreqTextChange = false;
            this.handleCenterFreqChange = false;
            this.handleSpanChange = true;

            // Raises cmbUnits_SelectedIndexChanged when the index changes; powerUnit must be a
            // valid index into the five units.
            this.cmbCMUnits.SelectedIndex = MainForm.ActiveSensorSettings.powerUnit;

            this.lblAverages.Visible = false;
            this.txtAverages.Visible = false;
            this.lblOffset.Location = new System.Drawing.Point(7, 21);
            this.txtOffset.Location = new System.Drawing.Point(102, 17);

            //Zero
            issueCmd.cmdCode = (uint)GS_SENSOR.ZERO_SENSOR;
            issueCmd.integerParam = 2;
            UpgradeMainFormEvent(issueCmd, e);

            issueCmd.cmdCode = (uint)GS_SENSOR.SET_THRESH_STATE;
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            issueCmd.cmdCode = (uint)GS_SENSOR.POWERMODE;
            issueCmd.integerParam = PowerMode;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            
            // Measurement Hold
            issueCmd.cmdCode = (uint)GS_SENSOR.HOLD;
            if (MainForm.ActiveSensorSettings.hold == true)
                issueCmd.integerParam = 1;
            else
                issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            ConfigureResolutionDisplay();
            SetCenterFreqAndSpanToSensor();
            if (PowerMode == 0)
            {
                SetResolution();
            }
        }
        /// <summary>
        /// Sets all the required setting related to Power Hunter mode.
        /// </summary>
        public void SetPowerHunterMode()
        {
            // Power hunter entry: hides the monitor box here and the continuous box through the
            // Mode setter, then queues ZERO_SENSOR 1 and stops if that fails. After that it sends
            // threshold state, power mode 0, power hunter enable 6, hold off, and span and center
            // derived from the start/stop boxes.
            this.btnApplyChanges.Enabled = false;
            this.gbxGSChannelMonitor.Visible = false;
            this.gbxGSPowerHunterMode.Visible = true;
            this.lblAverages.Visible = true;
            this.txtAverages.Visible = true;
            this.lblOffset.Location = new System.Drawing.Point(7, 48);
            this.txtOffset.Location = new System.Drawing.Point(102, 43);

            // Only start/stop edits count in this mode. handleStartStopFreqTextChange keeps
            // whatever value the previous setup left until it is set true near the end.
            this.handleCenterFreqChange = false;
            this.handleSpanChange = false;
            this.btnApplyChanges.Visible = true;
            this.btnApplyChanges.BackColor = System.Drawing.Color.GhostWhite;
            this.Mode = POWER_HUNTER_MODE;
            this.gbxGSPowerHunterMode.Dock = DockStyle.Top;
            this.gbxGSGeneralSettings.Dock = DockStyle.None;
            this.btnApplyChanges.Dock = DockStyle.None;
            this.splitContainer1.SplitterDistance = 260;

            //Zero
            issueCmd.cmdCode = (uint)GS_SENSOR.ZERO_SENSOR;
            issueCmd.integerParam = 1;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            // A -1 result stops setup before the threshold, units, start/stop loading and the
            // remaining commands.
            if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                return;

            //Set Threshold Value
            issueCmd.cmdCode = (uint)GS_SENSOR.SET_THRESH_STATE;
            // The threshold follows the checkbox and is both queued and raised to the host.
            issueCmd.integerParam = ThreshState;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            UpgradeMainFormEvent(issueCmd, e);

            // This only disables the minimum power field; it is not re-enabled here when the box
            // is checked, unlike setupPowerHunterMode.
            if (chkMinimumPower.Checked == false)
            {
                txtMinPower.Enabled = false;
                lblMinPower.Enabled = false;
            }

            this.cmbPHUnits.SelectedIndex = MainForm.ActiveSensorSettings.powerUnit;
            // Units are loaded before the values because the StartFreq and StopFreq setters scale
            // by the currently selected unit; a stored 2.5 GHz with MHz (index 1) selected shows
            // as 2500.
            this.StartFreqUnits = (int)MainForm.ActiveSensorSettings.startFreqUnits;
            this.StopFreqUnits = (int)MainForm.ActiveSensorSettings.stopFreqUnits;
            // Each assignment raises ChangeStartStopFreq for the text change, which is gated by
            // the flag's current value.
            this.StartFreq = MainForm.ActiveSensorSettings.startFreq;
            this.StopFreq = MainForm.ActiveSensorSettings.stopFreq;

            issueCmd.cmdCode = (uint)GS_SENSOR.POWERMODE;
            // Power mode is forced to 0 in this mode; the PowerMode getter also reports 0 whenever
            // Mode is power hunter.
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            //Enable Power Hunter Mode
            issueCmd.cmdCode = (uint)GS_SENSOR.POWER_HUNTER_MODE;
            // Power hunter enable uses the value 6 as its integer parameter.
            issueCmd.integerParam = 6;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            //Disable Hold
            issueCmd.cmdCode = (uint)GS_SENSOR.HOLD;
            // Hold is sent as off here regardless of the stored hold setting.
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            // Sends SPAN and CENTER_FREQ computed from the start/stop boxes just filled, as stop
            // minus start and their midpoint.
            SetStartStopFreqToSensor();
            handleStartStopFreqTextChange = false;
            // From here on, start/stop edits can enable the apply button.
            handleStartStopFreqTextChange = true;
            // Resolution is always sent in this mode, read from cmbPHRes, because PowerMode is 0
            // here.
            SetResolution();
        }

        /// <summary>
        /// Sets all the required setting related to Power Hunter mode.
        /// </summary>
        public void setupPowerHunterMode()
        {
            // Power hunter entry that raises ZERO_SENSOR 1 to the host instead of queuing it, so
            // nothing can abort it early. It does not send the POWER_HUNTER_MODE enable command,
            // and it syncs the minimum power field to the checkbox in both directions.
            this.btnApplyChanges.Enabled = false;
            this.gbxGSContinuousMode.Visible = false;
            this.gbxGSPowerHunterMode.Visible = true;
            this.gbxGSChannelMonitor.Visible = false;
            this.splitContainer1.SplitterDistance = 260;
            this.gbxGSPowerHunterMode.Dock = DockStyle.Top;
            this.gbxGSGeneralSettings.Dock = DockStyle.None;
            this.btnApplyChanges.Dock = DockStyle.None;
            this.lblAverages.Visible = true;
            this.txtAverages.Visible = true;
            this.lblOffset.Location = new System.Drawing.Point(7, 48);
            this.txtOffset.Location = new System.Drawing.Point(102, 43);

            this.handleCenterFreqChange = false;
            this.handleSpanChange = false;
            this.cmbPHUnits.SelectedIndex = MainForm.ActiveSensorSettings.powerUnit;

            // Keeps the minimum power field usable only while the threshold box is checked,
            // matching chkMinimumPower_CheckedChanged.
            if (chkMinimumPower.Checked == true)
            {
                txtMinPower.Enabled = true;
                lblMinPower.Enabled = true;
            }
            else
            {
                txtMinPower.Enabled = false;
                lblMinPower.Enabled = false;
            }

            //Zero
            issueCmd.cmdCode = (uint)GS_SENSOR.ZERO_SENSOR;
            issueCmd.integerParam = 1;
            UpgradeMainFormEvent(issueCmd, e);

            // cmbPHUnits is set a second time, after the zero event, before the start/stop units
            // and values load.
            this.cmbPHUnits.SelectedIndex = MainForm.ActiveSensorSettings.powerUnit;
            this.StartFreqUnits = (int)MainForm.ActiveSensorSettings.startFreqUnits;
            this.StopFreqUnits = (int)MainForm.ActiveSensorSettings.stopFreqUnits;
            this.StartFreq = MainForm.ActiveSensorSettings.startFreq;
            this.StopFreq = MainForm.ActiveSensorSettings.stopFreq;

            //Set Threshold Value
            issueCmd.cmdCode = (uint)GS_SENSOR.SET_THRESH_STATE;
            // Threshold state is read from the checkbox and queued only; in this entry it is not
            // raised to the host.
            issueCmd.integerParam = ThreshState;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            issueCmd.cmdCode = (uint)GS_SENSOR.POWERMODE;
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            //Disable Hold
            issueCmd.cmdCode = (uint)GS_SENSOR.HOLD;
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            SetStartStopFreqToSensor();
            handleStartStopFreqTextChange = false;
            handleStartStopFreqTextChange = true;
            SetResolution();
        }

        /// <summary>
        /// Sets the start and stop frequency from the center frequency and span.
        /// </summary>
        private void ResetStartStopFreq()
        {
            // Derives start and stop as center minus and plus half the span, reading both from
            // stored settings as GHz. It then scales each to its own box's unit; for example,
            // center 35 and span 2 give 34 and 36 in GHz, or 34000 and 36000 with MHz (index 1).
            double freq, startFreq, startFreqHalf, stopFreqHalf;

            freq = ConvertToGHz(MainForm.ActiveSensorSettings.span, FREQ_UNITS.GHz);
            startFreq = ConvertToGHz(MainForm.ActiveSensorSettings.frequency, FREQ_UNITS.GHz);
            startFreqHalf = startFreq - freq / 2;
            stopFreqHalf = startFreq + freq / 2;

            // Index 0 is kHz, so GHz is multiplied by 1,000,000; index 2 (GHz) needs no scaling.
            if (cmbStartFreqUnits.SelectedIndex == 0) //Display in kHz
            {
                startFreqHalf *= 1000000;
            }
            else if (cmbStartFreqUnits.SelectedIndex == 1) //display in MHz
            {
                startFreqHalf *= 1000;
            }

            if (cmbStopFreqUnits.SelectedIndex == 0) //Display in kHz
            {
                stopFreqHalf *= 1000000;
            }
            else if (cmbStopFreqUnits.SelectedIndex == 1) //display in MHz
            {
                stopFreqHalf *= 1000;
            }

            txtStartFreq.Text = startFreqHalf.ToString();
            txtStopFreq.Text = stopFreqHalf.ToString();
        }

        /// <summary>
        /// Converts the given number to GHz
        /// </summary>
        /// <param name="freq">Frequency value.</param>
        /// <param name="freqUnits">Frequency Units.</param>
        /// <returns></returns>
        private double ConvertToGHz(double freq, FREQ_UNITS freqUnits)
        {
            // Scales kHz by 1e-6 and MHz by 1e-3; any other unit, GHz included, returns freq
            // unchanged. For example, 500 MHz gives 0.5.
            if (freqUnits == FREQ_UNITS.kHz)
            {
                freq *= 0.000001;
            }
            else if (freqUnits == FREQ_UNITS.MHz)
            {
                freq *= 0.001;
            }
            return freq;
        }

        /// <summary>
        /// Set the center frequency for the selected sensor.
        /// </summary>
        public double CenterFreq
        {
            // Refreshes the cached GHz value when the text parses and otherwise returns the last
            // good value; for example, 2500 with MHz selected yields 2.5.
            get
            {
                double inputValue;
                if (double.TryParse(txtCenterFreq.Text, out inputValue))
                {
                    centerFreqInGHz = ConvertToGHz(Double.Parse(txtCenterFreq.Text), this.CenterFreqUnits);
                }
                return centerFreqInGHz;
            }

            // Caches the value as GHz and writes it in the currently selected unit, so
            // CenterFreqUnits must be set first; 2.5 with MHz selected shows 2500. Double
            // formatting is used here, which can print small values in exponent form.
            set
            {
                this.centerFreqInGHz = value;
                double freq = centerFreqInGHz;
                FREQ_UNITS freqUnits = this.CenterFreqUnits;

                if (freqUnits == FREQ_UNITS.kHz) //display in kHz
                {
                    freq *= 1000000;
                }
                else if (freqUnits == FREQ_UNITS.MHz) //display in MHz
                {
                    freq *= 1000;
                }
                // Raises ChangeCenterFreq, which is gated by handleCenterFreqChange.
                this.txtCenterFreq.Text = freq.ToString();
            }
        }

        /// <summary>
        /// Set the center frequency in units
        /// </summary>
        public FREQ_UNITS CenterFreqUnits
        {
            get
            {
                // Index 0 is kHz and 1 is MHz; any other index, including -1 with nothing
                // selected, reads as GHz.
                if (this.cmbCenterFreqUnits.SelectedIndex == 0)
                    return FREQ_UNITS.kHz;
                if (this.cmbCenterFreqUnits.SelectedIndex == 1)
                    return FREQ_UNITS.MHz;
                return FREQ_UNITS.GHz; ;
            }
            // Any unit other than kHz or MHz selects GHz; a change raises ChangeCenterFreq.
            set
            {
                if (value == FREQ_UNITS.kHz)
                {
                    this.cmbCenterFreqUnits.SelectedIndex = 0;
                }
                else if (value == FREQ_UNITS.MHz)
                {
                    this.cmbCenterFreqUnits.SelectedIndex = 1;
                }
                else
                {
                    this.cmbCenterFreqUnits.SelectedIndex = 2;
                }
            }
        }


        /// <summary>
        /// Get or set the value of the relative mode to be displayed
        /// </summary>
        public int Relative
        {
            get
            {
                // Index into Off/On; it is compared with the stored relative value and sent as
                // REL_MODE on apply.
                return this.cmbRelative.SelectedIndex;
            }
            set
            {
                // Values outside -1 to 1 throw ArgumentOutOfRangeException.
                cmbRelative.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Get or set the span for channel monitoring mode.
        /// </summary>
        public double CMSpan
        {
            get
            {
                // The value is in MHz, the unit on the span label; Double.Parse throws on empty or
                // non-numeric text.
                double CMSpan = Double.Parse(this.txtCMSpan.Text);
                return CMSpan;
            }
            set
            {
                double CMSpanValue = value;
                // Formats through decimal so 0.001 stays "0.001" instead of exponent notation.
                this.txtCMSpan.Text = Convert.ToDecimal(CMSpanValue).ToString();
            }
        }

        /// <summary>
        /// Get or set the frequency value of the start frequency to be used.
        /// </summary>
        public double StartFreq
        {
            get
            {
                // Casts the unit index straight to FREQ_UNITS, relying on the combo order kHz,
                // MHz, GHz lining up with the enum; the result is in GHz.
                double _totalNumerator = ConvertToGHz(Double.Parse(txtStartFreq.Text), (FREQ_UNITS)(this.cmbStartFreqUnits.SelectedIndex));
                return _totalNumerator;
            }
            set
            {
                // The value is GHz. Index 1 shows MHz (×1000), index 0 shows kHz (×1,000,000), and
                // any other index shows GHz unchanged.
                if (this.StartFreqUnits == 1)//MHz
                {
                    this.txtStartFreq.Text = (value * 1000).ToString();
                }
                else if (this.StartFreqUnits == 0)
                {
                    this.txtStartFreq.Text = (value * 1000000).ToString();
                }
                else // GHz
                {
                    this.txtStartFreq.Text = value.ToString();
                }
            }
        }

        /// <summary>
        /// Get or set the frequency value of the stop frequency to be used.
        /// </summary>
        public double StopFreq
        {
            get
            {
                // Same conversion as StartFreq, using the stop box and its unit combo.
                double _totalNumerator = ConvertToGHz(Double.Parse(txtStopFreq.Text), (FREQ_UNITS)(this.cmbStopFreqUnits.SelectedIndex));
                return _totalNumerator;
            }
            set
            {
                // Same scaling as the StartFreq setter, keyed on the stop unit index.
                if (this.StopFreqUnits == 1)//MHz
                {
                    this.txtStopFreq.Text = (value * 1000).ToString();
                }
                else if (this.StopFreqUnits == 0)
                {
                    this.txtStopFreq.Text = (value * 1000000).ToString();
                }
                else // GHz
                {
                    this.txtStopFreq.Text = value.ToString();
                }
            }
        }

        /// <summary>
        /// Get or set the Span.
        /// </summary>
        public double Span
        {
            get
            {
                // Converts by the cmbSpanUnits index inline to give GHz; for example, 500 with
                // index 0 (kHz) gives 0.0005.
                double Span = Double.Parse(this.txtSpan.Text);
                if (cmbSpanUnits.SelectedIndex == 0)
                {
                    Span *= 0.000001;
                }
                else if (cmbSpanUnits.SelectedIndex == 1)
                {
                    Span *= 0.001;
                }
                return Span;
            }
            set
            {
                // Turns GHz back into the selected unit, rounds to 1 decimal for kHz, 4 for MHz
                // and 7 for GHz, and prints through decimal. For example, 0.0005 GHz shows 500 in
                // kHz or 0.5 in MHz.
                double Span = value;
                int rValue = 7;

                if (cmbSpanUnits.SelectedIndex == 0)
                {
                    Span /= 0.000001;
                    rValue = 1;
                }
                else if (cmbSpanUnits.SelectedIndex == 1)
                {
                    Span /= 0.001;
                    rValue = 4;

                }

                this.txtSpan.Text = Convert.ToDecimal(Math.Round(Span, rValue)).ToString();

            }
        }

        /// <summary>
        /// Get or set the start frequency units
        /// </summary>
        public int StartFreqUnits
        {
            get
            {
                // Raw index: 0 is kHz, 1 is MHz and 2 is GHz; setting it raises
                // ChangeStartStopFreq.
                return this.cmbStartFreqUnits.SelectedIndex;
            }
            set
            {
                this.cmbStartFreqUnits.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Get or set the stop frequency units
        /// </summary>
        public int StopFreqUnits
        {
            get
            {
                return this.cmbStopFreqUnits.SelectedIndex;
            }
            set
            {
                this.cmbStopFreqUnits.SelectedIndex = value;
            }
        }



        /// <summary>
        /// Get or set the value of the Span Units to be displayed.
        /// </summary>
        public FREQ_UNITS SpanUnits
        {
            get
            {
                // Casts the index to FREQ_UNITS directly, the same ordering assumption StartFreq
                // makes.
                return (FREQ_UNITS)(this.cmbSpanUnits.SelectedIndex);
            }
            set
            {
                this.cmbSpanUnits.SelectedIndex = (int)value;
            }
        }

        /// <summary>
        /// Get or set the power measurement mode to be displayed
        /// </summary>
        public int PowerMode
        {
            get
            {
                // Reads cmbMode in continuous and cmbCMMode in channel monitor; power hunter and
                // the -1 case report 0. Index 1 is channel power in both combos.
                if (this.Mode == 0)      //Continuous Wave Measurement
                {
                    return this.cmbMode.SelectedIndex;
                }
                else if (this.Mode == 2)//Channel Monitor Measurement
                {
                    return this.cmbCMMode.SelectedIndex;
                }
                else
                    return 0;
            }
            set
            {
                // The chained assignment sets cmbMode, then gives cmbCMMode the same index, so
                // both combos agree and cmbMode_SelectedIndexChanged may run once for each.
                this.cmbCMMode.SelectedIndex = this.cmbMode.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Get or set the amplification index to be displayed.
        /// </summary>
        public int Amplification
        {
            get
            {
                // Index into Upper/Lower; it is compared with stored amplification and sent as
                // AMPLIFY on apply.
                return cmbAmplification.SelectedIndex;
            }
            set
            {
                this.cmbAmplification.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Get or set the hold mode to be displayed.
        /// </summary>
        public bool Hold
        {
            get
            {
                // Only continuous reads cmbHold; power hunter, channel monitor and the -1 case all
                // read cmbCMMeasHold. Index 1 is On.
                if (this.Mode == 0)
                {
                    if (this.cmbHold.SelectedIndex == 1)
                        return true;
                    else
                        return false;
                }
                else
                {
                    if (this.cmbCMMeasHold.SelectedIndex == 1)
                        return true;
                    else
                        return false;
                }

            }
            set
            {
                // Writes both hold combos, so either layout shows the same hold value.
                if (value == true)
                {
                    this.cmbHold.SelectedIndex = 1;
                    this.cmbCMMeasHold.SelectedIndex = 1;
                }
                else
                {
                    this.cmbHold.SelectedIndex = 0;
                    this.cmbCMMeasHold.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Get or set the resolution index to be displayed.
        /// </summary>
        public int Resolution
        {
            get
            {
                // Picks the resolution combo of the visible mode, and the -1 case also falls to
                // cmbCMRes. SetResolution sends this index.
                if (Mode == GSSetupMenuControl.CONTINUOUS_MODE)
                    return cmbResolution.SelectedIndex;
                else if (Mode == GSSetupMenuControl.POWER_HUNTER_MODE)
                    return cmbPHRes.SelectedIndex;
                else
                    return cmbCMRes.SelectedIndex;
            }
            set
            {
                // Writes only the visible mode's combo, so Mode must already be set before a
                // stored resolution is loaded.
                if (Mode == GSSetupMenuControl.CONTINUOUS_MODE)
                    cmbResolution.SelectedIndex = value;
                else if (Mode == GSSetupMenuControl.POWER_HUNTER_MODE)
                    cmbPHRes.SelectedIndex = value;
                else
                    cmbCMRes.SelectedIndex = value;

            }
        }

        /// <summary> 
        /// Get or set the units index to be displayed.
        /// dBm = 0, nw=1, uw=2, mw=3, w=4.
        /// </summary>
        public int PowerUnits
        {
            get
            {
                // Reads the unit combo of the visible mode, with -1 falling to cmbCMUnits; indices
                // are 0 dBm, 1 nW, 2 uW, 3 mW and 4 W.
                if (Mode == GSSetupMenuControl.CONTINUOUS_MODE)
                    return cmbUnits.SelectedIndex;
                else if (Mode == GSSetupMenuControl.POWER_HUNTER_MODE)
                    return cmbPHUnits.SelectedIndex;
                else
                    return cmbCMUnits.SelectedIndex;
            }
            set
            {
                // Writes all three unit combos; each one whose index actually changes raises
                // cmbUnits_SelectedIndexChanged.
                cmbUnits.SelectedIndex = value;
                cmbPHUnits.SelectedIndex = value;
                cmbCMUnits.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Get or set the current unit in string
        /// </summary>
        public string Units
        {

            get
            {
                // Uses cmbUnits alone, so it reflects the continuous unit combo whichever layout
                // is shown.
                return this.cmbUnits.Text;
            }
            set
            {
                this.cmbUnits.Text = value;
            }
        }

        /// <summary>
        /// Get or set the current offset value to be displayed.
        /// </summary>
        public double Offset
        {
            get
            {
                // Double.Parse throws on empty or non-numeric text; btnApplyChanges_Click reads
                // this after CheckAndResetOffset passes.
                return Double.Parse(this.txtOffset.Text);
            }
            set
            {
                this.txtOffset.Text = Convert.ToDecimal(value).ToString();
            }

        }

        /// <summary>
        /// Get or set the current average value to be displayed.
        /// </summary>
        public int Averages
        {
            get
            {
                // int.Parse throws on text such as "2.5" or an empty box; apply reads this after
                // CheckAndResetAverages passes.
                return int.Parse(this.txtAverages.Text);
            }
            set
            {
                this.txtAverages.Text = Convert.ToDecimal(value).ToString();
            }
        }

        /// <summary>
        /// Updates the sensor ID of the current selected sensor
        /// </summary>
        /// <param name="id">Sensor ID to be updated to.</param>
        public void UpdateSensorID(int id)
        {
            this.currentSensorID = id;
        }

        /// <summary>
        /// Updates the sensor Name of the current selected sensor
        /// </summary>
        /// <param name="sensor">Sensor Name.</param>
        public void UpdateSensorName(string sensor)
        {
            // The name also picks the limit set for CheckAndResetFreq and
            // CheckAndResetStartStopFreq; names other than the two model strings skip their range
            // checks.
            this.currentSensorName = sensor;
        }

        /// <summary>
        /// Checks and resets the Minimum Power Value.
        /// </summary>
        /// <returns></returns>
        private bool CheckAndRestMinPower()
        {
            // Accepts -130 to 0 inclusive, so -130 passes and -130.5 fails. On failure it restores
            // stored minPower (which raises MinPowerChange), shows a message and returns false to
            // stop the apply. The range is checked even while the threshold box is unchecked.
            double inputValue;
            if (double.TryParse(txtMinPower.Text, out inputValue))
            {
                double value = Double.Parse(txtMinPower.Text);
                if ((value < -130) || (value > 0))
                {
                    this.MinPower = MainForm.ActiveSensorSettings.minPower;
                    MessageBox.Show("Minmum power out of range. Must be between -130dBm to 0dBm ");
                    return false;
                }
            }
            else
            {
                this.MinPower = MainForm.ActiveSensorSettings.minPower;
                MessageBox.Show("Minmum power out of range. Must be between -130dBm to 0dBm ");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks and resets the Offset Value.
        /// </summary>
        /// <returns></returns>
        private bool CheckAndResetOffset()
        {
            // Accepts -100 to 150 inclusive. On failure it restores the stored offset, which
            // raises ChangeOffset, shows a message and returns false.
            double inputValue;
            if (double.TryParse(txtOffset.Text, out inputValue))
            {
                double value = Double.Parse(txtOffset.Text);
                if ((value < -100) || (value > 150))
                {
                    this.Offset = MainForm.ActiveSensorSettings.offset;
                    MessageBox.Show("Offset out of range. Must be between -100 to +150");
                    return false;
                }
            }
            else
            {
                this.Offset = MainForm.ActiveSensorSettings.offset;
                MessageBox.Show("Offset out of range. Must be between -100 to +150");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks and resets the Averages Value.
        /// </summary>
        /// <returns></returns>
        private bool CheckAndResetAverages()
        {
            // Accepts 1 to 1000 inclusive; text such as "2.5" fails int.TryParse and gets the
            // format message instead of the range message.
            int inputValue;
            if (int.TryParse(txtAverages.Text, out inputValue))
            {
                int value = int.Parse(txtAverages.Text);
                if ((value < 1) || (value > 1000))
                {
                    this.Averages = MainForm.ActiveSensorSettings.averages;
                    MessageBox.Show("Averages out of range. Must be between 1 to 1000");
                    return false;
                }
            }
            else
            {
                MessageBox.Show("Averages not in correct format.");
                this.Averages = MainForm.ActiveSensorSettings.averages;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks and reset the CM Span value.
        /// </summary>
        /// <returns></returns>
        private bool CheckAndResetCMSpan()
        {
            // Checks the MHz box against 0.001 to 20 (1 kHz to 20 MHz) in every mode, so an
            // invalid channel monitor span also stops an apply made from another layout.
            double inputValue;

            if (double.TryParse(txtCMSpan.Text, out inputValue))
            {
                double span = Double.Parse(txtCMSpan.Text);
                if ((span < 0.001) || (span > 20.0))
                {
                    MessageBox.Show("Span value out of range. Must be between 1kHz to 20MHz.");
                    this.CMSpan = MainForm.ActiveSensorSettings.cmSpan;
                    return false;
                }
            }
            else
            {
                MessageBox.Show("Span value out of range. Must be between 1kHz to 20MHz.");
                this.CMSpan = MainForm.ActiveSensorSettings.cmSpan;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks and resets the Span Value.
        /// </summary>
        /// <returns></returns>
        private bool CheckAndResetSpan()
        {
            // Compares in GHz after rounding to six decimals, that is, whole kHz; 0.4 kHz becomes
            // 0.0000004, rounds to 0 and fails the 0.000001 floor. Channel power (PowerMode 1)
            // caps the span at 2 GHz, and other power modes reject 70 GHz or more.
            double inputValue;
            if (double.TryParse(txtSpan.Text, out inputValue))
            {
                double span = ConvertToGHz(Double.Parse(txtSpan.Text), (FREQ_UNITS)(this.cmbSpanUnits.SelectedIndex));
                // Rounding keeps floating-point residue from a kHz or MHz conversion from tipping
                // a boundary value across the limit.
                span = Math.Round(span, 6);
                if (PowerMode == 1)
                {
                    if ((span < 0.000001) || (span > 2.0))
                    {
                        MessageBox.Show("Span value out of range. Must be between 1kHz to 2GHz.");
                        // Units are restored before the value so the Span setter formats the
                        // stored GHz value in the stored unit.
                        this.SpanUnits = MainForm.ActiveSensorSettings.spanUnits;
                        this.Span = MainForm.ActiveSensorSettings.span;
                        return false;
                    }
                }
                else
                {
                    if ((span < 0.000001) || (span >= MA24507A_MAX_FREQ))
                    {
                        MessageBox.Show("Span value out of range. Must be between 1kHz to 69.99GHz.");
                        this.SpanUnits = MainForm.ActiveSensorSettings.spanUnits;
                        this.Span = MainForm.ActiveSensorSettings.span;
                        return false;
                    }
                }
            }
            else
            {
                if (PowerMode == 1)
                {
                    MessageBox.Show("Span value out of range. Must be between 30kHz to 2GHz.");
                }
                else
                {
                    MessageBox.Show("Span value out of range. Must be between 1kHz to 69.99GHz.");
                }
                this.SpanUnits = MainForm.ActiveSensorSettings.spanUnits;
                this.Span = MainForm.ActiveSensorSettings.span;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks and resets the Frequency value.
        /// </summary>
        /// <returns></returns>
        private bool CheckAndResetFreq()
        {
            // Reads the Span property, so the span must already have passed CheckAndResetSpan. The
            // center must leave half the span inside the sensor's range: with a 1 GHz span on the
            // 70 GHz sensor, 69.6 exceeds 70 − 0.5 = 69.5 and is rejected.
            double inputValue;

            if (double.TryParse(txtCenterFreq.Text, out inputValue))
            {
                double span = this.Span;
                double freq = ConvertToGHz(Double.Parse(txtCenterFreq.Text), (FREQ_UNITS)(this.CenterFreqUnits));

                // Only the two model names get range checks; any other name, including null,
                // passes once the text parses.
                if (currentSensorName == "MA24507A")
                {
                    if (freq < (MA24507A_MIN_FREQ + span / 2) || freq > (MA24507A_MAX_FREQ - span / 2))
                    {
                        MessageBox.Show("Center frequency value out of range. \n\n" +
                                          "Please ensure the following : \n" +
                                          "    1. Center frequency + Span/2 < 70GHz \n" +
                                          "    2. Center frequency  - Span/2 > 9kHz"
                            );
                        // Units are restored before values for the same formatting reason as in
                        // CheckAndResetSpan; the CenterFreq setter also resets the cached GHz
                        // value.
                        this.CenterFreqUnits = MainForm.ActiveSensorSettings.freqUnits;
                        this.CenterFreq = MainForm.ActiveSensorSettings.frequency;
                        this.SpanUnits = MainForm.ActiveSensorSettings.spanUnits;
                        this.Span = MainForm.ActiveSensorSettings.span;
                        return false;
                    }
                }
                else if (currentSensorName == "MA24510A")
                {
                    if (freq < (MA24510A_MIN_FREQ + span / 2) || freq > (MA24510A_MAX_FREQ - span / 2))
                    {
                        MessageBox.Show("Center frequency value out of range. \n\n" +
                                          "Please ensure the following : \n" +
                                          "    1. Center frequency + Span/2 < 110GHz \n" +
                                          "    2. Center frequency  - Span/2 > 9kHz"
                            );
                        this.CenterFreqUnits = MainForm.ActiveSensorSettings.freqUnits;
                        this.CenterFreq = MainForm.ActiveSensorSettings.frequency;
                        this.SpanUnits = MainForm.ActiveSensorSettings.spanUnits;
                        this.Span = MainForm.ActiveSensorSettings.span;
                        return false;
                    }
                }
            }
            else
            {
                MessageBox.Show("Center frequency value out of range.");
                this.CenterFreqUnits = MainForm.ActiveSensorSettings.freqUnits;
                this.CenterFreq = MainForm.ActiveSensorSettings.frequency;
                this.SpanUnits = MainForm.ActiveSensorSettings.spanUnits;
                this.Span = MainForm.ActiveSensorSettings.span;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks and resets the Start Stop Freq value.
        /// </summary>
        /// <returns></returns>
        private bool CheckAndResetStartStopFreq()
        {
            // Validates only in power hunter mode (Mode 1); every other mode returns true without
            // reading the start/stop boxes.
            if (this.Mode == 1)
            {
                double inputValue;
                if (double.TryParse(txtStartFreq.Text, out inputValue) &&
                double.TryParse(txtStopFreq.Text, out inputValue))
                {
                    double startFreq = ConvertToGHz(Double.Parse(txtStartFreq.Text), (FREQ_UNITS)(this.cmbStartFreqUnits.SelectedIndex));
                    double stopFreq = ConvertToGHz(Double.Parse(txtStopFreq.Text), (FREQ_UNITS)(this.cmbStopFreqUnits.SelectedIndex));

                    // For this sensor, the start must be 9 kHz to 69.999999 GHz and the stop 10
                    // kHz to 70 GHz. After rounding to six decimals, the start must also sit at
                    // least 0.000001 GHz (1 kHz) below the stop, so start 36 with stop 34 fails
                    // the last test.
                    if (currentSensorName == "MA24507A")
                    {
                        // Invalid Frequency value check.
                        if ((Math.Round(startFreq, 6) < MA24507A_MIN_FREQ) || (startFreq > 69.999999))
                        {
                            MessageBox.Show("Start frequency out of range. Must be between 9kHz to 69.999999GHz");
                            this.StartFreqUnits = (int)MainForm.ActiveSensorSettings.startFreqUnits;
                            this.StartFreq = MainForm.ActiveSensorSettings.startFreq;
                            return false;
                        }

                        // Invalid Frequency value check.
                        if ((Math.Round(stopFreq, 6) < (MA24507A_MIN_FREQ + 0.000001)) || (stopFreq > MA24507A_MAX_FREQ))
                        {
                            MessageBox.Show("Stop frequency out of range. Must be between 10kHz to 70GHz");
                            this.StopFreqUnits = (int)MainForm.ActiveSensorSettings.stopFreqUnits;
                            this.StopFreq = MainForm.ActiveSensorSettings.stopFreq;
                            return false;
                        }

                        // The start freq value must be lesser than Stop freq value by at least 1kHz.
                        if (Math.Round(startFreq, 6) > (Math.Round(stopFreq, 6) - 0.000001))
                        {
                            MessageBox.Show("Start - Stop frequency out of range. Start frequency must always be less than Stop frequency by at least 1 kHz");
                            this.StartFreqUnits = (int)MainForm.ActiveSensorSettings.startFreqUnits;
                            this.StartFreq = MainForm.ActiveSensorSettings.startFreq;

                            this.StopFreqUnits = (int)MainForm.ActiveSensorSettings.stopFreqUnits;
                            this.StopFreq = MainForm.ActiveSensorSettings.stopFreq;

                            return false;
                        }
                    }
                    else if (currentSensorName == "MA24510A")
                    {
                        // Invalid Frequency value check.
                        if ((Math.Round(startFreq, 6) < MA24510A_MIN_FREQ) || (startFreq > MA24510A_MAX_FREQ))
                        {
                            MessageBox.Show("Start frequency out of range. Must be between 9kHz to 110GHz");
                            this.StartFreqUnits = (int)MainForm.ActiveSensorSettings.startFreqUnits;
                            this.StartFreq = MainForm.ActiveSensorSettings.startFreq;
                            return false;
                        }

                        // Invalid Frequency value check.
                        if ((Math.Round(stopFreq, 6) < (MA24510A_MIN_FREQ + 0.000001)) || (stopFreq > MA24510A_MAX_FREQ))
                        {
                            MessageBox.Show("Stop frequency out of range. Must be between 10kHz to 110GHz");
                            this.StopFreqUnits = (int)MainForm.ActiveSensorSettings.stopFreqUnits;
                            this.StopFreq = MainForm.ActiveSensorSettings.stopFreq;
                            return false;
                        }

                        // The start freq value must be lesser than Stop freq value by at least 1kHz.
                        if (Math.Round(startFreq, 6) > (Math.Round(stopFreq, 6) - 0.000001))
                        {
                            MessageBox.Show("Start - Stop frequency out of range. Start frequency must always be less than Stop frequency by at least 1 kHz");
                            this.StartFreqUnits = (int)MainForm.ActiveSensorSettings.startFreqUnits;
                            this.StartFreq = MainForm.ActiveSensorSettings.startFreq;

                            this.StopFreqUnits = (int)MainForm.ActiveSensorSettings.stopFreqUnits;
                            this.StopFreq = MainForm.ActiveSensorSettings.stopFreq;

                            return false;
                        }
                    }
                }
                else
                {
                    // When either box fails to parse, each unparsable box is reset on its own and
                    // false is returned, even if the other box was fine.
                    if (!double.TryParse(txtStartFreq.Text, out inputValue))
                    {
                        MessageBox.Show("Start frequency out of range. Must be between 9kHz to 69.999999GHz");
                        this.StartFreqUnits = (int)MainForm.ActiveSensorSettings.startFreqUnits;
                        this.StartFreq = MainForm.ActiveSensorSettings.startFreq;
                    }
                    if (!double.TryParse(txtStopFreq.Text, out inputValue))
                    {
                        MessageBox.Show("Stop frequency out of range. Must be between 10kHz to 70GHz");
                        this.StopFreqUnits = (int)MainForm.ActiveSensorSettings.stopFreqUnits;
                        this.StopFreq = MainForm.ActiveSensorSettings.stopFreq;
                    }

                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Event Handler for when 'Apply Changes' button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApplyChanges_Click(object sender, EventArgs e)
        {
            #region Check And reset values
            // Validators run in this order, and the first failure returns with the bad field reset
            // and the button still enabled. All but the start/stop check run in every mode, so
            // hidden boxes must hold valid text too.
            if (CheckAndResetSpan() == false)
                return;

            if (CheckAndResetCMSpan() == false)
                return;

            if (CheckAndResetFreq() == false)
                return;

            if (CheckAndResetStartStopFreq() == false)
                return;

            if (CheckAndRestMinPower() == false)
                return;

            if (CheckAndResetAverages() == false)
                return;

            if (CheckAndResetOffset() == false)
                return;

            #endregion
            // The button is disabled only after every check passes; EnableApplyButton turns it
            // back on at the next edit that differs from stored settings.
            this.btnApplyChanges.Enabled = false;

            #region Send Values To Sensor

            // The unit choice is stored locally; no sensor command is sent for it.
            if (MainForm.ActiveSensorSettings.powerUnit != PowerUnits)
            {
                MainForm.ActiveSensorSettings.powerUnit = PowerUnits;
            }

            // Power hunter is excluded because its setup methods always send power mode 0 and
            // PowerMode reports 0 there.
            if ((Mode != POWER_HUNTER_MODE) && (MainForm.ActiveSensorSettings.powerMode != PowerMode))
            {
                //Power Mode For Continuous and Channel Monitor Mode
                issueCmd.cmdCode = (uint)GS_SENSOR.POWERMODE;
                issueCmd.integerParam = PowerMode;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }

            // CenterFreq returns GHz. Only freqUnits is written back to the settings here; the
            // stored frequency is not updated in this method.
            if (MainForm.ActiveSensorSettings.frequency != CenterFreq)
            {
                issueCmd.cmdCode = (uint)GS_SENSOR.CENTER_FREQ;
                issueCmd.integerParam = 0;
                issueCmd.doubleParam = CenterFreq;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                MainForm.ActiveSensorSettings.freqUnits = CenterFreqUnits;
            }

            // Continuous and power hunter send the txtSpan value in GHz and record its unit.
            if ((Mode == CONTINUOUS_MODE) || (Mode == POWER_HUNTER_MODE))
            {
                if (MainForm.ActiveSensorSettings.span != Span)
                {
                    issueCmd.cmdCode = (uint)GS_SENSOR.SPAN;
                    issueCmd.integerParam = 0;
                    issueCmd.doubleParam = Span;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    MainForm.ActiveSensorSettings.spanUnits = (FREQ_UNITS)(this.cmbSpanUnits.SelectedIndex);
                }
            }
            else if (Mode == CHANNEL_MONITOR_MODE)
            {
                // cmSpan is compared with the MHz value, while the command carries CMSpan divided
                // by 1000 in GHz; for example, 20 MHz is sent as 0.02.
                if (MainForm.ActiveSensorSettings.cmSpan != CMSpan)
                {
                    issueCmd.cmdCode = (uint)GS_SENSOR.SPAN;
                    issueCmd.integerParam = 0;
                    issueCmd.doubleParam = (CMSpan / 1000);
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
            }

            // Resolution is compared and sent for the visible mode's combo only.
            if (CheckForResChange())
            {
                SetResolution();
            }

            if (MainForm.ActiveSensorSettings.relative != Relative)
            {
                issueCmd.cmdCode = (uint)GS_SENSOR.REL_MODE;
                issueCmd.integerParam = (int)(Relative);
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }

            if (MainForm.ActiveSensorSettings.offset != Offset)
            {
                issueCmd.cmdCode = (uint)GS_SENSOR.OFFSET;
                issueCmd.integerParam = 0;
                issueCmd.doubleParam = Offset;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }

            if (MainForm.ActiveSensorSettings.averages != Averages)
            {
                issueCmd.cmdCode = (uint)GS_SENSOR.AVERAGES;
                issueCmd.integerParam = (int)(Averages);
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }
            if (MainForm.ActiveSensorSettings.amplification != Amplification)
            {
                issueCmd.cmdCode = (uint)GS_SENSOR.AMPLIFY;
                issueCmd.integerParam = (int)(Amplification);
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }

            if (MainForm.ActiveSensorSettings.hold != Hold)
            {
                // Change Measurement Hold
                issueCmd.cmdCode = (uint)GS_SENSOR.HOLD;
                if (Hold == true)
                    issueCmd.integerParam = 1;
                else
                    issueCmd.integerParam = 0;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }

            if (MainForm.ActiveSensorSettings.threshState != ThreshState)
            {
                issueCmd.cmdCode = (uint)GS_SENSOR.SET_THRESH_STATE;
                issueCmd.integerParam = ThreshState;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }

            // Set Minimum Power.
            if (((MainForm.ActiveSensorSettings.minPower != this.MinPower)) && (currentSensorName != null) &&
                (this.txtMinPower.Text != String.Empty))
            {
                // CheckAndRestMinPower has already confirmed the text parses, so reading MinPower
                // in the condition above cannot throw.
                issueCmd.cmdCode = (uint)GS_SENSOR.THRESH_PWR;
                issueCmd.integerParam = 0;
                issueCmd.doubleParam = MinPower;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }

            if ((MainForm.ActiveSensorSettings.startFreq != StartFreq) ||
                (MainForm.ActiveSensorSettings.stopFreq != StopFreq))
            {
                // SetStartStopFreqToSensor sends span and center: in power hunter mode as stop
                // minus start and their midpoint, in other modes from the center/span boxes. The
                // stored start/stop values and units are then updated in GHz.
                SetStartStopFreqToSensor();
                MainForm.ActiveSensorSettings.startFreqUnits = (FREQ_UNITS)StartFreqUnits;
                MainForm.ActiveSensorSettings.stopFreqUnits = (FREQ_UNITS)StopFreqUnits;
                MainForm.ActiveSensorSettings.startFreq = StartFreq;
                MainForm.ActiveSensorSettings.stopFreq = StopFreq;
            }
            #endregion
        }

        /// <summary>
        /// Queues RESOLUTION with the index as integerParam and the RESOLUTION name of that index
        /// as stringParam; an index with no enum member, such as -1, formats as its number.
        /// </summary>
        private void SetResolution()
        {
            issueCmd.cmdCode = (uint)GS_SENSOR.RESOLUTION;
            issueCmd.stringParam = ((RESOLUTION)Resolution).ToString();
            issueCmd.integerParam = Resolution;
            issueCmd.doubleParam = 0;
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
        }

        /// <summary>
        /// Sets the Center Freq or span to sensor when value is changed.
        /// </summary>
        private void SetCenterFreqAndSpanToSensor()
        {
            // SPAN is always queued before CENTER_FREQ. Continuous reads the span and center
            // boxes, power hunter derives both from start/stop, and any other Mode value,
            // including -1, takes the channel monitor branch.
            if (Mode == CONTINUOUS_MODE)
            {
                issueCmd.cmdCode = (uint)GS_SENSOR.SPAN;
                issueCmd.integerParam = 0;
                issueCmd.doubleParam = Span;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

                issueCmd.cmdCode = (uint)GS_SENSOR.CENTER_FREQ;
                issueCmd.integerParam = 0;
                issueCmd.doubleParam = CenterFreq;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }
            else if (Mode == POWER_HUNTER_MODE)
            {
                // For example, start 34 GHz and stop 36 GHz give span 2 and center 35.
                double span = StopFreq - StartFreq;
                double freq = (span / 2 + StartFreq);

                issueCmd.cmdCode = (uint)GS_SENSOR.SPAN;
                issueCmd.integerParam = 0;
                issueCmd.doubleParam = span;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

                issueCmd.cmdCode = (uint)GS_SENSOR.CENTER_FREQ;
                issueCmd.integerParam = 0;
                issueCmd.doubleParam = freq;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }
            else
            {
                issueCmd.cmdCode = (uint)GS_SENSOR.SPAN;
                issueCmd.integerParam = 0;
                // CMSpan is in MHz, so dividing by 1000 gives GHz; for example, 20 becomes 0.02.
                issueCmd.doubleParam = (CMSpan / 1000);
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

                issueCmd.cmdCode = (uint)GS_SENSOR.CENTER_FREQ;
                issueCmd.integerParam = 0;
                issueCmd.doubleParam = CenterFreq;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }
        }

        /// <summary>
        /// Sets the Start Stop Frequency to sensor.
        /// </summary>
        private void SetStartStopFreqToSensor()
        {
            // Delegates entirely, so start/stop values reach the sensor only as span and center,
            // and only while Mode is power hunter.
            SetCenterFreqAndSpanToSensor();
        }

        #region Control EventHandlers.

        /// <summary>
        /// Event Fired when the Minimum Power Value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MinPowerChange(object sender, EventArgs e)
        {
            // Unlike the other text handlers, this one has no sensor-name or mode-flag gate. A
            // parsable value that differs from stored minPower enables apply; unparsable or equal
            // text leaves the button as it is.
            double inputValue;

            if (double.TryParse(txtMinPower.Text, out inputValue))
            {
                if (MainForm.ActiveSensorSettings.minPower != Double.Parse(txtMinPower.Text))
                {
                    this.EnableApplyButton(true);
                }
            }
        }

        /// <summary>
        /// Event Fired when the Start Stop Frequency is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeStartStopFreq(object sender, EventArgs e)
        {
            // Shared by both start/stop boxes and both unit combos. It converts each box to GHz
            // and enables apply if either differs from the stored start or stop; with the flag
            // off, no sensor name, or empty or unparsable text, nothing happens.
            double inputValue;
            if (this.handleStartStopFreqTextChange == true &&
                        (currentSensorName != null) &&
                        (txtStartFreq.Text != String.Empty) &&
                        (txtStopFreq.Text != String.Empty) &&
                        double.TryParse(txtStartFreq.Text, out inputValue) &&
                        double.TryParse(txtStopFreq.Text, out inputValue))
            {
                double _freq = ConvertToGHz(Double.Parse(txtStartFreq.Text), (FREQ_UNITS)(this.cmbStartFreqUnits.SelectedIndex));
                if ((MainForm.ActiveSensorSettings.startFreq != _freq))
                {
                    this.EnableApplyButton(true);
                }

                double _freq1 = ConvertToGHz(Double.Parse(txtStopFreq.Text), (FREQ_UNITS)(cmbStopFreqUnits.SelectedIndex));

                if ((MainForm.ActiveSensorSettings.stopFreq != _freq1))
                {
                    this.EnableApplyButton(true);
                }
            }

        }

        /// <summary>
        /// Event Fired when the Centre Frequency Changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeCenterFreq(object sender, EventArgs e)
        {
            // Also wired to cmbCenterFreqUnits, so switching the unit from MHz to GHz with 2500 in
            // the box compares 2500 GHz against the stored value.
            double inputValue;
            if (this.handleCenterFreqChange == true &&
                    (currentSensorName != null) &&
                    (txtCenterFreq.Text != String.Empty) &&
                    double.TryParse(txtCenterFreq.Text, out inputValue))
            {
                double _freq = ConvertToGHz(Double.Parse(txtCenterFreq.Text), (FREQ_UNITS)(this.cmbCenterFreqUnits.SelectedIndex));
                if ((MainForm.ActiveSensorSettings.frequency != _freq))
                {
                    this.EnableApplyButton(true);
                }
            }
        }

        /// <summary>
        /// Event Fired when the Offset Value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeOffset(object sender, EventArgs e)
        {
            // Not gated by any mode flag, so offset edits can enable apply in every layout.
            double inputValue;
            if ((currentSensorName != null) &&
                   (txtOffset.Text != String.Empty)
            && double.TryParse(txtOffset.Text, out inputValue))
            {
                if (MainForm.ActiveSensorSettings.offset != Double.Parse(txtOffset.Text))
                {
                    this.EnableApplyButton(true);
                }
            }
        }

        /// <summary>
        /// Event Fired when the Average Value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeAverages(object sender, EventArgs e)
        {
            // Not gated by any mode flag; int.TryParse keeps text such as "2.5" from counting as a
            // change.
            int inputValue;

            if ((currentSensorName != null) &&
                    (txtAverages.Text != String.Empty) &&
                    int.TryParse(txtAverages.Text, out inputValue))
            {
                if (MainForm.ActiveSensorSettings.averages != int.Parse(txtAverages.Text))
                {
                    this.EnableApplyButton(true);
                }
            }
        }

        /// <summary>
        /// Event Fired when the Span Value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeSpan(object sender, EventArgs e)
        {
            // Also wired to cmbSpanUnits; the box is converted to GHz by the selected index before
            // comparing with the stored span.
            double inputValue;

            if (this.handleSpanChange == true &&
                    (currentSensorName != null) &&
                    (txtSpan.Text != String.Empty) &&
                    double.TryParse(txtSpan.Text, out inputValue))
            {
                double span = ConvertToGHz(Double.Parse(txtSpan.Text), (FREQ_UNITS)(this.cmbSpanUnits.SelectedIndex));

                if ((MainForm.ActiveSensorSettings.span != span))
                {
                    this.EnableApplyButton(true);
                }
            }
        }

        /// <summary>
        /// Event Fired when the CM Span Value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeCMSpan(object sender, EventArgs e)
        {
            // Converts the MHz box to GHz before comparing with the stored cmSpan; for example, 20
            // becomes 0.02.
            double inputValue;

            if (this.handleSpanChange == true &&
                    (currentSensorName != null) &&
                    (txtCMSpan.Text != String.Empty) &&
                    double.TryParse(txtCMSpan.Text, out inputValue))
            {
                double span = ConvertToGHz(Double.Parse(txtCMSpan.Text), FREQ_UNITS.MHz);

                if ((MainForm.ActiveSensorSettings.cmSpan != span))
                {
                    this.EnableApplyButton(true);
                }
            }
        }

        /// <summary>
        /// Sets the Apply Button to enable when the controls are Enabled.
        /// </summary>
        /// <param name="enable">Mark yes to Enable</param>
        private void EnableApplyButton(bool enable)
        {
            // Never disables the button. Passing false still enables it once isEnable has latched
            // true.
            if ((enable == true) || (this.isEnable == true))
            {
                this.btnApplyChanges.Enabled = true;
                isEnable = true;
            }
        }

        /// <summary>
        /// Sets the resolution display based on mode.
        /// </summary>
        private void ConfigureResolutionDisplay()
        {
            // Channel power shows the disabled Auto combo in place of the selectable one at the
            // same position. PowerMode is 0 in power hunter mode, so that mode always gets its
            // selectable combo; when Mode is -1, nothing here changes.
            if (PowerMode == 1)      //Channel Power Measurement
            {
                if (Mode == CONTINUOUS_MODE)
                {
                    cmbResolutionAuto.Enabled = false;
                    cmbResolutionAuto.Visible = true;
                    cmbResolution.Visible = false;
                }
                else if (Mode == CHANNEL_MONITOR_MODE)
                {
                    cmbCMResAuto.Enabled = false;
                    cmbCMResAuto.Visible = true;
                    cmbCMRes.Visible = false;
                }
            }
            else //CW Max Measurement
            {
                if (Mode == CONTINUOUS_MODE)
                {
                    cmbResolution.Visible = true;
                    cmbResolutionAuto.Visible = false;
                    cmbResolutionAuto.Enabled = false;
                }
                else if(Mode == POWER_HUNTER_MODE)
                {
                    cmbPHRes.Visible = true;
                    cmbPHRes.Enabled = true;
                }
                else if (Mode == CHANNEL_MONITOR_MODE)
                {
                    cmbCMRes.Visible = true;
                    cmbCMResAuto.Visible = false;
                    cmbCMResAuto.Enabled = false;
                }

            }
        }

        /// <summary>
        /// Event Fired when the Mode Value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shared by cmbMode and cmbCMMode. The resolution display swaps at once, while the
            // power mode itself is sent only on apply.
            ConfigureResolutionDisplay();
            if (MainForm.ActiveSensorSettings.powerMode != PowerMode)
            {
                this.EnableApplyButton(true);
            }
        }

        /// <summary>
        /// Event Fired when the Relative Value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbRelative_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only enables apply; REL_MODE is queued by btnApplyChanges_Click.
            if (MainForm.ActiveSensorSettings.relative != Relative)
            {
                this.EnableApplyButton(true);
            }
        }



        /// <summary>
        /// Event Fired when the Resolution Value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shared by every resolution combo, including the continuous Auto combo, which always
            // holds index 0.
            if (CheckForResChange())
            {
                this.EnableApplyButton(true);
            }
        }

        /// <summary>
        /// Checks for resolution change.
        /// </summary>
        /// <returns></returns>
        private bool CheckForResChange()
        {
            // Picks the stored resolution for the visible mode, using the channel monitor value
            // when Mode is -1, and compares its numeric value with the combo index. LOW is only an
            // initial value that each branch overwrites.
            RESOLUTION res = RESOLUTION.LOW;

            if (Mode == CONTINUOUS_MODE)
            {
                res = MainForm.ActiveSensorSettings.resolution;
            }
            else if (Mode == POWER_HUNTER_MODE)
            {
                res = MainForm.ActiveSensorSettings.PHresolution;
            }
            else
            {
                res = MainForm.ActiveSensorSettings.CMresolution;
            }

            if ((int)res != Resolution)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Event Fired when the Hold Value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbHold_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shared by cmbHold and cmbCMMeasHold; the comparison goes through Hold, which reads
            // cmbHold only in continuous mode.
            if (MainForm.ActiveSensorSettings.hold != Hold)
            {
                this.EnableApplyButton(true);
            }
        }

        /// <summary>
        /// Event Fired when the Amplification Value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbAmplification_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (MainForm.ActiveSensorSettings.amplification != Amplification)
            {
                this.EnableApplyButton(true);
            }
        }

        /// <summary>
        /// Event Fired when the Reset Button is Pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnZero_Click(object sender, EventArgs e)
        {
            // Queues stop state 3 first unless the stored armtyp is 3.
            if (MainForm.ActiveSensorSettings.armtyp != 3)
            {
                issueCmd.cmdCode = (uint)GS_SENSOR.SET_STOP_STATE;
                issueCmd.integerParam = 3;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            }

            // The zeroing reset goes in a new record rather than issueCmd, so the shared record is
            // not modified.
            MainForm.cmdParam cmdToSensor = new MainForm.cmdParam();
            cmdToSensor.cmdCode = (uint)GS_SENSOR.RESET_SENSOR_ZEROING;
            cmdToSensor.integerParam = 0;
            cmdToSensor.doubleParam = 0;
            cmdToSensor.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, cmdToSensor);
        }

        /// <summary>
        /// Event Fired when the check button is Pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkMinimumPower_CheckedChanged(object sender, EventArgs e)
        {
            // The field and label are usable only while the box is checked; the threshold state
            // itself is sent on apply.
            if (chkMinimumPower.Checked == true)
            {
                txtMinPower.Enabled = true;
                lblMinPower.Enabled = true;
            }
            else
            {
                txtMinPower.Enabled = false;
                lblMinPower.Enabled = false;
            }
            if (MainForm.ActiveSensorSettings.threshState != ThreshState)
            {
                this.EnableApplyButton(true);
            }
        }

        /// <summary>
        /// Event Fired when the Units Changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shared by the three unit combos; PowerUnits reads the one that belongs to the
            // visible mode.
            if (MainForm.ActiveSensorSettings.powerUnit != PowerUnits)
            {
                this.EnableApplyButton(true);
            }
        }

        /// <summary>
        /// Fired when key is pressed on Controls.
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Key Event</param>
        private void CheckKeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled drops the key. Control characters, digits, '.' and '-' pass, and
            // everything else, including 'E' for exponents, is dropped. Ctrl+V arrives as a
            // control character, so pasted text is not filtered here.
            if (!(Char.IsControl(e.KeyChar) || Char.IsDigit(e.KeyChar) || (e.KeyChar == '.') || (e.KeyChar == '-')))
            {
                e.Handled = true;
            }

            // Drops a second decimal point when the box already contains one anywhere. The cast to
            // TextBox holds because every control wired to this handler in InitializeComponent is
            // a TextBox.
            if ((e.KeyChar == '.') && (((System.Windows.Forms.TextBox)(sender)).Text.IndexOf('.') > -1))
            {
                e.Handled = true;
            }

            // Allows only one minus sign, but its position is not checked, so text like "5-" can
            // be typed; TryParse in the change handlers and validators then treats it as invalid.
            if ((e.KeyChar == '-') && (((System.Windows.Forms.TextBox)(sender)).Text.IndexOf('-') > -1))
            {
                e.Handled = true;
            }
        }
        #endregion

        #endregion GS Control Panel Properties

        #region Component Designer generated code

        /// <summary>
        /// Panel1 holds the continuous box, and Panel2 holds the general settings and the apply
        /// button; the mode setup methods move the splitter.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox gbxGSContinuousMode;
        private System.Windows.Forms.TextBox txtCenterFreq;
        private System.Windows.Forms.ComboBox cmbCenterFreqUnits;
        private System.Windows.Forms.ComboBox cmbRelative;
        private System.Windows.Forms.Label lblRelative;
        private System.Windows.Forms.TextBox txtSpan;
        private System.Windows.Forms.Label lblSpanUnits;
        private System.Windows.Forms.ComboBox cmbSpanUnits;
        private System.Windows.Forms.Label lblCenterFreqUnits;
        private System.Windows.Forms.Label lblCenterFreq;
        private System.Windows.Forms.ComboBox cmbMode;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.Label lblSpan;
        private System.Windows.Forms.Label lblAmplification;
        private System.Windows.Forms.Label lblHold;
        private System.Windows.Forms.Label lblResolution;
        private System.Windows.Forms.ComboBox cmbAmplification;
        private System.Windows.Forms.ComboBox cmbHold;
        private System.Windows.Forms.ComboBox cmbResolution;
        private System.Windows.Forms.Label lblUnits;
        private System.Windows.Forms.ComboBox cmbUnits;
        private System.Windows.Forms.GroupBox gbxGSGeneralSettings;
        private System.Windows.Forms.Label lblOffset;
        private System.Windows.Forms.TextBox txtOffset;
        private System.Windows.Forms.TextBox txtAverages;
        private System.Windows.Forms.Label lblAverages;
        public Infragistics.Win.Misc.UltraButton btnApplyChanges;
        /// <summary>
        /// The power hunter and channel monitor boxes sit directly on this control rather than
        /// inside splitContainer1, and they are docked to the top when their mode is set up.
        /// </summary>
        private System.Windows.Forms.GroupBox gbxGSPowerHunterMode;
        private System.Windows.Forms.CheckBox chkMinimumPower;
        private System.Windows.Forms.Label lblPHUnits;
        private System.Windows.Forms.ComboBox cmbPHUnits;
        private System.Windows.Forms.TextBox txtMinPower;
        private System.Windows.Forms.TextBox txtStopFreq;
        private System.Windows.Forms.TextBox txtStartFreq;
        private System.Windows.Forms.ComboBox cmbStopFreqUnits;
        private System.Windows.Forms.ComboBox cmbStartFreqUnits;
        private System.Windows.Forms.Label lblMinPower;
        private System.Windows.Forms.Label lblStopFreqUnits;
        private System.Windows.Forms.Label lblStopFreq;
        private System.Windows.Forms.Label lblStrFreqUnits;
        private System.Windows.Forms.Label lblStrtFreq;
        private System.Windows.Forms.GroupBox gbxGSChannelMonitor;
        private System.Windows.Forms.Label lblCMMeasHold;
        private System.Windows.Forms.Label lblCMUnits;
        private System.Windows.Forms.ComboBox cmbCMMeasHold;
        private System.Windows.Forms.ComboBox cmbCMUnits;
        private System.Windows.Forms.ComboBox cmbCMMode;
        private System.Windows.Forms.Label lblMeasurementMode;
        private System.Windows.Forms.TextBox txtCMSpan;
        private System.Windows.Forms.Label lblCMSpan;
        /// <summary>
        /// Single-item Auto combo placed at the same position as cmbResolution;
        /// ConfigureResolutionDisplay shows one or the other.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbResolutionAuto;
        private System.Windows.Forms.Label lblCMRes;
        private System.Windows.Forms.ComboBox cmbCMRes;
        private System.Windows.Forms.Label lblPHRes;
        private System.Windows.Forms.ComboBox cmbPHRes;
        /// <summary>
        /// Single-item Auto combo placed at the same position as cmbCMRes, with no change handler
        /// attached.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbCMResAuto;

        /// <summary>
        /// Designer layout: creates the controls and fills the combos (power units dBm to W,
        /// frequency units kHz/MHz/GHz, resolution High/Med/Low, Off/On for hold and relative). It
        /// sets default texts such as center 100.00, start 34 and stop 36, and wires each box and
        /// combo to its change handler and each numeric box to CheckKeyPress. cmbResolutionAuto
        /// gets index 0 before its handler is attached, so that assignment raises nothing.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gbxGSContinuousMode = new System.Windows.Forms.GroupBox();
            this.lblAmplification = new System.Windows.Forms.Label();
            this.lblHold = new System.Windows.Forms.Label();
            this.lblResolution = new System.Windows.Forms.Label();
            this.cmbAmplification = new System.Windows.Forms.ComboBox();
            this.cmbHold = new System.Windows.Forms.ComboBox();
            this.cmbResolutionAuto = new System.Windows.Forms.ComboBox();
            this.cmbResolution = new System.Windows.Forms.ComboBox();
            this.lblUnits = new System.Windows.Forms.Label();
            this.cmbUnits = new System.Windows.Forms.ComboBox();
            this.txtCenterFreq = new System.Windows.Forms.TextBox();
            this.cmbCenterFreqUnits = new System.Windows.Forms.ComboBox();
            this.cmbRelative = new System.Windows.Forms.ComboBox();
            this.lblRelative = new System.Windows.Forms.Label();
            this.txtSpan = new System.Windows.Forms.TextBox();
            this.lblSpanUnits = new System.Windows.Forms.Label();
            this.cmbSpanUnits = new System.Windows.Forms.ComboBox();
            this.lblCenterFreqUnits = new System.Windows.Forms.Label();
            this.lblCenterFreq = new System.Windows.Forms.Label();
            this.cmbMode = new System.Windows.Forms.ComboBox();
            this.lblMode = new System.Windows.Forms.Label();
            this.lblSpan = new System.Windows.Forms.Label();
            this.gbxGSGeneralSettings = new System.Windows.Forms.GroupBox();
            this.lblOffset = new System.Windows.Forms.Label();
            this.txtOffset = new System.Windows.Forms.TextBox();
            this.txtAverages = new System.Windows.Forms.TextBox();
            this.lblAverages = new System.Windows.Forms.Label();
            this.btnApplyChanges = new Infragistics.Win.Misc.UltraButton();
            this.gbxGSPowerHunterMode = new System.Windows.Forms.GroupBox();
            this.chkMinimumPower = new System.Windows.Forms.CheckBox();
            this.lblPHUnits = new System.Windows.Forms.Label();
            this.cmbPHUnits = new System.Windows.Forms.ComboBox();
            this.txtMinPower = new System.Windows.Forms.TextBox();
            this.txtStopFreq = new System.Windows.Forms.TextBox();
            this.txtStartFreq = new System.Windows.Forms.TextBox();
            this.cmbStopFreqUnits = new System.Windows.Forms.ComboBox();
            this.cmbStartFreqUnits = new System.Windows.Forms.ComboBox();
            this.lblMinPower = new System.Windows.Forms.Label();
            this.lblStopFreqUnits = new System.Windows.Forms.Label();
            this.lblStopFreq = new System.Windows.Forms.Label();
            this.lblStrFreqUnits = new System.Windows.Forms.Label();
            this.lblStrtFreq = new System.Windows.Forms.Label();
            this.gbxGSChannelMonitor = new System.Windows.Forms.GroupBox();
            this.lblCMMeasHold = new System.Windows.Forms.Label();
            this.lblCMUnits = new System.Windows.Forms.Label();
            this.cmbCMMeasHold = new System.Windows.Forms.ComboBox();
            this.cmbCMUnits = new System.Windows.Forms.ComboBox();
            this.cmbCMMode = new System.Windows.Forms.ComboBox();
            this.lblMeasurementMode = new System.Windows.Forms.Label();
            this.txtCMSpan = new System.Windows.Forms.TextBox();
            this.lblCMSpan = new System.Windows.Forms.Label();
            this.cmbCMRes = new System.Windows.Forms.ComboBox();
            this.lblCMRes = new System.Windows.Forms.Label();
            this.cmbPHRes = new System.Windows.Forms.ComboBox();
            this.lblPHRes = new System.Windows.Forms.Label();
            this.cmbCMResAuto = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.gbxGSContinuousMode.SuspendLayout();
            this.gbxGSGeneralSettings.SuspendLayout();
            this.gbxGSPowerHunterMode.SuspendLayout();
            this.gbxGSChannelMonitor.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.gbxGSContinuousMode);
            this.splitContainer1.Panel1MinSize = 0;
            this.splitContainer1.Panel2.AllowDrop = true;
            this.splitContainer1.Panel2.Controls.Add(this.gbxGSGeneralSettings);
            this.splitContainer1.Panel2.Controls.Add(this.btnApplyChanges);
            this.splitContainer1.Panel2MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(696, 523);
            this.splitContainer1.SplitterDistance = 312;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 0;
            // 
            // gbxGSContinuousMode
            // 
            this.gbxGSContinuousMode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxGSContinuousMode.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.gbxGSContinuousMode.Controls.Add(this.lblAmplification);
            this.gbxGSContinuousMode.Controls.Add(this.lblHold);
            this.gbxGSContinuousMode.Controls.Add(this.lblResolution);
            this.gbxGSContinuousMode.Controls.Add(this.cmbAmplification);
            this.gbxGSContinuousMode.Controls.Add(this.cmbHold);
            this.gbxGSContinuousMode.Controls.Add(this.cmbResolutionAuto);
            this.gbxGSContinuousMode.Controls.Add(this.cmbResolution);
            this.gbxGSContinuousMode.Controls.Add(this.lblUnits);
            this.gbxGSContinuousMode.Controls.Add(this.cmbUnits);
            this.gbxGSContinuousMode.Controls.Add(this.txtCenterFreq);
            this.gbxGSContinuousMode.Controls.Add(this.cmbCenterFreqUnits);
            this.gbxGSContinuousMode.Controls.Add(this.cmbRelative);
            this.gbxGSContinuousMode.Controls.Add(this.lblRelative);
            this.gbxGSContinuousMode.Controls.Add(this.txtSpan);
            this.gbxGSContinuousMode.Controls.Add(this.lblSpanUnits);
            this.gbxGSContinuousMode.Controls.Add(this.cmbSpanUnits);
            this.gbxGSContinuousMode.Controls.Add(this.lblCenterFreqUnits);
            this.gbxGSContinuousMode.Controls.Add(this.lblCenterFreq);
            this.gbxGSContinuousMode.Controls.Add(this.cmbMode);
            this.gbxGSContinuousMode.Controls.Add(this.lblMode);
            this.gbxGSContinuousMode.Controls.Add(this.lblSpan);
            this.gbxGSContinuousMode.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gbxGSContinuousMode.Location = new System.Drawing.Point(0, 3);
            this.gbxGSContinuousMode.Name = "gbxGSContinuousMode";
            this.gbxGSContinuousMode.Size = new System.Drawing.Size(222, 298);
            this.gbxGSContinuousMode.TabIndex = 24;
            this.gbxGSContinuousMode.TabStop = false;
            this.gbxGSContinuousMode.Text = "Continuous Mode";
            // 
            // lblAmplification
            // 
            this.lblAmplification.AutoSize = true;
            this.lblAmplification.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblAmplification.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblAmplification.Location = new System.Drawing.Point(7, 239);
            this.lblAmplification.Name = "lblAmplification";
            this.lblAmplification.Size = new System.Drawing.Size(38, 13);
            this.lblAmplification.TabIndex = 47;
            this.lblAmplification.Text = "Range";
            // 
            // lblHold
            // 
            this.lblHold.AutoSize = true;
            this.lblHold.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblHold.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblHold.Location = new System.Drawing.Point(7, 266);
            this.lblHold.Name = "lblHold";
            this.lblHold.Size = new System.Drawing.Size(95, 13);
            this.lblHold.TabIndex = 47;
            this.lblHold.Text = "Measurement hold";
            // 
            // lblResolution
            // 
            this.lblResolution.AutoSize = true;
            this.lblResolution.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblResolution.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblResolution.Location = new System.Drawing.Point(6, 212);
            this.lblResolution.Name = "lblResolution";
            this.lblResolution.Size = new System.Drawing.Size(57, 13);
            this.lblResolution.TabIndex = 47;
            this.lblResolution.Text = "Resolution";
            // 
            // cmbAmplification
            // 
            this.cmbAmplification.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAmplification.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbAmplification.FormattingEnabled = true;
            this.cmbAmplification.Items.AddRange(new object[] {
            "Upper",
            "Lower"});
            this.cmbAmplification.Location = new System.Drawing.Point(102, 234);
            this.cmbAmplification.Name = "cmbAmplification";
            this.cmbAmplification.Size = new System.Drawing.Size(108, 21);
            this.cmbAmplification.TabIndex = 31;
            this.cmbAmplification.SelectedIndexChanged += new System.EventHandler(this.cmbAmplification_SelectedIndexChanged);
            // 
            // cmbHold
            // 
            this.cmbHold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHold.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbHold.FormattingEnabled = true;
            this.cmbHold.Items.AddRange(new object[] {
            "Off",
            "On"});
            this.cmbHold.Location = new System.Drawing.Point(102, 262);
            this.cmbHold.Name = "cmbHold";
            this.cmbHold.Size = new System.Drawing.Size(108, 21);
            this.cmbHold.TabIndex = 32;
            this.cmbHold.SelectedIndexChanged += new System.EventHandler(this.cmbHold_SelectedIndexChanged);
            // 
            // cmbResolutionAuto
            // 
            this.cmbResolutionAuto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResolutionAuto.Enabled = false;
            this.cmbResolutionAuto.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbResolutionAuto.FormattingEnabled = true;
            this.cmbResolutionAuto.Items.AddRange(new object[] {
            "Auto"});
            this.cmbResolutionAuto.Location = new System.Drawing.Point(102, 206);
            this.cmbResolutionAuto.Name = "cmbResolutionAuto";
            this.cmbResolutionAuto.Size = new System.Drawing.Size(108, 21);
            this.cmbResolutionAuto.TabIndex = 29;
            this.cmbResolutionAuto.SelectedIndex = 0;
            this.cmbResolutionAuto.SelectedIndexChanged += new System.EventHandler(this.cmbResolution_SelectedIndexChanged);
            // 
            // cmbResolution
            // 
            this.cmbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResolution.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbResolution.FormattingEnabled = true;
            this.cmbResolution.Items.AddRange(new object[] {
            "High",
            "Med",
            "Low"});
            this.cmbResolution.Location = new System.Drawing.Point(102, 206);
            this.cmbResolution.Name = "cmbResolution";
            this.cmbResolution.Size = new System.Drawing.Size(108, 21);
            this.cmbResolution.TabIndex = 46;
            this.cmbResolution.SelectedIndexChanged += new System.EventHandler(this.cmbResolution_SelectedIndexChanged);
            // 
            // lblUnits
            // 
            this.lblUnits.AutoSize = true;
            this.lblUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblUnits.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblUnits.Location = new System.Drawing.Point(7, 185);
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.Size = new System.Drawing.Size(31, 13);
            this.lblUnits.TabIndex = 43;
            this.lblUnits.Text = "Units";
            // 
            // cmbUnits
            // 
            this.cmbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbUnits.FormattingEnabled = true;
            this.cmbUnits.ImeMode = System.Windows.Forms.ImeMode.On;
            this.cmbUnits.Items.AddRange(new object[] {
            "dBm",
            "nW",
            "uW",
            "mW",
            "W"});
            this.cmbUnits.Location = new System.Drawing.Point(103, 179);
            this.cmbUnits.Name = "cmbUnits";
            this.cmbUnits.Size = new System.Drawing.Size(108, 21);
            this.cmbUnits.TabIndex = 28;
            this.cmbUnits.SelectedIndexChanged += new System.EventHandler(this.cmbUnits_SelectedIndexChanged);
            // 
            // txtCenterFreq
            // 
            this.txtCenterFreq.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtCenterFreq.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtCenterFreq.Location = new System.Drawing.Point(103, 44);
            this.txtCenterFreq.Name = "txtCenterFreq";
            this.txtCenterFreq.Size = new System.Drawing.Size(108, 21);
            this.txtCenterFreq.TabIndex = 23;
            this.txtCenterFreq.Text = "100.00";
            this.txtCenterFreq.TextChanged += new System.EventHandler(this.ChangeCenterFreq);
            this.txtCenterFreq.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckKeyPress);
            // 
            // cmbCenterFreqUnits
            // 
            this.cmbCenterFreqUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCenterFreqUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbCenterFreqUnits.FormattingEnabled = true;
            this.cmbCenterFreqUnits.Items.AddRange(new object[] {
            "kHz",
            "MHz",
            "GHz"});
            this.cmbCenterFreqUnits.Location = new System.Drawing.Point(103, 71);
            this.cmbCenterFreqUnits.Name = "cmbCenterFreqUnits";
            this.cmbCenterFreqUnits.Size = new System.Drawing.Size(108, 21);
            this.cmbCenterFreqUnits.TabIndex = 24;
            this.cmbCenterFreqUnits.SelectedIndexChanged += new System.EventHandler(this.ChangeCenterFreq);
            // 
            // cmbRelative
            // 
            this.cmbRelative.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRelative.DropDownWidth = 120;
            this.cmbRelative.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbRelative.FormattingEnabled = true;
            this.cmbRelative.Items.AddRange(new object[] {
            "Off",
            "On"});
            this.cmbRelative.Location = new System.Drawing.Point(103, 152);
            this.cmbRelative.Name = "cmbRelative";
            this.cmbRelative.Size = new System.Drawing.Size(108, 21);
            this.cmbRelative.TabIndex = 27;
            this.cmbRelative.SelectedIndexChanged += new System.EventHandler(this.cmbRelative_SelectedIndexChanged);
            // 
            // lblRelative
            // 
            this.lblRelative.AutoSize = true;
            this.lblRelative.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblRelative.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblRelative.Location = new System.Drawing.Point(7, 158);
            this.lblRelative.Name = "lblRelative";
            this.lblRelative.Size = new System.Drawing.Size(46, 13);
            this.lblRelative.TabIndex = 37;
            this.lblRelative.Text = "Relative";
            // 
            // txtSpan
            // 
            this.txtSpan.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtSpan.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtSpan.Location = new System.Drawing.Point(103, 98);
            this.txtSpan.Name = "txtSpan";
            this.txtSpan.Size = new System.Drawing.Size(108, 21);
            this.txtSpan.TabIndex = 25;
            this.txtSpan.Text = "0.0000005";
            this.txtSpan.TextChanged += new System.EventHandler(this.ChangeSpan);
            this.txtSpan.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckKeyPress);
            // 
            // lblSpanUnits
            // 
            this.lblSpanUnits.AutoSize = true;
            this.lblSpanUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblSpanUnits.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblSpanUnits.Location = new System.Drawing.Point(7, 131);
            this.lblSpanUnits.Name = "lblSpanUnits";
            this.lblSpanUnits.Size = new System.Drawing.Size(57, 13);
            this.lblSpanUnits.TabIndex = 35;
            this.lblSpanUnits.Text = "Span units";
            // 
            // cmbSpanUnits
            // 
            this.cmbSpanUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpanUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbSpanUnits.FormattingEnabled = true;
            this.cmbSpanUnits.Items.AddRange(new object[] {
            "kHz",
            "MHz",
            "GHz"});
            this.cmbSpanUnits.Location = new System.Drawing.Point(103, 125);
            this.cmbSpanUnits.Name = "cmbSpanUnits";
            this.cmbSpanUnits.Size = new System.Drawing.Size(108, 21);
            this.cmbSpanUnits.TabIndex = 26;
            this.cmbSpanUnits.SelectedIndexChanged += new System.EventHandler(this.ChangeSpan);
            // 
            // lblCenterFreqUnits
            // 
            this.lblCenterFreqUnits.AutoSize = true;
            this.lblCenterFreqUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCenterFreqUnits.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblCenterFreqUnits.Location = new System.Drawing.Point(7, 77);
            this.lblCenterFreqUnits.Name = "lblCenterFreqUnits";
            this.lblCenterFreqUnits.Size = new System.Drawing.Size(89, 13);
            this.lblCenterFreqUnits.TabIndex = 31;
            this.lblCenterFreqUnits.Text = "Center freq units";
            // 
            // lblCenterFreq
            // 
            this.lblCenterFreq.AutoSize = true;
            this.lblCenterFreq.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblCenterFreq.Location = new System.Drawing.Point(7, 50);
            this.lblCenterFreq.Name = "lblCenterFreq";
            this.lblCenterFreq.Size = new System.Drawing.Size(63, 13);
            this.lblCenterFreq.TabIndex = 23;
            this.lblCenterFreq.Text = "Center freq";
            // 
            // cmbMode
            // 
            this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode.DropDownWidth = 110;
            this.cmbMode.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbMode.FormattingEnabled = true;
            this.cmbMode.Items.AddRange(new object[] {
            "CW max",
            "Channel power"});
            this.cmbMode.Location = new System.Drawing.Point(103, 17);
            this.cmbMode.Name = "cmbMode";
            this.cmbMode.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbMode.Size = new System.Drawing.Size(108, 21);
            this.cmbMode.TabIndex = 22;
            this.cmbMode.SelectedIndexChanged += new System.EventHandler(this.cmbMode_SelectedIndexChanged);
            // 
            // lblMode
            // 
            this.lblMode.AutoSize = true;
            this.lblMode.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblMode.Location = new System.Drawing.Point(7, 23);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(72, 13);
            this.lblMode.TabIndex = 0;
            this.lblMode.Text = "Measurement";
            // 
            // lblSpan
            // 
            this.lblSpan.AutoSize = true;
            this.lblSpan.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblSpan.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblSpan.Location = new System.Drawing.Point(7, 104);
            this.lblSpan.Name = "lblSpan";
            this.lblSpan.Size = new System.Drawing.Size(31, 13);
            this.lblSpan.TabIndex = 33;
            this.lblSpan.Text = "Span";
            // 
            // gbxGSGeneralSettings
            // 
            this.gbxGSGeneralSettings.AutoSize = true;
            this.gbxGSGeneralSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxGSGeneralSettings.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.gbxGSGeneralSettings.Controls.Add(this.lblOffset);
            this.gbxGSGeneralSettings.Controls.Add(this.txtOffset);
            this.gbxGSGeneralSettings.Controls.Add(this.txtAverages);
            this.gbxGSGeneralSettings.Controls.Add(this.lblAverages);
            this.gbxGSGeneralSettings.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gbxGSGeneralSettings.Location = new System.Drawing.Point(2, 1);
            this.gbxGSGeneralSettings.Name = "gbxGSGeneralSettings";
            this.gbxGSGeneralSettings.Size = new System.Drawing.Size(217, 84);
            this.gbxGSGeneralSettings.TabIndex = 16;
            this.gbxGSGeneralSettings.TabStop = false;
            this.gbxGSGeneralSettings.Text = "General Settings";
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblOffset.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblOffset.Location = new System.Drawing.Point(7, 48);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(61, 13);
            this.lblOffset.TabIndex = 26;
            this.lblOffset.Text = "Offset (dB)";
            // 
            // txtOffset
            // 
            this.txtOffset.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtOffset.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtOffset.Location = new System.Drawing.Point(102, 43);
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.Size = new System.Drawing.Size(109, 21);
            this.txtOffset.TabIndex = 27;
            this.txtOffset.Text = "0.00";
            this.txtOffset.TextChanged += new System.EventHandler(this.ChangeOffset);
            this.txtOffset.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckKeyPress);
            // 
            // txtAverages
            // 
            this.txtAverages.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtAverages.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtAverages.Location = new System.Drawing.Point(102, 17);
            this.txtAverages.Name = "txtAverages";
            this.txtAverages.Size = new System.Drawing.Size(109, 21);
            this.txtAverages.TabIndex = 15;
            this.txtAverages.Text = "1";
            this.txtAverages.TextChanged += new System.EventHandler(this.ChangeAverages);
            this.txtAverages.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckKeyPress);
            // 
            // lblAverages
            // 
            this.lblAverages.AutoSize = true;
            this.lblAverages.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblAverages.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblAverages.Location = new System.Drawing.Point(7, 21);
            this.lblAverages.Name = "lblAverages";
            this.lblAverages.Size = new System.Drawing.Size(53, 13);
            this.lblAverages.TabIndex = 14;
            this.lblAverages.Text = "Averages";
            // 
            // btnApplyChanges
            // 
            appearance1.BackColor = System.Drawing.Color.SeaGreen;
            appearance1.BackColor2 = System.Drawing.Color.SeaGreen;
            appearance1.BackColorDisabled = System.Drawing.Color.DarkSeaGreen;
            appearance1.BackColorDisabled2 = System.Drawing.Color.DarkSeaGreen;
            appearance1.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance1.BorderColor = System.Drawing.Color.LightGreen;
            appearance1.BorderColor2 = System.Drawing.Color.LightGreen;
            appearance1.BorderColor3DBase = System.Drawing.Color.ForestGreen;
            this.btnApplyChanges.Appearance = appearance1;
            this.btnApplyChanges.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.btnApplyChanges.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnApplyChanges.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.btnApplyChanges.Location = new System.Drawing.Point(11, 88);
            this.btnApplyChanges.Name = "btnApplyChanges";
            appearance2.BackColorDisabled = System.Drawing.Color.FromArgb(192, 255, 192);
            appearance2.BackColorDisabled2 = System.Drawing.Color.FromArgb(192, 255, 192);
            appearance2.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance2.BorderColor = System.Drawing.Color.FromArgb(192, 255, 192);
            appearance2.BorderColor2 = System.Drawing.Color.FromArgb(192, 255, 255);
            appearance2.BorderColor3DBase = System.Drawing.Color.SeaGreen;
            this.btnApplyChanges.PressedAppearance = appearance2;
            this.btnApplyChanges.ShowFocusRect = false;
            this.btnApplyChanges.ShowOutline = false;
            this.btnApplyChanges.Size = new System.Drawing.Size(200, 31);
            this.btnApplyChanges.TabIndex = 21;
            this.btnApplyChanges.Text = "Apply above settings";
            this.btnApplyChanges.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnApplyChanges.Click += new System.EventHandler(this.btnApplyChanges_Click);
            // 
            // gbxGSPowerHunterMode
            // 
            this.gbxGSPowerHunterMode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxGSPowerHunterMode.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.gbxGSPowerHunterMode.Controls.Add(this.chkMinimumPower);
            this.gbxGSPowerHunterMode.Controls.Add(this.lblPHUnits);
            this.gbxGSPowerHunterMode.Controls.Add(this.lblPHRes);
            this.gbxGSPowerHunterMode.Controls.Add(this.cmbPHUnits);
            this.gbxGSPowerHunterMode.Controls.Add(this.txtMinPower);
            this.gbxGSPowerHunterMode.Controls.Add(this.txtStopFreq);
            this.gbxGSPowerHunterMode.Controls.Add(this.cmbPHRes);
            this.gbxGSPowerHunterMode.Controls.Add(this.txtStartFreq);
            this.gbxGSPowerHunterMode.Controls.Add(this.cmbStopFreqUnits);
            this.gbxGSPowerHunterMode.Controls.Add(this.cmbStartFreqUnits);
            this.gbxGSPowerHunterMode.Controls.Add(this.lblMinPower);
            this.gbxGSPowerHunterMode.Controls.Add(this.lblStopFreqUnits);
            this.gbxGSPowerHunterMode.Controls.Add(this.lblStopFreq);
            this.gbxGSPowerHunterMode.Controls.Add(this.lblStrFreqUnits);
            this.gbxGSPowerHunterMode.Controls.Add(this.lblStrtFreq);
            this.gbxGSPowerHunterMode.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gbxGSPowerHunterMode.Location = new System.Drawing.Point(239, 5);
            this.gbxGSPowerHunterMode.Name = "gbxGSPowerHunterMode";
            this.gbxGSPowerHunterMode.Size = new System.Drawing.Size(222, 250);
            this.gbxGSPowerHunterMode.TabIndex = 24;
            this.gbxGSPowerHunterMode.TabStop = false;
            this.gbxGSPowerHunterMode.Text = "Power Hunter Mode";
            // 
            // chkMinimumPower
            // 
            this.chkMinimumPower.AutoSize = true;
            this.chkMinimumPower.Location = new System.Drawing.Point(12, 192);
            this.chkMinimumPower.Name = "chkMinimumPower";
            this.chkMinimumPower.Size = new System.Drawing.Size(118, 17);
            this.chkMinimumPower.TabIndex = 39;
            this.chkMinimumPower.Text = "Set minimum power";
            this.chkMinimumPower.UseVisualStyleBackColor = true;
            this.chkMinimumPower.CheckedChanged += new System.EventHandler(this.chkMinimumPower_CheckedChanged);
            // 
            // lblPHUnits
            // 
            this.lblPHUnits.AutoSize = true;
            this.lblPHUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblPHUnits.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblPHUnits.Location = new System.Drawing.Point(9, 136);
            this.lblPHUnits.Name = "lblPHUnits";
            this.lblPHUnits.Size = new System.Drawing.Size(31, 13);
            this.lblPHUnits.TabIndex = 43;
            this.lblPHUnits.Text = "Units";
            // 
            // cmbPHUnits
            // 
            this.cmbPHUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPHUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbPHUnits.FormattingEnabled = true;
            this.cmbPHUnits.Items.AddRange(new object[] {
            "dBm",
            "nW",
            "uW",
            "mW",
            "W"});
            this.cmbPHUnits.Location = new System.Drawing.Point(115, 131);
            this.cmbPHUnits.Name = "cmbPHUnits";
            this.cmbPHUnits.Size = new System.Drawing.Size(99, 21);
            this.cmbPHUnits.TabIndex = 37;
            this.cmbPHUnits.SelectedIndexChanged += new System.EventHandler(this.cmbUnits_SelectedIndexChanged);
            // 
            // txtMinPower
            // 
            this.txtMinPower.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtMinPower.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtMinPower.Location = new System.Drawing.Point(132, 212);
            this.txtMinPower.Name = "txtMinPower";
            this.txtMinPower.Size = new System.Drawing.Size(78, 21);
            this.txtMinPower.TabIndex = 40;
            this.txtMinPower.Text = "0.0";
            this.txtMinPower.TextChanged += new System.EventHandler(this.MinPowerChange);
            this.txtMinPower.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckKeyPress);
            // 
            // txtStopFreq
            // 
            this.txtStopFreq.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtStopFreq.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtStopFreq.Location = new System.Drawing.Point(115, 75);
            this.txtStopFreq.Name = "txtStopFreq";
            this.txtStopFreq.Size = new System.Drawing.Size(99, 21);
            this.txtStopFreq.TabIndex = 35;
            this.txtStopFreq.Text = "36";
            this.txtStopFreq.TextChanged += new System.EventHandler(this.ChangeStartStopFreq);
            this.txtStopFreq.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckKeyPress);
            // 
            // txtStartFreq
            // 
            this.txtStartFreq.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtStartFreq.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtStartFreq.Location = new System.Drawing.Point(115, 19);
            this.txtStartFreq.Name = "txtStartFreq";
            this.txtStartFreq.Size = new System.Drawing.Size(99, 21);
            this.txtStartFreq.TabIndex = 33;
            this.txtStartFreq.Text = "34";
            this.txtStartFreq.TextChanged += new System.EventHandler(this.ChangeStartStopFreq);
            this.txtStartFreq.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckKeyPress);
            // 
            // cmbStopFreqUnits
            // 
            this.cmbStopFreqUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStopFreqUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbStopFreqUnits.FormattingEnabled = true;
            this.cmbStopFreqUnits.Items.AddRange(new object[] {
            "kHz",
            "MHz",
            "GHz"});
            this.cmbStopFreqUnits.Location = new System.Drawing.Point(115, 103);
            this.cmbStopFreqUnits.Name = "cmbStopFreqUnits";
            this.cmbStopFreqUnits.Size = new System.Drawing.Size(99, 21);
            this.cmbStopFreqUnits.TabIndex = 36;
            this.cmbStopFreqUnits.SelectedIndexChanged += new System.EventHandler(this.ChangeStartStopFreq);
            // 
            // cmbStartFreqUnits
            // 
            this.cmbStartFreqUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStartFreqUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbStartFreqUnits.FormattingEnabled = true;
            this.cmbStartFreqUnits.Items.AddRange(new object[] {
            "kHz",
            "MHz",
            "GHz"});
            this.cmbStartFreqUnits.Location = new System.Drawing.Point(115, 47);
            this.cmbStartFreqUnits.Name = "cmbStartFreqUnits";
            this.cmbStartFreqUnits.Size = new System.Drawing.Size(99, 21);
            this.cmbStartFreqUnits.TabIndex = 34;
            this.cmbStartFreqUnits.SelectedIndexChanged += new System.EventHandler(this.ChangeStartStopFreq);
            // 
            // lblMinPower
            // 
            this.lblMinPower.AutoSize = true;
            this.lblMinPower.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblMinPower.Location = new System.Drawing.Point(23, 215);
            this.lblMinPower.Name = "lblMinPower";
            this.lblMinPower.Size = new System.Drawing.Size(111, 13);
            this.lblMinPower.TabIndex = 0;
            this.lblMinPower.Text = "Minimum power (dBm)";
            // 
            // lblStopFreqUnits
            // 
            this.lblStopFreqUnits.AutoSize = true;
            this.lblStopFreqUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblStopFreqUnits.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblStopFreqUnits.Location = new System.Drawing.Point(9, 108);
            this.lblStopFreqUnits.Name = "lblStopFreqUnits";
            this.lblStopFreqUnits.Size = new System.Drawing.Size(78, 13);
            this.lblStopFreqUnits.TabIndex = 31;
            this.lblStopFreqUnits.Text = "Stop freq units";
            // 
            // lblStopFreq
            // 
            this.lblStopFreq.AutoSize = true;
            this.lblStopFreq.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblStopFreq.Location = new System.Drawing.Point(9, 80);
            this.lblStopFreq.Name = "lblStopFreq";
            this.lblStopFreq.Size = new System.Drawing.Size(52, 13);
            this.lblStopFreq.TabIndex = 0;
            this.lblStopFreq.Text = "Stop freq";
            // 
            // lblStrFreqUnits
            // 
            this.lblStrFreqUnits.AutoSize = true;
            this.lblStrFreqUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblStrFreqUnits.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblStrFreqUnits.Location = new System.Drawing.Point(9, 53);
            this.lblStrFreqUnits.Name = "lblStrFreqUnits";
            this.lblStrFreqUnits.Size = new System.Drawing.Size(80, 13);
            this.lblStrFreqUnits.TabIndex = 31;
            this.lblStrFreqUnits.Text = "Start freq units";
            // 
            // lblStrtFreq
            // 
            this.lblStrtFreq.AutoSize = true;
            this.lblStrtFreq.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblStrtFreq.Location = new System.Drawing.Point(9, 25);
            this.lblStrtFreq.Name = "lblStrtFreq";
            this.lblStrtFreq.Size = new System.Drawing.Size(54, 13);
            this.lblStrtFreq.TabIndex = 0;
            this.lblStrtFreq.Text = "Start freq";
            // 
            // gbxGSChannelMonitor
            // 
            this.gbxGSChannelMonitor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbxGSChannelMonitor.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.gbxGSChannelMonitor.Controls.Add(this.cmbCMResAuto);
            this.gbxGSChannelMonitor.Controls.Add(this.lblCMMeasHold);
            this.gbxGSChannelMonitor.Controls.Add(this.lblCMUnits);
            this.gbxGSChannelMonitor.Controls.Add(this.lblCMRes);
            this.gbxGSChannelMonitor.Controls.Add(this.cmbCMMeasHold);
            this.gbxGSChannelMonitor.Controls.Add(this.cmbCMUnits);
            this.gbxGSChannelMonitor.Controls.Add(this.cmbCMRes);
            this.gbxGSChannelMonitor.Controls.Add(this.cmbCMMode);
            this.gbxGSChannelMonitor.Controls.Add(this.lblMeasurementMode);
            this.gbxGSChannelMonitor.Controls.Add(this.txtCMSpan);
            this.gbxGSChannelMonitor.Controls.Add(this.lblCMSpan);
            this.gbxGSChannelMonitor.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gbxGSChannelMonitor.Location = new System.Drawing.Point(468, 5);
            this.gbxGSChannelMonitor.Name = "gbxGSChannelMonitor";
            this.gbxGSChannelMonitor.Size = new System.Drawing.Size(222, 160);
            this.gbxGSChannelMonitor.TabIndex = 47;
            this.gbxGSChannelMonitor.TabStop = false;
            this.gbxGSChannelMonitor.Text = "Channel Monitor Mode";
            // 
            // lblCMMeasHold
            // 
            this.lblCMMeasHold.AutoSize = true;
            this.lblCMMeasHold.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCMMeasHold.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblCMMeasHold.Location = new System.Drawing.Point(8, 133);
            this.lblCMMeasHold.Name = "lblCMMeasHold";
            this.lblCMMeasHold.Size = new System.Drawing.Size(95, 13);
            this.lblCMMeasHold.TabIndex = 47;
            this.lblCMMeasHold.Text = "Measurement hold";
            // 
            // lblCMUnits
            // 
            this.lblCMUnits.AutoSize = true;
            this.lblCMUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCMUnits.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblCMUnits.Location = new System.Drawing.Point(8, 79);
            this.lblCMUnits.Name = "lblCMUnits";
            this.lblCMUnits.Size = new System.Drawing.Size(31, 13);
            this.lblCMUnits.TabIndex = 43;
            this.lblCMUnits.Text = "Units";
            // 
            // cmbCMMeasHold
            // 
            this.cmbCMMeasHold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCMMeasHold.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbCMMeasHold.FormattingEnabled = true;
            this.cmbCMMeasHold.Items.AddRange(new object[] {
            "Off",
            "On"});
            this.cmbCMMeasHold.Location = new System.Drawing.Point(106, 129);
            this.cmbCMMeasHold.Name = "cmbCMMeasHold";
            this.cmbCMMeasHold.Size = new System.Drawing.Size(109, 21);
            this.cmbCMMeasHold.TabIndex = 45;
            this.cmbCMMeasHold.SelectedIndexChanged += new System.EventHandler(this.cmbHold_SelectedIndexChanged);
            // 
            // cmbCMUnits
            // 
            this.cmbCMUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCMUnits.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbCMUnits.FormattingEnabled = true;
            this.cmbCMUnits.Items.AddRange(new object[] {
            "dBm",
            "nW",
            "uW",
            "mW",
            "W"});
            this.cmbCMUnits.Location = new System.Drawing.Point(106, 74);
            this.cmbCMUnits.Name = "cmbCMUnits";
            this.cmbCMUnits.Size = new System.Drawing.Size(109, 21);
            this.cmbCMUnits.TabIndex = 43;
            this.cmbCMUnits.SelectedIndexChanged += new System.EventHandler(this.cmbUnits_SelectedIndexChanged);
            // 
            // cmbCMMode
            // 
            this.cmbCMMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCMMode.DropDownWidth = 110;
            this.cmbCMMode.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbCMMode.FormattingEnabled = true;
            this.cmbCMMode.Items.AddRange(new object[] {
            "CW max",
            "Channel power"});
            this.cmbCMMode.Location = new System.Drawing.Point(106, 20);
            this.cmbCMMode.Name = "cmbCMMode";
            this.cmbCMMode.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbCMMode.Size = new System.Drawing.Size(109, 21);
            this.cmbCMMode.TabIndex = 41;
            this.cmbCMMode.SelectedIndexChanged += new System.EventHandler(this.cmbMode_SelectedIndexChanged);
            // 
            // lblMeasurementMode
            // 
            this.lblMeasurementMode.AutoSize = true;
            this.lblMeasurementMode.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblMeasurementMode.Location = new System.Drawing.Point(8, 25);
            this.lblMeasurementMode.Name = "lblMeasurementMode";
            this.lblMeasurementMode.Size = new System.Drawing.Size(72, 13);
            this.lblMeasurementMode.TabIndex = 0;
            this.lblMeasurementMode.Text = "Measurement";
            // 
            // txtCMSpan
            // 
            this.txtCMSpan.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtCMSpan.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtCMSpan.Location = new System.Drawing.Point(106, 47);
            this.txtCMSpan.Name = "txtCMSpan";
            this.txtCMSpan.Size = new System.Drawing.Size(109, 21);
            this.txtCMSpan.TabIndex = 42;
            this.txtCMSpan.Text = "0.001";
            this.txtCMSpan.TextChanged += new System.EventHandler(this.ChangeCMSpan);
            this.txtCMSpan.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckKeyPress);
            // 
            // lblCMSpan
            // 
            this.lblCMSpan.AutoSize = true;
            this.lblCMSpan.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCMSpan.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblCMSpan.Location = new System.Drawing.Point(8, 52);
            this.lblCMSpan.Name = "lblCMSpan";
            this.lblCMSpan.Size = new System.Drawing.Size(62, 13);
            this.lblCMSpan.TabIndex = 33;
            this.lblCMSpan.Text = "Span (MHz)";
            // 
            // cmbCMRes
            // 
            this.cmbCMRes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCMRes.Enabled = true;
            this.cmbCMRes.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbCMRes.FormattingEnabled = true;
            this.cmbCMRes.Items.AddRange(new object[] {
            "High",
            "Med",
            "Low"});
            this.cmbCMRes.Location = new System.Drawing.Point(106, 102);
            this.cmbCMRes.Name = "cmbCMRes";
            this.cmbCMRes.Size = new System.Drawing.Size(108, 21);
            this.cmbCMRes.TabIndex = 29;
            this.cmbCMRes.SelectedIndexChanged += new System.EventHandler(this.cmbResolution_SelectedIndexChanged);
            // 
            // lblCMRes
            // 
            this.lblCMRes.AutoSize = true;
            this.lblCMRes.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblCMRes.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblCMRes.Location = new System.Drawing.Point(8, 106);
            this.lblCMRes.Name = "lblCMRes";
            this.lblCMRes.Size = new System.Drawing.Size(57, 13);
            this.lblCMRes.TabIndex = 47;
            this.lblCMRes.Text = "Resolution";
            // 
            // cmbPHRes
            // 
            this.cmbPHRes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPHRes.Enabled = true;
            this.cmbPHRes.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbPHRes.FormattingEnabled = true;
            this.cmbPHRes.Items.AddRange(new object[] {
            "High",
            "Med",
            "Low"});
            this.cmbPHRes.Location = new System.Drawing.Point(115, 161);
            this.cmbPHRes.Name = "cmbPHRes";
            this.cmbPHRes.Size = new System.Drawing.Size(99, 21);
            this.cmbPHRes.TabIndex = 29;
            this.cmbPHRes.SelectedIndexChanged += new System.EventHandler(this.cmbResolution_SelectedIndexChanged);
            // 
            // lblPHRes
            // 
            this.lblPHRes.AutoSize = true;
            this.lblPHRes.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblPHRes.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.lblPHRes.Location = new System.Drawing.Point(9, 166);
            this.lblPHRes.Name = "lblPHRes";
            this.lblPHRes.Size = new System.Drawing.Size(57, 13);
            this.lblPHRes.TabIndex = 47;
            this.lblPHRes.Text = "Resolution";
            // 
            // cmbCMResAuto
            // 
            this.cmbCMResAuto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCMResAuto.Enabled = false;
            this.cmbCMResAuto.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.cmbCMResAuto.FormattingEnabled = true;
            this.cmbCMResAuto.Items.AddRange(new object[] {
            "Auto"});
            this.cmbCMResAuto.Location = new System.Drawing.Point(106, 102);
            this.cmbCMResAuto.Name = "cmbCMResAuto";
            this.cmbCMResAuto.Size = new System.Drawing.Size(108, 21);
            this.cmbCMResAuto.TabIndex = 48;
            this.cmbCMResAuto.SelectedIndex = 0;
            // 
            // GSSetupMenuControl
            // 
            this.Controls.Add(this.gbxGSChannelMonitor);
            this.Controls.Add(this.gbxGSPowerHunterMode);
            this.Controls.Add(this.splitContainer1);
            this.Name = "GSSetupMenuControl";
            this.Size = new System.Drawing.Size(696, 538);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.gbxGSContinuousMode.ResumeLayout(false);
            this.gbxGSContinuousMode.PerformLayout();
            this.gbxGSGeneralSettings.ResumeLayout(false);
            this.gbxGSGeneralSettings.PerformLayout();
            this.gbxGSPowerHunterMode.ResumeLayout(false);
            this.gbxGSPowerHunterMode.PerformLayout();
            this.gbxGSChannelMonitor.ResumeLayout(false);
            this.gbxGSChannelMonitor.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
