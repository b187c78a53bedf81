/*
 * Declares the fields of the application's main form; this part of the partial class holds only
 * fields and no logic. It sets fixed limits and layout distances, sensor-identification tables,
 * flags and timing values, and delegate fields used for cross-thread UI updates. It also holds a
 * WMI event watcher for USB connect and disconnect, static references to the sensor driver and
 * shared windows, and the designer-generated control fields. Nothing here is initialized beyond
 * simple defaults, so other parts of the class must assign the delegates, driver and windows
 * before they are used.
 */
using System;
using System.Management;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Falcon.Windows.Forms;
using BBSensorDriver;
using BBFirmwareUpdater;
using NationalInstruments.UI.WindowsForms;
using NationalInstruments.UI;
using PowerXpert;
using Microsoft.VisualBasic;
using System.Xml.Serialization;

namespace USBPowerMeter
{
    public partial class MainForm : Form
    {
        #region Declaration

        #region Constants

        /// <summary>
        /// Because this is a public const, other assemblies copy the value 8 when they compile, so
        /// changing it means rebuilding them as well.
        /// </summary>
        public const int MAX_SENSORS = 8;
        private const int socketPollInterval = 4000;
        /// <summary>
        /// Paired with CLOSE_SPLIT_DIST as two fixed distances, 544 for the open state and 90 for
        /// the closed state.
        /// </summary>
        private const int OPEN_SPLIT_DIST = 544;
        private const int CLOSE_SPLIT_DIST = 90;
        private const string MA24103AModel = "MA24103A";

        #endregion

        #region Variables

        /// <summary>
        /// These flags start false; firmwareLoadInProgress gets the same false value implicitly as
        /// a bool field.
        /// </summary>
        private bool updateBlackbirdFirmwareFlag = false;
        private bool isSensorInUpgradeMode = false;
        private bool firmwareLoadInProgress;

        /// <summary>
        /// Holds no handler until some other code assigns one.
        /// </summary>
        EventHandler m;
        private System.Drawing.Point mouse_offset;
        /// <summary>
        /// Stays null until the window is created elsewhere; frmSessionLog below follows the same
        /// pattern.
        /// </summary>
        private AboutForm frmAbout = null;
        private bool isWriting;
        private LogForm frmSessionLog = null;
        /// <summary>
        /// Static and not readonly, so all MainForm instances share one value and any code can
        /// reassign it; FILE_DELIMITER below is the same, and it holds a single backslash.
        /// </summary>
        public static string DECIMAL_SEPARATOR = ",";
        public static string FILE_DELIMITER = "\\";
        /// <summary>
        /// SENSOR_VID, SENSOR_PID and SENSOR_MODEL are parallel arrays: entry i of each describes
        /// the same device, so all three must keep the same length and order. VID and PID are
        /// stored as "0x"-prefixed hex text, so any lookup has to compare against that same text
        /// form.
        /// </summary>
        private static string[] SENSOR_VID = new string[] { "0x2109", "0x04d8" };
        private static string[] SENSOR_PID = new string[] { "0x7777", "0x000A" };
        private static string[] SENSOR_MODEL = new string[] { "Subsystem 1", "GigaSyncPlus" };

        public DateTime dt2 = new DateTime();
        public DateTime dt1 = new DateTime();
        private TimeSpan ts = new TimeSpan();
        public Bitmap bitmap = null;
        public bool isDisplayVSWR = false;
        public int OldID = 2;
        /// <summary>
        /// Static and starts null, so it is shared by every instance and must be null-checked
        /// before it is first assigned.
        /// </summary>
        public static string logString = null;
        public int selectedNodeID = 0;
        public string selectedSerialNo;
        public bool ok = false;
        public bool bSendManualCommand = false;
        private bool listInProgress = false;

        #endregion

        #region Multi-Threaded Cross UI thread Delegate Objects

        /// <summary>
        /// Static, so a single multi-display window reference is shared by all MainForm instances.
        /// </summary>
        public static IMultiDisplayForm frmMultiDisplay;

        /// <summary>
        /// None of these delegate fields is assigned here; each is null until set, and invoking one
        /// while it is still null throws a NullReferenceException.
        /// </summary>
        private ActiveSettingsUpdateDelegate activeSettingsUpdate;
        private UpdateDigitalDisplayDelegate pwrResult;
        private UpdateDigitalDisplayDelegateVisible pwrVisible;
        private UpdateMultipleDisplayDelegate pwrMultiple;
        private UpdateSingleDisplayDelegate pwrSingle;
        private UpdateMultipleDisplayErrorsDelegate errorMultiple;
        private UpdateMultipleDisplayNotificationsDelegate notificationMultiple;
        private ListStartBtnDelegate listStartBtn;
        private UpdateInternalGraphDelegate internalPwrGraph;
        private UpdateOffsetDelegate updateOffset;
        private UpdateMainFormDelegate updateMainForm;
        private UpdateCursorDelegate updateCursor;
        private CursorVisibleDelegate cursorVisible;
        private AddToTreeListDelegate addNode;
        private RemoveFromTreeListDelegate removeNode;

        #endregion

        #region USB Connect / Disconnect by Threaded Event
        // Create these objects so that any method can get to them
        ManagementEventWatcher watcher = new ManagementEventWatcher();
        bool isNewSensor;
        #endregion

        /// <summary>
        /// Both the driver and the current traits are static, so every MainForm instance uses the
        /// same sensor connection and settings.
        /// </summary>
        private static BBSensorDriver.IBBSensorDriver bbSensor;
        private static ITraits currentTraits;

        #region Summary Display

        /// <summary>
        /// Public and static, so code outside this class can reach the summary window through the
        /// type.
        /// </summary>
        public static PowerXpert.SummaryForm frmSummaryWindow;
        private UpdateSummaryWindowDelegate summaryDisplay;

