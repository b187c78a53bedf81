/*
 * Setup panel for a USB power sensor. It switches the visible group boxes between continuous, time
 * slot, scope, list, hybrid and arrow layouts, and turns each mode change into numbered commands.
 * The set* methods stop sampling and queue commands straight to the sensor through
 * Qcontroller.EnqueueToSensor, keyed by currentSensorID, and most of them also raise
 * UpgradeMainFormEvent so the main window mirrors the change; the setup* methods only rebuild the
 * layout and raise the event. All commands are written into one shared issueCmd, so any field not
 * reassigned keeps its last value. Leave handlers check only that a field parses and restore the
 * stored setting from MainForm.ActiveSensorSettings on failure, while change handlers flag the
 * Apply button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Data.OleDb;


namespace USBPowerMeter
{
	public partial class SetupMenuControl : UserControl
	{
        /// <summary>
        /// Raised with a command for the main window to pass on (sender is the command), when a
        /// list file is to be loaded, and when the list results are to be saved.
        /// </summary>
        public event EventHandler UpgradeMainFormEvent;
        public event EventHandler LoadListTableEvent;
        public event EventHandler SaveListTableEvent;

        // Sensor modes, as the Mode property numbers its group boxes
        public int CONTINUOUS_AVG_MODE = 0;
        public int TIME_SLOT_MODE = 1;
        public int SCOPE_MODE = 2;
        public int LIST_MODE = 3;
        public int HYBRID_MODE = 4;
        /// <summary>
        /// Arrow mode is numbered 100, outside the 0 to 4 range of the others; setupArrowMode
        /// stores it in Mode but never sends it to the sensor. All of these are public fields, not
        /// constants, so a caller can reassign them.
        /// </summary>
        public int ARROW_MODE = 100;
        // Trigger source index of the external trigger (TriggerMenuControl.EXTERNAL_TRG)
        private int EXTERNAL_TRIGGER_MODE = 2;

        /// <summary>
        /// Only SingleSensor is tested in this panel: in that display mode, pressing Enter in a
        /// numeric box applies the settings at once.
        /// </summary>
        public SensorMode DisplayMode = SensorMode.Default;
        /// <summary>
        /// Target of every EnqueueToSensor call in this panel; set it through UpdateSensorID before
        /// calling a set*Mode method so the commands reach the intended sensor.
        /// </summary>
        public int currentSensorID;
        public string sensorType;
        public bool listDone;
        private int armtyp;
        private int modGroup;
        private EventArgs e = EventArgs.Empty;
        /// <summary>
        /// One command object reused for every send, to the sensor and to the main window alike.
        /// Several paths change only cmdCode and integerParam, so doubleParam and stringParam carry
        /// whatever the previous command put there unless the code resets them.
        /// </summary>
        MainForm.cmdParam issueCmd = new MainForm.cmdParam();

        // Limits of the selected sensor model, set by UpdateSensorName
        private double dFreqMin = 0.01;             //GHz
        private double dFreqMax = 18;               //GHz
        private int iAveragesMin = 1;
        private int iAveragesMax = 1024;
        private double dOffsetMin = -100;           //dB
        private double dOffsetMax = 100;            //dB
        private double dApertureMin = 0.01;         //mSecs
        private double dApertureMax = 1000;         //mSecs
        private double dSlotWidthMin = 0.01;        //mSecs
        private double dSlotWidthMax = 1000;        //mSecs
        private int iSlotNumMin = 1;
        private int iSlotNumMax = 128;
        private double dStartExclMax = 1000;        //mSecs
        private double dEndExclMax = 1000;          //mSecs
        private double dScopeMin = 0.01;            //mSecs
        private double dScopeMax = 1000;            //mSecs
        private int iBucketMin = 1;
        private int iBucketMax = 1000;
        private int iFloatMemoryMax = 65536;
        /// <summary>
        /// Sample periods in microseconds for internal and external triggering on each edge.
        /// UpdateSensorName resets them to these defaults for every model and recomputes them for
        /// the BB models from the stored rates.
        /// </summary>
        private double dSampletimeInternalPos = 6.82880;    //uSecs
        private double dSampletimeInternalNeg = 6.82880;
        private double dSampleTimeExternalPos = 7.33470;
        private double dSampleTimeExternalNeg = 7.33470;
        /// <summary>
        /// Rates as passed to UpdateBBSamplings, read only by UpdateSensorName; a zero rate means
        /// the default period is kept for that edge and source.
        /// </summary>
        private int internalSamplingPos;
        private int internalSamplingNeg;
        private int externalSamplingPos;
        private int externalSamplingNeg;

        public SetupMenuControl()
        {
            this.InitializeComponent();
        }

        private void SetupMenuControl_Load(object sender, EventArgs e)
        {
            // The general settings layout is built before the list trigger edge default is set.
            GeneralSettingMenuMode();
            // Rising, as the trigger panel's edge box starts; Load List sends this index.
            cmbListTriggerEdge.SelectedIndex = 0;
        }

        public void UpdateSensorID(int id)
        {
            currentSensorID = id;
        }

        /// <summary>
        /// Sampling rates of the BB sensors, used by UpdateSensorName for their sample times.
        /// </summary>
        public void UpdateBBSamplings(String sensor, int intSamplesPos, int intSamplesNeg, int extSamplesPos, int extSamplesNeg)
        {
            // The sensor argument is not read. These rates take effect only at the next
            // UpdateSensorName call for a BB model, so that call has to follow this one.
            internalSamplingPos = intSamplesPos;
            internalSamplingNeg = intSamplesNeg;
            externalSamplingPos = extSamplesPos;
            externalSamplingNeg = extSamplesNeg;
        }

        /// <summary>
        /// Sets the sensor type and the limits that the field checks use for that model.
        /// </summary>
        public void UpdateSensorName(String sensor)
        {
            // Offset, aperture, slot, exclusion, scope and bucket limits are not touched here and
            // keep their initial values for every model.
            sensorType = sensor;
            // dFreqMin, iAveragesMax and the sample times are reset first, so that moving from one
            // model to another leaves none of the previous model's values behind; dFreqMax needs
            // no reset because every case assigns it.
            dFreqMin = 0.01;
            iAveragesMax = 1024;
            dSampletimeInternalPos = dSampletimeInternalNeg = 6.82880;
            dSampleTimeExternalPos = dSampleTimeExternalNeg = 7.33470;
            // Each known model gets its frequency range in GHz. Any unlisted name falls to the
            // default case, which gives 0.01 to 18 GHz.
            switch (sensorType)
            {
                case "MA24103A":
                    dFreqMin = 0.025;
                    dFreqMax = 1;
                    break;
                case "MA24104A":
                    dFreqMin = 0.6;
                    dFreqMax = 4;
                    break;
                case "MA24105A":
                    dFreqMin = 0.35;
                    dFreqMax = 4;
                    break;
                case "MA24106A":
                    dFreqMin = 0.05;
                    dFreqMax = 6;
                    break;
                case "MA24108A":
                case "NI USB-5680":
                    dFreqMax = 8;
                    break;
                case "MA24126A":
                    dFreqMax = 26;
                    break;
                case "MA24240A":
                    dFreqMax = 40;
                    break;
                // These models share the larger averaging limit and the BB sample-time handling
                // below.
                case "MA24208A":
                case "NI USB-5684":
                case "MA24218A":
                case "NI USB-5683":
                case "MA24330A":
                case "MA24331A":
                case "MA24340A":
                case "MA24341A":
                case "MA24350A":
                case "MA24351A":
                    // For MA24208A and NI USB-5684 the ceiling is 8. For MA243xx names it is the
                    // two characters after "MA243": for "MA24340A", Substring(5, 2) is "40", so
                    // dFreqMax becomes 40. Every other name in this group, such as "MA24218A",
                    // gets 18.
                    dFreqMax = (sensorType == "MA24208A" || sensorType == "NI USB-5684") ? 8 : (sensorType.StartsWith("MA243") ? Double.Parse(sensorType.Substring(5, 2)) : 18);
                    iAveragesMax = 65536;
                    // 7.632 µs is the fallback for any edge or trigger source whose stored rate is
                    // zero.
                    dSampletimeInternalPos = dSampletimeInternalNeg = dSampleTimeExternalPos = dSampleTimeExternalNeg = 7.63200;
                    // The period in µs is one over the rate times one million, worked in float
                    // precision. A rate of 100000 gives 1 / 100000 * 1000000 = 10 µs.
                    if (internalSamplingPos != 0)
                        dSampletimeInternalPos = 1 / (float)internalSamplingPos * 1000000;
                    if (internalSamplingNeg != 0)
                        dSampletimeInternalNeg = 1 / (float)internalSamplingNeg * 1000000;
                    if (externalSamplingPos != 0)
                        dSampleTimeExternalPos = 1 / (float)externalSamplingPos * 1000000;
                    if (externalSamplingNeg != 0)
                        dSampleTimeExternalNeg = 1 / (float)externalSamplingNeg * 1000000;
                    break;
                default:
                    dFreqMax = 18;
                    break;
            }
        }

        public void UpdateArrow2DutyCycle(string dutyCycle)
        {
            // No parsing is done here; txtArrowDuty_Leave checks the format only when focus leaves
            // the box.
            txtArrowDuty.Text = dutyCycle;
        }

        /// <summary>
        /// Stops sampling, shows the time slot groups and sends the time slot mode to the sensor.
        /// </summary>
        public void setSlotMode()
        {
            // Command 20 with SampleMode.Stop is queued before anything else, so the sensor is
            // stopped before it receives the new mode.
            issueCmd.cmdCode = 20;
            issueCmd.integerParam = (int)DataControl.SampleMode.Stop;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            // setupSlotMode switches the layout, sets Mode and raises the main-window events. Only
            // after that is the mode queued to the sensor.
            setupSlotMode();
            btnApplyChanges.BackColor = Color.GhostWhite;
            issueCmd.cmdCode = 1;
            // Mode was set to TIME_SLOT_MODE by setupSlotMode, so 1 is sent here.
            issueCmd.integerParam = Mode;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
        }

        /// <summary>
        /// Shows the time slot groups and sends the time slot graph mode and averaging reset through
        /// UpgradeMainFormEvent.
        /// </summary>
        public void setupSlotMode()
        {
            gbxAveraging.Visible = true;
            gbxAveraging.Dock = DockStyle.Fill;
            gbxListModeGeneral.Visible = false;
            btnApplyChanges.Visible = true;

            Mode = TIME_SLOT_MODE;

            gbxContAvgMode.Visible = false;
            gbxTslotMode.Visible = true;
            gbxScopeMode.Visible = false;
            gbxListMode.Visible = false;
            gbxArrowMode.Visible = false;
            gbxTslotMode.Dock = DockStyle.Fill;
            // Only the scope layouts enable the gates and fences checkbox.
            chkbxEnableGatesFences.Enabled = false;
            // doubleParam and stringParam are not reset here, so the main window receives whatever
            // the previous command left in them.
            issueCmd.cmdCode = 1;
            issueCmd.integerParam = TIME_SLOT_MODE;
            // The event is invoked without a null check, so a handler must be attached before any
            // method that raises it runs; otherwise the call throws NullReferenceException.
            UpgradeMainFormEvent(issueCmd, e);
            issueCmd.cmdCode = 19;
            issueCmd.integerParam = (int)DataControl.AveragingReset.Auto;
            UpgradeMainFormEvent(issueCmd, e);
            lblAutoAvgSrc.Text = "Autoavgsrc (Slot)";
            // The auto-average source controls are only turned on here, never off. When
            // AutoAverageType is 0 they keep whatever state they had.
            if (AutoAverageType != 0)
            {
                txtAutoAvgSrc.Enabled = true;
                lblAutoAvgSrc.Enabled = true;
            }
        }

        /// <summary>
        /// Scope counterpart of setSlotMode. It queues the mode itself rather than calling
        /// setupScopeMode, also sets computed averaging on the sensor, and caps the average count
        /// to the scope memory.
        /// </summary>
        public void setScopeMode()
		{
			issueCmd.cmdCode = 20;
			issueCmd.integerParam = (int)DataControl.SampleMode.Stop;
			issueCmd.doubleParam = 0;
			issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
			gbxAveraging.Visible = true;
			gbxAveraging.Dock = DockStyle.Fill;

			gbxListModeGeneral.Visible = false;
			btnApplyChanges.Visible = true;
			btnApplyChanges.BackColor = Color.GhostWhite;

			Mode = SCOPE_MODE;

			gbxContAvgMode.Visible = false;
			gbxTslotMode.Visible = false;
			gbxScopeMode.Visible = true;
			gbxListMode.Visible = false;
			gbxArrowMode.Visible = false;
			gbxScopeMode.Dock = DockStyle.Fill;
			chkbxEnableGatesFences.Enabled = true;
            // For these ten models, command 74 goes to both the main window and the sensor.
            // integerParam still holds the Stop value from the command above, and doubleParam is
            // 0.
            if (sensorType == "MA24218A" || sensorType == "NI USB-5683" || sensorType == "MA24208A" || sensorType == "NI USB-5684" || sensorType == "MA24330A" || sensorType == "MA24331A" || sensorType == "MA24340A" || sensorType == "MA24341A" || sensorType == "MA24350A" || sensorType == "MA24351A")
			{
				issueCmd.cmdCode = 74;
				issueCmd.doubleParam = 0; 
				UpgradeMainFormEvent(issueCmd, e);
				Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
			}
            //SetMode
            issueCmd.cmdCode = 1;
            issueCmd.integerParam = Mode;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            // If queueing the mode returns -1, the method exits with the layout already switched
            // to scope. In that case no averaging commands are sent and the label is left
            // unchanged.
            if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                return;
            //ComputeAvg    
            issueCmd.cmdCode = 16;
            issueCmd.integerParam = (int)DataControl.Averaging.Computed;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            AutoAvgSrc = 1;
            //ResetAvg
            issueCmd.cmdCode = 19;
            issueCmd.integerParam = (int)DataControl.AveragingReset.Auto;
            // The Auto reset and the Single sample mode that follows are raised only to the main
            // window; this method does not queue them to the sensor.
            UpgradeMainFormEvent(issueCmd, e);
            issueCmd.cmdCode = 1;
            issueCmd.integerParam = (int)DataControl.SampleMode.Single;
            UpgradeMainFormEvent(issueCmd, e);

            if (sensorType == "MA24218A" || sensorType == "NI USB-5683" || sensorType == "MA24208A" || sensorType == "NI USB-5684" || sensorType == "MA24330A" || sensorType == "MA24331A" || sensorType == "MA24340A" || sensorType == "MA24341A" || sensorType == "MA24350A" || sensorType == "MA24351A")
            {
                // The cap keeps AverageCount times ScopeNumPoints within iFloatMemoryMax, using
                // integer division. With 200 points the cap is 65536 / 200 = 327, so a count of
                // 1024 becomes 327 and command 13 passes it to the main window. ScopeNumPoints
                // must be nonzero here, or the division throws.
                if(AverageCount > iFloatMemoryMax/ScopeNumPoints)
			    {
				    AverageCount = iFloatMemoryMax/ScopeNumPoints;
				    issueCmd.cmdCode = 13;
				    issueCmd.integerParam = AverageCount;
				    UpgradeMainFormEvent(issueCmd,e);
			    }
            }

            //For CW sensors like MP1xx and URPR1xx in Scope mode 10/03/06
		    issueCmd.cmdCode = 19;
		    // This Forced reset comes after the Auto reset above, so the main window receives
		    // both, with Forced last.
		    issueCmd.integerParam = (int)DataControl.AveragingReset.Forced;
		    UpgradeMainFormEvent(issueCmd,e);
			
			lblAutoAvgSrc.Text = "Autoavgsrc (Point)";
			if(AutoAverageType != 0)
			{
				txtAutoAvgSrc.Enabled = true;
				lblAutoAvgSrc.Enabled = true;
			}
		}
		/// <summary>
		/// Layout-only version of setScopeMode. It shows the same group boxes and sends command 74
		/// for the same models, but sends no stop, no mode and no averaging command to the sensor,
		/// and applies no average cap. The main window gets Single sample mode and an Auto reset.
		/// </summary>
		public void setupScopeMode()
		{
			gbxAveraging.Visible = true;
			gbxAveraging.Dock = DockStyle.Fill;

			gbxListModeGeneral.Visible = false;
			btnApplyChanges.Visible = true;

			Mode = SCOPE_MODE;

			gbxContAvgMode.Visible = false;
			gbxTslotMode.Visible = false;
			gbxScopeMode.Visible = true;
			gbxListMode.Visible = false;
			gbxArrowMode.Visible = false;
			gbxScopeMode.Dock = DockStyle.Fill;
			chkbxEnableGatesFences.Enabled = true;
            if (sensorType == "MA24218A" || sensorType == "NI USB-5683" || sensorType == "MA24208A" || sensorType == "NI USB-5684" || sensorType == "MA24330A" || sensorType == "MA24331A" || sensorType == "MA24340A" || sensorType == "MA24341A" || sensorType == "MA24350A" || sensorType == "MA24351A")
			{
				issueCmd.cmdCode = 74;
				issueCmd.doubleParam = 0; 
				UpgradeMainFormEvent(issueCmd, e);
				// This is the only command setupScopeMode queues to the sensor itself.
				Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
			}
			
			issueCmd.cmdCode = 1;
			issueCmd.integerParam = (int)DataControl.SampleMode.Single;
			UpgradeMainFormEvent(issueCmd, e);
			
            issueCmd.cmdCode = 19;
			issueCmd.integerParam =	(int)DataControl.AveragingReset.Auto;
			UpgradeMainFormEvent(issueCmd, e);
			lblAutoAvgSrc.Text = "Autoavgsrc (Point)";
			if(AutoAverageType != 0)
			{
				txtAutoAvgSrc.Enabled = true;
				lblAutoAvgSrc.Enabled = true;
			}
		}
		/// <summary>
		/// Stops sampling, switches to the list layout, and queues list mode and a forced averaging
		/// reset to the sensor. Unlike setupListMode, it hides the general settings box and the
		/// Apply button and raises no event to the main window.
		/// </summary>
		public void setListMode()
		{
			issueCmd.cmdCode = 20;
			issueCmd.integerParam = (int)DataControl.SampleMode.Stop;
			issueCmd.doubleParam = 0;
			issueCmd.stringParam = "";
			Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

			gbxAveraging.Visible = false;
			gbxGSGeneralSettings.Visible = false;
			gbxListModeGeneral.Visible = true;
			gbxListModeGeneral.Dock = DockStyle.Fill;
			btnApplyChanges.Visible = false;

			Mode = LIST_MODE;

			gbxContAvgMode.Visible = false;
			gbxTslotMode.Visible = false;
			gbxScopeMode.Visible = false;
			gbxListMode.Visible = true;
			gbxArrowMode.Visible = false;
			gbxListMode.Dock = DockStyle.Fill;
			
			//SetMode
			issueCmd.cmdCode = 1;
			issueCmd.integerParam = Mode;
			issueCmd.doubleParam = 0;
			issueCmd.stringParam = "";
			// If the mode cannot be queued (-1), the forced reset is not sent.
			if(Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                return;
			//ResetAvg
			issueCmd.cmdCode = 19;
			issueCmd.integerParam = (int)DataControl.AveragingReset.Forced;
			Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
		}

		/// <summary>
		/// Layout-only list switch. It keeps the Apply button visible and tells the main window,
		/// not the sensor, about list mode and a forced reset.
		/// </summary>
		public void setupListMode()
		{
			gbxAveraging.Visible = false;
			gbxListModeGeneral.Visible = true;
			gbxListModeGeneral.Dock = DockStyle.Fill;
			btnApplyChanges.Visible = true;
			Mode = LIST_MODE;
			gbxContAvgMode.Visible = false;
			gbxTslotMode.Visible = false;
			gbxScopeMode.Visible = false;
			gbxListMode.Visible = true;
			gbxArrowMode.Visible = false;
			gbxListMode.Dock = DockStyle.Fill;

			issueCmd.cmdCode = 1;
			issueCmd.integerParam = LIST_MODE;
			UpgradeMainFormEvent(issueCmd,e);
			issueCmd.cmdCode = 19;
			issueCmd.integerParam = (int)DataControl.AveragingReset.Forced;
			UpgradeMainFormEvent(issueCmd,e);
		}

		public void setContinuousMode()
		{
			// The general layout is restored first. The stop, mode and computed-averaging steps
			// then follow in the same order as in setScopeMode.
			GeneralSettingMenuMode();

			issueCmd.cmdCode = 20;
			issueCmd.integerParam = (int)DataControl.SampleMode.Stop;
			issueCmd.doubleParam = 0;
			issueCmd.stringParam = "";
			Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
			gbxAveraging.Visible = true;
			gbxAveraging.Dock = DockStyle.Fill;
			gbxListModeGeneral.Visible = false;
			btnApplyChanges.Visible = true;
			btnApplyChanges.BackColor = Color.GhostWhite;

			Mode = CONTINUOUS_AVG_MODE;

			gbxContAvgMode.Visible = true;
			gbxTslotMode.Visible = false;
			gbxScopeMode.Visible = false;
			gbxListMode.Visible = false;
			gbxArrowMode.Visible = false;
			gbxContAvgMode.Dock = DockStyle.Fill;
			chkbxEnableGatesFences.Enabled = false;
			issueCmd.cmdCode = 1;
			issueCmd.integerParam = Mode;
			issueCmd.doubleParam = 0;
			issueCmd.stringParam = "";
			if(Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                return;
			issueCmd.cmdCode = 16;
			issueCmd.integerParam = (int)DataControl.Averaging.Computed;
			issueCmd.doubleParam = 0;
			issueCmd.stringParam = "";
			Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

			// The Default reset is sent twice: once queued to the sensor, then raised to the main
			// window with the same issueCmd.
			AutoAvgSrc = 1;
			issueCmd.cmdCode = 19;
			issueCmd.integerParam = (int)DataControl.AveragingReset.Default;
			issueCmd.doubleParam = 0;
			issueCmd.stringParam = "";
			Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
			issueCmd.cmdCode = 19;
			issueCmd.integerParam = (int)DataControl.AveragingReset.Default;
			UpgradeMainFormEvent(issueCmd,e);
			issueCmd.cmdCode = 1;
			issueCmd.integerParam = (int)DataControl.SampleMode.Default;
			UpgradeMainFormEvent(issueCmd,e);

			// In this layout the auto-average source box and label are disabled whatever
			// AutoAverageType is, and the label loses its (Slot) or (Point) suffix.
			txtAutoAvgSrc.Enabled = false;
			lblAutoAvgSrc.Text = "Autoavgsrc";
			lblAutoAvgSrc.Enabled = false;
		}

		/// <summary>
		/// Layout-only counterpart of setContinuousMode. Nothing is queued to the sensor; only the
		/// Default reset and Default sample mode are raised to the main window.
		/// </summary>
		public void setupContinuousMode()
		{
			GeneralSettingMenuMode();

			gbxAveraging.Visible = true;
			gbxAveraging.Dock = DockStyle.Fill;
			gbxListModeGeneral.Visible = false;
			btnApplyChanges.Visible = true;

			Mode = CONTINUOUS_AVG_MODE;

			gbxContAvgMode.Visible = true;
			gbxTslotMode.Visible = false;
			gbxScopeMode.Visible = false;
			gbxListMode.Visible = false;
			gbxArrowMode.Visible = false;
			gbxContAvgMode.Dock = DockStyle.Fill;
			chkbxEnableGatesFences.Enabled = false;
			issueCmd.cmdCode = 19;
			issueCmd.integerParam = (int)DataControl.AveragingReset.Default;
			UpgradeMainFormEvent(issueCmd,e);
			issueCmd.cmdCode = 1;
			issueCmd.integerParam = (int)DataControl.SampleMode.Default;
			UpgradeMainFormEvent(issueCmd,e);

			txtAutoAvgSrc.Enabled = false;
			lblAutoAvgSrc.Text = "Autoavgsrc";
			lblAutoAvgSrc.Enabled = false;
		}
		/// <summary>
		/// Stores ARROW_MODE in Mode, but the commands it raises carry SampleMode.Default, not 100.
		/// gbxAveraging is hidden at first and shown again further down, so it ends visible.
		/// </summary>
		public void setupArrowMode()
		{
			Arrow2GeneralSettingMenuMode();

			gbxAveraging.Visible = false;
			gbxAveraging.Dock = DockStyle.Fill;
			gbxListModeGeneral.Visible = false;
			btnApplyChanges.Visible = true;

			Mode = ARROW_MODE;

			gbxContAvgMode.Visible = false;
			gbxTslotMode.Visible = false;
			gbxScopeMode.Visible = false;
			gbxListMode.Visible = false;
			gbxArrowMode.Visible = true;
			gbxAveraging.Visible = true;
			gbxArrowMode.Dock = DockStyle.Fill;
			chkbxEnableGatesFences.Enabled = false;
			issueCmd.cmdCode = 19;
			issueCmd.integerParam = (int)DataControl.AveragingReset.Default;
			UpgradeMainFormEvent(issueCmd,e);
			issueCmd.cmdCode = 1;
			issueCmd.integerParam = (int)DataControl.SampleMode.Default;
			UpgradeMainFormEvent(issueCmd,e);

			txtAutoAvgSrc.Enabled = false;
			lblAutoAvgSrc.Text = "Autoavgsrc";
			lblAutoAvgSrc.Enabled = false;
		}

		/// <summary>
		/// Shows the arrow and averaging boxes together with the modulation selector and the Zero
		/// button, and hides the Apply button. It neither sets Mode nor sends any command, so the
		/// current mode and the sensor are left as they are.
		/// </summary>
		public void setupSingleSensorArrowMode()
		{
			Arrow2GeneralSettingMenuMode();

			lblModType.Visible = true;
			cmbModulation.Visible = true;
			gbxListModeGeneral.Visible = false;
			gbxContAvgMode.Visible = false;
			gbxTslotMode.Visible = false;
			gbxScopeMode.Visible = false;
			gbxListMode.Visible = false;
			gbxGSGeneralSettings.Visible = false;
			chkbxEnableGatesFences.Enabled = false;
			btnZero.Visible = true;
			btnApplyChanges.Visible = false;
			gbxArrowMode.Visible = true;
			gbxAveraging.Visible = true;
			gbxArrowMode.Dock = DockStyle.Fill;
			gbxAveraging.Dock = DockStyle.Fill;
			txtAutoAvgSrc.Enabled = false;
			lblAutoAvgSrc.Text = "Autoavgsrc";
			lblAutoAvgSrc.Enabled = false;
		}

		/// <summary>
		/// Uses the continuous-averaging box for HYBRID_MODE. Only the Default sample mode is
		/// raised to the main window, with no averaging reset.
		/// </summary>
		public void setupHybridMode()
		{
			gbxAveraging.Visible = true;
			gbxAveraging.Dock = DockStyle.Fill;

			gbxListModeGeneral.Visible = false;
			btnApplyChanges.Visible = true;

			Mode = HYBRID_MODE;

			gbxContAvgMode.Visible = true;
			gbxTslotMode.Visible = false;
			gbxScopeMode.Visible = false;
			gbxListMode.Visible = false;
			gbxArrowMode.Visible = false;
			gbxArrowMode.Dock = DockStyle.Fill;
			chkbxEnableGatesFences.Enabled = false;
			issueCmd.cmdCode = 1;
			issueCmd.integerParam = (int)DataControl.SampleMode.Default;
			UpgradeMainFormEvent(issueCmd, e);

			txtAutoAvgSrc.Enabled = false;
			lblAutoAvgSrc.Text = "Autoavgsrc";
			lblAutoAvgSrc.Enabled = false;
		}

		/// <summary>
		/// The Leave handlers below all follow one pattern. Each parses only to check the format in
		/// the current culture, with no range check against the limit fields. On failure it logs,
		/// takes focus back, selects the text, shows a message, then puts back the stored value
		/// from MainForm.ActiveSensorSettings. A valid entry is left as typed.
		/// </summary>
		private void tbxNumSlots_Leave(object sender, EventArgs e)
		{
			try
			{
				// int.Parse rejects decimals, so "2.5" counts as invalid and the stored slot count
				// comes back.
				int.Parse(tbxNumSlots.Text);
			}
			catch
			{
                LogForm.LogStatement("# of slots: invalid format");
				tbxNumSlots.Focus();
				if (!String.IsNullOrEmpty(tbxNumSlots.Text))
				{
					tbxNumSlots.SelectionStart = 0;
					tbxNumSlots.SelectionLength = tbxNumSlots.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				// The restored text replaces the selected bad entry, so the box shows the stored
				// value once the message closes.
				tbxNumSlots.Text = MainForm.ActiveSensorSettings.tsltnum.ToString();
			}
		}

		private void tbxSlotWidth_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(tbxSlotWidth.Text);
			}
			catch
			{
                LogForm.LogStatement("Slot Width: invalid format");
				tbxSlotWidth.Focus();
				if (!String.IsNullOrEmpty(tbxSlotWidth.Text))
				{
					tbxSlotWidth.SelectionStart = 0;
					tbxSlotWidth.SelectionLength = tbxSlotWidth.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				tbxSlotWidth.Text = MainForm.ActiveSensorSettings.tsltwdth.ToString();
			}
		}

		private void tbxExclusionStart_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(tbxExclusionStart.Text);
			}
			catch
			{
                LogForm.LogStatement("Slot Exclusion Start: invalid format");
				tbxExclusionStart.Focus();
				if (!String.IsNullOrEmpty(tbxExclusionStart.Text))
				{
					tbxExclusionStart.SelectionStart = 0;
					tbxExclusionStart.SelectionLength = tbxExclusionStart.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				tbxExclusionStart.Text = MainForm.ActiveSensorSettings.tsltexs.ToString();
			}
		}

		private void tbxExclusionEnd_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(tbxExclusionEnd.Text);
			}
			catch
			{
                LogForm.LogStatement("Slot Exclusion End: invalid format");
				tbxExclusionEnd.Focus();
				if (!String.IsNullOrEmpty(tbxExclusionEnd.Text))
				{
					tbxExclusionEnd.SelectionStart = 0;
					tbxExclusionEnd.SelectionLength = tbxExclusionEnd.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				tbxExclusionEnd.Text = MainForm.ActiveSensorSettings.tsltexe.ToString();
			}
		}

		private void tbxApertureTime_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(tbxApertureTime.Text);
			}
			catch
			{
                LogForm.LogStatement("Aperture Time: invalid format");
				tbxApertureTime.Focus();
				if (!String.IsNullOrEmpty(tbxApertureTime.Text))
				{
					tbxApertureTime.SelectionStart = 0;
					tbxApertureTime.SelectionLength = tbxApertureTime.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				tbxApertureTime.Text = MainForm.ActiveSensorSettings.aperture.ToString();
			}
		}

		/// <summary>
		/// Unlike the slot fields, a valid duty cycle is applied at once through
		/// ApplySingleSensorSettings. That call sits inside the try, so any exception it throws is
		/// also caught here: it is logged as a format error and the stored cwduty is restored.
		/// </summary>
		private void tbxDutyCycle_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(tbxDutyCycle.Text);
				ApplySingleSensorSettings();
			}
			catch
			{
				tbxDutyCycle.Focus();
				if (!String.IsNullOrEmpty(tbxDutyCycle.Text))
				{
					tbxDutyCycle.SelectionStart = 0;
					tbxDutyCycle.SelectionLength = tbxDutyCycle.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
                LogForm.LogStatement("Duty Cycle: invalid format");
				tbxDutyCycle.Text = MainForm.ActiveSensorSettings.cwduty.ToString();
			}
		}

		/// <summary>
		/// Applied on leave like the duty cycle, but a whole number is required, so "10.0" is
		/// rejected.
		/// </summary>
		private void tbxNumAverages_Leave(object sender, EventArgs e)
		{
			try
			{
				int.Parse(tbxNumAverages.Text);
				ApplySingleSensorSettings();
			}
			catch
			{
                LogForm.LogStatement("Number of Averages: invalid format");
				tbxNumAverages.Focus();
				if (!String.IsNullOrEmpty(tbxNumAverages.Text))
				{
					tbxNumAverages.SelectionStart = 0;
					tbxNumAverages.SelectionLength = tbxNumAverages.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				tbxNumAverages.Text = MainForm.ActiveSensorSettings.averages.ToString();
			}
		}

		/// <summary>
		/// Applied on leave like the duty cycle. The range set by UpdateSensorName is not checked
		/// in this handler, only the format.
		/// </summary>
		private void tbxFrequency_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(tbxFrequency.Text);
				ApplySingleSensorSettings();
			}
			catch
			{
                LogForm.LogStatement("Frequency: Invalid Frequency format");
				tbxFrequency.Focus();
				if (!String.IsNullOrEmpty(tbxFrequency.Text))
				{
					tbxFrequency.SelectionStart = 0;
					tbxFrequency.SelectionLength = tbxFrequency.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				tbxFrequency.Text = MainForm.ActiveSensorSettings.frequency.ToString();
			}
		}

		/// <summary>
		/// Offsets are in dB and may be negative; a leading minus sign passes both the key filter
		/// and double.Parse.
		/// </summary>
		private void txtOffset_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(txtOffset.Text);
			}
			catch
			{
                LogForm.LogStatement("Offset: Invalid offset format");
				txtOffset.Focus();
				if (!String.IsNullOrEmpty(txtOffset.Text))
				{
					txtOffset.SelectionStart = 0;
					txtOffset.SelectionLength = txtOffset.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				txtOffset.Text = MainForm.ActiveSensorSettings.offset.ToString();
			}
		}

        private void tbxCollectionPeriod_Leave(object sender, EventArgs e)
        {
			try
            {
                double.Parse(tbxCollectionPeriod.Text);
            }
            catch
            {
                LogForm.LogStatement("Collection Period: invalid format");
				tbxCollectionPeriod.Focus();
				if (!String.IsNullOrEmpty(tbxCollectionPeriod.Text))
				{
					tbxCollectionPeriod.SelectionStart = 0;
					tbxCollectionPeriod.SelectionLength = tbxCollectionPeriod.Text.Length;
				}
                MessageBox.Show("Invalid parameter passed!","Field error");
				tbxCollectionPeriod.Text = MainForm.ActiveSensorSettings.period.ToString();
            }
		}

		private void tbxScopePoints_Leave(object sender, EventArgs e)
		{
			try
			{
				int.Parse(tbxScopePoints.Text);
			}
			catch
			{
                LogForm.LogStatement("# of Points: invalid format");
				tbxScopePoints.Focus();
				if (!String.IsNullOrEmpty(tbxScopePoints.Text))
				{
					tbxScopePoints.SelectionStart = 0;
					tbxScopePoints.SelectionLength = tbxScopePoints.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				tbxScopePoints.Text = MainForm.ActiveSensorSettings.numScopePoints.ToString();
			}
		}

		/// <summary>
		/// Gate and fence bounds are only checked for format here. Whether they can be used is
		/// controlled by the checkbox that the mode methods enable or disable.
		/// </summary>
		private void txtGateStart_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(txtGateStart.Text);
			}
			catch
			{
                LogForm.LogStatement("Gate Start: invalid format");
				txtGateStart.Focus();
				if (!String.IsNullOrEmpty(txtGateStart.Text))
				{
					txtGateStart.SelectionStart = 0;
					txtGateStart.SelectionLength = txtGateStart.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				txtGateStart.Text = MainForm.ActiveSensorSettings.gatestart.ToString();
			}
		}
		
		private void txtGateEnd_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(txtGateEnd.Text);
			}
			catch
			{
                LogForm.LogStatement("Gate End: invalid format");
				txtGateEnd.Focus();
				if (!String.IsNullOrEmpty(txtGateEnd.Text))
				{
					txtGateEnd.SelectionStart = 0;
					txtGateEnd.SelectionLength = txtGateEnd.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				txtGateEnd.Text = MainForm.ActiveSensorSettings.gateend.ToString();
			}
		}

		private void txtFenceStart_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(txtFenceStart.Text);
			}
			catch
			{
                LogForm.LogStatement("Fence Start: invalid format");
				txtFenceStart.Focus();
				if (!String.IsNullOrEmpty(txtFenceStart.Text))
				{
					txtFenceStart.SelectionStart = 0;
					txtFenceStart.SelectionLength = txtFenceStart.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				txtFenceStart.Text = MainForm.ActiveSensorSettings.fencestart.ToString();
			}
		}
		
		private void txtFenceEnd_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(txtFenceEnd.Text);
			}
			catch
			{
                LogForm.LogStatement("Fence End: invalid format");
				txtFenceEnd.Focus();
				if (!String.IsNullOrEmpty(txtFenceEnd.Text))
				{
					txtFenceEnd.SelectionStart = 0;
					txtFenceEnd.SelectionLength = txtFenceEnd.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				txtFenceEnd.Text = MainForm.ActiveSensorSettings.fenceend.ToString();
			}
		}
		
		/// <summary>
		/// Restores the same cwduty setting as tbxDutyCycle, but this box is not applied on leave.
		/// </summary>
		private void txtArrowDuty_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(txtArrowDuty.Text);
			}
			catch
			{
                LogForm.LogStatement("Duty Cycle: invalid format");
				txtArrowDuty.Focus();
				if (!String.IsNullOrEmpty(txtArrowDuty.Text))
				{
					txtArrowDuty.SelectionStart = 0;
					txtArrowDuty.SelectionLength = txtArrowDuty.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				txtArrowDuty.Text = MainForm.ActiveSensorSettings.cwduty.ToString();
			}
		}
		
		/// <summary>
		/// Accepts any value double.Parse accepts in the current culture, fractions included.
		/// </summary>
		private void txtAutoAvgSrc_Leave(object sender, EventArgs e)
		{
			try
			{
				double.Parse(txtAutoAvgSrc.Text);
			}
			catch
			{
                LogForm.LogStatement("Auto Avg Src: invalid format");
				txtAutoAvgSrc.Focus();
				if (!String.IsNullOrEmpty(txtAutoAvgSrc.Text))
				{
					txtAutoAvgSrc.SelectionStart = 0;
					txtAutoAvgSrc.SelectionLength = txtAutoAvgSrc.Text.Length;
				}
				MessageBox.Show("Invalid parameter passed!","Field error");
				txtAutoAvgSrc.Text = MainForm.ActiveSensorSettings.autoAvgSrc.ToString();
			}
		}

		/// <summary>
		/// Shared key filter for the numeric boxes. Enter applies single-sensor settings first, and
		/// since Enter is a control character it is never blocked.
		/// </summary>
		private void numeric_TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (this.DisplayMode == SensorMode.SingleSensor && e.KeyChar == '\r')
				this.ApplySingleSensorSettings();
			// Keys pass only if they are control keys, digits, or the current culture's decimal
			// separator or negative sign. With a comma separator, for example, '.' is swallowed.
			// Convert.ToChar needs each of those culture strings to be exactly one character, or
			// it throws.
			if (!Char.IsControl(e.KeyChar)
				&& !Char.IsDigit(e.KeyChar)
				&& e.KeyChar != Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
				&& e.KeyChar != Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NegativeSign))
			{
				// Handled drops the key before it reaches the box. Pasted text does not pass
				// through KeyPress, so the Leave handlers still parse the field.
				e.Handled = true;
			}
		}

		private void txtArrowDuty_TextChanged(object sender, EventArgs e)
		{
			// This handler and the other TextChanged and SelectedIndexChanged handlers below call
			// EnableOrDisableApplyButton(true) on any edit, without comparing against the stored
			// setting.
			EnableOrDisableApplyButton(true);
		}

		private void tbxNumSlots_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void tbxSlotWidth_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void tbxExclusionStart_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void tbxExclusionEnd_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void tbxApertureTime_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void tbxDutyCycle_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void tbxNumAverages_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void tbxFrequency_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void txtOffset_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void tbxCollectionPeriod_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void tbxScopePoints_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void txtGateStart_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void txtGateEnd_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void txtFenceStart_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void txtFenceEnd_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void txtAutoAvgSrc_TextChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void cmbUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void cmbView_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}
		private void cmbAvgType_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void cmbRange_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
			// Range changes are flagged and also applied immediately, as relative mode changes are
			// below.
			ApplySingleSensorSettings();
		}

		private void cmbResolution_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void cmbAperture_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableOrDisableApplyButton(true);
		}

		private void cmbAvgMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 enables the count box and disables the auto-average source. Any other index
			// disables the count box and, outside continuous mode, enables the auto-average
			// source. For example, index 1 in scope mode enables txtAutoAvgSrc, while in
			// continuous mode that box is left as it was.
			EnableOrDisableApplyButton(true);

			if (this.cmbAvgMode.SelectedIndex != 0)
			{
				this.tbxNumAverages.Enabled = false;
				if (this.Mode != CONTINUOUS_AVG_MODE)
				{
					this.txtAutoAvgSrc.Enabled = true;
					this.lblAutoAvgSrc.Enabled = true;
				}
			}
			else
			{
				this.tbxNumAverages.Enabled = true;
				this.txtAutoAvgSrc.Enabled = false;
				this.lblAutoAvgSrc.Enabled = false;
			}
		}

		private void cmbHold_SelectedIndexChanged(object sender, EventArgs e)
		{
			
			// Unlike the other combo boxes, Apply is flagged only when Hold differs from the
			// stored MainForm.ActiveSensorSettings.hold, so reselecting the stored value flags
			// nothing.
			if (MainForm.ActiveSensorSettings.hold != this.Hold)
				EnableOrDisableApplyButton(true);
		}

		private void cmbRelativeMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Relative mode, like range, is applied immediately rather than waiting for the Apply
			// button.
			EnableOrDisableApplyButton(true);
			ApplySingleSensorSettings();
		}
	}
}
