/*
 * Builds the setup and trigger panels on a shown host form, drives their private click handlers
 * through reflection, and drains queue 40 to see what they sent. The queued commands then go
 * through CommandManager to the USB sensor SN2001, and Stored queries the StandIn directly to
 * confirm the values the sensor holds. Answering closes any message box a handler opens and
 * collects its text, which is how the range-check tests see the refusals. xUnit builds a new
 * instance for each test, so the constructor resets the sensor and registers the queue, and
 * Dispose removes the queue again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using USBPowerMeter;
using Xunit;

/// <summary>
/// Sensor setup, trigger and the measurement modes: the setup and trigger panels put their commands
/// on the sensor's queue, and the sensor class takes them from there to the stand-in (the BB USB
/// sensor SN2001) as the sensor thread does; then the range checks the setup panel rests on.
/// </summary>
[Collection("StandIn")]
public class SetupTriggerModeTests : IDisposable
{
    const int Id = 40;   // the panels' sensor queue
    /// <summary>
    /// The collection's shared fixture; it supplies SN2001 for resets and direct queries.
    /// </summary>
    readonly StandInFixture fixture;
    /// <summary>
    /// One host per test instance; the panels need a shown parent.
    /// </summary>
    readonly Form host = new Form();

    public SetupTriggerModeTests(StandInFixture fixture)
    {
        this.fixture = fixture;
        // Registers the panels' queue for this test; Dispose removes it again.
        Qcontroller.Add(Id);
        // The Setup helper copies these values into the panel, so the frequency field starts at 1,
        // as the refusal tests expect to see restored.
        MainForm.ActiveSensorSettings = new ActiveSettings { armtyp = 0, frequency = 1 };
        // Resets SN2001 so values stored by an earlier test do not affect this one.
        fixture.StandIn.Find("SN2001").Handle("RST");
    }

    public void Dispose()
    {
        host.Dispose();
        Qcontroller.Remove(Id);
    }

    /// <summary>
    /// Sends a query straight to the StandIn sensor and returns its stored value, without going
    /// through the driver.
    /// </summary>
    string Stored(string query)
    {
        return fixture.StandIn.Find("SN2001").Handle(query);
    }

    /// <summary>The setup panel on a shown window, filled from the active settings as the main window does.</summary>
    SetupMenuControl Setup(string model, int mode)
    {
        SetupMenuControl setup = new SetupMenuControl();
        setup.UpdateSensorName(model);
        setup.UpdateSensorID(Id);
        // An empty subscriber, so the panel's event has a handler even when the test adds none.
        setup.UpgradeMainFormEvent += (s, e) => { };
        ActiveSettings a = MainForm.ActiveSensorSettings;
        setup.CalFrequency = a.frequency; setup.AverageCount = a.averages; setup.FixedOffset = a.offset;
        setup.Range = a.range; setup.Chapert = a.aperture; setup.DutyCycle = a.cwduty; setup.ArrowDuty = a.cwduty;
        setup.Relative = a.relative; setup.Unit = a.unit; setup.Hold = a.hold; setup.lat = a.lat;
        setup.AverageType = a.avgType; setup.AutoAverageType = a.autoAvgType; setup.AutoAvgSrc = a.autoAvgSrc;
        setup.TslotNumSlots = a.tsltnum; setup.TslotWidth = a.tsltwdth;
        setup.TslotExclusionStart = a.tsltexs; setup.TslotExclusionEnd = a.tsltexe;
        setup.ScopePeriod = a.period; setup.ScopeNumPoints = a.numScopePoints;
        setup.GateStart = a.gatestart; setup.GateEnd = a.gateend; setup.FenceStart = a.fencestart; setup.FenceEnd = a.fenceend;
        setup.ArrowThreshold = a.dCCDFThreshold;
        host.Controls.Add(setup);
        host.Show();   // after the fields are filled: showing moves the focus, and a field left empty is refused
        // Mode is set after showing, once the fields are filled.
        setup.Mode = mode;
        return setup;
    }

    static void Click(object panel, string handler)
    {
        // Invokes a private click handler with a null sender and empty event arguments.
        panel.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { null, EventArgs.Empty });
    }

    /// <summary>Runs action, closing each message box it shows; returns their texts.</summary>
    static List<string> Answering(Action action)
    {
        List<string> texts = new List<string>();
        // A Windows Forms timer ticks on the UI thread, so it still fires while a message box runs
        // its modal loop.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // Message boxes are found by the class name MessageBoxForm; their text comes from a
            // private field, and each one is closed so the handler can continue.
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.Close();
            }
        };
        timer.Start();
        // The timer is disposed even if the action throws, so a later tick cannot close another
        // test's boxes.
        try { action(); }
        finally { timer.Dispose(); }
        return texts;
    }

    static List<MainForm.cmdParam> Queued()
    {
        List<MainForm.cmdParam> queued = new List<MainForm.cmdParam>();
        object o;
        // Drains the queue until DequeueFromMain returns null, so each call sees only what has
        // been queued since the last one.
        while ((o = Qcontroller.DequeueFromMain(Id)) != null)
            queued.Add((MainForm.cmdParam)o);
        return queued;
    }

    /// <summary>What the sensor thread does with the queue: each command through CommandManager.</summary>
    static List<string> SendQueued(PowerSensor18 sensor)
    {
        return Queued().Select(c => sensor.CommandManager(c)).ToList();
    }

    static PowerSensor18Usb OpenUsb()
    {
        List<string> paths = new List<string>();
        new BBSensorDriver.BBSensorUsbDriver().Find(ref paths);
        // Finds SN2001 among the BB driver's paths, opens it, and reads its identity before it is
        // used.
        PowerSensor18Usb sensor = new PowerSensor18Usb(paths.Find(p => p.ToUpper().Contains("SN2001")).ToUpper());
        Assert.True(sensor.SerialConnectionOpen(1));
        sensor.ReadIDN();
        return sensor;
    }

    [Fact]
    public void SetupApplySendsTheEditedSettingsBetweenStandbyAndRearm()
    {
        SetupMenuControl setup = Setup("MA24218A", 0);
        setup.CalFrequency = 3.5; setup.AverageCount = 16; setup.FixedOffset = 2; setup.Range = 2;
        setup.Chapert = 0.5; setup.DutyCycle = 50; setup.Relative = 1; setup.Unit = 2; setup.Hold = true;
        // No message box means every field passed the range checks.
        Assert.Empty(Answering(() => Click(setup, "btnApplyChanges_Click")));

        List<MainForm.cmdParam> queued = Queued();
        // Eleven commands were queued; the first and last are code 20, the standby and rearm pair
        // around the edited settings.
        Assert.Equal(new uint[] { 20, 3, 30, 31, 53, 2, 33, 13, 32, 6, 20 }, queued.Select(c => c.cmdCode));
        // The standby pair carries 3 on the way in and 0 on the way out, which is why the sensor
        // later reports TRGARMTYP 0.
        Assert.Equal(new[] { 3, 0 }, new[] { queued.First().integerParam, queued.Last().integerParam });
        PowerSensor18Usb sensor = OpenUsb();
        try
        {
            // Sends all the queued commands, the standby pair included, as the sensor thread
            // would.
            queued.ForEach(c => sensor.CommandManager(c));
            Assert.Equal(new[] { "3.5", "16", "0.5", "50", "1", "2", "0" },
                new[] { "FREQ?", "AVGCNT?", "CHAPERT?", "CWDUTY?", "CWREL?", "SETRNG?", "TRGARMTYP?" }.Select(Stored));
            Assert.Equal(2, sensor.dOffset);   // offset, unit and hold are the program's own
            Assert.Equal(2, sensor.iUnit);
            Assert.True(sensor.hold);
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void ZeroPutsTheSensorOnStandbyAndZeroesIt()
    {
        SetupMenuControl setup = Setup("MA24218A", 0);
        Click(setup, "btnZero_Click");

        PowerSensor18Usb sensor = OpenUsb();
        try
        {
            SendQueued(sensor);
            // The zero's result arrives as a separate reply after the queued commands.
            Assert.Equal("OK", sensor.ReceiveReply());   // the zero result the thread reads after its countdown
            Assert.True(sensor.bZero);
            // The sensor stays at arm type 3, the standby value the zero queued, after the zero.
            Assert.Equal("3", Stored("TRGARMTYP?"));
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void TriggerApplySetsSourceEdgeLevelHysteresisDelayHoldoffAndArms()
    {
        TriggerMenuControl trigger = new TriggerMenuControl();
        trigger.UpdateSensorName("MA24218A");
        trigger.UpdateSensorID(Id);
        trigger.TrigLevel = 15;   // above the input level: armed, nothing triggers
        trigger.TrigHysteresis = 1;
        trigger.TrigDelay = 0.5;
        trigger.TrigHoldoffDelay = 50;
        host.Controls.Add(trigger);
        host.Show();
        // These fields are set after the host is shown, like Mode in the Setup helper.
        trigger.TrigNoise = 1;
        trigger.TrigSource = trigger.INTERNAL_TRG;
        trigger.TrigArmType = trigger.ARM_AUTO;
        trigger.TrigEdge = 1;
        Assert.Empty(Answering(() => Click(trigger, "btnTrigger_Click")));

        PowerSensor18Usb sensor = OpenUsb();
        try
        {
            SendQueued(sensor);
            // Internal source and edge 1 are both stored as "1"; the level, hysteresis, delay and
            // holdoff come back as typed, and the arm type reads 0.
            Assert.Equal(new[] { "1", "1", "15", "1", "0.5", "50", "0" },
                new[] { "TRGSRC?", "TRGEDG?", "TRGLVL?", "TRGHYST?", "TRGDLY?", "TRGHOLDDLY?", "TRGARMTYP?" }.Select(Stored));
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void ModesSwitchTheSensorsChannelModeAndThePanel()
    {
        SetupMenuControl setup = Setup("MA24218A", 0);
        List<int> graphModes = new List<int>();   // the main window draws its graph for the mode it is told
        // Only code 1 events are recorded; their integer is the mode the graph is told to draw.
        setup.UpgradeMainFormEvent += (s, e) => { MainForm.cmdParam p = (MainForm.cmdParam)s; if (p.cmdCode == 1) graphModes.Add(p.integerParam); };
        PowerSensor18Usb sensor = OpenUsb();
        try
        {
            // Each step pairs a mode setter with the mode constant that Mode and the sensor's
            // CHMOD should then report.
            foreach (var step in new Tuple<Action, int>[] {
                Tuple.Create<Action, int>(setup.setSlotMode, setup.TIME_SLOT_MODE),
                Tuple.Create<Action, int>(setup.setScopeMode, setup.SCOPE_MODE),
                Tuple.Create<Action, int>(setup.setListMode, setup.LIST_MODE),
                Tuple.Create<Action, int>(setup.setContinuousMode, setup.CONTINUOUS_AVG_MODE) })
            {
                graphModes.Clear();
                step.Item1();
                SendQueued(sensor);
                Assert.Equal(step.Item2, setup.Mode);
                // An empty list is allowed, since the list mode's graph is set elsewhere.
                Assert.True(graphModes.Count == 0 || graphModes.Last() == step.Item2);   // list mode's graph comes from setupListMode
                // The stored CHMOD equals the panel's mode constant, so those constants are the
                // numbers the sensor stores.
                Assert.Equal(step.Item2.ToString(CultureInfo.InvariantCulture), Stored("CHMOD?"));
            }
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void ListFileIsLoadedToTheSensorRunAndItsResultsSavedAsCsv()
    {
        string list = Path.GetTempFileName(), results = Path.GetTempFileName();
        // A header line followed by two rows of frequency, aperture and averages.
        File.WriteAllText(list, "freq,aperture,averages\n1.0,10,4\n6.0,20,16\n");
        MainForm main = GraphAndPanelTests.ShownWithoutDiscovery();
        PowerSensor18Usb sensor = OpenUsb();
        try
        {
            // The main window's own private setup panel, so its list handlers work with the main
            // window present.
            SetupMenuControl setup = Field<SetupMenuControl>(main, "ctrlSetupMenu");
            setup.UpdateSensorID(Id);
            setup.ListFileName = list;
            Click(setup, "btnLoadList_Click");
            // Only the last reply is checked, after the load and its data blocks have been sent.
            Assert.Equal("OK", SendQueued(sensor).Last());   // LOADLIST, the blocks, READY
            Assert.Equal("0", Stored("TRGEDG?"));   // the list's trigger edge as the panel starts: Rising
            Click(setup, "btnListStart_Click");
            Assert.Equal(new[] { "OK" }, SendQueued(sensor));
            // No command asks for the results; the sensor sends them once the list has finished
            // running.
            string measured = sensor.ReceiveReply();   // the results come unasked once the list has run

            // ListModeReceiveData is private; it hands the results to the window, and no message
            // box should appear.
            Assert.Empty(Answering(() => main.GetType().GetMethod("ListModeReceiveData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { measured })));
            setup.OutputFileName = results;
            Click(setup, "btnSaveResults_Click");
            string[] rows = File.ReadAllLines(results);
            string[] power = measured.Split(',');
            // Each row is index, frequency to 5 decimals, aperture to 2, averages and the power,
            // e.g. "1,1.00000,10.00,4," followed by the first reading.
            Assert.Equal(new[] { "1,1.00000,10.00,4," + power[0], "2,6.00000,20.00,16," + power[1] }, rows.Skip(1));
            Assert.InRange(double.Parse(power[1], CultureInfo.InvariantCulture), -10.6, -10.0);   // -10 dBm in, -0.05 dB/GHz
        }
        finally
        {
            sensor.SerialConnectionClose();
            main.Dispose();
            File.Delete(list);
            File.Delete(results);
        }
    }

    /// <summary>
    /// Scope mode stops the sensor (arm type 3) while it is set up; with a triggered source it is
    /// armed again as the trigger panel says, or no scope buffer comes.
    /// </summary>
    [Fact]
    public void ScopeModeWithAnInternalTriggerLeavesTheSensorArmedAsThePanelSays()
    {
        MainForm main = GraphAndPanelTests.ShownWithoutDiscovery();
        PowerSensor18Usb sensor = OpenUsb();
        try
        {
            main.selectedNodeID = Id;   // the setup panel commands only the selected sensor
            SetupMenuControl setup = Field<SetupMenuControl>(main, "ctrlSetupMenu");
            TriggerMenuControl trigger = Field<TriggerMenuControl>(main, "ctrlTriggerMenu");
            setup.UpdateSensorName("MA24218A");
            setup.UpdateSensorID(Id);
            trigger.UpdateSensorName("MA24218A");
            trigger.TrigSource = trigger.INTERNAL_TRG;
            trigger.TrigArmType = trigger.ARM_AUTO;
            setup.setScopeMode();
            SendQueued(sensor);
            // Scope mode is stored as 2, the SCOPE_MODE value that the modes test also checks.
            Assert.Equal("2", Stored("CHMOD?"));
            Assert.Equal("1", Stored("TRGSRC?"));
            // The arm type the sensor ends on is the trigger panel's ARM_AUTO, not the standby
            // value 3 used during setup.
            Assert.Equal(trigger.ARM_AUTO.ToString(), Stored("TRGARMTYP?"));
        }
        finally
        {
            sensor.SerialConnectionClose();
            main.Dispose();
        }
    }

    /// <summary>
    /// Reads a private instance field by name through reflection.
    /// </summary>
    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    // ---- the range checks of Apply: a value out of range is refused with the program's message,
    // the field gets the sensor's value back and nothing of it is sent ----

    [Fact]
    public void OutOfRangeFrequencyIsRefusedTheOldValueStaysAndTheTriggerIsRearmed()
    {
        SetupMenuControl setup = Setup("MA24218A", 0);
        // 50 lies above the 18 GHz limit that the message gives for this model.
        setup.CalFrequency = 50;
        Assert.Equal(new[] { "Set calibration frequency within the range 0.01 to 18 GHz!" },
            Answering(() => Click(setup, "btnApplyChanges_Click")));
        // After the refusal the field is back at 1, the value the constructor put in the active
        // settings.
        Assert.Equal(1, setup.CalFrequency);
        // Only the two standby commands were queued: integer 3, then 0.
        Assert.Equal(new[] { 3, 0 }, Queued().Select(c => c.integerParam));   // standby and back, nothing else
    }

    /// <summary>
    /// Each case pairs a model with a frequency and an average count; a null refusal means Apply
    /// should accept both and queue them.
    /// </summary>
    [Theory]
    [InlineData("MA24106A", 6.5, 1, "Set calibration frequency within the range 0.05 to 6 GHz!")]
    [InlineData("MA24105A", 0.3, 1, "Set calibration frequency within the range 0.35 to 4 GHz!")]
    [InlineData("MA24240A", 40, 1, null)]
    [InlineData("MA24118A", 18.5, 1, "Set calibration frequency within the range 0.01 to 18 GHz!")]
    [InlineData("MA24118A", 1, 2000, "Set average count within the range 1 to 1024")]
    [InlineData("MA24218A", 1, 65536, null)]
    public void EachModelsLimitsDecideWhatApplyAccepts(string model, double frequency, int averages, string refusal)
    {
        SetupMenuControl setup = Setup(model, 0);
        setup.CalFrequency = frequency;
        setup.AverageCount = averages;
        List<string> messages = Answering(() => Click(setup, "btnApplyChanges_Click"));
        List<MainForm.cmdParam> queued = Queued();
        if (refusal != null)
        {
            Assert.Equal(new[] { refusal }, messages);
            // Code 33 carries the frequency and 13 the average count, as the else branch checks;
            // after a refusal neither should be queued.
            Assert.DoesNotContain(queued, c => c.cmdCode == 33 || c.cmdCode == 13);
        }
        else
        {
            Assert.Empty(messages);
            // A case that keeps frequency 1 checks the average count instead, e.g. MA24218A sends
            // 65536 where MA24118A refuses 2000.
            Assert.Contains(queued, c => frequency != 1 ? c.cmdCode == 33 && c.doubleParam == frequency : c.cmdCode == 13 && c.integerParam == averages);
        }
    }

    [Fact]
    public void SlotAndScopeCaptureRulesRefuseWhatTheSensorCannotHold()
    {
        // Mode 1 is used for the time-slot checks.
        SetupMenuControl setup = Setup("MA24218A", 1);
        setup.TslotNumSlots = 100; setup.TslotWidth = 20;
        // 100 slots of 20 ms give 2000 ms, above the 1000 ms limit in the message.
        Assert.Equal(new[] { "Total aperture time exceeding 1000ms, please check the values! " }, Answering(() => Click(setup, "btnApplyChanges_Click")));
        // The refused slot count goes back to 8 and is not kept at 100.
        Assert.Equal(8, setup.TslotNumSlots);
        // An exclusion of 0.5 + 0.5 = 1 is not less than a slot width of 1, so Apply refuses it.
        setup.TslotWidth = 1; setup.TslotExclusionStart = 0.5; setup.TslotExclusionEnd = 0.5;
        Assert.Equal(new[] { "Total exclusion time must be less than slot width! " }, Answering(() => Click(setup, "btnApplyChanges_Click")));

        setup.Mode = setup.SCOPE_MODE;
        // With 1000 scope points, an average count of 100 is refused; the message gives 65 as the
        // highest allowed.
        setup.ScopeNumPoints = 1000; setup.AverageCount = 100;
        Assert.Equal(new[] { "Please set average count less than or equal to 65" }, Answering(() => Click(setup, "btnApplyChanges_Click")));
        Assert.Equal(1, setup.AverageCount);
        // None of the refused values, including average count (code 13), reached the queue.
        Assert.DoesNotContain(Queued(), c => c.cmdCode == 9 || c.cmdCode == 10 || c.cmdCode == 13);
    }
}
