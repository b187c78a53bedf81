/*
 * Sets up the main window and handles the traffic between its panels, the sensor tree and
 * background threads. InitializeMainForm wires control events and cross-thread delegates, picks a
 * file delimiter from the current culture, starts a WMI device-arrival watcher and a socket poll
 * timer, and builds the list-mode table. The setup-panel handlers read a cmdParam from the sender
 * and turn its command code into graph axis, trigger or enable changes, and they act only while
 * the panel's sensor is the one selected in the tree. In list mode a comma-separated file fills
 * the table, the sensor's reply fills its power column, and a save writes everything out with the
 * culture's delimiter. Sensors appear as tree nodes keyed "thread" plus an ID. Most helpers move
 * themselves onto the UI thread with BeginInvoke and discard any exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Runtime.Serialization.Formatters.Binary;
using System.Timers;
using System.Windows.Forms;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;
using Microsoft.Win32;
using System.Threading;
using System.Globalization;
using System.Management;

namespace USBPowerMeter
{
/// <summary>
/// Main window for PowerXpert.  This contains some general control code and the code
/// implementing the "Continuous Mode" menu and waveform chart.
/// </summary>
public partial class MainForm : Form
{
    /// <summary>
    /// Initializes the main form; requires that the traits object (or a derived object) be instantiated and passed as parameter.
    /// </summary>
    /// <param name="traits">Instance of PowerMeterTraits object or derived object.</param>
    public void InitializeMainForm(ITraits traits)
    {
        // Must run first: every control used below is created here.
        InitializeComponent();

        // The form listens to its own graph event. Keeping the delegate in m lets toolbar handlers
        // raise it without going through the event keyword.
        UpgradeGraphEvent += new EventHandler(ctrlGraphMenu_UpgradeGraphEvent);
        // The graph toolbar's handlers (txtXAxis, the Y boxes, cmbScale) raise the event through m.
        m = UpgradeGraphEvent;
        // Setup, grid and list panels report user actions back to the form through these events,
        // each carrying its data in the sender.
        ctrlSetupMenu.UpgradeMainFormEvent += new EventHandler(ctrlSetupMenu_UpgradeMainFormEvent);
        gsSetupControl.UpgradeMainFormEvent += new EventHandler(gsSetupCtrlMenu_UpgradeMainFormEvent);
        ctrlSetupMenu.LoadListTableEvent += new EventHandler(ctrlSetupMenu_LoadListTableEvent);
        ctrlSetupMenu.SaveListTableEvent += new EventHandler(ctrlSetupMenu_SaveListTableEvent);
        this.grdGSGridView.SwitchToContinuousModeEvent += new EventHandler(continuousToolStripMenuItem_Click);
        
        //new change for arrow display
        this.arrowDigitalDisplayControl1.VSWRDisplayChanged += UpdateVSWRDisplayInMainForm;
        
        // currentTraits must be set before CurrentTraits is read on the next line and inside
        // InitializeApplicationInformation; the static property reads this field.
        currentTraits = traits;

        if (CurrentTraits.GetPowerMeterType() == PowerMeterType.RendalorPowerMeter)
        {
            // Backs the static IsRendalorDeviceConnected, which the resume branch of
            // SystemEvents_PowerModeChanged checks.
            isRendalorDevice = true;
        }

        // set up delegates for display update
        InitializeApplicationInformation();

        // Datalog dialog box instance
        DatalogDialog1.Load += new EventHandler(DatalogDialog1.DatalogDialog1_Load);

        // Delegate fields used by worker threads to reach the UI. Each target method checks
        // InvokeRequired and posts itself back when called from another thread.
        pwrResult = UpdateDigitalDisplay;
        pwrVisible = UpdateDigitalDisplayVisible;
        updateMainForm = UpdateMainForm;
        internalPwrGraph = UpdateInternalGraph;
        updateOffset = UpdateCurrentOffset;
        pwrMultiple = UpdateMultipleDisplay;
        errorMultiple = UpdateMultipleDisplayErrors;
        notificationMultiple = UpdateMultipleDisplayNotifications;
        listStartBtn = ListStartBtnEn;
        updateCursor = UpdateGraphCursor;
        addNode = AddNodeToTreeList;
        removeNode = RemoveNodeFromTreeList;
        activeSettingsUpdate = UpdateActiveSettings;
        cursorVisible = UpdateCursorVisible;

        // handle sleep/power-suspend
        SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

        // The delimiter follows the decimal separator so numbers can't split a field: with a comma
        // separator, 2,5 would otherwise read as two fields, so tab is used instead.
        COMPANY_CAPTION = CurrentTraits.GetCompanyCaption();
        DECIMAL_SEPARATOR = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        if (DECIMAL_SEPARATOR == ",")
        {
            FILE_DELIMITER = "\t";
        }
        else
        {
            FILE_DELIMITER = ",";
        }
        // set up event driven thread to start USB streaming
        watcher = new ManagementEventWatcher(new WqlEventQuery(
            "SELECT * " +
            "FROM __InstanceCreationEvent " +
            "WITHIN 1 " +
            "WHERE TargetInstance ISA 'Win32_SerialPort' " +
            "OR TargetInstance ISA 'Win32_USBControllerDevice'"));
        // The WQL query polls once a second (WITHIN 1) for new Win32_SerialPort or
        // Win32_USBControllerDevice instances, and Arrived runs on a WMI thread for each one.
        watcher.EventArrived += new EventArrivedEventHandler(Arrived);
        watcher.Start();
        // PollForSocketSensor runs on a timer thread, so the UI work it does has to go through the
        // delegate fields set above.
        socketPollTimer.Elapsed += new ElapsedEventHandler(PollForSocketSensor);
        socketPollTimer.Enabled = true;
        cmbScale.SelectedIndex = 1;
        frmOffset.MyParentForm = this;
        digitalDisplay1.Visible = true;
        gsSetupControl.Visible = false;
        // Must come after the delimiter is chosen, because listDataFormatString is built from
        // FILE_DELIMITER.
        SetupListDataTable();
    }

    //new change for arrow display for not refresh display.v
    /// <summary>
    /// Method to update VSWR display is Main Form. It is called when... arrow display control's VSWRDisplayChanged event gets fired.
    /// </summary>
    /// <param name="isDisplay">Boolean flag to indicate to add measurement text in VSWR display or not</param>
    public void UpdateVSWRDisplayInMainForm(bool isDisplay)
    {
        // Only stores the flag; the display code reads isDisplayVSWR on its next refresh.
        isDisplayVSWR = isDisplay;
    }
    /// <summary>
    /// Builds the five-column list table (id, freq, apert, avgcnt, pwr) and binds it to
    /// tblListData. Loaded files supply the middle three, the sensor's reply fills pwr, and id
    /// numbers the rows.
    /// </summary>
    private void SetupListDataTable()
    {
        // The grid generates its columns from the table's columns, so the lookups by name below
        // ("id", "freq", ...) depend on these column names.
        listBindingSource.DataSource = listDataTable;

        // create the actual data table
        listDataTable.Columns.AddRange(new DataColumn[] {
            new DataColumn("id", System.Type.GetType("System.UInt64")),
            new DataColumn("freq", System.Type.GetType("System.Double")),
            new DataColumn("apert", System.Type.GetType("System.Double")),
            new DataColumn("avgcnt", System.Type.GetType("System.UInt64")),
            new DataColumn("pwr", System.Type.GetType("System.String"))
        });
        // id is the primary key, so duplicate measurement numbers are rejected when rows are
        // added.
        listDataTable.PrimaryKey = new DataColumn[] { listDataTable.Columns["id"] };


        // bind the widget to the data
        tblListData.DataSource = listBindingSource;
        // do some general initialization
        foreach (DataGridViewColumn col in tblListData.Columns)
        {
            // Sorting is turned off because results arrive as one comma list that is matched to
            // rows by position.
            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
        }
        //column header text
        tblListData.Columns["id"].HeaderText = "Meas No.";
        tblListData.Columns["freq"].HeaderText = "Frequency (GHz)";
        tblListData.Columns["apert"].HeaderText = "Aperture time (ms)";
        tblListData.Columns["avgcnt"].HeaderText = "Averages";
        // pwr is a string column and gets no numeric format, so sensor text such as error codes is
        // shown as received.
        tblListData.Columns["pwr"].HeaderText = "Power (mW)";
        // column magic
        tblListData.Columns["id"].DefaultCellStyle.Format = "D";
        tblListData.Columns["freq"].DefaultCellStyle.Format = "F5";
        tblListData.Columns["apert"].DefaultCellStyle.Format = "F2";
        tblListData.Columns["avgcnt"].DefaultCellStyle.Format = "D";
        

        // With a comma delimiter, row 3 with 2.4 GHz, 1.5 ms, 16 averages and power "0.5" writes
        // as "3,2.40000,1.50,16,0.5". An empty pwr (DBNull) writes as an empty last field.
        listDataFormatString = "{0:D}" + FILE_DELIMITER + "{1:F5}" + FILE_DELIMITER + "{2:F2}" + FILE_DELIMITER + "{3:D}" + FILE_DELIMITER + "{4}";
    }


    /// <summary>
    /// Linear interpolation that returns the X at which the line through (fXa,fYa) and (fXb,fYb)
    /// reaches fY. For example, (0,0),(10,5) with fY=2 gives 0 + 2*10/5 = 4. Equal Y values would
    /// divide by zero, so fXa is returned instead.
    /// </summary>
    public double InterpolateXY(double fXa, double fXb, double fYa, double fYb, double fY)
    {
        if (fYb - fYa == 0)
        {
            return (fXa);
        }

        return (fXa + ((fY - fYa) * (fXb - fXa)) / (fYb - fYa));
    }


    void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
    {

		//If we change PowerModeChangedEvent handler to UserPreferenceChanged confirm whether GigaSense is not online
		// When NI PowerXpert update UI, it will Attempt to communicate Gigasense which is not Online to GigaSense app 
		// and Causes Win32Exception "Read Error" - MA24108A-The system cannot find the file specified when we change
		// MonitorResolution, PowerSuspend and PowerResume.
        try
        {
            // On suspend every known sensor is marked not alive. On resume Arrived rescans the
            // devices, and without a connected isRendalorDevice the user is told and the
            // application is asked to exit.
            switch (e.Mode)
            {
					 case PowerModes.Suspend:
					  if (sensorList != null)
					  {
						  foreach (PowerSensor p in sensorList)
						  {
							  p.IsAlive = false;
						  }
					  }
					  break;

					 case PowerModes.Resume:
						  Arrived(null, null);
						  if (!USBPowerMeter.MainForm.IsRendalorDeviceConnected)
						  {
							  MessageBox.Show(this, "Application does not support standby mode.  Exiting NI Soft Front Panel application.  ", "Important Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							  Application.Exit();
						  }
						  break;
					 default:
					  break;
              }
        }
        catch (Exception)
        {
        }
		  finally
		  {
			  // Runs even when the switch throws, so every resume ends the process with exit code
			  // 1 after the branch above.
			  if(e.Mode == PowerModes.Resume)
			  {
					 System.Environment.Exit(1);
			  }
		  }
    }


    /// <summary>
    /// sender must be a cmdParam; any other type throws InvalidCastException here. cmdCode picks
    /// the action and integerParam/doubleParam carry its value.
    /// </summary>
    private void ctrlSetupMenu_UpgradeMainFormEvent(Object sender, EventArgs e)
    {
        cmdParam p = (cmdParam)sender;

        if (ctrlSetupMenu.currentSensorID != selectedNodeID)
        {
            return; //can't change the mode on an inactive sensor
        }

        // Codes handled: 1 measurement mode, 19 averaging mode, 21 trigger level step, 75 list
        // trigger defaults, 76/77 lock and unlock around a list run.
        switch (p.cmdCode)
        {
            // Mode change. The graph axis is only rebuilt when this sensor owns the graph
            // (graphassignedID). Time and list modes use XAxis 1, time slot uses the slot count,
            // and scope uses the scope period.
            case 1:
                if (p.integerParam == 0) // time
                {
                    if (ctrlSetupMenu.currentSensorID == graphassignedID)
                    {
                        this.XAxis = 1;   //60 seconds
                        this.internalGraphMode = p.integerParam;
                        this.SetupWaveForm();
                    }
                }
                else if (p.integerParam == 1) // time slot
                {
                    if (ctrlSetupMenu.currentSensorID == graphassignedID)
                    {
                        this.XAxis = ctrlSetupMenu.TslotNumSlots;
                        this.internalGraphMode = p.integerParam;
                        this.SetupWaveForm();
                    }
                }
                else if (p.integerParam == 2) // scope
                {
                    if (ctrlSetupMenu.currentSensorID == graphassignedID)
                    {
                        this.XAxis = ctrlSetupMenu.ScopePeriod;
                        this.internalGraphMode = p.integerParam;
                        this.SetupWaveForm();
                    }
                }
                //added this else so that the X-axis makes sense when in list mode
                else if (p.integerParam == ctrlSetupMenu.LIST_MODE)
                {
                    if (ctrlSetupMenu.currentSensorID == graphassignedID)
                    {
                        this.XAxis = 1;   //60 seconds
                        this.internalGraphMode = p.integerParam;
                        this.SetupWaveForm();
                    }
                }

                // Runs for any mode value, whether or not the graph was changed.
                this.UpdateMainForm("DISABLE_APPLY", this.selectedSerialNo);

                break;
            case 19:
                if (p.integerParam == 0) //AVG mode
                {
                    ctrlTriggerMenu.Enabled = false;
                }
                else if (p.integerParam == 1) // Normal mode
                {
                    ctrlTriggerMenu.Enabled = true;
                }
                else if (p.integerParam == 2) // List mode
                {

                    // The same cmdParam object is reused: it is rewritten to resend the current
                    // trigger source to the sensor queue, then, in scope mode, rewritten again as
                    // code 20 with the arm type.
                    p.cmdCode = 19;
                    p.integerParam = ctrlTriggerMenu.TrigSource;
                    p.doubleParam = 0;
                    p.stringParam = "";

                    Qcontroller.EnqueueToSensor(ctrlSetupMenu.currentSensorID, p);

                    // A continuous trigger needs no arming, so the form shows DISARM; every other
                    // source shows ARM.
                    if (ctrlTriggerMenu.TrigSource != ctrlTriggerMenu.CONTINUOUS_TRG)
                    {
                        // setScopeMode stopped the sensor (arm type 3): it is armed again as the
                        // trigger panel says, or no scope trace comes.
                        if (ctrlSetupMenu.Mode == ctrlSetupMenu.SCOPE_MODE)
                        {
                            p.cmdCode = 20;
                            p.integerParam = ctrlTriggerMenu.TrigArmType;
                            Qcontroller.EnqueueToSensor(ctrlSetupMenu.currentSensorID, p);
                        }
                        UpdateMainForm("ARM", this.selectedSerialNo);
                    }
                    else
                    {
                        UpdateMainForm("DISARM", this.selectedSerialNo);
                    }
                }
                break;
            case 21:

                // doubleParam is a step added to the current level, not an absolute level: level
                // 2.0 with step -0.5 becomes 1.5.
                ctrlTriggerMenu.TrigLevel = ctrlTriggerMenu.TrigLevel + p.doubleParam;

                if (ctrlSetupMenu.Mode != 0) // 0== AVG
                {
                    this.UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Trigger level updated!");
                }
                // The trigger line on the graph only moves when this sensor owns the graph.
                if (ctrlSetupMenu.currentSensorID == graphassignedID)
                {
                    XTrigger.YPosition = ctrlTriggerMenu.TrigLevel;
                }

                // uncus the arm check box
                //soft trigger when pushed applies the trigger level, which in
                //essence is reset the level in place.  Upon clicking soft-trig
                //this next line needs to run to turn off the Arm checkbox.
                ctrlTriggerMenu.Arm = false;
                break;
            // Prepares the trigger panel for a list run: single trigger source (2), zero delay and
            // holdoff, the edge chosen in the list setup, and Normal averaging (1).
            case 75:
                // set start trigger source to single
                ctrlTriggerMenu.TrigSource = 2;
                // set start trigger delay to 0
                ctrlTriggerMenu.TrigDelay = 0.0;
                // set start trigger holdoff to 0
                ctrlTriggerMenu.TrigHoldoffDelay = 0.0;
                // copy the trigger edge to the one in setup
                ctrlTriggerMenu.TrigEdge = ctrlSetupMenu.cmbListTriggerEdge.SelectedIndex;
                // set measurement mode to Normal
                ctrlSetupMenu.AverageType = 1;
                break;
            // 76 and 77 bracket a list run: 76 locks the commanding controls, 77 re-enables the
            // Start button and unlocks them.
            case 76:
                this.SetCommandingControlsEnabled(false);
                break;
            case 77:
                this.ListStartBtnEn(true);
                this.SetCommandingControlsEnabled(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Counterpart of ctrlSetupMenu_UpgradeMainFormEvent for gsSetupControl, handling only mode
    /// changes (code 1). The active-sensor check still compares ctrlSetupMenu.currentSensorID,
    /// while the graph-owner check uses gsSetupControl.currentSensorID.
    /// </summary>
    private void gsSetupCtrlMenu_UpgradeMainFormEvent(Object sender, EventArgs e)
    {
        int temp = 0;
        try
        {
            cmdParam p = (cmdParam)sender;

            if (ctrlSetupMenu.currentSensorID != selectedNodeID)
            {
                return; //can't change the mode on an inactive sensor
            }

            switch (p.cmdCode)
            {
                case 1:
                    if (p.integerParam == 0) // time
                    {
                        if (gsSetupControl.currentSensorID == graphassignedID)
                        {
                            this.XAxis = 1;   //60 seconds
                            this.internalGraphMode = p.integerParam;
                            this.SetupWaveForm();
                        }
                    }
                    else if (p.integerParam == 1) // time slot
                    {
                        if (gsSetupControl.currentSensorID == graphassignedID)
                        {
                            this.XAxis = ctrlSetupMenu.TslotNumSlots;
                            this.internalGraphMode = p.integerParam;
                            this.SetupWaveForm();
                        }
                    }
                    else if (p.integerParam == 2) // scope
                    {
                        if (gsSetupControl.currentSensorID == graphassignedID)
                        {
                            this.XAxis = ctrlSetupMenu.ScopePeriod;
                            this.internalGraphMode = p.integerParam;
                            this.SetupWaveForm();
                        }
                    }
                    this.UpdateMainForm("DISABLE_APPLY", this.selectedSerialNo);
                    break;
               default:
                    break;
            }

        }
        catch (System.Exception)
        {
            // Any failure, including a sender that is not a cmdParam, reloads the settings of the
            // sensor selected in the tree.
            temp = GetSelectedSensorID();
            UpdateActiveSettings(temp);
        }
    }

    /// <summary>
    /// Event handler for Load List button click.  Opens a list file (comma-separated values),
    /// parses it, and repopulates the list table.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void ctrlSetupMenu_LoadListTableEvent(object sender, EventArgs e)
    {
        // The table is cleared before reading, so a failed load leaves it empty, not half-filled.
        string fileName = ctrlSetupMenu.ListFileName;
        listDataTable.Clear();
        listDataTable.BeginLoadData();
        try
        {
            using (StreamReader rd = new StreamReader(fileName))
            {
                // The first line is read and discarded as the header row.
                string line = rd.ReadLine();
                int row = 1;
                while ((line = rd.ReadLine()) != null)
                {
                    DataRow drNew = listDataTable.NewRow();
                    drNew["id"] = row++;
                    // Each line must hold exactly three comma-separated fields (frequency,
                    // aperture, averages). The table has two more columns, id and pwr, which the
                    // file doesn't supply, hence the +2.
                    string[] tokens = line.Split(',');

                    // does the file have the right number of columns?
                    if (tokens.Length + 2 != listDataTable.Columns.Count)
                    {
                        throw new FormatException("Wrong number of fields in measurement #" + row);
                    }
                    // add the new row with the parsed data
                    try
                    {
                        double dVal = double.Parse(tokens[0]);
                        // Values are rounded to the grid's display precision: 2.123456 is stored
                        // as 2.12346, and aperture 1.2345 as 1.23. double.Parse uses the current
                        // culture.
                        drNew["freq"] = Math.Round(dVal, 5, MidpointRounding.AwayFromZero);
                        dVal = double.Parse(tokens[1]);
                        drNew["apert"] = Math.Round(dVal, 2, MidpointRounding.AwayFromZero);
                        drNew["avgcnt"] = UInt64.Parse(tokens[2]);

                    }
                    catch (FormatException)
                    {
                        throw new FormatException("Invalid number format in measurement #" + row);
                    }
                    listDataTable.Rows.Add(drNew);
                }
            }
        }
        catch (Exception ex)
        {
            // Any caught error discards every row read so far. File-access errors get a generic
            // message, parse and overflow errors show their own text, and anything else is
            // rethrown once the finally block has run.
            listDataTable.Clear();
            if (ex is FileNotFoundException ||
                ex is DirectoryNotFoundException ||
                ex is UnauthorizedAccessException ||
                ex is IOException)
            {
                MessageBox.Show("Error loading list file.  Please make sure the file exists and you have permission to access it.");
            }
            else if (ex is FormatException || ex is OverflowException)
            {
                MessageBox.Show(ex.Message);
            }
            else
            {
                throw;
            }
        }
        finally
        {
            // Runs on success and on failure, so the table always leaves load mode with its rows
            // marked unchanged.
            listDataTable.EndLoadData();
            listDataTable.AcceptChanges();
        }
    }

    /// <summary>
    /// Event handler for saving the list table: writes the header row and each
    /// measurement row to the output file.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void ctrlSetupMenu_SaveListTableEvent(object sender, EventArgs e)
    {
        // Writes a header line of grid column titles, then one line per table row through
        // listDataFormatString, all joined with FILE_DELIMITER.
        string fileName = ctrlSetupMenu.OutputFileName;
        try
        {
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                // write header row
                sw.Write(tblListData.Columns[0].HeaderText);
                for (int i = 1; i < tblListData.Columns.Count; i++)
                {
                    // The header and rows are joined with FILE_DELIMITER.
                    sw.Write(FILE_DELIMITER + tblListData.Columns[i].HeaderText);
                }
                sw.WriteLine();
                // now write each row
                foreach (DataRow dr in listDataTable.Rows)
                {
                    // ItemArray supplies the five values in column order, matching placeholders
                    // {0} to {4}.
                    sw.WriteLine(listDataFormatString, dr.ItemArray);
                }
            }
        }
        catch (Exception ex)
        {
            // Access and path errors only show a message and the handler returns; any other
            // exception goes to the caller.
            if(ex is IOException ||
                ex is UnauthorizedAccessException ||
                ex is DirectoryNotFoundException)
            {
                MessageBox.Show("Error writing output file.  Please make sure the directory exists and you have access.");
            }
            else if(ex is PathTooLongException)
            {
                MessageBox.Show("File path name too long.");
            }
            else
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Receives the sensor's list results as one comma-separated string, one entry per table row in
    /// order. On a non-UI thread it posts itself to the UI thread and returns at once.
    /// </summary>
    void ListModeReceiveData(string rawData)
    {
        if (this.InvokeRequired)
        {
            try
            {
                BeginInvoke(new ListModeReceiveDataDelegate(ListModeReceiveData),
                    new object[] { rawData });
            }
            catch (Exception)
            {
            }
            return;
        }

        // The list run is over whatever the data holds: Abort is hidden, Start re-enabled and the
        // in-progress flag cleared.
        ListAbortBtnVis(false);
        ListStartBtnEn(true);
        listInProgress = false;

        //clear the list
        for (int i = 0; i < listDataTable.Rows.Count; i++)
        {
            // Old power values are removed first, so a rejected reply leaves the column empty
            // rather than showing the previous run.
            listDataTable.Rows[i]["pwr"] = DBNull.Value;
        }


        listDataTable.BeginLoadData();
        int errorCount = 0;
        try
        {
            // parse data
            string[] tokens = rawData.Split(',');
            // check to make sure we got the right number of measurements
            if (tokens.Length != listDataTable.Rows.Count)
            {
                throw new FormatException("Wrong number of measurements received from sensor");
            }
            // parse each one
            for (int i = 0; i < tokens.Length; i++)
            {
                // we want to strip any spaces and copy the measurement
                // into the datatable
                tokens[i] = tokens[i].Trim();
                listDataTable.Rows[i]["pwr"] = tokens[i];

                // if the measurement contains an error, then we
                // highlight the row in the output data table
                if (tokens[i][0] == 'e')
                {
                    errorCount++;
                    tblListData.Rows[i].DefaultCellStyle.BackColor = Color.Red;
                }
                else
                {
                    tblListData.Rows[i].DefaultCellStyle.BackColor = Color.White;
                }
            }
            // highlight the save button
            ctrlSetupMenu.listDone = true;
            ctrlSetupMenu.UpdateSaveButtonEnabled();

            if (errorCount > 0)
            {
                MessageBox.Show("Measurements completed.  There were " + errorCount + " errors.");
            }
        }
        catch (FormatException ex)
        {
            MessageBox.Show(ex.Message);
        }
        finally
        {
            listDataTable.EndLoadData();
            // Runs on every path here, unlocking the controls that case 76 locked.
            SetCommandingControlsEnabled(true);
        }
    }
    /// <summary>
    /// Helper method to set (or unset) controls that would allow a commanding operation
    /// in which it would be a bad idea to allow the user to operate a sensor, selected menu item,
    /// etc. while something is going on in the background
    /// </summary>
    /// <param name="enabled">whether to enable (true) or disable (false) the controls</param>
    void SetCommandingControlsEnabled(bool enabled)
    {
        // Posts itself to the UI thread when called from elsewhere and returns without waiting.
        if (this.InvokeRequired)
        {
            BeginInvoke(new SetCommandingControlsEnabledDelegate(SetCommandingControlsEnabled),
                new object[] { enabled });
            return;
        }
        // these are the menu controls
        ToolStripMenuItem[] listToolControls = new ToolStripMenuItem[] {
                continuousToolStripMenuItem,
                timeSlotToolStripMenuItem,
                scopeToolStripMenuItem,
                listToolStripMenuItem,
                utilitiesToolStripMenuItem,
                settingsToolStripMenuItem,
        };

        // The model is the part of the top-level node text before the first comma (AddToTree
        // writes "model, serial"). When a child line is selected its parent is used. With no
        // selection the last model read is reused.
        TreeNode tn = falconTreeView1.SelectedNode;
        if (tn != null)
        {
            if (tn.Parent != null)
            {
                tn = tn.Parent;
            }
            currentActiveSensorModel = (tn.Text).Split(',');
        }
        string model = currentActiveSensorModel[0];
        // For these models the time-slot item is left out, so it is never changed here.
        if( model == "MA24330A" || model == "MA24331A" ||
            model == "MA24340A" || model == "MA24341A" || 
            model == "MA24350A" || model == "MA24351A")
        {
            listToolControls = new ToolStripMenuItem[]{
                continuousToolStripMenuItem,
                scopeToolStripMenuItem,
                listToolStripMenuItem,
                utilitiesToolStripMenuItem,
                settingsToolStripMenuItem,
            };
        }
        // set each one of these enabled or disabled
        foreach (ToolStripMenuItem tsmi in listToolControls)
        {
            tsmi.Enabled = enabled;
        }

        // we also actually disable some other controls
        Control[] ctrlList = new Control[] {
            ctrlSetupMenu.btnLoadList,
            ctrlSetupMenu.btnListZero,
            ctrlSetupMenu.cmbListTriggerEdge,
        };
        // set each of these enabled or disabled
        foreach (Control ctrl in ctrlList)
        {
            ctrl.Enabled = enabled;
        }

    }

    /// <summary>
    /// Reads the PID, model and VID lists from the traits object, so currentTraits must already be
    /// set.
    /// </summary>
    private void InitializeApplicationInformation()
    {
        SENSOR_PID = CurrentTraits.GetSensorPIDList();
        SENSOR_MODEL = CurrentTraits.GetSensorModelList();
        SENSOR_VID = CurrentTraits.GetSensorVIDList();

        waveForm.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Posts itself to the UI thread when needed; can be called from any thread.
    /// </summary>
    private void ClearListDataTable()
    {
        if (this.InvokeRequired)
        {
            BeginInvoke(new ClearListDataTableDelegate(ClearListDataTable));
            return;
        }
        listDataTable.Clear();
    }

    /// <summary>
    /// Adds a sensor node whose text is "model, serial" under the given key, with children for
    /// serial, port, firmware and, when present, FPGA version. The first sensor to appear is
    /// selected and all panels are pointed at it.
    /// </summary>
    private void AddToTree(
        string key, 
        string model, 
        string serialNum, 
        string port,
        string fwVersion,
        int imageIdx, int selectImgIdx)
    {
        // Add serial number and its corresponding sensor image to image list
        SettingsStorage.Add(serialNum);

        // Add the new node to the tree
        falconTreeView1.BeginUpdate();
        TreeNode newNode = falconTreeView1.Nodes.Add(key,
        model + ", " + serialNum,
        imageIdx, selectImgIdx);

        newNode.Nodes.Add("serial", "S/N: " + serialNum, -1, -1);
        newNode.Nodes.Add("port", port, -1, -1);
        if (fwVersion.Contains("@"))
        {
            string fpgaVersion = fwVersion.Substring(fwVersion.IndexOf("@") + 1, (fwVersion.Length - fwVersion.IndexOf("@") - 1));
            fwVersion = fwVersion.Substring(0, fwVersion.IndexOf("@"));
            newNode.Nodes.Add("fw", "FW: " + fwVersion, -1, -1);
            newNode.Nodes.Add("fpga", "FPGA: " + fpgaVersion, -1, -1);
        }
        else
        {
            newNode.Nodes.Add("fw", "FW: " + fwVersion, -1, -1);
        }
        falconTreeView1.EndUpdate();

        // Only when this is the sole node: later sensors are added without changing the current
        // selection.
        if (falconTreeView1.Nodes.Count == 1)
        {
            falconTreeView1.SelectedNode = falconTreeView1.TopNode;
            int MyID = GetSelectedSensorID();
            String[] Model = falconTreeView1.SelectedNode.Text.Split(',');

            // For these two models the second menu panel is collapsed; only MA24103AModel also
            // sets SelectedSensorID.
            if (Model[0] == MA24103AModel || Model[0] == "MA24105A")
            {
                spltCntrMenues.Panel2Collapsed = true;

                if (Model[0] == MA24103AModel)
                {
                    SelectedSensorID = MyID;
                }
            }

            // These two models are driven through the GS setup panel and grid. All others use the
            // standard setup and trigger panels. The GS branch also pauses the UI thread for one
            // second.
            if (Model[0].Equals("MA24507A") || Model[0].Equals("MA24510A"))
            {
                gsSetupControl.UpdateSensorID(MyID);
                gsSetupControl.UpdateSensorName(Model[0]);
                grdGSGridView.UpdateSensorID(MyID);
                grdGSGridView.UpdateSensorName(Model[0]);
                System.Threading.Thread.Sleep(1000);
            }
            else
            {
                ctrlSetupMenu.UpdateSensorName(Model[0]);
                ctrlSetupMenu.UpdateSensorID(MyID);
                ctrlTriggerMenu.UpdateSensorName(Model[0]);
                ctrlTriggerMenu.UpdateSensorID(MyID);
            }
            DatalogDialog1.UpdateSensorID(MyID);
            UpdateActiveSettings((Object)MyID);
            CustomizeGUIMainForm(Model[0]);
            assignDisplayAndGraph();
        }

        // Backs the static IsPowerSensorConnected.
        if (falconTreeView1.Nodes.Count > 0)
        {
            isSensorConnected = true;
        }
    }


    /// <summary>
    /// myKey has the form "thread" plus a number, and the number is the datalog list key: "thread7"
    /// removes entry 7. A key without that prefix makes int.Parse throw.
    /// </summary>
    private void RemoveFromTree_Common(string myKey)
    {
        // remove from the datalog list
        DatalogDialog1.OpenDataLogList.Remove(int.Parse(myKey.Substring("thread".Length)));
        // remove from the tree
        falconTreeView1.BeginUpdate();
        falconTreeView1.Nodes.RemoveByKey(myKey);
        falconTreeView1.EndUpdate();

        // After removal the top node is selected. If it is already the active sensor, the method
        // returns here, which also skips the multi-display clear at the end.
        if (falconTreeView1.Nodes.Count > 0)
        {
            falconTreeView1.SelectedNode = falconTreeView1.TopNode;
            if (this.selectedNodeID == this.GetSelectedSensorID())
            {
                return;
            }
            
            //get the currently-selected item
            int MyID = this.GetSelectedSensorID();
            String[] Model = falconTreeView1.SelectedNode.Text.Split(',');
            // Re-expands the second menu panel for these models before the panels are retargeted
            // to the new selection.
            if (Model[0] == MA24103AModel || Model[0] == "MA24105A")
            {
                spltCntrMenues.Panel2Collapsed = false;
            }
            ctrlSetupMenu.UpdateSensorName(Model[0]);
            ctrlSetupMenu.UpdateSensorID(MyID);
            ctrlTriggerMenu.UpdateSensorName(Model[0]);
            ctrlTriggerMenu.UpdateSensorID(MyID);
            DatalogDialog1.UpdateSensorID(MyID);
            UpdateActiveSettings((Object)MyID);
            CustomizeGUIMainForm(Model[0]);
            assignDisplayAndGraph();
            // it is possible that the front panel display was shut down.
            // when a new top node is firmly established then the display
            // is turned back on.
            Display.myDisplay[Display.Display1] = true;
            Display.myDisplay[Display.Display2] = false;
        }
        // Once no sensors remain the graph is cleared and unassigned (-1), both front displays are
        // turned off, and IsPowerSensorConnected becomes false.
        if (falconTreeView1.Nodes.Count == 0)
        {
            DatalogDialog1.UpdateSensorID(-1);
            lblSerialNo.Text = "Graph assigned to: ";
            waveForm.ClearData();
            graphassignedID = -1;
            Display.myDisplay[Display.Display1] = false;
            Display.myDisplay[Display.Display2] = false;
            isSensorConnected = false;
        }

        // clear all the data from the multiple display.
        frmMultiDisplay.ClearDisplay();

    }

    private void initializeImageIndex(TreeView sensorTree)
    {
        if (sensorTree.ImageList != null)
        {
            //set the last image as the image index for the temp device
            sensorTree.ImageIndex = sensorTree.ImageList.Images.Count;
            sensorTree.SelectedImageIndex = sensorTree.ImageList.Images.Count;
        }
    }

    /// <summary>
    /// Forwards the same sampling values to both the setup and trigger panels so each holds the
    /// same settings for the sensor.
    /// </summary>
    public void SaveSamplingParameters(string sensor, int intSamplingPos, int intSamplingNeg, int extSamplingPos, int extSamplingNeg)
    {
        ctrlSetupMenu.UpdateBBSamplings(sensor, intSamplingPos, intSamplingNeg, extSamplingPos, extSamplingNeg);
        ctrlTriggerMenu.UpdateBBSamplings(sensor, intSamplingPos, intSamplingNeg, extSamplingPos, extSamplingNeg);
    }
    
    /// <summary>
    /// Entry point for worker threads (through the addNode delegate). It posts itself to the UI
    /// thread and, once there, adds the node with image index 0. Exceptions are discarded.
    /// </summary>
    private void AddNodeToTreeList(
        string myThreadName,
        string model,
        string serial,
        string port,
        string fwVersion)
    {


        try
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new AddToTreeListDelegate(AddNodeToTreeList),
                    new object[] { myThreadName, model, serial, port, fwVersion });
            }
            else
            {
                AddToTree(myThreadName, model, serial, port, fwVersion, 0, 0);
            }
        }
        catch (Exception)
        {
        }
    }


    /// <summary>
    /// Entry point for worker threads through removeNode; it marshals the same way as
    /// AddNodeToTreeList and also discards exceptions.
    /// </summary>
    private void RemoveNodeFromTreeList(string myThreadName)
    {
        try
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new RemoveFromTreeListDelegate(RemoveNodeFromTreeList),
                    new object[] { myThreadName });
            }
            else
            {
                RemoveFromTree(myThreadName);
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Handles graph toolbar commands. Code 0 switches the Y axis between autoscale and fixed, code
    /// 1 sets Y minimum (0) or maximum (1), and code 2 sets the X span.
    /// </summary>
    public void ctrlGraphMenu_UpgradeGraphEvent(Object newMsg, EventArgs e)
    {
        cmdParam p = (cmdParam)newMsg;

        switch (p.cmdCode)
        {
            case 0:
                if (p.integerParam == 0) // Autoscale
                {
                    this.internalYAxis.Mode = AxisMode.AutoScaleExact;
                }
                else if (p.integerParam == 1) // Manual
                {
                    // When fixing the axis, the range autoscale last showed becomes the manual
                    // limits, and the Y trigger line moves to the top.
                    this.internalYAxis.Mode = AxisMode.Fixed;
                    MinYAxis = this.internalYAxis.Range.Minimum;
                    MaxYAxis = this.internalYAxis.Range.Maximum;
                    YTrigger.YPosition = this.internalYAxis.Range.Maximum;
                }
                break;
            case 1:
                if (p.integerParam == 0) // minimum
                {
                    MinYAxis = p.doubleParam;
                }
                else if (p.integerParam == 1) // manual
                {
                    MaxYAxis = p.doubleParam;
                    YTrigger.YPosition = this.internalYAxis.Range.Maximum;
                }
                break;
            case 2:
                // In continuous mode doubleParam is the span itself and the old data is cleared.
                // Otherwise it is multiplied by 60, so 5 gives a range of 0 to 300 with major
                // divisions every 30. Both cases use ten divisions.
                if (internalGraphMode == 0) //continuous
                {
                    this.waveForm.ClearData();
                    this.internalXAxis.Range = new Range(0, p.doubleParam);
                    this.internalXAxis.AutoSpacing = false;
                    this.internalXAxis.MajorDivisions.Interval = p.doubleParam / 10;
                }
                else // timeslot
                {
                    this.internalXAxis.Range = new Range(0, p.doubleParam * 60);
                    this.internalXAxis.AutoSpacing = false;
                    this.internalXAxis.MajorDivisions.Interval = p.doubleParam * 60 / 10;
                }
                GC.Collect();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets a label's text from any thread; off the UI thread the call is posted and returns
    /// without waiting.
    /// </summary>
    private void UpdateDigitalDisplay(Label lbl, String str)
    {
        try
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateDigitalDisplayDelegate(UpdateDigitalDisplay),
                    new object[] { lbl, str });
                return;
            }
            else
            {
                lbl.Text = str;
            }
        }
        catch (Exception)
        {
        }
    }

    private void ListStartBtnEn(bool enable)
    {
        try
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ListStartBtnDelegate(ListStartBtnEn), new object[] { enable });
                return;
            }
            else
            {
                this.ctrlSetupMenu.btnListStart.Enabled = enable;
            }
        }
        catch (Exception)
        {
        }
    }

    private void ListAbortBtnVis(bool visible)
    {
        try
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ListAbortBtnDelegate(ListAbortBtnVis), new object[] { visible });
                return;
            }
            else
            {
                this.ctrlSetupMenu.btnListAbort.Visible = visible;
            }
        }
        catch (Exception)
        {
        }
    }
        
    /// <summary>
    /// Panels in the multi-display follow the order of tree nodes: the panel index is the position
    /// of node "thread"+ID, and IndexOfKey gives -1 if that node is absent.
    /// </summary>
    private void UpdateMultipleDisplay(int ID, object obj)
    {
        try
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateMultipleDisplayDelegate(UpdateMultipleDisplay),
                    new object[] { ID, obj });
            }
            else
            {
                if (frmMultiDisplay != null)
                {
                    frmMultiDisplay.UpdateAppropriatePanel(
                        falconTreeView1.Nodes.IndexOfKey("thread" + ID.ToString()),
                        obj);
                }
            }

        }
        catch (Exception)
        {
        }
    }

    private void UpdateSingleDisplay(int ID, object obj)
    {
        try
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateSingleDisplayDelegate(UpdateSingleDisplay),
                    new object[] { ID, obj });
            }
        }
        catch (Exception)
        {
        }
    }

    private void UpdateMultipleDisplayErrors(int ID, string msg)
    {
        try
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateMultipleDisplayErrorsDelegate(UpdateMultipleDisplayErrors),
                    new object[] { ID, msg });
            }
            else
            {
                if (frmMultiDisplay != null)
                {
                    frmMultiDisplay.UpdateAppropriateErrors(
                        falconTreeView1.Nodes.IndexOfKey("thread" + ID.ToString()),
                        msg);
                }
            }
        }
        catch (Exception)
        {

        }
    }

    private void UpdateMultipleDisplayNotifications(int ID, string msg)
    {
        try
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateMultipleDisplayNotificationsDelegate(UpdateMultipleDisplayNotifications),
                    new object[] { ID, msg });
            }
            else
            {
                if (frmMultiDisplay != null)
                {
                    frmMultiDisplay.UpdateAppropriateNotifications(
                        falconTreeView1.Nodes.IndexOfKey("thread" + ID.ToString()),
                        msg);
                }
            }
        }
        catch (Exception)
        {

        }
    }

    #region Class Member Variable Declarations
    public double[] XCord { get; set; }
    public double[] YCord { get; set; }

    /// <summary>
    /// Whether the rendalor power meter is connected or not.
    /// </summary>
    public static bool IsRendalorDeviceConnected
    {
        // Set once in InitializeMainForm from the traits' meter type.
        get { return isRendalorDevice; }
    }

    /// <summary>
    /// Whether any power sensor is connected or not.
    /// </summary>
    public static bool IsPowerSensorConnected
    {
        // Set in AddToTree and cleared in RemoveFromTree_Common when the last node goes.
        get { return isSensorConnected; }
    }
    
    /// <summary>
    /// MainForm property that provides the model of the current selected sensor
    /// </summary>
    public static string SensorModel { get; set; }

    /// <summary>
    /// MainForm property that provides the serial number of the current selected sensor
    /// </summary>
    public static string SerialNumber { get; set; }

    /// <summary>
    /// Static access to the traits passed to InitializeMainForm; it is null until that method runs.
    /// </summary>
    public static ITraits CurrentTraits 
    {
        get { return currentTraits; }
    }
        
    /// <summary>
    /// Set in AddToTree only when the first sensor added is the MA24103AModel model.
    /// </summary>
    public int SelectedSensorID {get; set;}

    /// <summary>
    /// Raised by the graph toolbar through m and handled by ctrlGraphMenu_UpgradeGraphEvent, which
    /// expects a cmdParam as sender.
    /// </summary>
    private event EventHandler UpgradeGraphEvent;

    #endregion

}
}
