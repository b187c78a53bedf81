using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using USBPowerMeter;
using Xunit;

/// <summary>
/// Tests that create windows run one at a time, after the parallel ones (so after the stand-in
/// fixture has stopped: no sensor is there).
/// </summary>
[CollectionDefinition("Forms", DisableParallelization = true)]
public class FormsCollection
{
}

/// <summary>
/// The program's start: the main window built from the power meter's traits, as Program.Main
/// builds it, loads and scans for sensors.
/// </summary>
[Collection("Forms")]
public class MainFormStartTests
{
    [Fact]
    public void WithoutASensorTheMainWindowOpensWithAnEmptyTreeAndTheNoSensorWarning()
    {
        string list = Environment.GetEnvironmentVariable("SENSOR_STANDIN_LIST");
        Environment.SetEnvironmentVariable("SENSOR_STANDIN_LIST", Path.Combine(Path.GetTempPath(), "no-sensors-" + Guid.NewGuid().ToString("N")));
        try
        {
            TreeView tree = null;
            bool warned = false;
            MainForm form = new MainForm(new PowerMeterTraits());
            form.Shown += delegate
            {
                tree = (TreeView)form.Controls.Find("falconTreeView1", true)[0];
                warned = form.Controls.Find("NoSensorWarningMessage", true)[0].Visible;
                form.Close();
            };
            Application.Run(form);
            Assert.Empty(tree.Nodes);
            Assert.True(warned);
        }
        finally
        {
            Environment.SetEnvironmentVariable("SENSOR_STANDIN_LIST", list);
        }
    }

    /// <summary>
    /// A rescan while a serial sensor runs: its port (which sorts first) opens again under Mono, so
    /// the scan must leave it out by itself and still start the sensor on the new port.
    /// </summary>
    [Fact]
    public void RescanWithAPortInUseStartsTheNewPortsSensor()
    {
        string list = Environment.GetEnvironmentVariable("SENSOR_STANDIN_LIST");
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        Environment.SetEnvironmentVariable("SENSOR_STANDIN_LIST", Path.Combine(dir, "list"));
        var standIn = new SensorStandIn.StandIn();
        standIn.Start(new[] { "--list=" + Path.Combine(dir, "list"), "--link-dir=" + dir,
            "serial:PS18:MA24118A:SN5001:1.2.3:PID_FFCB", "serial:PS18:MA24118A:SN5002:1.2.3:PID_FFCB" });
        try
        {
            using (MainForm form = GraphAndPanelTests.ShownWithoutDiscovery())
            {
                var open = (SortedList<string, string>)GraphAndPanelTests.Get(form, "OpenPortList");
                open.Add(Path.Combine(dir, "standin-COM-SN5001"), "PID_FFCB");
                GraphAndPanelTests.Call(form, "CheckForNewSensors");
                Assert.Equal(new[] { "SN5001", "SN5002" }, open.Keys.Select(p => p.Substring(p.Length - 6)));
                TreeView tree = (TreeView)form.Controls.Find("falconTreeView1", true)[0];
                for (int i = 0; i < 300 && tree.Nodes.Count == 0; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Equal("MA24118A, SN5002", tree.Nodes.Cast<TreeNode>().Single().Text);
            }
        }
        finally
        {
            standIn.Stop();
            Environment.SetEnvironmentVariable("SENSOR_STANDIN_LIST", list);
        }
    }
}
