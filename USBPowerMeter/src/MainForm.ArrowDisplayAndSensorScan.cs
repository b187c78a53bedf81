/*
 * Finds connected power sensors, starts one background thread per sensor, and routes each sensor's
 * results back to the form's displays, menus and setup panels. CheckForNewSensors and
 * CheckForNewUSBSensors run a port scan, pick a thread entry point from the port's PID string,
 * name the thread "thread<id>" and record it in sensorThreadList, OpenPortList and Qcontroller.
 * The display-update methods are called from those threads; they marshal to the UI thread and find
 * the target panel by looking up the tree node with the same "thread<id>" key, so thread names and
 * tree keys must stay in step. CustomizeGUIMainForm and UpdateArrowModeActiveSettings set menu
 * availability from the selected sensor's model and measurement settings. The menu handlers switch
 * between continuous, power hunter and channel monitor views, and use the DarkSeaGreen back colour
 * to mark the active view.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using Microsoft.Win32;
using BBSensorDriver;
using SolvaRel;
using System.Security.Permissions;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Timers;

namespace USBPowerMeter
{
    public partial class MainForm : Form
    {
        #region Scale for DPI > 100%

        /// <summary>
        /// Ratio of horizontal screen DPI to the 96 DPI baseline, computed once and cached in
        /// scaleFactor; for example 144 DPI gives 1.5 and 120 DPI gives 1.25. Any cached value
        /// below 1 is treated as not yet computed, so a display under 96 DPI has its ratio measured
        /// again on every read.
        /// </summary>
        private float ScaleFactor
        {
            get
            {
                if (scaleFactor < 1)
                {
                    // A Graphics object from the form is needed to read DpiX; the finally block
                    // disposes it even if the read throws.
                    Graphics g = this.CreateGraphics();
                    try
                    {
                        scaleFactor = (g.DpiX / 96);
                    }
                    finally
                    {
                        g.Dispose();
                    }
                }
                return scaleFactor;
            }
        }

        /// <summary>
        /// Works depth-first, so every child control gets its font replaced before its parent does.
        /// Each font becomes Tahoma at its current size divided by ScaleFactor; for example 12 pt
        /// at 120 DPI becomes 9.6 pt. The two-argument Font constructor gives a regular style, so
        /// any bold or italic style is not kept.
        /// </summary>
        private void ScaleControl(System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control child in control.Controls)
                ScaleControl(child);

            control.Font = new Font("Tahoma", control.Font.Size / ScaleFactor);
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Full path to *.CSV file being logged.
        /// </summary>
        string csvFilePath = string.Empty;


        /// <summary>
        /// Lock object for ensuring concurrent access of log file.
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// Timer
        /// </summary>

        private System.Timers.Timer socketPollTimer = new System.Timers.Timer(4000);

        /// <summary>
        /// The list of currently active threads
        /// Keyed by the context id of the thread
        /// </summary>
        public SortedList<int, Thread> sensorThreadList = new SortedList<int, Thread>();

        /// <summary>
        /// Thread List Parameters
        /// </summary>
        public List<PowerSensor> sensorList = new List<PowerSensor>();


        /// <summary>
        /// Model # of currently running sensor
        /// Here for legacy (only 1 sensor)
        /// </summary>
        public string[] currentActiveSensorModel = new string[] { "NONE", "NONE", "NONE" };


        // 0 is not active, not data
        // non-zero equated with sensor ID lots of data but no gui
        public int graphassignedID = -1;

        // -1 not active, not displayed
        // 0 Agt, 1 CF graph, 2 CW traditional mode
        public int internalGraphMode = -1;

        /// <summary>
        /// Shared port and settings fields used by the manual command and timeout features; TimeOut
        /// starts at 10.
        /// </summary>
        public SerialPort testSP = new SerialPort();
        public int TimeOut = 10;
        public string sManualCommand = "";

        // data structures for the Frequency Offset Table
        
        /// <summary>
        /// Frequency Offset Table Dialog Form
        /// </summary>
        Form frmProgressBar = new progressbar();
        /// <summary>
        /// Frequency offset dialog; it is created once and retargeted with UpdateSensorFamily each
        /// time CustomizeGUIMainForm runs.
        /// </summary>
        OffsetTable frmOffset = new OffsetTable();

        /// <summary>
        /// Table and binding source backing the list view, with the format string used for its
        /// values.
        /// </summary>
        private DataTable listDataTable = new DataTable();
        private BindingSource listBindingSource = new BindingSource();

        private string listDataFormatString = "";

        //datalogger files
        DatalogDialog DatalogDialog1 = new DatalogDialog();

        //Calibration Save Recall
        private SaveRecallDialog SaveRecallDialog1 = new SaveRecallDialog();

        /// <summary>
        /// Used for data logging
        /// </summary>
        private object logQueue = new object();

        /// <summary>
        /// Thread safe wrapper for Display flag assignment
        /// </summary>
        private DisplayDelegate assignDelegate = new DisplayDelegate(Display.AssignAvailableDisplayFlags);

        /// <summary>
        /// Thread safe wrapper for Display flag release
        /// </summary>
        private DisplayDelegate releaseDelegate = new DisplayDelegate(Display.ReleaseDisplayFlags);

        /// <summary>
        /// Thread safe wrapper for Display flag request
        /// </summary>
        private RequestDelegate requestDelegate = new RequestDelegate(Display.RequestDisplayFlags);


        // For the auto select serial port feature
        // just used internally
        private SortedList<string, string> OpenPortList = new SortedList<string,string>();

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeMainForm must run first because the lines after it use the designer controls
        /// it creates. The three 26 pt digital display fonts are set before ScaleControl(this), so
        /// they are scaled down along with every other control; at 144 DPI, for example, they end
        /// up about 17.3 pt.
        /// </summary>
        public MainForm(ITraits traits)
        {
            InitializeMainForm(traits);

            updateDutyCycle = new UpdateDutyCycleDelegate(UpdateCurrentDutyCycle);
            summaryDisplay = new UpdateSummaryWindowDelegate(UpdateSummaryWindow);
            arrowDigitalDisplayControl1.lblMain.Font = new Font("Tahoma", 26, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            arrowDigitalDisplayControl1.lblMain2.Font = new Font("Tahoma", 26, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            arrowDigitalDisplayControl1.lblVSWRMain.Font = new Font("Tahoma", 26, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));     
            arrowDigitalDisplayControl1.Visible = false;            
            ctrlSetupMenu.DisplayMode = SensorMode.Default;
            ScaleControl(this);
        }

        /// <summary>
        /// Runs the shared tree-removal step first, then clears the summary window, but only when
        /// the traits support one and it is open, so it stops showing the removed sensor.
        /// </summary>
        private void RemoveFromTree(string myKey)
        {
            // Remove method
            RemoveFromTree_Common(myKey);
            // hide multi custom controls here
            if (CurrentTraits.IsSummaryWindowSupported() && null != frmSummaryWindow)
                frmSummaryWindow.ClearDisplay();
                
        }

        /// <summary>
        /// Used for invoking on multi display in falcon case
        /// </summary>
        private void UpdateMultipleDisplayArrow(int ID, object obj)
        {
            // Exceptions from the display update are swallowed, so a failure in one sensor's
            // update never reaches the calling sensor thread.
            try
            {
                if (!CurrentTraits.IsArrowDisplaySupported())
                    return;

                // When called from a sensor thread, BeginInvoke queues this same method on the UI
                // thread and returns without waiting; the queued call repeats the traits check.
                // The panel index is the position of the "thread<ID>" node in the tree; IndexOfKey
                // returns -1 when no such node exists.
                if (this.InvokeRequired)
                    BeginInvoke(new UpdateMultipleDisplayDelegate(UpdateMultipleDisplayArrow), new object[] { ID, obj });
                else if (null != frmMultiDisplay)
                    frmMultiDisplay.UpdateAppropriatePanelArrow(falconTreeView1.Nodes.IndexOfKey("thread" + ID.ToString()), obj);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Used for invoking on single display in falcon case
        /// </summary>
        private void UpdateSingleDisplayArrow(int ID, object obj)
        {
            try
            {
                if (!CurrentTraits.IsArrowDisplaySupported())
                    return;

                // Same UI-thread marshalling as the multi-display case, but the target is the
                // single sensor display form, which is null when that form is closed.
                if (this.InvokeRequired)
                    BeginInvoke(new UpdateSingleDisplayDelegate(UpdateSingleDisplayArrow), new object[] { ID, obj });
                else if (null != singleSensorDisplayForm)
                    singleSensorDisplayForm.UpdateSingleSensorArrow(falconTreeView1.Nodes.IndexOfKey("thread" + ID.ToString()), obj);

            }
            catch
            {

            }
        }

        /// <summary>
        /// Used for invoking on multi display in falcon case
        /// </summary>
        private void UpdateMultipleDisplayErrorsArrow(int ID, string msg)
        {
            try
            {
                if (!CurrentTraits.IsArrowDisplaySupported())
                    return;

                // Error text for one sensor is marshalled to the UI thread and sent to the panel
                // at that sensor's tree position.
                if (this.InvokeRequired)
                    BeginInvoke(new UpdateMultipleDisplayErrorsDelegate(UpdateMultipleDisplayErrorsArrow), new object[] { ID, msg });
                else if (null != frmMultiDisplay)
                    frmMultiDisplay.UpdateAppropriateErrorsArrow(falconTreeView1.Nodes.IndexOfKey("thread" + ID.ToString()), msg);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Used for invoking on multi display in falcon case
        /// </summary>
        private void UpdateMultipleDisplayNotificationsArrow(int ID, string msg)
        {
            try
            {
                if (!CurrentTraits.IsArrowDisplaySupported())
                    return;

                // Notification text takes the same route as error text, through a separate method
                // on the multi-display form.
                if (this.InvokeRequired)
                    BeginInvoke(new UpdateMultipleDisplayNotificationsDelegate(UpdateMultipleDisplayNotificationsArrow), new object[] { ID, msg });
                else if (null != frmMultiDisplay)
                    frmMultiDisplay.UpdateAppropriateNotificationsArrow(falconTreeView1.Nodes.IndexOfKey("thread" + ID.ToString()), msg);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Forwards summary data to the summary window on the UI thread. The window field is
        /// cleared when the summary dialog closes, so data that arrives after that is dropped.
        /// </summary>
        private void UpdateSummaryWindow(int ID, object obj)
        {
            try
            {
                if (!CurrentTraits.IsSummaryWindowSupported())
                    return;

                if (this.InvokeRequired)
                    BeginInvoke(new UpdateSummaryWindowDelegate(UpdateSummaryWindow), new object[] { ID, obj });
                else if (null != frmSummaryWindow)
                    frmSummaryWindow.UpdateSummaryDisplay(falconTreeView1.Nodes.IndexOfKey("thread" + ID.ToString()), obj);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Updates the control DisplayModes, UPD
        /// </summary>
        private void UpdateArrowModeActiveSettings()
        {
            /*************************  New Changes *********************************/
            logDataToolStripMenuItem.Enabled = true;

            // Arrow mode uses the setup menu and hides and disables the trigger menu, so trigger
            // settings cannot be changed while this mode is shown.
            ctrlSetupMenu.Visible = true;

            ctrlTriggerMenu.Visible = false;

            ctrlTriggerMenu.Enabled = false;


            // Basic average mode collapses the second menu panel and disables the setup menu item.
            // Other modes expand the panel again but leave the menu item's enabled state as it
            // already was.
            if (ActiveSensorSettings.mode == (int)SensorMode.BasicAverage)
            {
                spltCntrMenues.Panel2Collapsed = true;
                setupToolStripMenuItem.Enabled = false;
            }
            else
            {
                spltCntrMenues.Panel2Collapsed = false;
            }

            /**************************************************************************/
            ctrlSetupMenu.setupArrowMode();


            /*************************  New Changes *********************************/

            continuousToolStripMenuItem.BackColor = Color.DarkSeaGreen;

            // Only the continuous item is marked with DarkSeaGreen; the other view items are set
            // back to Gainsboro, the colour the view handlers treat as not selected.
            timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;

            scopeToolStripMenuItem.BackColor = Color.Gainsboro;

            listToolStripMenuItem.BackColor = Color.Gainsboro;


            //************************** Arrow/ ARN Sensors *************************************/

            /****Control Panel 1*********/
            ctrlSetupMenu.ArrowDuty = ActiveSensorSettings.cwduty;
            // Copies the active sensor's video bandwidth and forward and reverse measurement modes
            // into the setup menu.
            ctrlSetupMenu.VideoBW = ActiveSensorSettings.iVideoBW;
            ctrlSetupMenu.ForwardMode = ActiveSensorSettings.iForwardMode;
            ctrlSetupMenu.ReverseMode = ActiveSensorSettings.iReverseMode;

            /****Control Panel 3*********/
            ctrlSetupMenu.ArrowRelative = ActiveSensorSettings.relative;


            // The threshold is always set to 30 here, whatever the sensor settings hold.
            ctrlSetupMenu.ArrowUnits = ActiveSensorSettings.unit;

            ctrlSetupMenu.ArrowThreshold = 30;

            // The duty value is assigned a second time after the units and threshold are set.
            ctrlSetupMenu.ArrowDuty = ActiveSensorSettings.cwduty;

            /****Digital Diplay control*********/
            string sForward = "";

            // Turns the forward mode code into the label shown on the forward power readout. Code
            // 0 and any unlisted code leave the label empty; for example 4 gives "Peak Envelope
            // Power".
            int nForward = ActiveSensorSettings.iForwardMode;
            switch (nForward)
            {
                //0 - None
                case 1:
                    sForward = "Forward Average";
                    break;
                case 2:
                    sForward = "Crest Factor";
                    break;
                case 3:
                    sForward = "Burst Average Manual";
                    break;
                case 4:
                    sForward = "Peak Envelope Power";
                    break;
                case 5:
                    sForward = "Burst Average Auto";
                    break;
                case 6:
                    sForward = "CCDF";
                    break;
            }

            // Same mapping for the reverse readout; 0 and unlisted codes give an empty label, and
            // 3 gives "Return Loss".
            string sReverse = "";
            switch (ActiveSensorSettings.iReverseMode)
            {
                //0 - None
                case 1:
                    sReverse = "Reverse Average";
                    break;
                case 2:
                    sReverse = "Reflection Coefficient";
                    break;
                case 3:
                    sReverse = "Return Loss";
                    break;
                case 4:
                    sReverse = "VSWR";
                    break;
            }

            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblFPower, sForward);
            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblRPower, sReverse);

        }

        /// <summary>
        /// Check for new sensors and update the UI.
        /// </summary>
        private void CheckForNewSensors()
        {
            // Sensor ports found by the scan and the subset still left after filtering, both keyed
            // by port name with the PID string as the value.
            SortedList<string, string> psensorPorts = new SortedList<string, string>();
            SortedList<string, string> usensorPorts = new SortedList<string, string>();

            MainForm.threadFlags thisFlag;

            Thread newSensorThread;

            IList<string> sl;

            int j;

            string sMA24103A = "";
            string sMA24103ASensors = "";

            
            try
            {
                // The running-thread count is checked once, before the loop; the loop itself
                // counts only threads started in this pass.
                if (sensorThreadList.Count < 8)
                {
                    j = 0;
                    // Atom code to start a new sensor thread
                    psensorPorts = FindSensors();

                    // Removes ports that are not available, leaving the candidates for new sensor
                    // threads.
                    usensorPorts = FilterUnAvailablePorts(psensorPorts);

                    sl = usensorPorts.Keys;

                    // Keys come from a SortedList, so ports are visited in sorted name order.
                    foreach (string sPort in sl)
                    {
                        if (j >= 8)
                            break;

                        // The PID string chosen here decides which thread entry point runs the
                        // sensor. Each recognised PID also hides the upgrade-mode button.
                        if (usensorPorts[sPort] == "PID_FFCB")                       
                        {
                            foundSensorInUpgradeModeButton.Visible = false;
                            newSensorThread = new Thread(new ParameterizedThreadStart(CreatePowerSensor18Thread));
                            j++;
                        }
                        else if (usensorPorts[sPort] == "PID_FFCE")                       
                        {
                            foundSensorInUpgradeModeButton.Visible = false;
                            newSensorThread = new Thread(new ParameterizedThreadStart(CreatePowerSensor18Thread));
                            j++;
                        }
                        else if (usensorPorts[sPort] == "PID_FFCF")                        
                        {
                            foundSensorInUpgradeModeButton.Visible = false;
                            newSensorThread = new Thread(new ParameterizedThreadStart(CreatePowerSensor18Thread));
                            j++;
                        }
                        else if (usensorPorts[sPort] == "PID_FFC9")
                        {
                            foundSensorInUpgradeModeButton.Visible = false;
                            newSensorThread = new Thread(new ParameterizedThreadStart(CreatePowerSensor6Thread));
                            j++;
                        }
                        else if (usensorPorts[sPort] == "PID_FFCC")
                        {
                            foundSensorInUpgradeModeButton.Visible = false;
                            newSensorThread = new Thread(new ParameterizedThreadStart(CreatePowerSensor6Thread));
                            j++;
                        }
                        else if ((usensorPorts[sPort] == "PID_FF80") || (usensorPorts[sPort] == "PID_FF8B"))
                        {
                            foundSensorInUpgradeModeButton.Visible = false;                            
                            newSensorThread = new Thread(new ParameterizedThreadStart(CreatePowerSensor4Thread));
                            j++;
                        }
                        else if (usensorPorts[sPort] == "PID_FF81")
                        {
                            foundSensorInUpgradeModeButton.Visible = false;
                            newSensorThread = new Thread(new ParameterizedThreadStart(CreateMA24240Thread));
                            j++;
                        }
                        else
                        {
                            // An unrecognised PID throws, and the outer catch ends the whole scan.
                            // Ports later in the sorted order are not started on this pass, but
                            // the finally block still runs.
                            throw new Exception();
                        }


                        // Background threads do not keep the process alive once the form closes.
                        newSensorThread.IsBackground = true;

                        // The thread name "thread<id>" matches the tree node key that the
                        // display-update methods look up.
                        int contextid = CreateContextID();
                        newSensorThread.Name = "thread" + contextid.ToString();
                        // threadFlags is a struct, so Start receives a boxed copy holding this
                        // sensor's id and port, and reusing the local on the next iteration does
                        // not change it.
                        thisFlag.sid = contextid;
                        thisFlag.sPort = sPort;

                        // The port is recorded before the thread starts. SortedList.Add throws on
                        // a key that is already present, and that exception would end the scan
                        // through the outer catch.
                        OpenPortList.Add(sPort, usensorPorts[sPort]);

                        newSensorThread.Start(thisFlag);
                        // The thread is registered under its context id only after Start returns,
                        // and the id is then added to the command queue controller so commands can
                        // be sent to that sensor.
                        sensorThreadList.Add(contextid, newSensorThread);

                        Qcontroller.Add(contextid);
                    }


                }
                else
                {
                    // The limit applies to sensorThreadList.Count, so no scan runs while 8 or more
                    // threads are listed.
                    LogForm.LogStatement("Maximum # of connections reached!");
                }



                // Clears and drops the list of scanned ports once the loop is done.
                psensorPorts.Clear();

                psensorPorts = null;


            }
            catch (Exception)
            {
            }
            finally
            {
                // Disable scan button if no sensors found
                if (sensorThreadList.Count == 0)
                    applicationResetMessage(true);
                else
                    applicationResetMessage(false);

                // Look for sensors that are in upgrade mode
                FindSensorsInUpgradeMode(ref sMA24103A, ref sMA24103ASensors);
            }

        }

        /// <summary>
        /// USB version of the scan. checkSocketOnly is passed straight to FindUSBSensors. Every PID
        /// this method recognises starts the same CreatePowerSensor18Thread entry point.
        /// </summary>
        private void CheckForNewUSBSensors(bool checkSocketOnly = false)
        {
            SortedList<string, string> psensorPorts = new SortedList<string, string>();
            SortedList<string, string> usensorPorts = new SortedList<string, string>();

            MainForm.threadFlags thisFlag;

            Thread newSensorThread;

            int j;

            string sMA24103A = "";
            string sMA24103ASensors = "";

            
            try
            {
                if (sensorThreadList.Count < 8)
                {
                    j = 0;
                    // Atom code to start a new sensor thread
                    psensorPorts = FindUSBSensors(checkSocketOnly);

                    // The scan and the filter run in the same order as in CheckForNewSensors,
                    // using the USB variants of both.
                    usensorPorts = FilterUnAvailableUSBPorts(psensorPorts);

                    foreach (string sPort in usensorPorts.Keys)
                    {
                        if (j >= 8)
                            break;

                        // A match against any listed PID string starts a thread; any other value
                        // throws and ends the scan through the outer catch.
                        if ((usensorPorts[sPort] == "PID_FF82") || 
                                (usensorPorts[sPort] == "PID_FF85") || 
                                (usensorPorts[sPort] == "PID_FF86") ||
                                (usensorPorts[sPort] == "PID_FF87") ||
                                (usensorPorts[sPort] == "PID_FF88") ||
                                (usensorPorts[sPort] == "PID_FF89") ||
                                (usensorPorts[sPort] == "PID_FF8A") ||
                                (usensorPorts[sPort] == "PID_FF86"))                       
                        {
                            newSensorThread = new Thread(new ParameterizedThreadStart(CreatePowerSensor18Thread));
                            j++;
                        }
                        else
                        {
                            throw new Exception();
                        }


                        newSensorThread.IsBackground = true;

                        int contextid = CreateContextID();
                        newSensorThread.Name = "thread" + contextid.ToString();
                        thisFlag.sid = contextid;
                        thisFlag.sPort = sPort;

                        // The apartment state can only be set before Start;
                        // Thread.SetApartmentState throws once the thread is running.
                        newSensorThread.SetApartmentState(ApartmentState.STA);

                        // The port is added to OpenPortList before the start attempt, so it stays
                        // listed even if the start below fails.
                        OpenPortList.Add(sPort, usensorPorts[sPort]);

                        // A failure to start is swallowed so the loop goes on to the next port. In
                        // that case the id is never added to sensorThreadList or Qcontroller.
                        try
                        {
                            newSensorThread.Start(thisFlag);
                            sensorThreadList.Add(contextid, newSensorThread);
                            Qcontroller.Add(contextid);
                        }
                        catch
                        {
                        }
                    }


                }
                else
                {
                    // No scan runs while 8 or more sensor threads are listed.
                    LogForm.LogStatement("Maximum # of connections reached!");
                }


            }
            catch
            {
                
            }
            finally
            {
                // Disable scan button if no sensors found
                if (sensorThreadList.Count == 0)
                    applicationResetMessage(true);
                else
                    applicationResetMessage(false);

                // Look for sensors that are in upgrade mode
                FindSensorsInUpgradeMode(ref sMA24103A, ref sMA24103ASensors);
            }

        }

        /// <summary>
        /// Resets the form after all sensors are disconnected.
        /// </summary>
        public void ResetDisplay()
        {
            // Can be called from a sensor thread; the call is posted to the UI thread and this
            // invocation returns at once.
            if (this.InvokeRequired)
            {
                BeginInvoke(new ResetDisplayDelegate(ResetDisplay));
                return;
            }

            /*********************** New Changes for v2.7 *******************************/
            ctrlSetupMenu.Visible = true;
            // Hides the power hunter and channel monitor controls, clears both grid modes, and
            // clears every view highlight so no mode is shown as active.
            gsSetupControl.Visible = false;
            grdGSGridView.Visible = false;
            ctrlSetupMenu.Enabled = true;
            ctrlTriggerMenu.Enabled = false;
            // Menu items that depend on a connected sensor are disabled until one is set up again.
            firmwareUpgradeToolStripMenuItem.Enabled = false;                                
            toolStripMenuSummaryDisplay.Enabled = false;
            offsetTableToolStripMenuItem.Enabled = false;
            grdGSGridView.ResetChannelMonitor();
            grdGSGridView.ResetPowerHunter();
            continuousToolStripMenuItem.BackColor = Color.Gainsboro;
            powerHunterStripMenuItem.BackColor = Color.Gainsboro;
            channelMonitorStripMenuItem.BackColor = Color.Gainsboro;
            ctrlTriggerMenu.Visible = true;

        }

        /// <summary>
        /// Customize the GUI based on the family of the sensor.
        /// </summary>
        /// <param name="SensorModel"></param>
        private void CustomizeGUIMainForm(string SensorModel)
        {

            /****************** Globa Variables for this form **********************/
            SensorFamily = SensorModel;
            // GetSensorModel returns null entries when no node is selected, so the serial number
            // is updated only when the selected sensor node has a "serial" child.
            if (GetSensorModel()[1] != null)
                SerialNumber = GetSensorModel()[1].Trim();


            /***************************************************************************/

            /****************Menu******************/

            //a - Advanced Measurements
            //---------> Fitted and Settings
            advanceMeasurementsToolStripMenuItem.Enabled = false;

            /*****************Power Sensor Panel**************************/

            //Decoders
            arrowDigitalDisplayControl1.lblEnhMod.Visible = false;
            // Before the per-model switch, the enhanced modulation and step detect indicators, the
            // step detect menu item, the advanced measurements menu and the list view are all
            // turned off. Only the models that use them turn them back on.
            digitalDisplay1.lblEnhMod.Visible = false;

            //Auto Step
            arrowDigitalDisplayControl1.lblStepDetect.Visible = false;
            // Step detect labels are hidden on both digital displays, so either display can be the
            // one shown.
            digitalDisplay1.lblStepDetect.Visible = false;

            // Step detect is also unchecked and hidden in the menu as part of the baseline.
            stepDetectToolStripMenuItem.Checked = false;
            stepDetectToolStripMenuItem.Visible = false;

            /*****************Main Form**************************/

            zeroAllSensorsToolStripMenuItem.Enabled = true;

            // ObjectCollection.Remove does nothing when the item is absent, so each call starts
            // with no "nW" unit. Only the models in the default branch's first list insert it
            // again, which stops the entry from being added twice.
            ctrlSetupMenu.cmbUnits.Items.Remove("nW");

            //Sensor List
            listToolStripMenuItem.Enabled = false;


            // Each case sets the same group of menu items, so the last sensor customised never
            // leaves stale settings behind. The cases differ in which digital display is shown and
            // which features are enabled.
            switch (SensorModel)
            {
                case "MA24507A":
                case "MA24510A":                
                    // These two models get the power hunter and channel monitor views and disable
                    // most of the other features, including zero-all.
                    timeSlotToolStripMenuItem.Enabled = false;

                    scopeToolStripMenuItem.Enabled = false;

                    listToolStripMenuItem.Enabled = false;

                    powerHunterStripMenuItem.Enabled = true;

                    channelMonitorStripMenuItem.Enabled = true;

                    firmwareUpgradeToolStripMenuItem.Enabled = false;                   

                    toolStripMenuSummaryDisplay.Enabled = false;

                    offsetTableToolStripMenuItem.Enabled = false;

                    saveRecallSetupToolStripMenuItem1.Enabled = false;

                    setSensorTimeOutToolStripMenuItem.Enabled = false;

                    deleteAllUserSettingsToolStripMenuItem.Enabled = false;

                    settingsToolStripMenuItem.Enabled = true;

                    resetToFactorySettingsToolStripMenuItem1.Enabled = true;

                    zeroAllSensorsToolStripMenuItem.Enabled = false;

                    arrowDigitalDisplayControl1.Visible = false;

                    digitalDisplay1.Visible = true;

                    break;
                case "MA24106A":
                    
                    // Offset table and firmware upgrade are enabled for this model, and most
                    // settings items are disabled.
                    timeSlotToolStripMenuItem.Enabled = false;

                    scopeToolStripMenuItem.Enabled = false;

                    settingsToolStripMenuItem.Enabled = false;

                    saveRecallSetupToolStripMenuItem1.Enabled = false;

                    resetToFactorySettingsToolStripMenuItem1.Enabled = false;

                    setSensorTimeOutToolStripMenuItem.Enabled = false;

                    deleteAllUserSettingsToolStripMenuItem.Enabled = false;
                    
                    offsetTableToolStripMenuItem.Enabled = true;

                    // Tells the offset dialog which model it is editing before the dialog can be
                    // opened.
                    frmOffset.UpdateSensorFamily(SensorModel);
                    
                    digitalDisplay1.Visible = true;
                                        
                    arrowDigitalDisplayControl1.Visible = false;

                    toolStripMenuSummaryDisplay.Enabled = false;

                    //Channel & PHunter

                    powerHunterStripMenuItem.Enabled = false;

                    channelMonitorStripMenuItem.Enabled = false;

                    firmwareUpgradeToolStripMenuItem.Enabled = true;

                    break;
                case "MA24104A":
                   
                    // Gets the same menu setup as the previous case.
                    timeSlotToolStripMenuItem.Enabled = false;

                    scopeToolStripMenuItem.Enabled = false;

                    settingsToolStripMenuItem.Enabled = false;

                    saveRecallSetupToolStripMenuItem1.Enabled = false;

                    resetToFactorySettingsToolStripMenuItem1.Enabled = false;

                    setSensorTimeOutToolStripMenuItem.Enabled = false;

                    deleteAllUserSettingsToolStripMenuItem.Enabled = false;                    

                    offsetTableToolStripMenuItem.Enabled = true;

                    frmOffset.UpdateSensorFamily(SensorModel);

                    digitalDisplay1.Visible = true;

                    arrowDigitalDisplayControl1.Visible = false;

                    toolStripMenuSummaryDisplay.Enabled = false;
                    
                    //Channel & PHunter

                    powerHunterStripMenuItem.Enabled = false;

                    channelMonitorStripMenuItem.Enabled = false;

                    firmwareUpgradeToolStripMenuItem.Enabled = true;
                    
                    break;
                case MA24103AModel:
                case "MA24105A":
                    
                    // These models use the arrow digital display instead of the standard one,
                    // enable the summary display and hide the trigger menu.
                    timeSlotToolStripMenuItem.Enabled = false;

                    scopeToolStripMenuItem.Enabled = false;

                    settingsToolStripMenuItem.Enabled = false;

                    saveRecallSetupToolStripMenuItem1.Enabled = false;

                    resetToFactorySettingsToolStripMenuItem1.Enabled = false;

                    setSensorTimeOutToolStripMenuItem.Enabled = false;

                    deleteAllUserSettingsToolStripMenuItem.Enabled = false;

                    //Offset

                    offsetTableToolStripMenuItem.Enabled = true;

                    frmOffset.UpdateSensorFamily(SensorModel);

                    digitalDisplay1.Visible = false;

                    arrowDigitalDisplayControl1.Visible = true;

                    toolStripMenuSummaryDisplay.Enabled = true;

                    ctrlTriggerMenu.Visible = false;

                    firmwareUpgradeToolStripMenuItem.Enabled = false;

                    //Channel & PHunter

                    powerHunterStripMenuItem.Enabled = false;

                    channelMonitorStripMenuItem.Enabled = false;

                    // Only the MA24103AModel case also records the model in the static SensorModel
                    // field, which other code compares against that constant.
                    if (SensorModel == MA24103AModel)
                    {
                        MainForm.SensorModel = SensorModel;
                    }
                    break;
                case "MA24240A":
                    
                    // Settings, save/recall, reset, timeout and delete-settings items are enabled
                    // for this model; the offset table is disabled.
                    timeSlotToolStripMenuItem.Enabled = false;

                    scopeToolStripMenuItem.Enabled = false;

                    settingsToolStripMenuItem.Enabled = true;

                    saveRecallSetupToolStripMenuItem1.Enabled = true;

                    resetToFactorySettingsToolStripMenuItem1.Enabled = true;

                    setSensorTimeOutToolStripMenuItem.Enabled = true;

                    deleteAllUserSettingsToolStripMenuItem.Enabled = true;

                    //Offset

                    offsetTableToolStripMenuItem.Enabled = false;

                    frmOffset.UpdateSensorFamily(SensorModel);

                    digitalDisplay1.Visible = true;

                    arrowDigitalDisplayControl1.Visible = false;

                    toolStripMenuSummaryDisplay.Enabled = false;

                    //Channel & PHunter

                    powerHunterStripMenuItem.Enabled = false;

                    channelMonitorStripMenuItem.Enabled = false;

                    break;
                default:

                    // Every model not listed above gets the full settings menus and the standard
                    // digital display.
                    timeSlotToolStripMenuItem.Enabled = true;

                    scopeToolStripMenuItem.Enabled = true;

                    settingsToolStripMenuItem.Enabled = true;

                    saveRecallSetupToolStripMenuItem1.Enabled = true;

                    resetToFactorySettingsToolStripMenuItem1.Enabled = true;

                    setSensorTimeOutToolStripMenuItem.Enabled = true;

                    deleteAllUserSettingsToolStripMenuItem.Enabled = true;

                    //Offset

                    offsetTableToolStripMenuItem.Enabled = false;

                    frmOffset.UpdateSensorFamily(SensorModel);

                    digitalDisplay1.Visible = true;

                    arrowDigitalDisplayControl1.Visible = false;

                    toolStripMenuSummaryDisplay.Enabled = false;

                    //Channel & PHunter

                    powerHunterStripMenuItem.Enabled = false;

                    channelMonitorStripMenuItem.Enabled = false;


                    /*************************Flash Upgrade***************************/

                    //No Flash .. support
                    if (SensorModel == "MA24108A" || SensorModel == "MA24118A" || SensorModel == "MA24126A")
                        
                        firmwareUpgradeToolStripMenuItem.Enabled = false;
                    
                    else

                        firmwareUpgradeToolStripMenuItem.Enabled = true;


                    // For the models listed here, the baseline is undone: advanced measurements,
                    // enhanced modulation, step detect (checked), time slot, save/recall, the "nW"
                    // unit at index 1 and the list view are all enabled.
                    if (SensorModel == "MA24218A" ||
                        SensorModel == "MA24208A" ||
                        SensorModel == "MA24330A" ||
                        SensorModel == "MA24331A" ||
                        SensorModel == "MA24340A" ||
                        SensorModel == "MA24341A" ||
                        SensorModel == "MA24350A" ||
                        SensorModel == "MA24351A")
                    {
                        //Delte All Settings
                        deleteAllUserSettingsToolStripMenuItem.Enabled = true;

                        //Advanced Measurements
                        advanceMeasurementsToolStripMenuItem.Enabled = true;

                        enhancedModulationToolStripMenuItem.Enabled = true;

                        /*****************Power Sensor Panel**************************/ 
                        
                        //Decoders
                        arrowDigitalDisplayControl1.lblEnhMod.Visible = true;
                        digitalDisplay1.lblEnhMod.Visible = true;

                        //Auto Step
                        arrowDigitalDisplayControl1.lblStepDetect.Visible = true;
                        digitalDisplay1.lblStepDetect.Visible = true;

                        stepDetectToolStripMenuItem.Visible = true;
                        stepDetectToolStripMenuItem.Checked = true;

                        timeSlotToolStripMenuItem.Enabled = true;

                        saveRecallSetupToolStripMenuItem1.Enabled = true;

                        // Index 1 places "nW" directly after the first unit in the combo box.
                        ctrlSetupMenu.cmbUnits.Items.Insert(1, "nW");


                        //Sensor List
                        listToolStripMenuItem.Enabled = true;

                    }

                    //500, 501, 550, 551, 600 and 601 sensors immediately below.
                    if (SensorModel == "MA24330A" ||
                        SensorModel == "MA24331A" ||
                        SensorModel == "MA24340A" ||
                        SensorModel == "MA24341A" ||
                        SensorModel == "MA24350A" ||
                        SensorModel == "MA24351A")
                    {
                        // Every model in this list is also in the list above, so this block runs
                        // after that one and turns time slot and enhanced modulation back off for
                        // them.
                        timeSlotToolStripMenuItem.Enabled = false;

                        enhancedModulationToolStripMenuItem.Enabled = false;

                        /*****************Power Sensor Panel**************************/

                        //Decoders
                        arrowDigitalDisplayControl1.lblEnhMod.Visible = false;
                        digitalDisplay1.lblEnhMod.Visible = false;
                    }

                    break;

            }

        }

        /// <summary>
        /// Model and serial number of the selected sensor; both null when no sensor is selected.
        /// </summary>
        private string[] GetSensorModel()
        {
            // A selected child node is replaced by its parent sensor node. The model is the node
            // text up to the first comma; for example the text "ABC,COM3" gives "ABC". The serial
            // is the "serial" child's text with "S/N:" removed, and it stays null when there is no
            // such child.
            string[] modelAndSerial = new string[2];
            TreeNode sensorNode = falconTreeView1.SelectedNode;
            if (sensorNode != null)
            {
                if (sensorNode.Parent != null)
                    sensorNode = sensorNode.Parent;
                modelAndSerial[0] = sensorNode.Text.Split(',')[0];
                if (sensorNode.Nodes.ContainsKey("serial"))
                    modelAndSerial[1] = sensorNode.Nodes["serial"].Text.Replace("S/N:", "");
            }
            return modelAndSerial;
        }

        /// <summary>
        /// Shows the selected sensor's settings again once the sensor has restored or deleted them.
        /// </summary>
        private void LoadDefaultSettings()
        {
            // Does nothing when no tree node is selected; otherwise it reloads the settings of the
            // sensor in selectedNodeID.
            if (falconTreeView1.SelectedNode != null)
                UpdateActiveSettings(selectedNodeID);
        }

        /// <summary>
        /// Checks whether the single sensor display item can be enabled each time this menu is
        /// clicked.
        /// </summary>
        private void utilitiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EnableSingleSensorDisplayStripMenuItem();
        }

        /// <summary>
        /// Opens the single sensor display and its settings window; the settings in force when the
        /// settings window closes are kept for the next time it opens.
        /// </summary>
        private void singleSensorDisplayStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only one display form exists at a time. Closing it clears the field, so the next
            // click creates a new form.
            if (singleSensorDisplayForm == null)
            {
                singleSensorDisplayForm = new SingleSensorDisplayForm();
                singleSensorDisplayForm.FormClosed += delegate { singleSensorDisplayForm = null; };
                singleSensorDisplayForm.Show(this);
            }
            // A new settings form is created on every click from the last saved settings. Its
            // change event stores each new value, so the next settings form opens with the
            // settings in force when this one changed them last.
            singleSensorSettingsForm = new SingleSensorSettingsForm(singleSensorDisplaySettings, this);
            singleSensorSettingsForm.SettingsValueChanged += delegate(SingleSensorDisplaySettings settings) { singleSensorDisplaySettings = settings; };
            singleSensorSettingsForm.Show(this);
        }

        /// <summary>
        /// Enables the Single Sensor Display menu item if any MA24103A
        /// is currently connected.
        /// </summary>
        private void EnableSingleSensorDisplayStripMenuItem()
        {
            // With no sensor selected, the model entry is null and Trim throws. The catch then
            // leaves the item disabled, because it was disabled at the start.
            try
            {
                string sModel = string.Empty;

                 singleSensorDisplayStripMenuItem.Enabled = false;

                sModel = GetSensorModel()[0].Trim();

                // A match also records the model and the selected sensor id, which the single
                // sensor display uses.
                if (sModel != null && sModel == MA24103AModel)
                {
                    singleSensorDisplayStripMenuItem.Enabled = true;
                    SensorModel = MA24103AModel;
                    SelectedSensorID = selectedNodeID;
                }
                else
                    singleSensorDisplayStripMenuItem.Enabled = false;

            }
            catch (Exception)
            {
            }
        }



        #endregion

        #region Event Handlers

        /// <summary>
        /// Ethernet sensors get the same kind of named background thread and registration as
        /// scanned ports. The thread receives the IP address as its port, is not added to
        /// OpenPortList and is not checked against the 8-sensor limit.
        /// </summary>
        private void connectEthernetSensorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int contextid;

            PowerXpert.TCPSettings thisTCPSettings = new PowerXpert.TCPSettings();
            thisTCPSettings.MyParentForm = this;
            thisTCPSettings.ShowDialog();

            // The dialog is shown again for as long as it closes with Retry; only OK goes on to
            // start a sensor.
            while (thisTCPSettings.DialogResult == DialogResult.Retry)
            {
                thisTCPSettings.ShowDialog();
            }

            if (thisTCPSettings.DialogResult == DialogResult.OK)
            {
                Thread newSensorThread = new Thread(new ParameterizedThreadStart(CreatePowerSensor18EThread));
                threadFlags thisFlag;

                newSensorThread.IsBackground = true;
                contextid = CreateContextID();
                newSensorThread.Name = "thread" + contextid.ToString();
                thisFlag.sid = contextid;
                thisFlag.sPort = thisTCPSettings.IP;
                newSensorThread.Start(thisFlag);
                sensorThreadList.Add(contextid, newSensorThread);
                Qcontroller.Add(contextid);                
            }
        }

        /// <summary>
        /// The summary command is sent to the selected sensor with integerParam 1 before the modal
        /// dialog opens, and again with 0 after it closes.
        /// </summary>
        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            // Summary Screen Modal

            if (falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            // A window left over from an earlier call is reused; otherwise a new one is created.
            if (frmSummaryWindow == null)
                frmSummaryWindow = new PowerXpert.SummaryForm();

            // Start the command
            cmdParam thisCommand = new cmdParam();
            thisCommand.cmdCode = (uint)SensorCommand.SummaryState;
            thisCommand.integerParam = 1;  // Start
            thisCommand.doubleParam = 0.0;
            thisCommand.stringParam = "";

            Qcontroller.EnqueueToSensor(selectedNodeID, thisCommand);

            // ShowDialog blocks until the window closes; while it is open, UpdateSummaryWindow
            // feeds it data from the sensor threads.
            frmSummaryWindow.ShowDialog();

            // Stop the command
            thisCommand.cmdCode = (uint)SensorCommand.SummaryState;
            thisCommand.integerParam = 0;  // Stop
            thisCommand.doubleParam = 0.0;
            thisCommand.stringParam = "";

            Qcontroller.EnqueueToSensor(selectedNodeID, thisCommand);

            // Clearing the field makes UpdateSummaryWindow drop any summary data that arrives
            // later.
            frmSummaryWindow = null;
        }

        private void foundSensorInUpgradeModeButton_Click(object sender, EventArgs e)
        {
            FoundSensorInUpgradeMode_ButtonClick();
        }


        private void powerHunterStripMenuItem_Click(object sender, EventArgs e)
        {
            // With no sensors in the tree there is nothing to measure, so the user is told and
            // nothing changes.
            if (falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            // A DarkSeaGreen back colour means this view is already active, so a repeat click does
            // nothing.
            if (powerHunterStripMenuItem.BackColor == Color.DarkSeaGreen)
                return;

            continuousToolStripMenuItem.BackColor = Color.Gainsboro;
            powerHunterStripMenuItem.BackColor = Color.DarkSeaGreen;
            channelMonitorStripMenuItem.BackColor = Color.Gainsboro;

            // Swaps the instrument strip, trigger menu and setup menu for the power hunter setup
            // control and grid.
            instrCtrlStrip.Visible = false;
            ctrlTriggerMenu.Visible = false;
            ctrlTriggerMenu.Enabled = false;
            gsSetupControl.Visible = true;
            gsSetupControl.BringToFront();
            ctrlSetupMenu.Visible = false;
            logDataToolStripMenuItem.Enabled = false;
            gsSetupControl.Mode = (int)GSViewMode.PowerHunter;

            // Copies the active sensor settings into the setup control. The resolution comes from
            // PHresolution, not the channel monitor value.
            gsSetupControl.CenterFreq = ActiveSensorSettings.frequency;
            gsSetupControl.CenterFreqUnits = ActiveSensorSettings.freqUnits;
            gsSetupControl.Relative = ActiveSensorSettings.relative;
            gsSetupControl.Resolution = (int)ActiveSensorSettings.PHresolution;
            gsSetupControl.Hold = ActiveSensorSettings.hold;
            gsSetupControl.ThreshState = ActiveSensorSettings.threshState;
            gsSetupControl.MinPower = ActiveSensorSettings.minPower;
            gsSetupControl.Amplification = ActiveSensorSettings.amplification;
            gsSetupControl.Averages = ActiveSensorSettings.averages;
            gsSetupControl.Offset = ActiveSensorSettings.offset;
            gsSetupControl.PowerUnits = ActiveSensorSettings.powerUnit;
            gsSetupControl.CMSpan = ActiveSensorSettings.cmSpan;
            grdGSGridView.BringToFront();
            grdGSGridView.Visible = true;

            // The grid is read-only in power hunter mode.
            grdGSGridView.SetReadOnly(true);
            gsSetupControl.SetPowerHunterMode();
            grdGSGridView.SetPowerHunterMode();

            // The main readout shows "WAIT" each time this view is entered.
            UpdateMainForm("WAIT", "");
            
        }

        private void channelMonitorStripMenuItem_Click(object sender, EventArgs e)
        {
            if (falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            // The grid is brought to the front before the active-view check, so clicking the
            // already active item still raises it.
            grdGSGridView.BringToFront();
            if (channelMonitorStripMenuItem.BackColor == Color.DarkSeaGreen)
                return;

            channelMonitorStripMenuItem.BackColor = Color.DarkSeaGreen;
            powerHunterStripMenuItem.BackColor = Color.Gainsboro;
            continuousToolStripMenuItem.BackColor = Color.Gainsboro;

            logDataToolStripMenuItem.Enabled = false;

            instrCtrlStrip.Visible = false;
            ctrlTriggerMenu.Visible = false;
            ctrlTriggerMenu.Enabled = false;
            gsSetupControl.Visible = true;
            gsSetupControl.BringToFront();
            ctrlSetupMenu.Visible = false;

            // Channel monitor also copies the power mode, and takes its resolution from
            // CMresolution.
            gsSetupControl.Mode = (int)GSViewMode.ChannelMonitor;
            gsSetupControl.PowerMode = ActiveSensorSettings.powerMode;
            gsSetupControl.CenterFreq = ActiveSensorSettings.frequency;
            gsSetupControl.CenterFreqUnits = ActiveSensorSettings.freqUnits;
            gsSetupControl.Relative = ActiveSensorSettings.relative;
            gsSetupControl.CMSpan = ActiveSensorSettings.cmSpan;
            gsSetupControl.Resolution = (int)ActiveSensorSettings.CMresolution;
            gsSetupControl.Hold = ActiveSensorSettings.hold;
            gsSetupControl.Amplification = ActiveSensorSettings.amplification;
            gsSetupControl.Averages = ActiveSensorSettings.averages;
            gsSetupControl.Offset = ActiveSensorSettings.offset;
            gsSetupControl.PowerUnits = ActiveSensorSettings.powerUnit;
            grdGSGridView.Visible = true;

            // Unlike power hunter mode, the grid stays editable here.
            grdGSGridView.SetReadOnly(false);
            gsSetupControl.SetChannelMonitorMode();
            grdGSGridView.SetChannelMonitorMode();
            
            // "WAIT" is shown only when hold is off; with hold on, the current readout is left as
            // it is.
            if (!ActiveSensorSettings.hold)
                UpdateMainForm("WAIT", "");
            
        }
        #endregion

    }
}
