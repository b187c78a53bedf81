using System;
using System.IO;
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
}
