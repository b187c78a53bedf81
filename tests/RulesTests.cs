/*
 * Checks the rules behind the setup panel and the settings store through a hidden-from-view host
 * form and the static queues. Each panel test adds its own queue ids from 51 to 54 and removes
 * them at the end, so a test sees only what its own panel queued. MessageBoxes closes any modal
 * dialog a validation raises and keeps its caption. A test can then both finish and check which
 * messages appeared. SingleSensorPanel matches the active settings to the panel's fields, leaves
 * one field to settle the panel, then drains the queue and captions before the test acts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using USBPowerMeter;
using Xunit;

/// <summary>
/// The rules the panels and the settings store hold for the jobs: a field's range check when it is
/// left, the per-sensor command queues, a sensor's stored settings, the settings file.
/// </summary>
[Collection("Forms")]
public class RulesTests
{
    /// <summary>
    /// Closes each message box shown while it lives, as the user would, and keeps its caption.
    /// </summary>
    internal sealed class MessageBoxes : IDisposable
    {
        /// <summary>
        /// One caption per closed dialog, in the order they were closed.
        /// </summary>
        public readonly List<string> Captions = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so it also runs inside a message box's own
        /// message loop, where the test is blocked.
        /// </summary>
        readonly Timer closer = new Timer { Interval = 100 };

        public MessageBoxes()
        {
            closer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    // Stops after closing one form, because closing changes the collection being
                    // enumerated; a second box is closed on the next tick.
                    if (open.Modal)
                    {
                        Captions.Add(open.Text);
                        open.Close();
                        break;
                    }
                }
            };
            closer.Start();
        }

        public void Dispose()
        {
            // Disposing stops the ticks, so dialogs shown later are left open.
            closer.Dispose();
        }
    }

    /// <summary>
    /// The setup panel as the single sensor display holds it, in a shown window, for an MA24105A
    /// (0.35 to 4 GHz) whose stored settings match the fields; what showing it queued is dropped.
    /// </summary>
    static SetupMenuControl SingleSensorPanel(Form host, int sensorID, MessageBoxes boxes)
    {
        // These values equal the fields set below, so the panel and the active settings agree
        // before the test changes anything.
        MainForm.ActiveSensorSettings = new ActiveSettings { frequency = 1, averages = 1, offset = 0, cwduty = 100, dCCDFThreshold = 30 };
        SetupMenuControl panel = new SetupMenuControl { DisplayMode = SensorMode.SingleSensor };
        panel.UpdateSensorName("MA24105A");
        panel.UpdateSensorID(sensorID);
        panel.CalFrequency = 1;
        panel.AverageCount = 1;
        panel.FixedOffset = 0;
        panel.ArrowDuty = 100;
        panel.ArrowThreshold = 30;
        host.Controls.Add(panel);
        // A second control to move the focus to, so that leaving a field raises its check.
        host.Controls.Add(new Button { Name = "next" });
        host.Show();
        // Leaving one field once settles the panel. The drain below then removes what that queued,
        // and the captions are cleared, so tests start from empty.
        LeaveField(host, "tbxNumAverages");
        while (Qcontroller.DequeueFromMain(sensorID) != null)
        {
        }
        boxes.Captions.Clear();
        return panel;
    }

    /// <summary>
    /// Moves the focus into the named field and on to the next control.
    /// </summary>
    static void LeaveField(Form host, string field)
    {
        // Selecting the field and then the button makes the field lose focus. DoEvents then
        // processes the leave and its range check.
        host.Controls.Find(field, true)[0].Select();
        host.Controls.Find("next", true)[0].Select();
        Application.DoEvents();
    }

    [Fact]
    public void LeavingTheFrequencyOutOfRangeShowsTheRangeMessageAndPutsBackTheStoredValue()
    {
        Qcontroller.Add(51);
        using (MessageBoxes boxes = new MessageBoxes())
        using (Form host = new Form())
        {
            SetupMenuControl panel = SingleSensorPanel(host, 51, boxes);
            // 10 is above the 0.35 to 4 range of the MA24105A, so leaving the field must raise the
            // range message.
            panel.CalFrequency = 10;
            LeaveField(host, "tbxFrequency");
            Assert.Equal(new[] { "Field Error" }, boxes.Captions);
            // The field gets back the stored value 1, and nothing is queued for the sensor.
            Assert.Equal(1, panel.CalFrequency);
            Assert.Null(Qcontroller.DequeueFromMain(51));
        }
        Qcontroller.Remove(51);
    }

    [Fact]
    public void AFrequencyAcceptedOnLeavingTheFieldIsQueuedForItsSensorOnly()
    {
        Qcontroller.Add(52);
        Qcontroller.Add(53);
        using (MessageBoxes boxes = new MessageBoxes())
        using (Form host = new Form())
        {
            SetupMenuControl panel = SingleSensorPanel(host, 53, boxes);
            // 2.5 lies within 0.35 to 4, so it is accepted without a message.
            panel.CalFrequency = 2.5;
            LeaveField(host, "tbxFrequency");
            Assert.Empty(boxes.Captions);
            MainForm.cmdParam sent = (MainForm.cmdParam)Qcontroller.DequeueFromMain(53);
            Assert.Equal((uint)sensorCommand.SET_FREQUENCY_AND_UPDATE, sent.cmdCode);
            Assert.Equal(2.5, sent.doubleParam);
            // Queue 52 stays empty: the command goes only to the panel's sensor, 53.
            Assert.Null(Qcontroller.DequeueFromMain(52));
        }
        Qcontroller.Remove(52);
        Qcontroller.Remove(53);
    }

    [Fact]
    public void AThresholdOutOfRangeOutsideCcdfModeDoesNotHoldBackTheOtherSettings()
    {
        Qcontroller.Add(54);
        using (MessageBoxes boxes = new MessageBoxes())
        using (Form host = new Form())
        {
            SetupMenuControl panel = SingleSensorPanel(host, 54, boxes);
            // The threshold is out of range, but outside CCDF mode it must not block the frequency
            // change.
            panel.ArrowThreshold = 60;
            panel.CalFrequency = 2.5;
            LeaveField(host, "tbxFrequency");
            Assert.Empty(boxes.Captions);
            // The cast to a nullable struct turns an empty queue into null, so the check fails
            // with a clear message instead of an exception.
            Assert.Equal((uint)sensorCommand.SET_FREQUENCY_AND_UPDATE, ((MainForm.cmdParam?)Qcontroller.DequeueFromMain(54))?.cmdCode);
        }
        Qcontroller.Remove(54);
    }

    [Fact]
    public void ASettingReportedByASensorIsKeptForItAndIsActiveWhileItIsSelected()
    {
        SettingsStorage.Add("SN-A");
        SettingsStorage.UpdateIdentity("SN-A");
        SettingsStorage.Load("SN-A");
        MainForm.ActiveSensorSettings.frequency = 3;
        MainForm.cmdParam report = new MainForm.cmdParam { cmdCode = (uint)MainForm.COMMAND.FREQUENCY, doubleParam = 7.5 };
        // A report for SN-B while SN-A is the active sensor is stored for SN-B and leaves the
        // active frequency at 3.
        SettingsStorage.UpdateMyNewSetting(report, "SN-B");
        Assert.Equal(3, MainForm.ActiveSensorSettings.frequency);
        MainForm.ActiveSensorSettings.modType = 0;
        SettingsStorage.UpdateMyNewSetting(new MainForm.cmdParam { cmdCode = (uint)MainForm.COMMAND.MODTYPE, integerParam = 2 }, "SN-B");
        Assert.Equal(0, MainForm.ActiveSensorSettings.modType);

        // Selecting a sensor in the tree (MainForm.GetSelectedSensorID)
        SettingsStorage.Save("SN-A");
        // Save, then UpdateIdentity, then Load is the order a tree selection follows; SN-B then
        // shows its stored 7.5 and 2.
        SettingsStorage.UpdateIdentity("SN-B");
        SettingsStorage.Load("SN-B");
        Assert.Equal(7.5, MainForm.ActiveSensorSettings.frequency);
        Assert.Equal(2, MainForm.ActiveSensorSettings.modType);
        SettingsStorage.Save("SN-B");
        SettingsStorage.UpdateIdentity("SN-A");
        // Switching back to SN-A brings back its own frequency, 3, untouched by SN-B's reports.
        SettingsStorage.Load("SN-A");
        Assert.Equal(3, MainForm.ActiveSensorSettings.frequency);

        // A report from the selected sensor lands in its active settings (Step detect's tick).
        SettingsStorage.UpdateMyNewSetting(new MainForm.cmdParam { cmdCode = (uint)MainForm.COMMAND.STEPDETECT, integerParam = 0 }, "SN-A");
        // A report for the selected sensor changes the active settings at once.
        Assert.Equal(0, MainForm.ActiveSensorSettings.stepDetect);
        SettingsStorage.Remove("SN-A");
        SettingsStorage.Remove("SN-B");
    }

    [Fact]
    public void SettingsSavedToAFileComeBackIntoAnotherPanel()
    {
        // A unique name, so runs cannot read each other's file.
        string file = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N") + ".stp");
        SetupMenuControl saved = new SetupMenuControl();
        saved.CalFrequency = 2.5;
        saved.AverageCount = 16;
        saved.FixedOffset = 2.5;
        saved.DutyCycle = 50;
        saved.ArrowUnits = 1;
        saved.ArrowThreshold = 12.5;
        saved.SerializeSettings(file);

        SetupMenuControl loaded = new SetupMenuControl();
        // Deserializing returns the stored settings, and UpdateSavedSettings applies them to the
        // new panel's fields.
        loaded.UpdateSavedSettings(loaded.DeserializeSettings(file));
        Assert.Equal(2.5, loaded.CalFrequency);
        Assert.Equal(16, loaded.AverageCount);
        Assert.Equal(2.5, loaded.FixedOffset);
        Assert.Equal(50, loaded.DutyCycle);
        Assert.Equal(1, loaded.ArrowUnits);
        Assert.Equal(12.5, loaded.ArrowThreshold);
        File.Delete(file);
    }
}
