/*
 * Drives the main window's utilities, offset table, settings and help checks through the classes
 * their menu handlers use, with sensors from the StandIn collection's shared fixture. Sensor tests
 * open a port under the temp directory named after the serial number, send cmdParam commands
 * through CommandManager, and close the connection in a finally block so a failed assertion does
 * not leave the port open. File tests write to unique names from TempFile and read the output back
 * to check exact lines. The dialog test runs a modal form and reaches into it with a Timer,
 * because ShowDialog blocks the test thread until the form closes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PowerXpert;
using USBPowerMeter;
using Xunit;

/// <summary>
/// The main window's dialogs and utilities: each job through the classes the menu handlers join,
/// against the sensor stand-in where a sensor takes part.
/// </summary>
[Collection("StandIn")]
public class DialogTests
{
    /// <summary>
    /// The collection's shared fixture, handed in by xUnit for each test instance.
    /// </summary>
    readonly StandInFixture fixture;

    public DialogTests(StandInFixture fixture)
    {
        this.fixture = fixture;
    }

    /// <summary>
    /// Builds a serial sensor's port path from its serial number, e.g. SN1001 gives
    /// &lt;temp&gt;/standin-COM-SN1001.
    /// </summary>
    static string Port(string serial)
    {
        return Path.Combine(Path.GetTempPath(), "standin-COM-" + serial);
    }

    /// <summary>
    /// Fills a cmdParam the way the menu handlers queue it; unset parameters default to 0, 0 and an
    /// empty string, so each call names only what it sets.
    /// </summary>
    static MainForm.cmdParam Command(uint code, int integer = 0, double number = 0, string text = "")
    {
        return new MainForm.cmdParam { cmdCode = code, integerParam = integer, doubleParam = number, stringParam = text };
    }

    /// <summary>Opens the serial PowerSensor18 (MA24118A) the way its sensor thread does.</summary>
    static PowerSensor18 OpenSensor18()
    {
        PowerSensor18 sensor = new PowerSensor18(Port("SN1001"));
        // Asserting the open here stops the later steps from running against a closed port.
        Assert.True(sensor.SerialConnectionOpen(1));
        sensor.SendStart();
        sensor.ReadIDN();
        return sensor;
    }

    static string TempFile(string extension)
    {
        // The "N" format is 32 hex digits with no dashes, so tests running at the same time never
        // share a file.
        return Path.Combine(Path.GetTempPath(), "dialogtests-" + Guid.NewGuid().ToString("N") + extension);
    }

    // ---- Utilities: Log data ----

    [Fact]
    public void DataLogWritesTheSetupThenOneRowPerReading()
    {
        string file = TempFile(".csv");
        PowerSensor18 sensor = OpenSensor18();
        try
        {
            // The log file travels in the text parameter and the 1 in the number parameter;
            // integer 0 as the interval is what the header reports as "Full Speed".
            Assert.Equal("OK", sensor.CommandManager(Command(45, 0, 1, file)));   // Start, full speed
            // At full speed each RequestPower is one logged reading, so three calls should give
            // three rows.
            for (int i = 0; i < 3; i++)
                sensor.RequestPower();
            Assert.Equal("OK", sensor.CommandManager(Command(45, 0, 0)));         // Stop
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
        // Read only after the connection is closed and the Stop command has ended the log.
        string[] lines = File.ReadAllLines(file);
        // The header has fixed lines: index 2 holds the serial number, index 5 the interval, and
        // readings start at index 7.
        Assert.Equal("Sensor Serial No, SN1001", lines[2]);
        Assert.Equal("Sample Interval, Full Speed", lines[5]);
        string[] rows = lines.Skip(7).ToArray();
        Assert.Equal(3, rows.Length);
        // Each row is a time, a power value whose decimal separator may be '.' or ',' depending on
        // the culture, then "dBm".
        Assert.All(rows, r => Assert.Matches(@"^\d+:\d+:\d+, -?\d+([.,]\d+)? ,dBm$", r));
        File.Delete(file);
    }

    [Fact]
    public void DataLogAtAnIntervalSkipsTheReadingsWithinIt()
    {
        string file = TempFile(".csv");
        PowerSensor18 sensor = OpenSensor18();
        try
        {
            // With a 300-second interval, three readings taken within a fraction of a second fall
            // in one interval, so only the first is written.
            sensor.CommandManager(Command(45, 300, 1, file));   // one row per 300 s
            for (int i = 0; i < 3; i++)
                sensor.RequestPower();
            sensor.CommandManager(Command(45, 0, 0));
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
        string[] lines = File.ReadAllLines(file);
        Assert.Equal("Sample Interval, 300secs", lines[5]);
        Assert.Single(lines.Skip(7));
        File.Delete(file);
    }

    /// <summary>
    /// Start and Stop end the modal dialog; under Mono the windows the dialog disabled are enabled
    /// again only when it closes with a dialog result.
    /// </summary>
    [Fact]
    public void DatalogDialogStopLeavesTheOtherWindowsEnabled()
    {
        using (Form mainWindow = new Form())
        using (DatalogDialog dialog = new DatalogDialog())
        {
            mainWindow.Show();
            // A Windows Forms timer ticks on the UI thread, so it still fires inside the message
            // loop that ShowDialog runs.
            Timer stop = new Timer { Interval = 200 };
            // The timer stops itself first so the Stop click happens only once.
            stop.Tick += delegate { stop.Stop(); dialog.btnStop_Click(null, EventArgs.Empty); };
            // Starting the timer only once the dialog is shown keeps the click from arriving
            // before the modal loop begins.
            dialog.Shown += delegate { stop.Start(); };
            dialog.ShowDialog();
            // ShowDialog returns only after Stop has closed the dialog, so this shows the button
            // ended the modal loop.
            Assert.False(dialog.Visible);
            Assert.True(mainWindow.Enabled);
        }
    }

    // ---- Utilities: Zero all sensors ----

    [Fact]
    public void ZeroAllSensorsQueuesTheZeroForEverySensor()
    {
        // Two queues are registered so the broadcast has more than one target to reach.
        Qcontroller.Add(201);
        Qcontroller.Add(202);
        try
        {
            // Each registered queue should receive its own copy of the zero command; the loop
            // below dequeues one from each id.
            Qcontroller.BroadcastRequestToAllSensors(Command((uint)Common.PM_CommandCode.CMD_ZeroSensor, (int)Common.ZeroActionMode.ZERO_START));
            foreach (int id in new[] { 201, 202 })
                Assert.Equal(44u, ((MainForm.cmdParam)Qcontroller.DequeueFromMain(id)).cmdCode);   // ZERO
        }
        finally
        {
            // Qcontroller is static, so the ids are removed in finally to keep them from reaching
            // other tests.
            Qcontroller.Remove(201);
            Qcontroller.Remove(202);
        }
    }

    // ---- Utilities: Single sensor display ----

    [Fact]
    public void SingleSensorSetupIsSavedToAnStpFileAndLoadedBack()
    {
        string file = TempFile(".stp");
        using (SetupMenuControl saved = new SetupMenuControl())
        using (SetupMenuControl loaded = new SetupMenuControl())
        {
            // The arrow mode is set before the values so that the values belong to that mode's
            // setup when it is serialized.
            saved.setupSingleSensorArrowMode();
            saved.CalFrequency = 0.5;
            saved.AverageCount = 8;
            saved.SerializeSettings(file);
            // The text check shows that CalFrequency is written to the file under the key
            // "Frequency".
            Assert.Contains("\"Frequency\":0.5", File.ReadAllText(file));

            // A second, fresh control takes the values, so matching them shows they came from the
            // file: DeserializeSettings reads them and UpdateSavedSettings puts them into the
            // fields.
            loaded.UpdateSavedSettings(loaded.DeserializeSettings(file));
            Assert.Equal(0.5, loaded.CalFrequency);
            Assert.Equal(8, loaded.AverageCount);
        }
        File.Delete(file);
    }

    // ---- Utilities: Summary display ----

    [Fact]
    public void SummaryDisplayShowsThePowerAllReplyWhileTheStateIsSet()
    {
        PowerSensor4 sensor = new PowerSensor4(Port("SN1002"));
        Assert.True(sensor.SerialConnectionOpen());
        using (SummaryForm summary = new SummaryForm())
        {
            try
            {
                // SummaryState with integer 1 sets bPowerAll and 0 clears it again, as the two
                // asserts check.
                sensor.CommandManager(Command((uint)SensorCommand.SummaryState, 1));
                Assert.True(sensor.bPowerAll);
                // The reply is shown at index 2, which appears in the list as "Sensor 3": the
                // index is zero-based and the name is one-based.
                summary.UpdateSummaryDisplay(2, sensor.SetPowerAll());
                sensor.CommandManager(Command((uint)SensorCommand.SummaryState, 0));
                Assert.False(sensor.bPowerAll);
            }
            finally
            {
                sensor.SerialConnectionClose();
            }
            // The list is read after the port is closed; the summary form keeps what was
            // displayed.
            ListViewItem row = ((ListView)summary.Controls["lvSummary"]).Items[2];
            Assert.Equal("Sensor 3", row.Text);
            // Sub-item 1 is parsed with the invariant culture, so the form writes it with a '.'
            // separator.
            Assert.InRange(double.Parse(row.SubItems[1].Text, CultureInfo.InvariantCulture), -11, -9);   // forward average
            Assert.Equal("20.00", row.SubItems[7].Text);                                                 // return loss
        }
    }

    // ---- Offset table: Setup and ON ----

    /// <summary>
    /// The rows accepted by OffsetTable, joined as the Setup menu joins them, loaded by the
    /// sensor and interpolated by MainForm.GetOffsetFromTable; frequencies outside the table
    /// take the nearest end's offset.
    /// </summary>
    [Fact]
    public void OffsetTableRowsAreSortedAppliedAndInterpolated()
    {
        // Built with no port; ApplyOffsetTable and dFreq need no open connection here.
        PowerSensor4 sensor = new PowerSensor4();
        using (OffsetTable table = new OffsetTable())
        {
            DataGridView grid = (DataGridView)table.Controls["dgvTable"];
            // The rows are added out of frequency order (2 before 0.5), so the OK handler has to
            // sort them.
            grid.Rows.Add("2", "3");
            grid.Rows.Add("0.5", "1");
            // PerformClick raises Click only on a button that can be selected, which needs the
            // form to be shown.
            table.Show();
            ((Button)table.Controls["btnOK"]).PerformClick();
            Assert.Equal(DialogResult.OK, table.DialogResult);
            // The Setup menu's format: each accepted row is followed by "|".
            string offsetStr = "";
            foreach (object row in table.arrList)
                offsetStr += row.ToString() + "|";
            Assert.Equal("OK", sensor.ApplyOffsetTable(offsetStr));
        }

        // GetUninitializedObject creates a MainForm without running its constructor, so no window
        // is built and no sensor scan starts; SuppressFinalize keeps the finalizer off this
        // half-built object.
        MainForm mainForm = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
        GC.SuppressFinalize(mainForm);
        // GetOffsetFromTable is a private instance method, so it is reached through reflection.
        MethodInfo getOffset = typeof(MainForm).GetMethod("GetOffsetFromTable", BindingFlags.Instance | BindingFlags.NonPublic);
        // Sets the sensor's frequency and then asks MainForm for the offset that the loaded table
        // gives at that frequency.
        Func<double, double> offsetAt = f => { sensor.dFreq = f; return (double)getOffset.Invoke(mainForm, new object[] { sensor }); };
        // Linear interpolation between the sorted rows (0.5, 1) and (2, 3): at 1 it gives 1 + (3 -
        // 1) × (1 - 0.5) / (2 - 0.5) ≈ 1.667, checked to three decimals.
        Assert.Equal(1 + 2 * 0.5 / 1.5, offsetAt(1), 3);
        // 0.4 lies below the first row, so it takes that row's offset of 1; 3 lies above the last
        // row and takes 3.
        Assert.Equal(1, offsetAt(0.4), 3);
        Assert.Equal(3, offsetAt(3), 3);
    }

    // ---- Settings ----

    [Fact]
    public void SaveThenRecallRestoresTheSlot()
    {
        PowerSensor18 sensor = OpenSensor18();
        try
        {
            sensor.CommandManager(Command(33, 0, 2.5));       // FREQ
            // The standby command is sent before saving, as the dialog sends it.
            sensor.CommandManager(Command(20, 3));            // the dialog's standby first
            Assert.Equal("OK", sensor.CommandManager(Command(39, 7)));   // SAVE 7
            sensor.CommandManager(Command(33, 0, 1.5));
            // Slot 7 holds the setup from before the change to 1.5, so after the recall the sensor
            // should be back at 2.5.
            Assert.Equal("OK", sensor.CommandManager(Command(40, 7)));   // RECALL 7
            // GetAllSettings reads the settings back from the sensor into dFreq, so the check sees
            // the sensor's state and not just the object's.
            sensor.GetAllSettings();
            Assert.Equal(2.5, sensor.dFreq, 3);
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    /// <summary>
    /// The menu's two commands, with no setup saved in the sensor: both are accepted and the
    /// sensor is back on its defaults.
    /// </summary>
    [Fact]
    public void ResetToFactorySettingsRestoresTheDefaults()
    {
        PowerSensor18 sensor = OpenSensor18();
        try
        {
            // With user settings deleted, nothing saved can be restored in place of the defaults.
            sensor.DeleteUserSettings();
            // Moving the frequency away from its default lets the final check show that the
            // restart reset it.
            sensor.CommandManager(Command(33, 0, 2.5));
            Assert.Equal("OK", sensor.CommandManager(Command((uint)Common.PM_CommandCode.CMD_SetACTIVE_SETTING_ID, 3)));
            Assert.Equal("OK", sensor.CommandManager(Command((uint)Common.PM_CommandCode.CMD_RestartSensor, 0)));
            sensor.GetAllSettings();
            // A frequency of 1 is the sensor's default after the restart.
            Assert.Equal(1, sensor.dFreq, 3);
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void DeleteAllUserSettingsEmptiesTheSlots()
    {
        PowerSensor18 sensor = OpenSensor18();
        try
        {
            // Slot 2 is filled first so the delete has something to remove.
            Assert.Equal("OK", sensor.CommandManager(Command(39, 2)));   // SAVE 2
            sensor.CommandManager(Command((uint)Common.PM_CommandCode.CMD_SetACTIVE_SETTING_ID, 3));
            Assert.Equal("OK", sensor.CommandManager(Command((uint)Common.PM_CommandCode.CMD_DeleteAllUserSavedSettings)));
            // Recalling a deleted slot is expected to return something other than "OK".
            Assert.NotEqual("OK", sensor.CommandManager(Command(40, 2)));  // RECALL 2
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void SensorTimeOutReachesTheSensor()
    {
        // No port is given: setting the timeout only needs the object, and the value is read back
        // from TimeOut.
        PowerSensor18 sensor = new PowerSensor18();
        Assert.Equal("OK", sensor.CommandManager(Command((uint)Common.PM_CommandCode.CMD_SetSensorTimeout, 25)));
        Assert.Equal(25, sensor.TimeOut);
    }

    // ---- Help: Contents ----

    [Fact]
    public void HelpIndexIsShippedWhereContentsOpensIt()
    {
        // CodeBase is a file: URI; Uri.LocalPath turns it into a path whose directory should hold
        // the Help files folder.
        string program = Path.GetDirectoryName(new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath);   // not the shadow copy
        Assert.True(File.Exists(Path.Combine(program, "Help files", "index.html")));
    }
}
