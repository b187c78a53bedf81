/*
 * Drives the main window and its panels through reflection, reaching private fields with Get and
 * private handlers with Call, and checks what they queue or display. The constructor resets the
 * static state every test shares: the active settings, the stored settings list and command queue
 * 41, from which Queued reads. Commands the panels queue are replayed into an opened sensor with
 * CommandManager, standing in for that sensor's thread. Clicks that block on the progress dialog
 * go through ClickForSensor. That helper posts the sensor-side work before the click, so the work
 * runs inside the dialog's wait and ends it with DONE.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;
using USBPowerMeter;
using Xunit;

/// <summary>
/// The main window's sensor panels and graph: the arrow display of PowerSensor4, the GS panel with
/// Power Hunter and Channel Monitor (GridView), the advanced measurement menus, the graph toolbar,
/// its cursors and the sensor tree's context menu. Sensors are the stand-in's; the main window is
/// built without its sensor discovery and given a sensor the way a sensor thread adds one.
/// </summary>
[Collection("StandIn")]
public class GraphAndPanelTests
{
    /// <summary>
    /// Queue and tree-node id for every test here: NewMainForm adds its sensor as "thread41", and
    /// Queued drains this queue only.
    /// </summary>
    const int Id = 41;
    readonly StandInFixture fixture;

    public GraphAndPanelTests(StandInFixture fixture)
    {
        this.fixture = fixture;
        MainForm.ActiveSensorSettings = new ActiveSettings();
        SettingsStorage.SensorSettingsList.Clear();
        SettingsStorage.UpdateIdentity(null);
        // Removing before adding leaves queue 41 empty, even when an earlier test in the
        // collection left commands on it.
        Qcontroller.Remove(Id);
        Qcontroller.Add(Id);
    }

    internal static object Get(object o, string name)
    {
        // GetField returns null for a missing name, so a misspelled field fails here with a
        // NullReferenceException rather than a clear message.
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    internal static object Call(object o, string name, params object[] args)
    {
        // GetMethod throws if the name is overloaded, and Invoke needs args that match the one
        // method's parameters exactly.
        return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
    }

    static List<MainForm.cmdParam> Queued()
    {
        var list = new List<MainForm.cmdParam>();
        object o;
        // Drains until the queue returns null, so after each call queue 41 is empty and a later
        // Queued sees only newer commands.
        while ((o = Qcontroller.DequeueFromMain(Id)) != null)
            list.Add((MainForm.cmdParam)o);
        return list;
    }

    double Level(string serial)
    {
        // First throws if the fixture has no sensor with this serial.
        return fixture.StandIn.Sensors.First(s => s.Serial == serial).Level;
    }

    /// <summary>
    /// The main window shown without its sensor discovery (start-up scan, socket poll, device
    /// watcher), given one sensor as that sensor's thread adds it to the tree.
    /// </summary>
    static MainForm NewMainForm(string model = "MA24118A", string serial = "SN1001")
    {
        MainForm form = ShownWithoutDiscovery();
        Call(form, "AddNodeToTreeList", "thread" + Id, model, serial, "port", "1.2.3");
        // Drops whatever adding the sensor left on the queue, so each test's Queued returns only
        // the commands its own actions caused.
        Queued();
        return form;
    }

    /// <summary>The main window shown without its start-up scan, socket poll and device watcher.</summary>
    internal static MainForm ShownWithoutDiscovery()
    {
        var form = new MainForm(new PowerMeterTraits());
        ((System.Timers.Timer)Get(form, "socketPollTimer")).Enabled = false;
        ((System.Management.ManagementEventWatcher)Get(form, "watcher")).Stop();
        // CreateDelegate on the same instance and method gives an equal delegate, so this removes
        // the Load handler before Show would raise it.
        form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "Form1_Load");
        form.Show();
        return form;
    }

    /// <summary>
    /// Runs a click whose handler waits on the progress dialog; meanwhile the GS sensor's thread
    /// takes the queued commands, reads the peaks and ends the wait. Returns the commands.
    /// </summary>
    static List<MainForm.cmdParam> ClickForSensor(MainForm form, PowerSensor18Gs sensor, Action click)
    {
        var sent = new List<MainForm.cmdParam>();
        // Posted before the click because the click does not return until the wait ends; the
        // message loop of that wait runs this work. It forwards the queued commands to the sensor,
        // reads the peaks and sends DONE.
        form.BeginInvoke((Action)(() =>
        {
            sent.AddRange(Queued());
            sent.ForEach(c => sensor.CommandManager(c));
            sensor.UpdatePeak();
            Call(form, "UpdateMainForm", "DONE", "");
        }));
        click();
        // Runs any messages still pending, including the posted work if the click never entered a
        // wait.
        Application.DoEvents();
        return sent;
    }

    static PowerSensor18Gs OpenGsSensor()
    {
        var found = new List<string>();
        // Uses the first GS device found; an empty list throws at found[0].
        new SolvaRel.GSSensorUsbDriver().Find(ref found);
        var sensor = new PowerSensor18Gs(found[0]);
        Assert.True(sensor.SerialConnectionOpen(1));
        sensor.ReadIDN();
        return sensor;
    }

    static DataGridView Grid(MainForm form)
    {
        // The grid is a private field inside the GridView, reached with two reflection steps.
        return (DataGridView)Get(Get(form, "grdGSGridView"), "dataGridView");
    }

    static PowerSensor4 OpenPowerSensor4()
    {
        // The serial port of sensor SN1002 is a path in the temp directory named after its serial.
        var sensor = new PowerSensor4(Path.Combine(Path.GetTempPath(), "standin-COM-SN1002"));
        Assert.True(sensor.SerialConnectionOpen());
        sensor.ReadIDN();
        Assert.Equal("OK", sensor.GetAllSettings());
        return sensor;
    }

    // ---- arrow display of PowerSensor4 ----

    [Fact]
    public void ArrowSettingsAppliedReachPowerSensor4AndComeBack()
    {
        PowerSensor4 sensor = OpenPowerSensor4();
        try
        {
            using (MainForm form = NewMainForm(sensor.modelNo, sensor.serialNo))
            {
                var panel = (SetupMenuControl)Get(form, "ctrlSetupMenu");
                panel.ForwardMode = 4;          // peak envelope power
                panel.ReverseMode = 1;          // average
                panel.ArrowUnits = 2;           // mW
                panel.VideoBW = 1;              // 200 kHz
                panel.ArrowRelative = 2;        // reverse only
                panel.ModulationGroup = 1;      // GSM
                panel.ForwardMode = 1;          // a forward mode changed there and back keeps the relative choice
                panel.ForwardMode = 4;
                // Calls the handler directly rather than clicking, so the panel's current
                // properties are sent to queue 41.
                Call(panel, "btnApplyChanges_Click", panel, EventArgs.Empty);
            }
            List<MainForm.cmdParam> commands = Queued();
            // A relative value of 2 shows the reverse-only choice survived the forward mode being
            // changed away and back.
            Assert.Contains(commands, c => c.cmdCode == (uint)sensorCommand.SET_RELATIVE_AND_UPDARE && c.integerParam == 2);
            foreach (MainForm.cmdParam command in commands)
                Assert.Equal("OK", sensor.CommandManager(command));
            // RequestPower answers with comma-separated fields, and the forward reading is the
            // first one.
            string forward = sensor.RequestPower(false).Split(',')[0];
            // Peak envelope mode reads 2.8 to 3.4 above the sensor's level; for a level of -20 the
            // range is -17.2 to -16.6.
            Assert.InRange(double.Parse(forward, CultureInfo.InvariantCulture), Level("SN1002") + 2.8, Level("SN1002") + 3.4);
            // Units 2 and video bandwidth 1 show the mW and 200 kHz choices made on the panel
            // reached the sensor.
            Assert.Equal(2, sensor.iUnit);
            Assert.Equal(1, sensor.iVideoBW);
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void VswrPaneAddsTheVswrToTheReadings()
    {
        PowerSensor4 sensor = OpenPowerSensor4();
        try
        {
            using (MainForm form = NewMainForm(sensor.modelNo, sensor.serialNo))
            {
                var display = (ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl)Get(form, "arrowDigitalDisplayControl1");
                // Sets the reverse mode on the sensor directly, not through the panel, so only the
                // VSWR flag differs between the two readings.
                sensor.CommandManager(new MainForm.cmdParam { cmdCode = (uint)sensorCommand.SET_REVERSE_MODEAND_UPDATE, integerParam = 4 });
                // form.isDisplayVSWR is read at each call, so the checkbox below changes the third
                // field from 0.00 to 1.22.
                Assert.Equal("0.00", sensor.RequestPower(form.isDisplayVSWR).Split(',')[2]);
                display.chkDisplayVSWR.Checked = true;
                Assert.Equal("1.22", sensor.RequestPower(form.isDisplayVSWR).Split(',')[2]);
            }
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    // ---- arrow-mode sensors on the graph ----

    [Fact]
    public void ArrowModeReadingsArePlottedAgainstTime()
    {
        // Opened only for its model and serial; it is closed before the form is built, so nothing
        // reads it while the graph updates.
        PowerSensor4 sensor = OpenPowerSensor4();   // its settings: arrow mode (100)
        sensor.SerialConnectionClose();
        using (MainForm form = NewMainForm(sensor.modelNo, sensor.serialNo))
        {
            var reading = new MainForm.graphDisplayInfo { mode = 0, stringParam = "-12.5", GatePower = "" };
            for (int i = 0; i < 2; i++)
            {
                // Moving dt2 six seconds back before each update makes every update count as a new
                // graph point.
                form.dt2 = DateTime.Now.AddSeconds(-6);
                Call(form, "UpdateInternalGraph", reading);
            }
            // The assertion shows that two updates with the same reading leave one point, -12.5,
            // on the plot.
            Assert.Equal(new[] { -12.5 }, ((WaveformGraph)Get(form, "waveForm")).Plots[0].GetYData());
        }
    }

    // ---- GS sensor panel and grid ----

    [Fact]
    public void GSApplyQueuesOnlyTheChangedSettings()
    {
        using (MainForm form = NewMainForm("MA24507A", "SN3001"))
        {
            var panel = (GSSetupMenuControl)Get(form, "gsSetupControl");
            // Only centre frequency and averages are changed, so span and offset must not appear
            // among the queued commands.
            panel.CenterFreq = 36;
            panel.Averages = 8;
            Call(panel, "btnApplyChanges_Click", panel, EventArgs.Empty);
        }
        List<MainForm.cmdParam> commands = Queued();
        Assert.Contains(commands, c => c.cmdCode == (uint)GS_SENSOR.CENTER_FREQ && c.doubleParam == 36);
        Assert.Contains(commands, c => c.cmdCode == (uint)GS_SENSOR.AVERAGES && c.integerParam == 8);
        Assert.DoesNotContain(commands, c => c.cmdCode == (uint)GS_SENSOR.SPAN || c.cmdCode == (uint)GS_SENSOR.OFFSET);
    }

    [Fact]
    public void PowerHunterListsThePeaksAndADoubleClickedPeakIsTunedInContinuousMode()
    {
        PowerSensor18Gs sensor = OpenGsSensor();
        try
        {
            using (MainForm form = NewMainForm("MA24507A", "SN3001"))
            {
                // Sets the hunting range to 34 to 36, the bounds every peak in the grid is checked
                // against.
                MainForm.ActiveSensorSettings.startFreq = 34;
                MainForm.ActiveSensorSettings.stopFreq = 36;
                ClickForSensor(form, sensor, () => Call(form, "powerHunterStripMenuItem_Click", form, EventArgs.Empty));
                var view = (GridView)Get(form, "grdGSGridView");
                // Fills the grid from the peaks the sensor read during the click.
                view.UpdatePowerHunterGridDisplay();

                DataGridView grid = Grid(form);
                // Column 1 of the first six rows holds the peak frequencies. A spread above 1
                // shows they are distinct peaks, not one repeated value.
                double[] peaks = Enumerable.Range(0, 6).Select(r => double.Parse(grid.Rows[r].Cells[1].Value.ToString())).ToArray();
                Assert.All(peaks, f => Assert.InRange(f, 34, 36));
                Assert.True(peaks.Max() - peaks.Min() > 1);

                // The double-click handler reads the current cell, so row 1 is selected before it
                // is invoked.
                grid.CurrentCell = grid[1, 1];
                // The double-click also waits on the progress dialog, so it goes through
                // ClickForSensor to collect and replay what it sends.
                List<MainForm.cmdParam> sent = ClickForSensor(form, sensor, () => Call(view, "dataGridView_CellContentDoubleClick", grid, new DataGridViewCellEventArgs(1, 1)));
                Assert.Contains(sent, c => c.cmdCode == (uint)GS_SENSOR.CENTER_FREQ && c.doubleParam == peaks[1]);
                // Mode 0 is the continuous mode the test name describes, and the centre frequency
                // shown is the tuned peak.
                Assert.Equal(0, ((GSSetupMenuControl)Get(form, "gsSetupControl")).Mode);
                Assert.Equal(peaks[1], ((GSSetupMenuControl)Get(form, "gsSetupControl")).CenterFreq);
            }
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void ChannelMonitorMeasuresEnteredChannelsAndForgetsClearedOnes()
    {
        PowerSensor18Gs sensor = OpenGsSensor();
        try
        {
            using (MainForm form = NewMainForm("MA24507A", "SN3001"))
            {
                ClickForSensor(form, sensor, () => Call(form, "channelMonitorStripMenuItem_Click", form, EventArgs.Empty));
                var view = (GridView)Get(form, "grdGSGridView");
                DataGridView grid = Grid(form);
                grid.Rows[0].Cells[1].Value = "35.1";
                // Setting Value from code is followed by an explicit call to the change handler,
                // which copies the cell into the table data.
                Call(view, "DataGridViewCellValueChanged", grid, EventArgs.Empty);
                Assert.Equal("35.1", view.GetChannelMonitorTableData()[0].freq);

                // the sensor thread's sweep over the table
                Assert.Equal("OK", sensor.SetFrequency(double.Parse(view.GetChannelMonitorTableData()[0].freq)));
                view.UpdatePowerInChannelMonitorTable(sensor.GetPWR(), 0);
                view.UpdateChannelMonitorGridDisplay();
                // The stored power must fall within 3 of the sensor's level; for a level of -20
                // that is -23 to -17.
                Assert.InRange(double.Parse(grid.Rows[0].Cells[2].Value.ToString()), Level("SN3001") - 3, Level("SN3001") + 3);

                grid.CurrentCell = grid[1, 0];
                // Delete on the frequency cell clears both the frequency and its power to "-".
                Call(view, "KeyDown", grid, new KeyEventArgs(Keys.Delete));
                Assert.Equal("-", view.GetChannelMonitorTableData()[0].freq);
                Assert.Equal("-", grid.Rows[0].Cells[2].Value);
            }
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    // ---- advanced measurement menus ----

    [Fact]
    public void EnhancedModulationAndStepDetectMenusSwitchTheSensor()
    {
        List<MainForm.cmdParam> commands;
        using (MainForm form = NewMainForm("MA24218A", "SN2001"))
        {
            ((ToolStripMenuItem)Get(form, "enhancedModulationToolStripMenuItem")).PerformClick();
            ((ToolStripMenuItem)Get(form, "stepDetectToolStripMenuItem")).PerformClick();
            commands = Queued();
        }
        // Commands are queued in click order: modulation level first, then step detect.
        Assert.Equal(new[] { (uint)Common.PM_CommandCode.CMD_SetModulationLevel, (uint)Common.PM_CommandCode.CMD_SetStepDetect }, commands.Select(c => c.cmdCode));
        // Enhanced modulation sends 1 and step detect sends 0, as the sensor receives them.
        Assert.Equal(new[] { 1, 0 }, commands.Select(c => c.integerParam));

        var found = new List<string>();
        new BBSensorDriver.BBSensorUsbDriver().Find(ref found);
        // Matches the path holding SN2001 case-insensitively; if none matches, Find returns null
        // and ToUpper throws.
        var sensor = new PowerSensor18Usb(found.Find(p => p.ToUpper().Contains("SN2001")).ToUpper());
        Assert.True(sensor.SerialConnectionOpen(1));
        try
        {
            sensor.ReadIDN();
            // Every queued command must be accepted by the sensor as it comes from the menus.
            Assert.All(commands, c => Assert.Equal("OK", sensor.CommandManager(c)));
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    // ---- graph toolbar, cursors and the sensor tree's menu ----

    [Fact]
    public void GraphToolbarSetsTheAxesMarkerAndZoom()
    {
        using (MainForm form = NewMainForm())
        {
            var xAxis = (XAxis)Get(form, "internalXAxis");
            var yAxis = (YAxis)Get(form, "internalYAxis");
            var span = (ToolStripTextBox)Get(form, "txtXAxis");
            span.Text = "2";
            // A carriage return key press commits the span, setting the X axis maximum to 2.
            Call(form, "txtXAxis_KeyPress", span, new KeyPressEventArgs('\r'));
            Assert.Equal(2, xAxis.Range.Maximum);

            var scale = (ToolStripComboBox)Get(form, "cmbScale");
            var max = (ToolStripTextBox)Get(form, "txtMaxYaxis");
            var min = (ToolStripTextBox)Get(form, "txtMinYAxis");
            // The scale box starts on Auto, as the Y axis auto-scales, with the Y boxes locked.
            Assert.Equal("Auto", scale.Text);
            Assert.Equal(AxisMode.AutoScaleLoose, yAxis.Mode);
            Assert.Equal("Auto", max.Text);
            Assert.False(max.Enabled);
            // Choosing Manual fixes the Y axis and fills the max box with the current maximum in
            // 0.00 format.
            scale.SelectedItem = "Manual";
            Assert.Equal(AxisMode.Fixed, yAxis.Mode);
            Assert.Equal(yAxis.Range.Maximum.ToString("0.00"), max.Text);
            max.Text = "0";
            // Each box is committed with its own Enter key press.
            Call(form, "txtMaxYaxis_KeyPress", max, new KeyPressEventArgs('\r'));
            min.Text = "-40";
            Call(form, "txtMinYAxis_KeyPress", min, new KeyPressEventArgs('\r'));
            ((WaveformGraph)Get(form, "waveForm")).PlotYAppend(-10, 0.1);
            // The range stays at -40 to 0 after a point is appended, so a fixed axis does not
            // rescale to the data.
            Assert.Equal(-40, yAxis.Range.Minimum);
            Assert.Equal(0, yAxis.Range.Maximum);

            ((ToolStripButton)Get(form, "toolStripCenterMarker")).PerformClick();
            // With the span of 2 set above, the centre marker lands at 1, the middle of 0 to 2.
            Assert.Equal(1, ((XYCursor)Get(form, "xyCursor1")).XPosition);
            var split = (SplitContainer)Get(form, "splitContMainDisplay");
            ((ToolStripButton)Get(form, "toolStripZoomIn")).PerformClick();
            // Zooming in collapses the first panel to give the graph the space, and zooming out
            // restores it.
            Assert.True(split.Panel1Collapsed);
            ((ToolStripButton)Get(form, "toolStripZoomOut")).PerformClick();
            Assert.False(split.Panel1Collapsed);
        }
    }

    [Fact]
    public void GraphToolbarReturnsWithASensorSelectedAfterPowerHunter()
    {
        PowerSensor18Gs sensor = OpenGsSensor();
        try
        {
            using (MainForm form = NewMainForm("MA24507A", "SN3001"))
            {
                ClickForSensor(form, sensor, () => Call(form, "powerHunterStripMenuItem_Click", form, EventArgs.Empty));
                var toolbar = (ToolStrip)Get(form, "instrCtrlStrip");
                // Power Hunter hides the graph toolbar.
                Assert.False(toolbar.Visible);
                // Adds a second sensor as "thread42" so there is another node to select.
                Call(form, "AddNodeToTreeList", "thread" + (Id + 1), "MA24118A", "SN1001", "port", "1.2.3");
                var tree = (TreeView)Get(form, "falconTreeView1");
                tree.SelectedNode = tree.Nodes["thread" + (Id + 1)];
                // Selecting the node alone does not bring the toolbar back; the test calls the
                // selection handler itself.
                Call(form, "GetSelectedSensorID");
                Assert.True(toolbar.Visible);
            }
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void SavedGraphOverAnExistingFileHoldsTheHeaderAndThePlottedReadings()
    {
        string csv = Path.GetTempFileName();
        try
        {
            using (MainForm form = NewMainForm())
            {
                for (int i = 0; i < 6; i++)
                {
                    form.dt2 = DateTime.Now.AddSeconds(-6);
                    // Six readings from -10 to -15, each with dt2 six seconds back, so each one is
                    // a new point.
                    Call(form, "UpdateInternalGraph", new MainForm.graphDisplayInfo { mode = 0, stringParam = (-10 - i).ToString(CultureInfo.InvariantCulture), GatePower = "" });
                }
                // The file exists already: Save graph replaces it once the overwrite is confirmed.
                File.WriteAllText(csv, "old\n");
                // The save path is private, so it is set with reflection before saving.
                typeof(MainForm).GetField("csvFilePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, csv);
                form.WriteXYData(form.YCord, form.XCord);
                // Lets the save finish any work it posted to the message loop.
                Application.DoEvents();
                // A file that can't be written is reported, not passed over as saved.
                using (RulesTests.MessageBoxes boxes = new RulesTests.MessageBoxes())
                {
                    // A directory path cannot be opened as a file, so this save must show exactly
                    // one message box.
                    typeof(MainForm).GetField("csvFilePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, Path.GetTempPath());
                    form.WriteXYData(form.YCord, form.XCord);
                    Application.DoEvents();
                    Assert.Single(boxes.Captions);
                }
            }
            // The file is read after the form is disposed, so it holds the first save only.
            string[] lines = File.ReadAllLines(csv);
            Assert.Equal("Serial Number,SN1001", lines[1]);
            Assert.Equal("Time,Power", lines[4]);
            // The six readings give five rows, -11 to -15: the first reading, -10, is not among
            // the saved values.
            Assert.Equal(new[] { -11.0, -12, -13, -14, -15 }, lines.Skip(5).Select(l => double.Parse(l.Split(',')[1])));
            // From the second data row on, the time column is above 0.09.
            Assert.All(lines.Skip(6), l => Assert.True(double.Parse(l.Split(',')[0]) > 0.09));
        }
        finally
        {
            File.Delete(csv);
        }
    }

    [Fact]
    public void MovingTheGateAndFenceCursorsWritesTheSetupPanel()
    {
        using (MainForm form = NewMainForm())
        {
            ((XYCursor)Get(form, "cursorGateStart")).XPosition = 3.5;
            ((XYCursor)Get(form, "cursorFenceEnd")).XPosition = 7.25;
            var panel = (SetupMenuControl)Get(form, "ctrlSetupMenu");
            Assert.Equal(3.5, panel.GateStart);
            Assert.Equal(7.25, panel.FenceEnd);
        }
    }

    [Fact]
    public void SensorTreeMenuAssignsTheSensorToEachDisplayAndTheGraph()
    {
        using (MainForm form = NewMainForm())
        {
            ContextMenuStrip menu = ((TreeView)Get(form, "falconTreeView1")).ContextMenuStrip;
            var assigned = new List<uint>();
            // Each item is clicked in menu order, and the last command it queued is kept.
            foreach (ToolStripItem item in menu.Items)
            {
                item.PerformClick();
                assigned.Add(Queued().Last().cmdCode);
            }
            // Exactly three items, in this order: display 1, display 2, then the internal graph.
            Assert.Equal(new[] { Display.ASSIGN_DISPLAY_1, Display.ASSIGN_DISPLAY_2, Display.ASSIGN_INTERNAL_GRAPH }, assigned);
            // The bottom display, which starts collapsed, is shown for the sensor assigned to it.
            Assert.False(((SplitContainer)Get(form, "splitContPowerDisplay")).Panel2Collapsed);
        }
    }

    /// <summary>
    /// The sensor's model decides the firmware upgrade item: off for an MA24105A, on again for an
    /// MA24106A selected after it.
    /// </summary>
    [Fact]
    public void FirmwareUpgradeIsOfferedForAnMA24106AThatFollowsAnMA24105A()
    {
        using (MainForm form = NewMainForm("MA24105A", "SN1002"))
        {
            var item = (ToolStripMenuItem)Get(form, "firmwareUpgradeToolStripMenuItem");
            Assert.False(item.Enabled);
            // Called directly with the model name, as selecting that sensor would do.
            Call(form, "CustomizeGUIMainForm", "MA24106A");   // as when the MA24106A is the one selected
            Assert.True(item.Enabled);
        }
    }

    /// <summary>
    /// A sensor thread's WAIT shows the progress dialog over the main window and its DONE ends it;
    /// the main window must be usable again (under Mono a hidden modal dialog leaves it disabled).
    /// </summary>
    [Fact]
    public void ProgressDialogEndedByDoneLeavesTheMainWindowEnabled()
    {
        using (MainForm form = NewMainForm())
        {
            // DONE is posted first because WAIT blocks in the dialog; the dialog's loop then runs
            // DONE and ends the wait.
            form.BeginInvoke((Action)(() => Call(form, "UpdateMainForm", "DONE", "")));
            Call(form, "UpdateMainForm", "WAIT", "");
            Application.DoEvents();
            // The window must be enabled again once the dialog has ended.
            Assert.True(form.Enabled);
        }
    }
}
