using System;
using System.IO;
using SensorStandIn;
using Xunit;

/// <summary>
/// One sensor stand-in for the whole test run, playing
/// one sensor of each kind; its list file is the one the WMI and USB driver stand-ins read.
/// </summary>
public class StandInFixture : IDisposable
{
    public readonly StandIn StandIn = new StandIn();

    public StandInFixture()
    {
        string list = Path.Combine(Path.GetTempPath(), "standin-tests-" + Guid.NewGuid().ToString("N") + ".list");
        Environment.SetEnvironmentVariable("SENSOR_STANDIN_LIST", list);
        StandIn.Start(new[] {
            "--list=" + list, "--link-dir=" + Path.GetTempPath(),
            "serial:PS18:MA24118A:SN1001:1.2.3:PID_FFCB",
            "serial:PS4:MA24105A:SN1002:1.2.3:PID_FF80",
            "serial:PS6:MA24106A:SN1003:1.2.3:PID_FFC9",
            "usb:PS18:MA24218A:SN2001:1.2.3:PID_FF82",
            "gs:GS:MA24507A:SN3001:1.0.0:PID_FF86",
            "tcp:PS18:MA24118A:SN4001:1.2.3" });
    }

    public void Dispose()
    {
        StandIn.Stop();
    }
}

[CollectionDefinition("StandIn")]
public class StandInCollection : ICollectionFixture<StandInFixture>
{
}
