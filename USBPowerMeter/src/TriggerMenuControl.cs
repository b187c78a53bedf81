/*
 * Provides a trigger settings panel that turns its fields into a sequence of sensor commands. The
 * panel reads the fields, checks them against limits for the current model, and queues the
 * commands. The owner chooses a model through UpdateSensorName, and passes sampling rates to
 * UpdateBBSamplings for some models. These calls set the index constants, limits, sample times,
 * visible fields and combo entries that every later check and property reads. The typed properties
 * translate between control text or combo indices and sensor values, and they remap the indices
 * for the one model whose combos are cut to two entries. The apply button rounds the fields,
 * validates them in order and compares each value with MainForm.ActiveSensorSettings. It then
 * queues standby, the changed parameters and an arm command through Qcontroller for the current
 * sensor ID.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;
using System.Data;
using System.Text;
using System.Resources;
using System.Globalization;

namespace USBPowerMeter
{
    public class TriggerMenuControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Holds the model string last passed to UpdateBBSamplings or UpdateSensorName. The
        /// properties, LimitDigits, the click handler and the source handler all branch on it, and
        /// the static helpers take it as their model argument.
        /// </summary>
        public string sensorType;
        /// <summary>
        /// CONTINUOUS_TRG, INTERNAL_TRG and EXTERNAL_TRG are compared with TrigSource and are also
        /// sent as the source parameter. Every model case in UpdateSensorName sets them to 0, 1 and
        /// 2. Before any model is set all three are 0, so source index 0 compares equal to each of
        /// them.
        /// </summary>
        public int CONTINUOUS_TRG;
        public int INTERNAL_TRG;
        public int EXTERNAL_TRG;
        /// <summary>
        /// These hold combo indices and are set per model in UpdateSensorName. Until that runs they
        /// are all 0.
        /// </summary>
        public int ARM_AUTO;
        public int ARM_SINGLE;
        public int ARM_MULTI;
        public int ARM_STANDBY;
        /// <summary>
        /// The level limits are compared with the entered level after the active offset is added to
        /// each one, so the accepted band moves with the offset. Known models set the maximum to 20
        /// and the minimum to -20, or to -35 for the ten hysteresis models.
        /// </summary>
        private double dTrgLvlMax;
        private double dTrgLvlMin;
        /// <summary>
        /// Hysteresis limits are used only for models that show hysteresis. This maximum starts at
        /// 10 so the check has a bound before any model is set.
        /// </summary>
        private double dTrgHystMax = 10;
        /// <summary>
        /// The hysteresis minimum starts at 0. Until a model with hysteresis limits is set, the
        /// hysteresis check therefore accepts 0 to 10.
        /// </summary>
        private double dTrgHystMin;
        /// <summary>
        /// Both apply paths check the delay limits. They stay 0 until a known model is selected, so
        /// before then only a delay of exactly 0 passes.
        /// </summary>
        private double dTrgDlyMax;
        private double dTrgDlyMin;
        /// <summary>
        /// Only the twelve-model case in UpdateSensorName sets the holdoff limits. Until such a
        /// model is chosen both are 0, so the range check then accepts only a holdoff of 0.
        /// </summary>
        private double dTrgHoldDlyMax;
        private double dTrgHoldDlyMin;
        /// <summary>
        /// These per-source sample times feed the samples-per-point check in btnTrigger_Click. The
        /// Neg value is used when the entered delay is negative, and the Pos value otherwise.
        /// </summary>
        private double dSampleTimeInternalPos;
        private double dSampleTimeInternalNeg;
        private double dSampleTimeExternalPos;
        private double dSampleTimeExternalNeg;
        /// <summary>
        /// These are the sampling rates stored by UpdateBBSamplings. A rate of zero means the fixed
        /// sample time set in UpdateSensorName is kept for that direction.
        /// </summary>
        private int internalSamplingPos;
        private int internalSamplingNeg;
        private int externalSamplingPos;
        private int externalSamplingNeg;
        /// <summary>
        /// This ID is passed to every Qcontroller.EnqueueToSensor call in this class. It stays 0
        /// until UpdateSensorID is called.
        /// </summary>
        private int currentSensorID;
        /// <summary>
        /// The timeout is in seconds and is compared with the delay after multiplying by 1000.
        /// </summary>
        private int TimeOut = 10;
        /// <summary>
        /// One command object is reused for every queued command. Each use sets all four fields
        /// before it is enqueued.
        /// </summary>
        MainForm.cmdParam issueCmd = new MainForm.cmdParam();
        /// <summary>
        /// This is the designer container. Dispose disposes it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox gbxTrigger;
        private ComboBox CBoxTriggerNoise;
        private Label lblNoise;
        private TextBox tbxTrigDelay;
        private Label label26;
        private ComboBox cmbEdge;
        private Label label27;
        private TextBox tbxTrigLevel;
        private Label lblLevel;
        private ComboBox cmbArmType;
        private Label lblArmType;
        private ComboBox cmbSource;
        private Label lblSource;
        /// <summary>
        /// This is the apply button. Text and selection handlers enable it, btnTrigger_Click
        /// disables it before validating, and the owner can set it through Arm.
        /// </summary>
        private Infragistics.Win.Misc.UltraButton btnTrigger;
        private TextBox tbxTrigHysteresis;
        private Label lblHysteresis;
        private TextBox tbxTrigHolddly;
        private Label lblTrigHolddly;

        /// <summary>
        /// Builds and wires the controls. The model-dependent fields keep their initial values
        /// until UpdateSensorName runs.
        /// </summary>
        public TriggerMenuControl()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Stores the ID that every queued command is addressed to. It changes no panel field and
        /// no limit.
        /// </summary>
        public void UpdateSensorID(int id)
        {
            currentSensorID = id;
        }
        /// <summary>
        /// UpdateSensorName reads these sampling rates when it works out sample times. So this
        /// method has to run before UpdateSensorName for the rates to take effect. Models outside
        /// this list get zero rates, which leaves the fixed defaults in use.
        /// </summary>
        public void UpdateBBSamplings(String sensor, int intSamplesPos, int intSamplesNeg, int extSamplesPos, int extSamplesNeg)
        {
            // sensorType is written here as well, but UpdateSensorName writes it again, so the
            // panel ends up using the value given to that method.
            sensorType = sensor;
            // The ten models listed here are the same ten whose sample times UpdateSensorName
            // derives from rates. For any other model the rates passed in are discarded and stored
            // as 0.
            switch (sensorType)
            {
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
                    internalSamplingPos = intSamplesPos;
                    internalSamplingNeg = intSamplesNeg;
                    externalSamplingPos = extSamplesPos;
                    externalSamplingNeg = extSamplesNeg;
                    break;
                default:
                    internalSamplingPos = 0;
                    internalSamplingNeg = 0;
                    externalSamplingPos = 0;
                    externalSamplingNeg = 0;
                    break;
            }
        }
        /// <summary>
        /// Every call first resets hysteresis and holdoff to hidden and disabled, and noise to
        /// visible. Then the model-specific case turns back on only what that model supports.
        /// Unknown models keep the reset state and the limits from the previous model.
        /// </summary>
        public void UpdateSensorName(String sensor)
        {
            // sensorType is set before anything below reads TrigSource, so the property already
            // applies the new model's index mapping.
            sensorType = sensor;
            lblHysteresis.Visible = false;
            tbxTrigHysteresis.Visible = false;
            tbxTrigHysteresis.Enabled = false;
            CBoxTriggerNoise.Visible = true;
            lblNoise.Visible = true;
            lblTrigHolddly.Visible = false;
            tbxTrigHolddly.Visible = false;
            tbxTrigHolddly.Enabled = false;
            switch (sensorType)
            {
                // These two models show noise and level but no hysteresis or holdoff. This case
                // sets no hysteresis or holdoff limits, so those keep whatever the previous model
                // set.
                case "MA24108A":
                case "MA24126A":
                    //default
                    CONTINUOUS_TRG = 0;
                    INTERNAL_TRG = 1;
                    EXTERNAL_TRG = 2;
                    ARM_AUTO = 0;
                    ARM_SINGLE = 1;
                    ARM_MULTI = 2;
                    ARM_STANDBY = 3;
                    dTrgLvlMax = 20;                //dBm
                    dTrgLvlMin = -20;               //dBm
                    // Delay limits are in milliseconds, from -5 to 10000. The error message
                    // repeats these numbers.
                    dTrgDlyMax = 10000;             //mSecs
                    dTrgDlyMin = -5;                //mSecs
                    // These are fixed sample times. The internal and external values differ, and
                    // none of them depends on the rates from UpdateBBSamplings.
                    dSampleTimeInternalPos = 6.82880;
                    dSampleTimeInternalNeg = 6.82880;
                    dSampleTimeExternalPos = 7.33470;
                    dSampleTimeExternalNeg = 7.33470;
                    // Noise and level are enabled here whatever source is selected.
                    // cmbSource_SelectedIndexChanged adjusts them again on the next change of
                    // source.
                    CBoxTriggerNoise.Enabled = true;
                    lblNoise.Enabled = true;
                    lblLevel.Enabled = true;
                    tbxTrigLevel.Enabled = true;
                    // Entries are inserted at fixed positions so that each combo index matches its
                    // constant again. Source gets Internal at index 1. Arm type gets Auto at index
                    // 0 and Multiple at index 2. The Contains checks stop a repeat call from
                    // adding duplicates.
                    if (!cmbSource.Items.Contains("Internal"))
                    {
                        // If the previous model removed these entries, putting them back restores
                        // the three-entry source list and four-entry arm list that the constants
                        // assume.
                        cmbSource.Items.Insert(1, "Internal");
                    }
                    if (!cmbArmType.Items.Contains("Auto"))
                    {
                        cmbArmType.Items.Insert(0, "Auto");
                    }
                     if (!cmbArmType.Items.Contains("Multiple"))
                    {
                        cmbArmType.Items.Insert(2, "Multiple");
                    }
                    break;
                // This model works with two source entries and two arm entries. Level and noise
                // are disabled whatever the selection, and all four sample times are 1000.
                case "MA24240A":
                    //default
                    CONTINUOUS_TRG = 0;
                    INTERNAL_TRG = 1;
                    EXTERNAL_TRG = 2;
                    ARM_AUTO = 0;
                    ARM_SINGLE = 1;
                    ARM_MULTI = 2;
                    ARM_STANDBY = 3;
                    dTrgLvlMax = 20;                //dBm
                    dTrgLvlMin = -20;               //dBm
                    dTrgDlyMax = 10000;             //mSecs
                    dTrgDlyMin = -5;                //mSecs
                    dSampleTimeInternalPos = 1000.0;
                    dSampleTimeInternalNeg = 1000.0;
                    dSampleTimeExternalPos = 1000.0;
                    dSampleTimeExternalNeg = 1000.0;
                    CBoxTriggerNoise.Enabled = false;
                    lblNoise.Enabled = false;
                    lblLevel.Enabled = false;
                    tbxTrigLevel.Enabled = false;
                    // This model's combos are reduced to two entries each. That is why TrigSource
                    // and TrigArmType translate between indices 0/1 and the trigger and arm
                    // constants when this model is active.
                    if (cmbSource.Items.Contains("Internal"))
                    {
                        // Removing entries shifts the later entries down. This leaves indices 0
                        // and 1 in each combo, which the TrigSource and TrigArmType mappings
                        // translate.
                        cmbSource.Items.Remove("Internal");
                    }
                    if (cmbArmType.Items.Contains("Auto")) 
                    {
                        cmbArmType.Items.Remove("Auto");
                    }
                     if (cmbArmType.Items.Contains("Multiple"))
                    {
                        cmbArmType.Items.Remove("Multiple");
                    }
                    break;
                // Twelve models share this setup. It adds hysteresis limits of 0 to 10 and holdoff
                // limits of 0 to 10000 to the common values. The subset test below then changes
                // the sample times, level floor and visible fields for ten of them.
                case "NI USB-5681":
                case "MA24118A":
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
                    //default
                    CONTINUOUS_TRG = 0;
                    INTERNAL_TRG = 1;
                    EXTERNAL_TRG = 2;
                    ARM_AUTO = 0;
                    ARM_SINGLE = 1;
                    ARM_MULTI = 2;
                    ARM_STANDBY = 3;
                    dTrgLvlMax = 20;                //dBm
                    dTrgLvlMin = -20;               //dBm
                    dTrgHystMax = 10;               //dBm
                    dTrgHystMin = 0;                //dBm
                    dTrgDlyMax = 10000;             //mSecs
                    dTrgDlyMin = -5;                //mSecs
                    // Holdoff ranges from 0 to 10000. A holdoff of 0 turns off the minimum-holdoff
                    // check.
                    dTrgHoldDlyMax = 10000;         //mSecs
                    dTrgHoldDlyMin = 0;
                    // These fixed sample times stay only for the two models outside the subset
                    // below, because the subset overwrites all four.
                    dSampleTimeInternalPos = 6.82880;
                    dSampleTimeInternalNeg = 6.82880;
                    dSampleTimeExternalPos = 7.33470;
                    dSampleTimeExternalNeg = 7.33470;
                    CBoxTriggerNoise.Enabled = true;
                    lblNoise.Enabled = true;
                    // TrigSource reads the current combo selection. When the model changes, the
                    // level field is enabled only if Internal is already selected.
                    if (TrigSource == INTERNAL_TRG)
                    {
                        lblLevel.Enabled = true;
                        tbxTrigLevel.Enabled = true;
                    }
                    // Re-inserting matters when the previous model was the two-entry one. Without
                    // these entries the combo indices would not line up with INTERNAL_TRG and the
                    // arm constants.
                    if (!cmbSource.Items.Contains("Internal"))
                    {
                        cmbSource.Items.Insert(1, "Internal");
                    }
                    if (!cmbArmType.Items.Contains("Auto"))
                    {
                        cmbArmType.Items.Insert(0, "Auto");
                    }
                     if (!cmbArmType.Items.Contains("Multiple"))
                    {
                        cmbArmType.Items.Insert(2, "Multiple");
                    }
                    // The models below use rate-derived sample times, a lower level floor of -35,
                    // and hysteresis and holdoff fields instead of noise.
                    if (sensorType == "MA24218A" || sensorType == "NI USB-5683" || sensorType == "MA24208A" || sensorType == "NI USB-5684" ||
                        sensorType == "MA24330A" || sensorType == "MA24331A" || sensorType == "MA24340A" || sensorType == "MA24341A" || sensorType == "MA24350A" || sensorType == "MA24351A")
                    {
                        // 7.632 is the fallback for any rate of zero. Each of the four directions
                        // takes either a rate-derived value or this default on its own.
                        dSampleTimeInternalPos = 7.63200;
                        dSampleTimeInternalNeg = 7.63200;
                        dSampleTimeExternalPos = 7.63200;
                        dSampleTimeExternalNeg = 7.63200;
                        // The sample time is 1,000,000 divided by the rate, computed in float and
                        // then stored as a double. For example, a rate of 125000 gives 8. A higher
                        // rate gives a shorter sample time and so more samples per scope point.
                        if (internalSamplingPos != 0)
                            dSampleTimeInternalPos = 1 / (float)internalSamplingPos * 1000000;
                        if (internalSamplingNeg != 0)
                            dSampleTimeInternalNeg = 1 / (float)internalSamplingNeg * 1000000;
                        if (externalSamplingPos != 0)
                            dSampleTimeExternalPos = 1 / (float)externalSamplingPos * 1000000;
                        if (externalSamplingNeg != 0)
                            dSampleTimeExternalNeg = 1 / (float)externalSamplingNeg * 1000000;
                        // The lower floor widens the accepted level band. With an offset of 0 it
                        // becomes -35 to 20 instead of -20 to 20.
                        dTrgLvlMin = -35;               //dBm
                        // Noise is hidden and hysteresis and holdoff are shown, but their Enabled
                        // state still follows the selected source.
                        CBoxTriggerNoise.Visible = false;
                        lblNoise.Visible = false;
                        lblHysteresis.Visible = true;
                        tbxTrigHysteresis.Visible = true;
                        lblTrigHolddly.Visible = true;
                        tbxTrigHolddly.Visible = true;
                        if (TrigSource == INTERNAL_TRG)
                        {
                            lblHysteresis.Enabled = true;
                            tbxTrigHysteresis.Enabled = true;
                        }
                        // Holdoff stays disabled for a continuous source and is enabled for any
                        // other source.
                        if (TrigSource == CONTINUOUS_TRG) { }
                        else
                            tbxTrigHolddly.Enabled = true;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// This is the trigger timeout in seconds. Both apply paths reject any delay that is at
        /// least the timeout times 1000. The setter stores any value without checking it.
        /// </summary>
        public int timeout
        {
            get { return TimeOut; }
            set { TimeOut = value; }
        }
        /// <summary>
        /// The selected edge index is sent unchanged as the edge parameter and compared with the
        /// stored edge. The edge combo holds two entries, and the ComboBox throws if the setter is
        /// given an index outside its list.
        /// </summary>
        public int TrigEdge
        {
            get { return cmbEdge.SelectedIndex; }
            set { cmbEdge.SelectedIndex = value; }
        }
        /// <summary>
        /// This only lets the owner enable or disable the apply button.
        /// </summary>
        public bool Arm
        {
            set { btnTrigger.Enabled = value; }
        }
        /// <summary>
        /// For every model other than the two-entry one, the arm constants equal the combo
        /// positions, so the index is returned as is.
        /// </summary>
        public int TrigArmType
        {
            get 
            {
                // For MA24240A only two arm entries remain. Index 0 maps to ARM_SINGLE and any
                // other index maps to ARM_STANDBY. The setter applies the reverse mapping, so any
                // value other than ARM_SINGLE selects index 1.
                if (sensorType == "MA24240A")
                {
                    if (cmbArmType.SelectedIndex == 0)
                        return ARM_SINGLE;
                    else
                        return ARM_STANDBY;
                }
                else
                    return cmbArmType.SelectedIndex; 
            }
            // Setting a new index fires cmbArmType_SelectedIndexChanged, which re-enables the
            // apply button.
            set 
            {
                if (sensorType == "MA24240A")
                {
                    if (value == ARM_SINGLE)
                        cmbArmType.SelectedIndex = 0;
                    else
                        cmbArmType.SelectedIndex = 1;
                }
                else
                    cmbArmType.SelectedIndex = value; 
            }
        }
        /// <summary>
        /// Both directions use the current culture, so text written by the setter parses back under
        /// the same culture.
        /// </summary>
        public double TrigLevel
        {
            // Double.Parse throws if the text is empty or not a number. The Leave handlers catch
            // this and restore the last value applied to the sensor.
            get { return Double.Parse(tbxTrigLevel.Text); }
            set { tbxTrigLevel.Text = value.ToString(); }
        }
        /// <summary>
        /// The click handler and LimitDigits parse this field for every model except the two-entry
        /// one, even when UpdateSensorName has hidden it.
        /// </summary>
        public double TrigHysteresis
        {
            get { return Double.Parse(tbxTrigHysteresis.Text); }
            set { tbxTrigHysteresis.Text = value.ToString(); }
        }
        public int TrigNoise
        {
            // The noise combo is zero-based, but the sensor value starts at 1. With no selection,
            // index -1 reads as 0.
            get { return CBoxTriggerNoise.SelectedIndex + 1; }
            set { CBoxTriggerNoise.SelectedIndex = value - 1; }
        }
        /// <summary>
        /// The delay is in milliseconds and may be negative. Its sign chooses which sample time the
        /// samples-per-point check uses, and a negative value enables the collection-time checks.
        /// </summary>
        public double TrigDelay
        {
            get { return Double.Parse(tbxTrigDelay.Text); }
            set { tbxTrigDelay.Text = value.ToString(); }
        }
        /// <summary>
        /// The holdoff is in milliseconds. A value of 0 skips both the negative-delay rule and the
        /// minimum-holdoff rule in btnTrigger_Click.
        /// </summary>
        public double TrigHoldoffDelay
        {
            get { return Double.Parse(tbxTrigHolddly.Text); }
            set { tbxTrigHolddly.Text = value.ToString(); }
        }
        /// <summary>
        /// UpdateSensorName, the source handler and both apply paths read TrigSource, so its value
        /// is only right once sensorType names the current model.
        /// </summary>
        public int TrigSource
        {
            get 
            {
                // For MA24240A, index 0 is continuous and every other index maps to EXTERNAL_TRG,
                // because this model has no Internal entry.
                if (sensorType == "MA24240A")
                {
                    if (cmbSource.SelectedIndex == 0)
                        return CONTINUOUS_TRG;
                    else
                        return EXTERNAL_TRG;
                }
                else
                    return cmbSource.SelectedIndex; 
            }
            // A change of index fires cmbSource_SelectedIndexChanged, which resets the arm type
            // and the enabled fields. The click handler relies on this when it restores the stored
            // source.
            set 
            {
                if (sensorType == "MA24240A")
                {
                    if (value == CONTINUOUS_TRG)
                        cmbSource.SelectedIndex = 0;
                    else
                        cmbSource.SelectedIndex = 1;
                }
                else
                    cmbSource.SelectedIndex = value; 
            }
        }

        /// <summary>
        /// When the field loses focus, an entry that does not parse is logged and reported. Focus
        /// is returned to the field and the text is replaced with the sensor's current level.
        /// </summary>
        private void tbxTrigLevel_Leave(object sender, System.EventArgs e)
        {
            // Only whether the text parses matters here, and the parsed value is dropped.
            // TrigLevel reads the text again when the settings are applied.
            try
            {
                Double.Parse(tbxTrigLevel.Text);
            }
            catch
            {
                LogForm.LogStatement("Trigger Level: invalid entry or format");
                tbxTrigLevel.Focus();
                if (!string.IsNullOrEmpty(tbxTrigLevel.Text))
                {
                    tbxTrigLevel.SelectionStart = 0;
                    tbxTrigLevel.SelectionLength = tbxTrigLevel.Text.Length;
                }

                MessageBox.Show("Invalid parameter passed!", "Field error");
                // Writing the stored value fires TextChanged, which re-enables the apply button.
                tbxTrigLevel.Text = MainForm.ActiveSensorSettings.trglvl.ToString();
            }
        }

        /// <summary>
        /// Follows the same pattern as tbxTrigLevel_Leave, but restores the stored hysteresis. The
        /// range is checked only on apply.
        /// </summary>
        private void tbxTrigHysteresis_Leave(object sender, System.EventArgs e)
        {
            try
            {
                Double.Parse(tbxTrigHysteresis.Text);
            }
            catch
            {
                LogForm.LogStatement("Trigger Hysteresis: invalid entry or format");
                tbxTrigHysteresis.Focus();
                if (!string.IsNullOrEmpty(tbxTrigHysteresis.Text))
                {
                    tbxTrigHysteresis.SelectionStart = 0;
                    tbxTrigHysteresis.SelectionLength = tbxTrigHysteresis.Text.Length;
                }

                MessageBox.Show("Invalid parameter passed!", "Field error");
                tbxTrigHysteresis.Text = MainForm.ActiveSensorSettings.trghyst.ToString();
            }
        }

        /// <summary>
        /// Follows the same pattern, restoring the stored delay. The delay range and its relation
        /// to the collection time are checked only on apply.
        /// </summary>
        private void tbxTrigDelay_Leave(object sender, System.EventArgs e)
        {
            try
            {
                Double.Parse(tbxTrigDelay.Text);
            }
            catch
            {
                LogForm.LogStatement("Trigger Delay: invalid entry or format");
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }

                MessageBox.Show("Invalid parameter passed!", "Field error");
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
            }
        }

        /// <summary>
        /// Follows the same pattern, restoring the stored holdoff. Its range and the
        /// minimum-holdoff rule are checked only on apply.
        /// </summary>
        private void tbxTrigHolddly_Leave(object sender, System.EventArgs e)
        {
            try
            {
                Double.Parse(tbxTrigHolddly.Text);
            }
            catch
            {
                LogForm.LogStatement("Trigger holdoff: invalid entry or format");
                tbxTrigHolddly.Focus();
                if (!string.IsNullOrEmpty(tbxTrigHolddly.Text))
                {
                    tbxTrigHolddly.SelectionStart = 0;
                    tbxTrigHolddly.SelectionLength = tbxTrigHolddly.Text.Length;
                }

                MessageBox.Show("Invalid parameter passed!", "Field error");
                tbxTrigHolddly.Text = MainForm.ActiveSensorSettings.trgholddly.ToString();
            }
        }

        /// <summary>
        /// Only control keys, digits, the current culture's decimal separator and negative sign get
        /// through. Pasted text still reaches the field, so the Leave handlers parse it again.
        /// </summary>
        private void numeric_TextBox_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Allow only: control keys (BackSpace, etc.), digits, + or - signs and decimal delimiter.
            if (!char.IsControl(e.KeyChar)
                && !char.IsDigit(e.KeyChar)
                && e.KeyChar != Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
                && e.KeyChar != Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NegativeSign))
            {
                // Discard the character.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Any edit re-enables the apply button. The button is turned off again once a set of
        /// settings has been queued.
        /// </summary>
        public void cmbArmType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.btnTrigger.Enabled = true;
        }

        /// <summary>
        /// This also fires when a setter, a Leave handler or LimitDigits writes the text, so writes
        /// from code re-enable the button as well as typing.
        /// </summary>
        public void tbxTrigLevel_TextChanged(object sender, System.EventArgs e)
        {
            this.btnTrigger.Enabled = true;
        }

        /// <summary>
        /// Fires on user selection and also when TrigEdge or the load handler sets the index.
        /// </summary>
        public void cmbEdge_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.btnTrigger.Enabled = true;
        }

        public void tbxTrigDelay_TextChanged(object sender, System.EventArgs e)
        {
            this.btnTrigger.Enabled = true;
        }

        /// <summary>
        /// This handler is wired to the holdoff field's TextChanged event.
        /// </summary>
        private void tbxTrigHoldoff_TextChanged(object sender, System.EventArgs e)
        {
            this.btnTrigger.Enabled = true;
        }

        private void tbxTrigHysteresis_TextChanged(object sender, System.EventArgs e)
        {
            this.btnTrigger.Enabled = true;
        }

        /// <summary>
        /// Fires on user selection and also when TrigNoise is set.
        /// </summary>
        public void CBoxTriggerNoise_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.btnTrigger.Enabled = true;
        }

        /// <summary>
        /// This applies the panel to the sensor. It rounds the fields, runs the range and mode
        /// checks in order and stops at the first failure, restoring that field from the active
        /// settings. Then it queues standby, the changed parameters and the arm command.
        /// </summary>
        private void btnTrigger_Click(object sender, System.EventArgs e)
        {
            // Rounding runs before any check, so the checks and the queued commands all see the
            // rounded values.
            LimitDigits();

            //If trigger arm on standby but there has been no trigger setup, then throw up warning and ignore single trigger call.
            int oldArmType = MainForm.ActiveSensorSettings.armtyp;
            // The call is ignored only when standby is both requested and already active, the
            // source is triggered, and the source has not changed. Changing the source with
            // standby selected still goes through.
            if (TrigArmType == ARM_STANDBY && oldArmType == ARM_STANDBY && TrigSource != CONTINUOUS_TRG && TrigSource == MainForm.ActiveSensorSettings.trgsrc)
            {
                // Returning here leaves the button enabled, because it has not been disabled yet,
                // so the user can pick another arm type and click again.
                MessageBox.Show("Sensor on standby, please select an arm type.");
                return;
            }

            //disable trigger button to prevent repeated clicking (new value applied, etc.)
            btnTrigger.Enabled = false;
            // The button is already off, so after any early return below it stays off. The
            // exception is when restoring a field changes its text, because TextChanged then turns
            // the button back on.
            if (sensorType == "MA24240A")
            {
                ApplyTriggerClickHybrid();
                return;
            }

            //Check trigger level range
            if (Double.Parse(tbxTrigLevel.Text) > (dTrgLvlMax + MainForm.ActiveSensorSettings.offset) ||
                Double.Parse(tbxTrigLevel.Text) < (dTrgLvlMin + MainForm.ActiveSensorSettings.offset))
            {
                // With an offset of 3, the accepted level is -17 to 23 for models with a floor of
                // -20, and -32 to 23 for models with a floor of -35. A level outside that band
                // lands here.
                MessageBox.Show("Trigger level beyond acceptable limits!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                tbxTrigLevel.Text = MainForm.ActiveSensorSettings.trglvl.ToString();
                tbxTrigLevel.Focus();
                if (!string.IsNullOrEmpty(tbxTrigLevel.Text))
                {
                    tbxTrigLevel.SelectionStart = 0;
                    tbxTrigLevel.SelectionLength = tbxTrigLevel.Text.Length;
                }
                return;
            }

            //Check trigger hysteresis range
            if (Double.Parse(tbxTrigHysteresis.Text) > dTrgHystMax ||
                Double.Parse(tbxTrigHysteresis.Text) < dTrgHystMin)
            {
                // This check runs for every model on this path. A hidden hysteresis field must
                // therefore still hold a value between the current limits.
                MessageBox.Show("Hysteresis beyond acceptable limits (0-10dB)!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                tbxTrigHysteresis.Text = MainForm.ActiveSensorSettings.trghyst.ToString();
                tbxTrigHysteresis.Focus();
                if (!string.IsNullOrEmpty(tbxTrigHysteresis.Text))
                {
                    tbxTrigHysteresis.SelectionStart = 0;
                    tbxTrigHysteresis.SelectionLength = tbxTrigHysteresis.Text.Length;
                }
                return;
            }

            //Check trigger delay range
            if (Double.Parse(tbxTrigDelay.Text) > dTrgDlyMax ||
                Double.Parse(tbxTrigDelay.Text) < dTrgDlyMin)
            {
                // The checks use strict comparisons, so a delay equal to either limit passes.
                MessageBox.Show("Trigger delay should be between -5 ms to 10000 ms!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }
                return;
            }

            //Check trigger delay vs. capture time
            //slot mode
            if (TrigSource != 0 &&
                Double.Parse(tbxTrigDelay.Text) < 0 &&
                MainForm.ActiveSensorSettings.mode == (int)Constants.MEAS_MODE.MEAS_SCALAR &&
                (Double.Parse(tbxTrigDelay.Text) * (-1)) >= (MainForm.ActiveSensorSettings.tsltnum * MainForm.ActiveSensorSettings.tsltwdth))
            {
                // Four slots of width 0.5 give a collection time of 2. A delay of -2 lands here,
                // while -1.99 passes. A source at index 0 skips this check.
                MessageBox.Show("Negative trigger delay greater than slot mode collection time!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }
                return;
            }
            //scope mode
            if (TrigSource != 0 &&
                Double.Parse(tbxTrigDelay.Text) < 0 &&
                MainForm.ActiveSensorSettings.mode == (int)Constants.MEAS_MODE.MEAS_SCOPE &&
                (Double.Parse(tbxTrigDelay.Text) * (-1)) >= MainForm.ActiveSensorSettings.period)
            {
                // Scope mode applies the same rule against the period. With a period of 5, a delay
                // of -5 or lower is rejected.
                MessageBox.Show("Negative trigger delay greater than scope mode collection period!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }
                return;
            }

            //Check trigger holdoff range and its relation to the trigger delay
            if (TrigHoldoffDelay > dTrgHoldDlyMax ||
                TrigHoldoffDelay < dTrgHoldDlyMin)
            {
                // A range failure restores only the holdoff field. The two rules below restore
                // both delay and holdoff, because they concern the pair.
                MessageBox.Show("Trigger holdoff should be between 0 ms to 10000 ms!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                tbxTrigHolddly.Text = MainForm.ActiveSensorSettings.trgholddly.ToString();
                tbxTrigHolddly.Focus();
                if (!string.IsNullOrEmpty(tbxTrigHolddly.Text))
                {
                    tbxTrigHolddly.SelectionStart = 0;
                    tbxTrigHolddly.SelectionLength = tbxTrigHolddly.Text.Length;
                }
                return;
            }
            else if (TrigHoldoffDelay > 0 && TrigDelay < 0)
            {
                // Any holdoff above 0 together with a negative delay lands here, even a holdoff of
                // 0.01.
                MessageBox.Show("Negative trigger delay cannot be used with trigger holdoff!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigHolddly.Text = MainForm.ActiveSensorSettings.trgholddly.ToString();
                tbxTrigHolddly.Focus();
                if (!string.IsNullOrEmpty(tbxTrigHolddly.Text))
                {
                    tbxTrigHolddly.SelectionStart = 0;
                    tbxTrigHolddly.SelectionLength = tbxTrigHolddly.Text.Length;
                }
                return;
            }
            else if (TrigHoldoffDelay > 0 && TrigHoldoffDelay < CalculateMinimumHoldoff(MainForm.ActiveSensorSettings, sensorType, TrigDelay))
            {
                // This is reached only when the holdoff is above 0 and below the minimum. Normal
                // and unknown modes return a minimum of 0, so their formula text is not shown.
                string formula = DelayAndHoldoffFormula(MainForm.ActiveSensorSettings, sensorType);
                MessageBox.Show("Holdoff minus delay must be at least:\r\n\r\n" + formula, "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigHolddly.Text = MainForm.ActiveSensorSettings.trgholddly.ToString();
                tbxTrigHolddly.Focus();
                if (!string.IsNullOrEmpty(tbxTrigHolddly.Text))
                {
                    tbxTrigHolddly.SelectionStart = 0;
                    tbxTrigHolddly.SelectionLength = tbxTrigHolddly.Text.Length;
                }
                return;
            }
            else if (this.TimeOut*1000 <= Double.Parse(tbxTrigDelay.Text))
            {
                // With the default timeout of 10 seconds the limit is 10000. A delay of 10000
                // therefore passes the range check but fails here, while 9999.99 passes.
                MessageBox.Show("Trigger timeout less than/equal to trigger delay. Trigger will time out. Please increase the trigger timeout.", "Error");
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }
                return;
            }
            else
            {
                //samples per point 
                if (TrigSource == INTERNAL_TRG &&
                    (MainForm.ActiveSensorSettings.period * 1000) / (Double.Parse(tbxTrigDelay.Text) < 0 ? dSampleTimeInternalNeg : dSampleTimeInternalPos) < MainForm.ActiveSensorSettings.numScopePoints)
                {
                    // Samples per point is the period times 1000 divided by the sample time. For
                    // example, a period of 1 and an internal sample time of 6.8288 give about
                    // 146.4, so 200 scope points land here while 100 pass.
                    MessageBox.Show("Less than one sample per bucket", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Setting TrigSource back fires the source-changed handler, which also resets
                    // the arm type and the enabled fields.
                    TrigSource = MainForm.ActiveSensorSettings.trgsrc;
                    tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                    cmbSource.Focus();
                    tbxTrigDelay.Focus();
                    if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                    {
                        tbxTrigDelay.SelectionStart = 0;
                        tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                    }
                    return;
                }
                // The external source uses the external sample times in the same formula. A
                // continuous source skips both checks.
                if (TrigSource == EXTERNAL_TRG &&
                    (MainForm.ActiveSensorSettings.period * 1000) / (Double.Parse(tbxTrigDelay.Text) < 0 ? dSampleTimeExternalNeg : dSampleTimeExternalPos) < MainForm.ActiveSensorSettings.numScopePoints)
                {
                    MessageBox.Show("Less than one sample per bucket", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    TrigSource = MainForm.ActiveSensorSettings.trgsrc;
                    tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                    cmbSource.Focus();
                    tbxTrigDelay.Focus();
                    if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                    {
                        tbxTrigDelay.SelectionStart = 0;
                        tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                    }
                    return;
                }

                //If source is not free running then we abort first
                if (TrigSource != CONTINUOUS_TRG)
                {
                    //Abort first
                    issueCmd.cmdCode = (int)Constants.eCommands.ARM_TRIGGER;
                    // The queue order is standby, edge, level, hysteresis, source, the zeroed
                    // delay and holdoff pair, delay, holdoff, noise and then arm. Every parameter
                    // therefore sits between the standby and arm commands, and only values that
                    // differ from the active settings are queued.
                    issueCmd.integerParam = (int)Constants.ARM_TYPE.ARM_STANDBY;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    // The result of queuing standby is not checked. Only a -1 from the edge
                    // command stops the sequence.
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

                    if (MainForm.ActiveSensorSettings.trgedg != TrigEdge)
                    {
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_EDGE;
                        issueCmd.integerParam = TrigEdge;
                        issueCmd.doubleParam = 0;
                        issueCmd.stringParam = "";
                        // If queuing the edge returns -1, nothing else is queued and the standby
                        // queued above stays in effect.
                        if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                            return;
                    }
                    // The sensor holds the level without the offset, so both the comparison and
                    // the value sent subtract it.
                    if (MainForm.ActiveSensorSettings.trglvl != TrigLevel - MainForm.ActiveSensorSettings.offset)
                    {
                        // For example, an entered level of 5 with an offset of 3 is sent as 2, and
                        // it is compared with a stored level of 2.
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_LEVEL;
                        issueCmd.integerParam = (int)Constants.TRIGGER_OFFSET;
                        issueCmd.doubleParam = TrigLevel - MainForm.ActiveSensorSettings.offset;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    // Hysteresis is compared and sent as entered, with no offset applied.
                    if (MainForm.ActiveSensorSettings.trghyst != TrigHysteresis)
                    {
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_HYSTERESIS;
                        issueCmd.integerParam = (int)Constants.TRIGGER_OFFSET;
                        issueCmd.doubleParam = TrigHysteresis;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    // On this path the value sent is the raw combo index 0, 1 or 2, which equals
                    // the source constants.
                    if (MainForm.ActiveSensorSettings.trgsrc != TrigSource)
                    {
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_TYPE;
                        issueCmd.integerParam = TrigSource;
                        issueCmd.doubleParam = 0;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    //Reset trigger delay to 0 if trigger holdoff has changed - this will cause timebase to adjust based on holdoff (or noholdoff) setting
                    if (MainForm.ActiveSensorSettings.trgdly != TrigDelay && MainForm.ActiveSensorSettings.trgholddly != TrigHoldoffDelay)
                    {
                        // When both the delay and the holdoff changed, the sensor first gets a
                        // delay of 0 and a holdoff of 0, and the two blocks below then send the
                        // new values. When only one of them changed, this step is skipped.
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_DELAY;
                        issueCmd.integerParam = (int)Constants.TRIGGER_OFFSET;
                        issueCmd.doubleParam = 0;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_HOLDOFF;
                        issueCmd.integerParam = (int)Constants.TRIGGER_OFFSET;
                        issueCmd.doubleParam = 0;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    //Sensor trigger delay is set in milliseconds
                    if (MainForm.ActiveSensorSettings.trgdly != TrigDelay)
                    {
                        double newDelay = Double.Parse(tbxTrigDelay.Text);
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_DELAY;
                        issueCmd.integerParam = (int)Constants.TRIGGER_OFFSET;
                        issueCmd.doubleParam = TrigDelay;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    if (MainForm.ActiveSensorSettings.trgholddly != TrigHoldoffDelay)
                    {
                        // The holdoff follows the delay. When both changed, the sensor therefore
                        // receives delay 0, holdoff 0, the new delay and then the new holdoff.
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_HOLDOFF;
                        issueCmd.integerParam = (int)Constants.TRIGGER_OFFSET;
                        issueCmd.doubleParam = TrigHoldoffDelay;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    // TrigNoise is one-based, so the ten noise entries are sent as 1 to 10.
                    if (MainForm.ActiveSensorSettings.trgnoise != TrigNoise)
                    {
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_NOISE;
                        issueCmd.integerParam = TrigNoise;
                        issueCmd.doubleParam = 0;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }

                    issueCmd.cmdCode = (int)Constants.eCommands.ARM_TRIGGER;
                    // The arm sent is the combo index. Choosing a triggered source sets it to
                    // single through cmbSource_SelectedIndexChanged unless the user picks another
                    // arm type afterwards.
                    issueCmd.integerParam = TrigArmType;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                else
                {
                    issueCmd.cmdCode = (int)Constants.eCommands.ARM_TRIGGER;
                    // A continuous source is put on standby and gets at most a source change. The
                    // arm combo, edge, level, delay and the other fields are not queued.
                    issueCmd.integerParam = (int)Constants.ARM_TYPE.ARM_STANDBY;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    //Trigger source type is the only parameter sent to sensor to make the call into freerunning trigger. 
                    //Trigger level and other parameters shouldn't need to be set and are ignored by sensor.
                    if (MainForm.ActiveSensorSettings.trgsrc != TrigSource)
                    {
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_TYPE;
                        issueCmd.integerParam = TrigSource;
                        issueCmd.doubleParam = 0;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                }
            }
        }

        /// <summary>
        /// This only queues standby and re-enables the apply button. The panel fields are left as
        /// they are.
        /// </summary>
        private void btnAbortTrigger_Click(object sender, System.EventArgs e)
        {
            btnTrigger.Enabled = true;
            issueCmd.cmdCode = (int)Constants.eCommands.ARM_TRIGGER;
            issueCmd.integerParam = (int)Constants.ARM_TYPE.ARM_STANDBY;
            issueCmd.doubleParam = 0;
            issueCmd.stringParam = "";
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
        }

        /// <summary>
        /// Selecting index 0 in each combo fires its changed handler. The source handler then
        /// disables the controls that only apply to a triggered source.
        /// </summary>
        private void TriggerMenuControl_Load(object sender, System.EventArgs e)
        {
            // Arm type is set before source, so the arm type the source handler forces for index 0
            // is the one that remains after loading.
            cmbArmType.SelectedIndex = 0;
            cmbEdge.SelectedIndex = 0;
            cmbSource.SelectedIndex = 0;
        }

        private void rbtnTrigSrcCont_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Choosing a triggered source forces the arm type to single. Choosing continuous forces
        /// standby and disables every field that depends on the trigger.
        /// </summary>
        private void cmbSource_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The button is enabled first, so a source change made from code also marks the panel
            // as changed.
            btnTrigger.Enabled = true;
            if (TrigSource != CONTINUOUS_TRG)
            {
                cmbEdge.Enabled = true;
                cmbArmType.Enabled = true;
                tbxTrigDelay.Enabled = true;
                // Holdoff is enabled for any triggered source, even for models where
                // UpdateSensorName keeps it hidden.
                tbxTrigHolddly.Enabled = true;
                // This replaces any arm type chosen before the source change, so the user picks
                // again afterwards if needed. On the two-entry model it selects index 0.
                TrigArmType = ARM_SINGLE;

                //These are disallowed for external
                if (TrigSource == EXTERNAL_TRG)
                {
                    // An external source keeps edge, arm type, delay and holdoff, but not level,
                    // noise or hysteresis.
                    tbxTrigLevel.Enabled = false;
                    CBoxTriggerNoise.Enabled = false;
                    tbxTrigHysteresis.Enabled = false;
                }
                else
                {
                    // Only the input controls change here. The level and hysteresis labels keep
                    // the Enabled state that UpdateSensorName gave them.
                    tbxTrigLevel.Enabled = true;
                    CBoxTriggerNoise.Enabled = true;
                    // These models use hysteresis in place of noise.
                    if (sensorType == "MA24208A" || sensorType == "NI USB-5684" || 
                        sensorType == "MA24218A" || sensorType == "NI USB-5683" ||
                        sensorType == "MA24330A" || sensorType == "MA24331A" || sensorType == "MA24340A" || sensorType == "MA24341A" || sensorType == "MA24350A" || sensorType == "MA24351A")
                    {
                        tbxTrigHysteresis.Enabled = true;
                        CBoxTriggerNoise.Enabled = false;
                    }
                }
            }
            else
            {
                // Once a model is set, this selects arm index 3, or index 1 on the two-entry
                // model.
                TrigArmType = ARM_STANDBY;
                cmbEdge.Enabled = false;
                cmbArmType.Enabled = false;
                tbxTrigDelay.Enabled = false;
                tbxTrigHolddly.Enabled = false;
                tbxTrigLevel.Enabled = false;
                tbxTrigHysteresis.Enabled = false;
                CBoxTriggerNoise.Enabled = false;
            }
        }
        
        /// <summary>
        /// Values are rounded by formatting and parsing them back. MA24240A gets a whole-number
        /// delay and nothing else. Other models get delay, level and holdoff to two decimals and
        /// hysteresis to one, so 1.234 becomes 1.23. Setting each property fires TextChanged, which
        /// re-enables the button. Disabling it afterwards in the click handler keeps it off.
        /// </summary>
        private void LimitDigits()
        {

            if (sensorType == "MA24240A")
            {
                // Math.Round goes to the nearest whole number, so 12.6 becomes 13. The format and
                // parse that follow leave the value unchanged.
                TrigDelay = Math.Round(TrigDelay);
                double number = TrigDelay;
                string result = number.ToString("0");
                TrigDelay = Double.Parse(result);
                return;
            }


            // Each getter parses its own field, so all four fields need numeric text here,
            // including fields hidden for the current model.
            double number1 = TrigDelay;
            string result1 = number1.ToString("0.00");
            TrigDelay = Double.Parse(result1);

            double number2 = TrigLevel;
            string result2 = number2.ToString("0.00");
            TrigLevel = Double.Parse(result2);

            // Hysteresis keeps one decimal, so 2.46 becomes 2.5.
            double number3 = TrigHysteresis;
            string result3 = number3.ToString("0.0");
            TrigHysteresis = Double.Parse(result3);

            // Holdoff is rounded to two decimals in the same way as delay and level.
            string result4 = (TrigHoldoffDelay).ToString("0.00");
            TrigHoldoffDelay = Double.Parse(result4);
        }


        /// <summary>
        /// This returns the smallest holdoff allowed for the given delay, in the same units as the
        /// mode settings. Normal and unknown modes return 0, which turns the check off.
        /// </summary>
        public static double CalculateMinimumHoldoff(ActiveSettings currentSettings, string modelNo, double trigDelay)
        {
            // These alternate constants are declared locally and are copied over the defaults only
            // for the six models tested below.
            const double k5330Multiplier = 8.238;
            const double k5330Constant = 0.289;
            const double k5330PPConstant = 0.038;

            double rmsMultiplier = 1.645;
            double rmsConstant = 0.24;
            double rmsPPConstant = 0.042;
            // These models use the alternate scope constants. All other models keep the defaults.
            if (modelNo == "MA24330A" || modelNo == "MA24331A" || modelNo == "MA24340A" || modelNo == "MA24341A" || modelNo == "MA24350A" || modelNo == "MA24351A")
            {
                rmsMultiplier = k5330Multiplier;
                rmsConstant = k5330Constant;
                rmsPPConstant = k5330PPConstant;
            }


            // The mode comes from the settings object. The model only chooses constants, and only
            // the scope formula uses them.
            switch (currentSettings.mode)
            {
                case (int)Constants.MEAS_MODE.MEAS_NORMAL:
                    return 0;
                case (int)Constants.MEAS_MODE.MEAS_SCALAR:
                    // For example, a slot width of 0.5 and 4 slots give 0.5 × 4 × 1.625 = 3.25,
                    // plus 4 × 0.064 = 0.256, plus 0.29, which is 3.796 plus the delay. The slot
                    // constants are the same for every model.
                    double captureTime = currentSettings.tsltwdth;
                    int numPoints = currentSettings.tsltnum;
                    //holdoff minus delay must be at least: (slot width) * (# of slots) * 1.625 + (# of slots) * 0.064 + 0.29
                    return (captureTime * (Double)numPoints) * 1.625 + numPoints * 0.064 + 0.29 + trigDelay;
                case (int)Constants.MEAS_MODE.MEAS_SCOPE:
                    // With the alternate constants, a period of 1 and 100 points give 8.238 + 3.8
                    // + 0.289 = 12.327, plus the delay.
                    double captureTime2 = currentSettings.period;
                    int numPoints2 = currentSettings.numScopePoints;
                    // For example, a period of 1 with 100 points and the default constants gives
                    // 1.645 + 4.2 + 0.24 = 6.085, plus the delay.
                    return captureTime2 * rmsMultiplier + numPoints2 * rmsPPConstant + rmsConstant + trigDelay;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Unlike the overload above, the capture time is passed in as a total (it is not
        /// multiplied by the slot count here), and the delay is taken from the active settings.
        /// </summary>
        public static double CalculateMinimumHoldoff(ActiveSettings currentSettings, string modelNo, double captureTime, int numDataPoints)
        {
            // These constants repeat those in the overload above and in DelayAndHoldoffFormula. A
            // change in one place needs the same change in the other two to keep the rules and the
            // message in step.
            const double k5330Multiplier = 8.238;
            const double k5330Constant = 0.289;
            const double k5330PPConstant = 0.038;

            double rmsMultiplier = 1.645;
            double rmsConstant = 0.24;
            double rmsPPConstant = 0.042;
            if (modelNo == "MA24330A" || modelNo == "MA24331A" || modelNo == "MA24340A" || modelNo == "MA24341A" || modelNo == "MA24350A" || modelNo == "MA24351A")
            {
                rmsMultiplier = k5330Multiplier;
                rmsConstant = k5330Constant;
                rmsPPConstant = k5330PPConstant;
            }

            switch (currentSettings.mode)
            {
                case (int)Constants.MEAS_MODE.MEAS_NORMAL:
                    return 0;
                case (int)Constants.MEAS_MODE.MEAS_SCALAR:
                    // Passing a total of 2 for four slots of 0.5 gives the same 3.796 as the
                    // overload above. The difference is that the stored delay is added instead of
                    // an entered one.
                    return captureTime * 1.625 + numDataPoints * 0.064 + 0.29 + currentSettings.trgdly;
                case (int)Constants.MEAS_MODE.MEAS_SCOPE:
                    // Scope mode uses the model's constants with the capture time passed in and
                    // the stored delay.
                    return captureTime * rmsMultiplier + numDataPoints * rmsPPConstant + rmsConstant + currentSettings.trgdly;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// This builds the text shown when the holdoff is too small. The numbers must match the
        /// ones in CalculateMinimumHoldoff so the message states the rule that was applied.
        /// </summary>
        public static string DelayAndHoldoffFormula(ActiveSettings currentSettings, string modelNo)
        {
            const double k5330Multiplier = 8.238;
            const double k5330Constant = 0.289;
            const double k5330PPConstant = 0.038;

            double rmsMultiplier = 1.645;
            double rmsConstant = 0.24;
            double rmsPPConstant = 0.042;
            if (modelNo == "MA24330A" || modelNo == "MA24331A" || modelNo == "MA24340A" || modelNo == "MA24341A" || modelNo == "MA24350A" || modelNo == "MA24351A")
            {
                rmsMultiplier = k5330Multiplier;
                rmsConstant = k5330Constant;
                rmsPPConstant = k5330PPConstant;
            }


            switch (currentSettings.mode)
            {
                case (int)Constants.MEAS_MODE.MEAS_NORMAL:
                    return "";
                case (int)Constants.MEAS_MODE.MEAS_SCALAR:
                    // The slot-mode text uses literal numbers for every model, which matches the
                    // slot formula, since it ignores the model constants too.
                    return String.Format("(slot width) * (# of slots) * {0} + (# of slots) * {1} + {2}", 1.625, 0.064, 0.29);
                case (int)Constants.MEAS_MODE.MEAS_SCOPE:
                    // String.Format renders the doubles with the current culture. For the six
                    // alternate models the text shows 8.238, 0.038 and 0.289. The delay term added
                    // in CalculateMinimumHoldoff is not part of the text.
                    return String.Format("(capture time) * {0} + (data points) * {1} + {2}", rmsMultiplier, rmsPPConstant, rmsConstant);               
                default:
                    return "";
            }
        }

        /// <summary>
        /// This is the MA24240A path. It checks only the delay range, the aperture and the timeout,
        /// and then queues only edge, source, delay and arm.
        /// </summary>
        public void ApplyTriggerClickHybrid()
        {
            //Check trigger delay range
            if (Double.Parse(tbxTrigDelay.Text) > dTrgDlyMax ||
                Double.Parse(tbxTrigDelay.Text) < dTrgDlyMin)
            {
                // The limits are the same -5 to 10000 as on the other path. LimitDigits has
                // already made the delay a whole number, so -5 and 10000 are the extreme values
                // that pass.
                MessageBox.Show("Trigger delay should be between -5 ms to 10000 ms!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }
                return;
            }

            //Check trigger delay vs. capture time
            if (Double.Parse(tbxTrigDelay.Text) < 0 && (Double.Parse(tbxTrigDelay.Text) * (-1)) >= MainForm.ActiveSensorSettings.aperture)
            {
                // This check has no source condition, unlike the collection-time checks on the
                // other path, so it applies with a continuous source too. With an aperture of 3, a
                // delay of -3 lands here and -2 passes.
                MessageBox.Show("Negative trigger delay greater than aperture time!", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }
                return;
            }
            else if (this.TimeOut*1000 <= Double.Parse(tbxTrigDelay.Text))
            {
                // The timeout is checked the same way as on the other path, so a delay of 10000
                // fails with the default timeout of 10 seconds.
                MessageBox.Show("Trigger timeout less than/equal to trigger delay. Trigger will time out. Please increase the trigger timeout.", "Error");
                tbxTrigDelay.Text = MainForm.ActiveSensorSettings.trgdly.ToString();
                tbxTrigDelay.Focus();
                if (!string.IsNullOrEmpty(tbxTrigDelay.Text))
                {
                    tbxTrigDelay.SelectionStart = 0;
                    tbxTrigDelay.SelectionLength = tbxTrigDelay.Text.Length;
                }
                return;
            }
            else
            {
                //If source is not free running then we abort first
                if (TrigSource != CONTINUOUS_TRG)
                {
                    //Abort first
                    issueCmd.cmdCode = (int)Constants.eCommands.ARM_TRIGGER;
                    // Level, hysteresis, holdoff and noise are never queued on this path. The
                    // sequence is standby, then edge, source and delay if they changed, then arm.
                    issueCmd.integerParam = (int)Constants.ARM_TYPE.ARM_STANDBY;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

                    if (MainForm.ActiveSensorSettings.trgedg != TrigEdge)
                    {
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_EDGE;
                        issueCmd.integerParam = TrigEdge;
                        issueCmd.doubleParam = 0;
                        issueCmd.stringParam = "";
                        if (Qcontroller.EnqueueToSensor(currentSensorID, issueCmd) == -1)
                            return;
                    }
                    if (MainForm.ActiveSensorSettings.trgsrc != TrigSource)
                    {
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_TYPE;
                        // TrigSource maps index 1 to EXTERNAL_TRG, so an external selection is
                        // sent as 2, the same code the three-entry models send for external.
                        issueCmd.integerParam = TrigSource;
                        issueCmd.doubleParam = 0;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                    if (MainForm.ActiveSensorSettings.trgdly != TrigDelay)
                    {
                        double newDelay = Double.Parse(tbxTrigDelay.Text);
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_DELAY;
                        issueCmd.integerParam = (int)Constants.TRIGGER_OFFSET;
                        issueCmd.doubleParam = TrigDelay;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }

                    issueCmd.cmdCode = (int)Constants.eCommands.ARM_TRIGGER;
                    // Through the two-entry mapping in TrigArmType, the arm sent is either
                    // ARM_SINGLE or ARM_STANDBY.
                    issueCmd.integerParam = TrigArmType;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                }
                else
                {
                    // A continuous source is handled as on the other path: standby, then the
                    // source type only if it changed.
                    issueCmd.cmdCode = (int)Constants.eCommands.ARM_TRIGGER;
                    issueCmd.integerParam = (int)Constants.ARM_TYPE.ARM_STANDBY;
                    issueCmd.doubleParam = 0;
                    issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    //Trigger source type is the only parameter sent to sensor to make the call into freerunning trigger. 
                    //Trigger level and other parameters shouldn't need to be set and are ignored by sensor.
                    if (MainForm.ActiveSensorSettings.trgsrc != TrigSource)
                    {
                        issueCmd.cmdCode = (int)Constants.eCommands.SET_TRIGGER_TYPE;
                        issueCmd.integerParam = TrigSource;
                        issueCmd.doubleParam = 0;
                        issueCmd.stringParam = "";
                        Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only when disposing is true. The base class call
            // runs in both cases.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerMenuControl));
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            this.gbxTrigger = new System.Windows.Forms.GroupBox();
            this.tbxTrigHolddly = new System.Windows.Forms.TextBox();
            this.lblTrigHolddly = new System.Windows.Forms.Label();
            this.tbxTrigHysteresis = new System.Windows.Forms.TextBox();
            this.lblHysteresis = new System.Windows.Forms.Label();
            this.btnTrigger = new Infragistics.Win.Misc.UltraButton();
            this.CBoxTriggerNoise = new System.Windows.Forms.ComboBox();
            this.lblNoise = new System.Windows.Forms.Label();
            this.tbxTrigDelay = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.cmbEdge = new System.Windows.Forms.ComboBox();
            this.label27 = new System.Windows.Forms.Label();
            this.tbxTrigLevel = new System.Windows.Forms.TextBox();
            this.lblLevel = new System.Windows.Forms.Label();
            this.cmbArmType = new System.Windows.Forms.ComboBox();
            this.lblArmType = new System.Windows.Forms.Label();
            this.cmbSource = new System.Windows.Forms.ComboBox();
            this.lblSource = new System.Windows.Forms.Label();
            this.gbxTrigger.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxTrigger
            // 
            this.gbxTrigger.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.gbxTrigger.Controls.Add(this.tbxTrigHolddly);
            this.gbxTrigger.Controls.Add(this.lblTrigHolddly);
            this.gbxTrigger.Controls.Add(this.tbxTrigHysteresis);
            this.gbxTrigger.Controls.Add(this.lblHysteresis);
            this.gbxTrigger.Controls.Add(this.btnTrigger);
            this.gbxTrigger.Controls.Add(this.CBoxTriggerNoise);
            this.gbxTrigger.Controls.Add(this.lblNoise);
            this.gbxTrigger.Controls.Add(this.tbxTrigDelay);
            this.gbxTrigger.Controls.Add(this.label26);
            this.gbxTrigger.Controls.Add(this.cmbEdge);
            this.gbxTrigger.Controls.Add(this.label27);
            this.gbxTrigger.Controls.Add(this.tbxTrigLevel);
            this.gbxTrigger.Controls.Add(this.lblLevel);
            this.gbxTrigger.Controls.Add(this.cmbArmType);
            this.gbxTrigger.Controls.Add(this.lblArmType);
            this.gbxTrigger.Controls.Add(this.cmbSource);
            this.gbxTrigger.Controls.Add(this.lblSource);
            resources.ApplyResources(this.gbxTrigger, "gbxTrigger");
            this.gbxTrigger.Name = "gbxTrigger";
            this.gbxTrigger.TabStop = false;
            // 
            // tbxTrigHolddly
            // 
            resources.ApplyResources(this.tbxTrigHolddly, "tbxTrigHolddly");
            this.tbxTrigHolddly.Name = "tbxTrigHolddly";
            this.tbxTrigHolddly.TextChanged += new System.EventHandler(this.tbxTrigHoldoff_TextChanged);
            this.tbxTrigHolddly.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numeric_TextBox_KeyPress);
            this.tbxTrigHolddly.Leave += new System.EventHandler(this.tbxTrigHolddly_Leave);
            // 
            // lblTrigHolddly
            // 
            resources.ApplyResources(this.lblTrigHolddly, "lblTrigHolddly");
            this.lblTrigHolddly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblTrigHolddly.Name = "lblTrigHolddly";
            // 
            // tbxTrigHysteresis
            // 
            resources.ApplyResources(this.tbxTrigHysteresis, "tbxTrigHysteresis");
            this.tbxTrigHysteresis.Name = "tbxTrigHysteresis";
            this.tbxTrigHysteresis.TextChanged += new System.EventHandler(this.tbxTrigHysteresis_TextChanged);
            this.tbxTrigHysteresis.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numeric_TextBox_KeyPress);
            this.tbxTrigHysteresis.Leave += new System.EventHandler(this.tbxTrigHysteresis_Leave);
            // 
            // lblHysteresis
            // 
            resources.ApplyResources(this.lblHysteresis, "lblHysteresis");
            this.lblHysteresis.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblHysteresis.Name = "lblHysteresis";
            // 
            // btnTrigger
            // 
            appearance16.BackColor = System.Drawing.Color.SeaGreen;
            appearance16.BackColor2 = System.Drawing.Color.MediumSeaGreen;
            appearance16.BackColorDisabled = System.Drawing.Color.DarkSeaGreen;
            appearance16.BackColorDisabled2 = System.Drawing.Color.DarkSeaGreen;
            appearance16.BorderAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance16.BorderColor = System.Drawing.Color.LightGreen;
            appearance16.BorderColor2 = System.Drawing.Color.LightGreen;
            appearance16.BorderColor3DBase = System.Drawing.Color.ForestGreen;
            this.btnTrigger.Appearance = appearance16;
            this.btnTrigger.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            resources.ApplyResources(this.btnTrigger, "btnTrigger");
            this.btnTrigger.Name = "btnTrigger";
            appearance17.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            appearance17.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            appearance17.BorderAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance17.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            appearance17.BorderColor2 = System.Drawing.Color.Green;
            appearance17.BorderColor3DBase = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnTrigger.PressedAppearance = appearance17;
            this.btnTrigger.ShowFocusRect = false;
            this.btnTrigger.ShowOutline = false;
            this.btnTrigger.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnTrigger.Click += new System.EventHandler(this.btnTrigger_Click);
            // 
            // CBoxTriggerNoise
            // 
            this.CBoxTriggerNoise.BackColor = System.Drawing.Color.White;
            this.CBoxTriggerNoise.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.CBoxTriggerNoise, "CBoxTriggerNoise");
            this.CBoxTriggerNoise.FormattingEnabled = true;
            this.CBoxTriggerNoise.Items.AddRange(new object[] {
            resources.GetString("CBoxTriggerNoise.Items"),
            resources.GetString("CBoxTriggerNoise.Items1"),
            resources.GetString("CBoxTriggerNoise.Items2"),
            resources.GetString("CBoxTriggerNoise.Items3"),
            resources.GetString("CBoxTriggerNoise.Items4"),
            resources.GetString("CBoxTriggerNoise.Items5"),
            resources.GetString("CBoxTriggerNoise.Items6"),
            resources.GetString("CBoxTriggerNoise.Items7"),
            resources.GetString("CBoxTriggerNoise.Items8"),
            resources.GetString("CBoxTriggerNoise.Items9")});
            this.CBoxTriggerNoise.Name = "CBoxTriggerNoise";
            this.CBoxTriggerNoise.SelectedIndexChanged += new System.EventHandler(this.CBoxTriggerNoise_SelectedIndexChanged);
            // 
            // lblNoise
            // 
            resources.ApplyResources(this.lblNoise, "lblNoise");
            this.lblNoise.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblNoise.Name = "lblNoise";
            // 
            // tbxTrigDelay
            // 
            resources.ApplyResources(this.tbxTrigDelay, "tbxTrigDelay");
            this.tbxTrigDelay.Name = "tbxTrigDelay";
            this.tbxTrigDelay.TextChanged += new System.EventHandler(this.tbxTrigDelay_TextChanged);
            this.tbxTrigDelay.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numeric_TextBox_KeyPress);
            this.tbxTrigDelay.Leave += new System.EventHandler(this.tbxTrigDelay_Leave);
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label26.Name = "label26";
            // 
            // cmbEdge
            // 
            this.cmbEdge.BackColor = System.Drawing.Color.White;
            this.cmbEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbEdge, "cmbEdge");
            this.cmbEdge.FormattingEnabled = true;
            this.cmbEdge.Items.AddRange(new object[] {
            resources.GetString("cmbEdge.Items"),
            resources.GetString("cmbEdge.Items1")});
            this.cmbEdge.Name = "cmbEdge";
            this.cmbEdge.SelectedIndexChanged += new System.EventHandler(this.cmbEdge_SelectedIndexChanged);
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label27.Name = "label27";
            // 
            // tbxTrigLevel
            // 
            resources.ApplyResources(this.tbxTrigLevel, "tbxTrigLevel");
            this.tbxTrigLevel.Name = "tbxTrigLevel";
            this.tbxTrigLevel.TextChanged += new System.EventHandler(this.tbxTrigLevel_TextChanged);
            this.tbxTrigLevel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numeric_TextBox_KeyPress);
            this.tbxTrigLevel.Leave += new System.EventHandler(this.tbxTrigLevel_Leave);
            // 
            // lblLevel
            // 
            resources.ApplyResources(this.lblLevel, "lblLevel");
            this.lblLevel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblLevel.Name = "lblLevel";
            // 
            // cmbArmType
            // 
            this.cmbArmType.BackColor = System.Drawing.Color.White;
            this.cmbArmType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbArmType, "cmbArmType");
            this.cmbArmType.FormattingEnabled = true;
            this.cmbArmType.Items.AddRange(new object[] {
            resources.GetString("cmbArmType.Items"),
            resources.GetString("cmbArmType.Items1"),
            resources.GetString("cmbArmType.Items2"),
            resources.GetString("cmbArmType.Items3")});
            this.cmbArmType.Name = "cmbArmType";
            this.cmbArmType.SelectedIndexChanged += new System.EventHandler(this.cmbArmType_SelectedIndexChanged);
            // 
            // lblArmType
            // 
            resources.ApplyResources(this.lblArmType, "lblArmType");
            this.lblArmType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblArmType.Name = "lblArmType";
            // 
            // cmbSource
            // 
            this.cmbSource.BackColor = System.Drawing.Color.White;
            this.cmbSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbSource, "cmbSource");
            this.cmbSource.FormattingEnabled = true;
            this.cmbSource.Items.AddRange(new object[] {
            resources.GetString("cmbSource.Items"),
            resources.GetString("cmbSource.Items1"),
            resources.GetString("cmbSource.Items2")});
            this.cmbSource.Name = "cmbSource";
            this.cmbSource.SelectedIndexChanged += new System.EventHandler(this.cmbSource_SelectedIndexChanged);
            // 
            // lblSource
            // 
            resources.ApplyResources(this.lblSource, "lblSource");
            this.lblSource.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblSource.Name = "lblSource";
            // 
            // TriggerMenuControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.gbxTrigger);
            this.Name = "TriggerMenuControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.TriggerMenuControl_Load);
            this.gbxTrigger.ResumeLayout(false);
            this.gbxTrigger.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
