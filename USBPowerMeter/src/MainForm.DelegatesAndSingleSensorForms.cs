/*
 * Declares shared static state, callback delegate signatures and plain value structs on MainForm,
 * plus two small forms for a single sensor. The display form receives a boxed settingsParam as an
 * object, unboxes it and writes each field into labels of one ArrowDigitalDisplayControl. The
 * settings form takes a SingleSensorDisplaySettings object and the owning MainForm in its
 * constructor and pushes both into a SetupMenuControl only when the form loads. Its buttons write
 * the control's settings to .stp files or read them back. When the form closes it raises
 * SettingsValueChanged with whatever the control then holds.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;
using System.Collections.Generic;
using SolvaRel;
using BBSensorDriver;
using System.IO;
using BBFirmwareUpdater;
using System.Management;

namespace USBPowerMeter
{
    public partial class MainForm : Form
    {
        // Company name
        public static string COMPANY_CAPTION = "";

        // Settings of the active sensor
        public static ActiveSettings ActiveSensorSettings = new ActiveSettings();

        public static string SensorFamily = "";

        // Current Revision
        public static string CURRENT_REVISION = "";

        private static SortedList<string, string> usbDevicePathList = new SortedList<string, string>();

        private static bool isRendalorDevice = false;

        private static bool isSensorConnected = false;

        #region Delegates

        public delegate void ListModeReceiveDataDelegate(string rawData);

        public delegate void ListStartBtnDelegate(bool enable);
        public delegate void ListAbortBtnDelegate(bool visible);
        public delegate void ClearListDataTableDelegate();
        public delegate void AddToTreeListDelegate(string myThreadName, string model, string serial, string port, string fwVersion);
        public delegate void RemoveFromTreeListDelegate(string myThreadName);
        public delegate void UpdateDigitalDisplayDelegate(Label lbl, string str);
        public delegate void UpdateDigitalDisplayDelegateVisible(Label lbl, bool bVisible);
        /// <summary>
        /// Same shape as SingleSensorDisplayForm.UpdateSingleSensorArrow(int, object), so that
        /// method can be bound to this delegate.
        /// </summary>
        public delegate void UpdateSingleDisplayDelegate(int id, object obj);
        public delegate void UpdateMultipleDisplayDelegate(int id, object obj);
        public delegate void UpdateMultipleDisplayErrorsDelegate(int id, string str);
        public delegate void UpdateMultipleDisplayNotificationsDelegate(int id, string str);
        public delegate void ResetDisplayDelegate();
        public delegate void SetCommandingControlsEnabledDelegate(bool enable);
        public delegate void UpdateSummaryWindowDelegate(int id, object obj);

        public delegate void UpdateMainFormDelegate(string cmd, string sParam);

        public delegate void ActiveSettingsUpdateDelegate(object obj);
        public delegate void UpdateFirmwareMessageDelegate();
        public delegate void CursorVisibleDelegate(XYCursor Cursor, bool Visible);
        public delegate void UpdateCursorDelegate(XYCursor Cursor, double dNum);
        public delegate void UpdateDutyCycleDelegate(string sDutyCycle);
        public delegate void UpdateOffsetDelegate(string newOffset);
        public delegate void GetTreeNode(TreeNode text);
        public delegate void UpdateInternalGraphDelegate(object newInfo);
        public delegate void UpdateSensorWarningMessage(bool bVisible);
        #endregion Delegates

        /// <summary>
        /// Value bag that UpdateSingleSensorArrow unboxes: power carries two comma-separated
        /// readings, averages of 0 means automatic averaging, and iFPower and iRPower select the
        /// forward and reverse label texts.
        /// </summary>
        public struct settingsParam
        {
            public double freq;
            public string model;
            public string serial;
            public int averages;
            public double offset;
            /// <summary>
            /// Must hold at least two comma-separated parts when not empty. With one part, s[1]
            /// throws and the whole update ends in the error message; a null value also passes the
            /// empty check and fails in Split.
            /// </summary>
            public string power;
            public string port;
            public bool zero;
            public bool datalog;
            public int gate;
            public int iFPower;
            public int iRPower;
            public int enhMod;
            public int stepDetect;
        }

        public struct graphDisplayInfo
        {
            public int mode;
            public int points;
            public double period;
            public string stringParam;
            public string GatePower;
            public double Offset;
            public bool bRelative;
        }

        public struct cmdParam
        {
            public uint cmdCode;
            public int integerParam;
            public double doubleParam;
            public string stringParam;
        }

        public struct threadFlags
        {
            public string sPort;
            public int sid;
        }
    }

    /// <summary>
    /// Small window that shows one sensor's readings in a single ArrowDigitalDisplayControl hosted
    /// in a panel; all values arrive through UpdateSingleSensorArrow.
    /// </summary>
    public class SingleSensorDisplayForm : Form
    {
        private IContainer components;
        private Panel panel1;
        private ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl arrowDigitalDisplayControlSingle;

        public SingleSensorDisplayForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// objSettings must be a boxed MainForm.settingsParam, or the cast throws before any label
        /// changes. The layout tweaks below are reapplied on every call, before any label is
        /// written.
        /// </summary>
        public void UpdateSingleSensorArrow(int ID, Object objSettings)
        {
            try
            {
                MainForm.settingsParam sSettings = (MainForm.settingsParam)objSettings;
                arrowDigitalDisplayControlSingle.arrowSplitContainerNested.Panel2Collapsed = true;
                arrowDigitalDisplayControlSingle.arrowSplitContainer.SplitterDistance = 223;
                arrowDigitalDisplayControlSingle.chkDisplayVSWR.Visible = false;

                //update power info
                if (sSettings.power != string.Empty)
                {
                    // Only the first two parts are used. For example "12.34,-5.67" sets lblMain
                    // from "12.34" and lblMain2 from "-5.67", each passed through
                    // ReplaceDecimalSeparator; any further parts are ignored.
                    string[] s = sSettings.power.Split(',');
                    string s1 = arrowDigitalDisplayControlSingle.ReplaceDecimalSeparator(s[0]);
                    string s2 = arrowDigitalDisplayControlSingle.ReplaceDecimalSeparator(s[1]);
                    arrowDigitalDisplayControlSingle.lblMain.Text = s1;
                    arrowDigitalDisplayControlSingle.lblMain2.Text = s2;
                }

                //update averages to unit
                if (sSettings.averages == 0)
                {
                    arrowDigitalDisplayControlSingle.lblAverages.Text = "Auto Avgs";
                }
                else
                {
                    // Any nonzero count, negative included, lands here with no space before the
                    // unit, so 16 gives "16Avgs". The offset and frequency below are formatted
                    // with two decimals in the current culture, so an offset of 1.5 shows as "1.50
                    // dB".
                    arrowDigitalDisplayControlSingle.lblAverages.Text = sSettings.averages.ToString() + "Avgs";
                }

                //update com port info
                arrowDigitalDisplayControlSingle.lblComPort.Text = sSettings.port;

                //update offset info
                arrowDigitalDisplayControlSingle.lblOffset.Text = sSettings.offset.ToString("0.00") + " dB";

                //update frequency info
                arrowDigitalDisplayControlSingle.lblFrequency.Text = sSettings.freq.ToString("0.00") + " GHz";

                //update serial number info
                arrowDigitalDisplayControlSingle.lblSerialNumber.Text = sSettings.serial;

                //update model info
                arrowDigitalDisplayControlSingle.lblSensorModel.Text = sSettings.model;

                //update zeroing info
                if (!sSettings.zero)
                {
                    arrowDigitalDisplayControlSingle.lblZero.Text = "Not Zeroed";
                }
                else
                {
                    arrowDigitalDisplayControlSingle.lblZero.Text = "Zeroed";
                }

                //update data log info
                if (!sSettings.datalog)
                {
                    arrowDigitalDisplayControlSingle.lblLogging.Text = "Log Data:OFF";
                }
                else
                {
                    arrowDigitalDisplayControlSingle.lblLogging.Text = "Log Data:ON";
                }
                // Codes 1 to 6 choose the forward label text; any other code leaves lblFPower
                // showing whatever a previous call set.
                switch (sSettings.iFPower)
                {
                    case 1://AvgPower
                        arrowDigitalDisplayControlSingle.lblFPower.Text = "Forward Average";
                        break;

                    case 2://CrestFactor
                        arrowDigitalDisplayControlSingle.lblFPower.Text = "Crest Factor";
                        break;

                    case 3://MBAPower
                        arrowDigitalDisplayControlSingle.lblFPower.Text = "Burst Average Manual";
                        break;

                    case 4://PEPPower
                        arrowDigitalDisplayControlSingle.lblFPower.Text = "Peak Envelope Power";
                        break;

                    case 5://ABAPower
                        arrowDigitalDisplayControlSingle.lblFPower.Text = "Burst Average Auto";
                        break;

                    case 6://CCDF
                        arrowDigitalDisplayControlSingle.lblFPower.Text = "CCDF";
                        break;

                    default:
                        break;
                }

                // Codes 1 to 4 choose the reverse label text; other codes leave lblRPower
                // unchanged.
                switch (sSettings.iRPower)
                {
                    case 1://AvgPower
                        arrowDigitalDisplayControlSingle.lblRPower.Text = "Reverse Average";
                        break;

                    case 2://ReflectionCoefficient
                        arrowDigitalDisplayControlSingle.lblRPower.Text = "Reflection Coefficient";
                        break;

                    case 3://ReturnLoss
                        arrowDigitalDisplayControlSingle.lblRPower.Text = "Return Loss";
                        break;

                    case 4://VSWR
                        arrowDigitalDisplayControlSingle.lblRPower.Text = "VSWR";
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, from the cast, the split or a label write, shows this one message.
                // Labels set before the failure keep their new values.
                MessageBox.Show("Unable to show values in the Single Sensor Display");
            }
        }

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base Form dispose its
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the panel at (12,12) holding the display control, with layout suspended until
        /// both are added. The window icon is read from this form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SingleSensorDisplayForm));
            this.panel1 = new Panel();
            this.arrowDigitalDisplayControlSingle = new ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // panel1
            //
            this.panel1.Controls.Add(this.arrowDigitalDisplayControlSingle);
            this.panel1.Location = new Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(439, 132);
            this.panel1.TabIndex = 0;
            //
            // arrowDigitalDisplayControlSingle
            //
            this.arrowDigitalDisplayControlSingle.BackColor = Color.WhiteSmoke;
            this.arrowDigitalDisplayControlSingle.Location = new Point(3, 3);
            this.arrowDigitalDisplayControlSingle.Name = "arrowDigitalDisplayControlSingle";
            this.arrowDigitalDisplayControlSingle.Size = new Size(422, 118);
            this.arrowDigitalDisplayControlSingle.TabIndex = 0;
            //
            // SingleSensorDisplayForm
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(458, 153);
            this.Controls.Add(this.panel1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "SingleSensorDisplayForm";
            this.Text = "SingleSensorDisplay";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Edits one sensor's settings through SetupMenuControl and can save them to, or load them
    /// from, .stp files. The result goes back to subscribers of SettingsValueChanged when the form
    /// closes.
    /// </summary>
    public class SingleSensorSettingsForm : Form
    {
        #region Variables

        /// <summary>
        /// The default-path save always writes this fixed file name inside defaultFolder.
        /// </summary>
        private const string DefaultFileName = "MA24103A_default.stp";
        private SingleSensorDisplaySettings singleSensorDisplaySettingsObject;
        private MainForm mainFormObj;
        private IContainer components;
        private Panel panelSingleSensorSettings;
        private SetupMenuControl ctrlSetupMenu;
        private Panel panelSaveButton;
        public Infragistics.Win.Misc.UltraButton btnLoadSetup;
        public Infragistics.Win.Misc.UltraButton btnSaveSetup;
        private GroupBox gbxSave;
        private RadioButton rbtDefaultPath;
        private RadioButton rbtCustom;
        /// <summary>
        /// Folder under the user's local application data; the default-path save creates it if it
        /// does not exist.
        /// </summary>
        private string defaultFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Rendalor", "PowerXpert");

        #endregion Variables

        #region Events

        public delegate void SettingsValueChangedEventHandler(SingleSensorDisplaySettings singleSensorDisplaySettings);

        /// <summary>
        /// Raised once per close from the FormClosed handler; with no subscriber nothing is sent.
        /// </summary>
        public event SettingsValueChangedEventHandler SettingsValueChanged;

        #endregion Events

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first because it creates ctrlSetupMenu and the radio
        /// buttons used below. The Width of 280 replaces the width from the designer's ClientSize.
        /// The passed settings are only stored here and reach the control in the Load handler.
        /// </summary>
        public SingleSensorSettingsForm(SingleSensorDisplaySettings singleSensorDisplaySettings, MainForm mainForm)
        {
            InitializeComponent();
            this.Width = 280;
            ctrlSetupMenu.setupSingleSensorArrowMode();
            ctrlSetupMenu.DisplayMode = SensorMode.SingleSensor;
            mainFormObj = mainForm;
            singleSensorDisplaySettingsObject = singleSensorDisplaySettings;
            rbtCustom.Checked = true;
        }

        #endregion Constructor

        #region Button Event Handlers

        /// <summary>
        /// The branch is chosen by the radio buttons; Custom is preselected by the constructor.
        /// </summary>
        private void btnSaveSetup_Click(object sender, EventArgs e)
        {
            string outSettingsFile = string.Empty;
            if (rbtCustom.Checked)
            {
                //save to custom location
                SaveFileDialog svFileDlg = new SaveFileDialog();
                svFileDlg.Filter = "STP Files (*.stp)|*.stp";
                svFileDlg.DefaultExt = "stp";
                DialogResult ret = svFileDlg.ShowDialog();

                // Only an OK result saves; cancelling writes nothing. Save errors on this path are
                // reported with a message, like the default-path branch below.
                if (ret == DialogResult.OK)
                {
                    try
                    {
                        outSettingsFile = svFileDlg.FileName;
                        //if no extension specified, add one
                        if (!Path.GetExtension(outSettingsFile).Equals(".stp", StringComparison.OrdinalIgnoreCase))
                        {
                            // The extension check ignores case. "setup" becomes "setup.stp",
                            // "setup.txt" becomes "setup.txt.stp", and "A.STP" is kept as typed.
                            outSettingsFile += ".stp";
                        }
                        ctrlSetupMenu.SerializeSettings((outSettingsFile));
                    }
                    catch (Exception)
                    {
                        //unable to save settings
                        MessageBox.Show("Unable to save the settings.");
                    }
                }
            }
            else if (rbtDefaultPath.Checked)
            {
                //save to default location
                string msg = string.Empty;
                try
                {
                    if (!Directory.Exists(defaultFolder))
                    {
                        // CreateDirectory also creates any missing parent folders of the path.
                        Directory.CreateDirectory(defaultFolder);
                    }
                    outSettingsFile = Path.Combine(defaultFolder, DefaultFileName);
                    ctrlSetupMenu.SerializeSettings((outSettingsFile));
                    msg = "Settings saved to default location.";
                }
                catch (Exception)
                {
                    msg = "Unable to save the settings to default location.";
                }
                // Shown after both outcomes, so the user always learns whether the default save
                // worked.
                MessageBox.Show(msg);
            }
        }

        /// <summary>
        /// If the dialog is cancelled, inSettingsFile stays string.Empty and is still passed to
        /// DeserializeSettings. Any exception from the dialog, the read or the update is swallowed
        /// with no message.
        /// </summary>
        private void btnLoadSetup_Click(object sender, EventArgs e)
        {
            try
            {
                string inSettingsFile = string.Empty;
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "STP Files (*.stp)|*.stp";
                if (DialogResult.OK == ofd.ShowDialog())
                {
                    inSettingsFile = ofd.FileName;
                }

                SingleSensorDisplaySettings singleSensorSettings = ctrlSetupMenu.DeserializeSettings(inSettingsFile);
                // A null result leaves the control as it was. Otherwise the two calls run in the
                // same order as in the Load handler.
                if (singleSensorSettings != null)
                {
                    ctrlSetupMenu.UpdateSavedSettings(singleSensorSettings);
                    ctrlSetupMenu.UpdateSettingsFromSettingsPanel();
                }
            }
            catch (Exception)
            {
                //unable to load the settings
            }
        }

        #endregion Button Event Handlers

        #region Form Event Handlers

        /// <summary>
        /// Reads the control's current settings at close time, so any edits made in the form are
        /// included. Exceptions are swallowed so closing is not interrupted.
        /// </summary>
        private void SingleSensorSettingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (SettingsValueChanged != null)
                {
                    SettingsValueChanged(ctrlSetupMenu.GetSingleSensorSettings());
                }
            }
            catch (Exception)
            {
                //can't close the form
            }
        }

        /// <summary>
        /// Sets the fixed sensor name, takes the sensor ID from the owning MainForm, then applies
        /// the settings given to the constructor. If any step throws, the control keeps the
        /// designer values set in InitializeComponent.
        /// </summary>
        private void SingleSensorSettingsForm_Load(object sender, EventArgs e)
        {
            try
            {
                ctrlSetupMenu.UpdateSensorName("MA24103A");
                ctrlSetupMenu.UpdateSensorID(mainFormObj.SelectedSensorID);
                ctrlSetupMenu.UpdateSavedSettings(singleSensorDisplaySettingsObject);
                ctrlSetupMenu.UpdateSettingsFromSettingsPanel();
            }
            catch (Exception)
            {
                //loading failed.
            }
        }

        #endregion Form Event Handlers

        #region Designer

        /// <summary>
        /// Disposes the designer container when disposing, then the base Form and its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resources, including the icon, come from SingleSensorDisplayForm's resource set, not
        /// this form's. The Load, FormClosed and button Click handlers are attached only here. The
        /// ctrlSetupMenu values assigned after ResumeLayout are its starting state until the Load
        /// handler runs.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SingleSensorDisplayForm));
            Infragistics.Win.Appearance appearanceLoad = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearanceSave = new Infragistics.Win.Appearance();
            this.panelSingleSensorSettings = new Panel();
            this.ctrlSetupMenu = new SetupMenuControl();
            this.panelSaveButton = new Panel();
            this.gbxSave = new GroupBox();
            this.rbtDefaultPath = new RadioButton();
            this.rbtCustom = new RadioButton();
            this.btnSaveSetup = new Infragistics.Win.Misc.UltraButton();
            this.btnLoadSetup = new Infragistics.Win.Misc.UltraButton();
            this.panelSaveButton.SuspendLayout();
            this.gbxSave.SuspendLayout();
            this.SuspendLayout();
            //
            // panelSingleSensorSettings
            //
            this.panelSingleSensorSettings.Location = new Point(5, 12);
            this.panelSingleSensorSettings.Name = "panelSingleSensorSettings";
            this.panelSingleSensorSettings.Size = new Size(281, 440);
            this.panelSingleSensorSettings.TabIndex = 0;
            this.panelSingleSensorSettings.Controls.Add(this.ctrlSetupMenu);
            //
            // panelSaveButton
            //
            this.panelSaveButton.Controls.Add(this.gbxSave);
            this.panelSaveButton.Controls.Add(this.btnLoadSetup);
            this.panelSaveButton.Location = new Point(4, 458);
            this.panelSaveButton.Name = "panelSaveButton";
            this.panelSaveButton.Size = new Size(282, 143);
            this.panelSaveButton.TabIndex = 1;
            //
            // gbxSave
            //
            this.gbxSave.Controls.Add(this.rbtDefaultPath);
            this.gbxSave.Controls.Add(this.rbtCustom);
            this.gbxSave.Controls.Add(this.btnSaveSetup);
            this.gbxSave.Location = new Point(8, 43);
            this.gbxSave.Name = "gbxSave";
            this.gbxSave.Size = new Size(271, 83);
            this.gbxSave.TabIndex = 2;
            this.gbxSave.TabStop = false;
            this.gbxSave.Text = "Save";
            //
            // rbtDefaultPath
            //
            this.rbtDefaultPath.AutoSize = true;
            this.rbtDefaultPath.Location = new Point(133, 51);
            this.rbtDefaultPath.Name = "rbtDefaultPath";
            this.rbtDefaultPath.Size = new Size(59, 17);
            this.rbtDefaultPath.TabIndex = 3;
            this.rbtDefaultPath.TabStop = true;
            this.rbtDefaultPath.Text = "Default";
            this.rbtDefaultPath.UseVisualStyleBackColor = true;
            //
            // rbtCustom
            //
            this.rbtCustom.AutoSize = true;
            this.rbtCustom.Location = new Point(40, 51);
            this.rbtCustom.Name = "rbtCustom";
            this.rbtCustom.Size = new Size(60, 17);
            this.rbtCustom.TabIndex = 2;
            this.rbtCustom.TabStop = true;
            this.rbtCustom.Text = "Custom";
            this.rbtCustom.UseVisualStyleBackColor = true;
            //
            // SingleSensorSettingsForm
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(224, 224, 224);
            this.ClientSize = new Size(297, 614);
            this.Controls.Add(this.panelSaveButton);
            this.Controls.Add(this.panelSingleSensorSettings);
            this.Name = "SingleSensorSettingsForm";
            this.Text = "SingleSensorSettings";
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.FormClosed += new FormClosedEventHandler(this.SingleSensorSettingsForm_FormClosed);
            this.Load += new EventHandler(this.SingleSensorSettingsForm_Load);
            this.panelSaveButton.ResumeLayout(false);
            this.gbxSave.ResumeLayout(false);
            this.gbxSave.PerformLayout();
            this.ResumeLayout(false);
            //
            // ctrlSetupMenu
            //
            this.ctrlSetupMenu.ArrowDuty = 100D;
            this.ctrlSetupMenu.ArrowRelative = 0;
            this.ctrlSetupMenu.ArrowThreshold = 30D;
            this.ctrlSetupMenu.ArrowUnits = 0;
            this.ctrlSetupMenu.AutoAverageType = 0;
            this.ctrlSetupMenu.AutoAvgResolution = -1;
            this.ctrlSetupMenu.AutoAvgSrc = 1;
            this.ctrlSetupMenu.AverageCount = 1;
            this.ctrlSetupMenu.AverageType = 0;
            this.ctrlSetupMenu.BackColor = Color.Gainsboro;
            this.ctrlSetupMenu.CalFrequency = 0.35D;
            this.ctrlSetupMenu.Chapert = 20D;
            this.ctrlSetupMenu.DutyCycle = 100D;
            this.ctrlSetupMenu.FenceEnd = 0D;
            this.ctrlSetupMenu.FenceStart = 0D;
            this.ctrlSetupMenu.FixedOffset = 0D;
            this.ctrlSetupMenu.ForwardMode = 1;
            this.ctrlSetupMenu.GateEnable = false;
            this.ctrlSetupMenu.GateEnd = 20D;
            this.ctrlSetupMenu.GateStart = 0D;
            this.ctrlSetupMenu.Hold = false;
            this.ctrlSetupMenu.lat = 0;
            this.ctrlSetupMenu.ListFileName = "";
            this.ctrlSetupMenu.Mode = 100;
            this.ctrlSetupMenu.ModulationGroup = 0;
            this.ctrlSetupMenu.Name = "ctrlSetupMenu";
            this.ctrlSetupMenu.OutputFileName = "";
            this.ctrlSetupMenu.Range = 0;
            this.ctrlSetupMenu.Relative = 0;
            this.ctrlSetupMenu.ReverseMode = 1;
            this.ctrlSetupMenu.ScopeNumPoints = 200;
            this.ctrlSetupMenu.ScopePeriod = 20D;
            this.ctrlSetupMenu.TslotExclusionEnd = 0.02D;
            this.ctrlSetupMenu.TslotExclusionStart = 0.02D;
            this.ctrlSetupMenu.TslotNumSlots = 8;
            this.ctrlSetupMenu.TslotWidth = 10D;
            this.ctrlSetupMenu.Unit = 0;
            this.ctrlSetupMenu.VideoBW = 0;
            this.ctrlSetupMenu.Height = 430;
            //
            // btnLoadSetup
            //
            appearanceLoad.BackColor = Color.SeaGreen;
            appearanceLoad.BackColor2 = Color.SeaGreen;
            appearanceLoad.BackColorDisabled = Color.DarkSeaGreen;
            appearanceLoad.BackColorDisabled2 = Color.DarkSeaGreen;
            appearanceLoad.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearanceLoad.BorderColor = Color.LightGreen;
            appearanceLoad.BorderColor2 = Color.LightGreen;
            appearanceLoad.BorderColor3DBase = Color.ForestGreen;
            this.btnLoadSetup.Location = new Point(46, 3);
            this.btnLoadSetup.Appearance = appearanceLoad;
            this.btnLoadSetup.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            resources.ApplyResources(this.btnLoadSetup, "btnLoadSetup");
            this.btnLoadSetup.Size = new Size(148, 23);
            this.btnLoadSetup.Name = "btnLoadSetup";
            this.btnLoadSetup.Text = "Load Setup";
            this.btnLoadSetup.ShowFocusRect = false;
            this.btnLoadSetup.ShowOutline = false;
            this.btnLoadSetup.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnLoadSetup.Click += new EventHandler(this.btnLoadSetup_Click);
            //
            // btnSaveSetup
            //
            appearanceSave.BackColor = Color.SeaGreen;
            appearanceSave.BackColor2 = Color.SeaGreen;
            appearanceSave.BackColorDisabled = Color.DarkSeaGreen;
            appearanceSave.BackColorDisabled2 = Color.DarkSeaGreen;
            appearanceSave.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearanceSave.BorderColor = Color.LightGreen;
            appearanceSave.BorderColor2 = Color.LightGreen;
            appearanceSave.BorderColor3DBase = Color.ForestGreen;
            this.btnSaveSetup.Location = new Point(38, 19);
            this.btnSaveSetup.Appearance = appearanceSave;
            this.btnSaveSetup.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            resources.ApplyResources(this.btnLoadSetup, "btnSaveSetup");
            this.btnSaveSetup.Size = new Size(148, 23);
            this.btnSaveSetup.Name = "btnSaveSetup";
            this.btnSaveSetup.Text = "Save Setup";
            this.btnSaveSetup.ShowFocusRect = false;
            this.btnSaveSetup.ShowOutline = false;
            this.btnSaveSetup.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnSaveSetup.Click += new EventHandler(this.btnSaveSetup_Click);
        }

        #endregion Designer
    }
}