        #endregion

        #region Duty Cycle Delegate

        private UpdateDutyCycleDelegate updateDutyCycle;

        #endregion

        #region Single Sensor Display

        /// <summary>
        /// Defaults to 0 until assigned, so any division by it must wait until a real value has
        /// been set.
        /// </summary>
        private float scaleFactor;
        private SingleSensorDisplayForm singleSensorDisplayForm;
        private SingleSensorSettingsForm singleSensorSettingsForm;
        private SingleSensorDisplaySettings singleSensorDisplaySettings;


        #endregion

        #endregion

        #region UI Members

        /// <summary>
        /// Designer container for the form's components; it is null until the designer code creates
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private RadioButton radioButtonFrameArm;
        private RadioButton radioButtonSingleArm;
        private RadioButton radioButtonAutoArm;
        private RadioButton radioButtonExternalTrigger;
        private RadioButton radioButtonInternalTrigger;
        private RadioButton radioButtonContTrigger;
        private ToolStripMenuItem externalGraphToolStripMenuItem;
        private TableLayoutPanel tableLayoutPanel1;
        private SplitContainer splitContMainDisplay;
        private SplitContainer splitContDisplays;
        private SplitContainer splitContGraph;
        private NationalInstruments.UI.WindowsForms.WaveformGraph waveForm;
        private NationalInstruments.UI.WaveformPlot waveformPlot1;
        private NationalInstruments.UI.XAxis internalXAxis;
        private NationalInstruments.UI.YAxis internalYAxis;
        private SplitContainer splitContPowerDisplay;
        private DigitalDisplay.Windows.Forms.DigitalDisplay digitalDisplay1;
        private DigitalDisplay.Windows.Forms.DigitalDisplay digitalDisplay2;
        private Label label1;
        private NationalInstruments.UI.XYCursor xyCursor1;
        private FalconTreeView falconTreeView1;
        private InstrumentControlStrip instrCtrlStrip;
        private ToolStripLabel lblXaxis;
        private ToolStripTextBox txtXAxis;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel lblYaxisMax;
        private ToolStripTextBox txtMaxYaxis;
        private ToolStripLabel lblYaxisMin;
        private ToolStripTextBox txtMinYAxis;
        private ToolStripLabel lblScaleMode;
        private ToolStripComboBox cmbScale;
        private ToolStripButton toolStripZoomIn;
        private ToolStripButton toolStripZoomOut;
        private NationalInstruments.UI.XYCursor XTrigger;
        private NationalInstruments.UI.XYCursor YTrigger;
        private NationalInstruments.UI.XYCursor cursorGateStart;
        private NationalInstruments.UI.XYCursor cursorGateEnd;
        private NationalInstruments.UI.XYCursor cursorFenceStart;
        private NationalInstruments.UI.XYCursor cursorFenceEnd;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private PictureBox pictureBox1;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton toolStripCenterMarker;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton toolStripSaveGraph;
        private SplitContainer spltCntrMenues;
        private ToolStripMenuItem continuousToolStripMenuItem;
        private ToolStripMenuItem timeSlotToolStripMenuItem;
        private ToolStripMenuItem scopeToolStripMenuItem;
        private ToolStripMenuItem utilitiesToolStripMenuItem;
        private ToolStripMenuItem logDataToolStripMenuItem;
        private ToolStripMenuItem firmwareUpgradeToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem saveRecallSetupToolStripMenuItem1;
        private ToolStripMenuItem resetToFactorySettingsToolStripMenuItem1;
        private ToolStripMenuItem setSensorTimeOutToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem contentsAndIndexToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private MenuStrip menuStrip1;
        private Label lblSerialNo;
        private ToolStripMenuItem connectEthernetSensorToolStripMenuItem;
        private ToolStripMenuItem deleteAllUserSettingsToolStripMenuItem;
        private SaveFileDialog saveFileDialog1;
        private ToolStripMenuItem captureScreenToolStripMenuItem;
        private ToolStripMenuItem zeroAllSensorsToolStripMenuItem;
        private ToolStripMenuItem assignToTopDisplayToolStripMenuItem;
        private ToolStripMenuItem assignToBottomDisplayToolStripMenuItem;
        private ToolStripMenuItem displayInGraphToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem showMultipleSensorDisplayToolStripMenuItem;
        private ToolStripMenuItem offsetTableToolStripMenuItem;
        private ToolStripMenuItem setupToolStripMenuItem;
        /// <summary>
        /// Public, unlike the other menu items, so code outside the form can reach this menu entry
        /// directly.
        /// </summary>
        public ToolStripMenuItem offsetTableONToolStripMenuItem;
        private ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl arrowDigitalDisplayControl1;
        private ToolStripMenuItem toolStripMenuSummaryDisplay;
        private SetupMenuControl ctrlSetupMenu;
        private GSSetupMenuControl gsSetupControl;
        private TriggerMenuControl ctrlTriggerMenu;
        private ToolStripMenuItem foundSensorInUpgradeModeButton;
        private Label NoSensorWarningMessage;
        private ToolStripMenuItem advanceMeasurementsToolStripMenuItem;
        private ToolStripMenuItem enhancedModulationToolStripMenuItem;
        private DataGridView tblListData;
        private ToolStripMenuItem listToolStripMenuItem;
        private ToolStripMenuItem stepDetectToolStripMenuItem;
        private ToolStripMenuItem powerHunterStripMenuItem;
        private ToolStripMenuItem channelMonitorStripMenuItem;
        private GridView grdGSGridView;
        private ToolStripMenuItem singleSensorDisplayStripMenuItem;
        #endregion

    }
}
