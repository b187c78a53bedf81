/*
 * Opens each sensor family through its own class against the StandIn's sensors: serial
 * PowerSensor18, PowerSensor4 and PowerSensor6, the USB and GS variants found through their
 * drivers, and the network PowerSensor18E. Each test identifies the sensor by model and serial,
 * reads its settings and parses one reading within a plausible range. Connections are closed in
 * finally blocks so the shared fixture's sensors stay free for other tests.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using SolvaRel;
using USBPowerMeter;
using Xunit;

/// <summary>
/// Each sensor family through its own class against the stand-in: opened, identified, a reading parsed.
/// </summary>
[Collection("StandIn")]
public class SensorFamilyTests
{
    /// <summary>
    /// The collection's shared fixture, handed in by xUnit.
    /// </summary>
    readonly StandInFixture fixture;

    public SensorFamilyTests(StandInFixture fixture)
    {
        this.fixture = fixture;
    }

    static string Port(string serial)
    {
        return Path.Combine(Path.GetTempPath(), "standin-COM-" + serial);
    }

    /// <summary>
    /// Parses with the current culture, which the sensor's reading format is expected to follow.
    /// </summary>
    static void AssertInRange(string reading)
    {
        Assert.InRange(double.Parse(reading, CultureInfo.CurrentCulture), -30, 10);
    }

    /// <summary>The start-up of CreatePowerSensor18Thread, then one reading as its loop takes it.</summary>
    static void AssertIdentifiedAndReads(PowerSensor18 sensor, string model, string serial)
    {
        // Once the open succeeds, everything else runs inside try so the port is always closed.
        Assert.True(sensor.SerialConnectionOpen(1));
        try
        {
            // Any reply other than "ERROR" is accepted from the first reset.
            Assert.NotEqual("ERROR", sensor.SendReset());
            // Start, a second reset, and then the identity and FPGA reads, in the order the
            // start-up uses.
            sensor.SendStart();
            sensor.SendReset();
            sensor.ReadIDN();
            sensor.ReadFPGA();
            Assert.Equal(model, sensor.modelNo);
            Assert.Equal(serial, sensor.serialNo);
            Assert.Equal("OK", sensor.GetAllSettings());
            AssertInRange(sensor.RequestPower());
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void PowerSensor18IsIdentifiedAndReadsPower()
    {
        AssertIdentifiedAndReads(new PowerSensor18(Port("SN1001")), "MA24118A", "SN1001");
    }

    [Fact]
    public void PowerSensor18UsbIsFoundByTheBBDriverAndReadsPower()
    {
        List<string> paths = new List<string>();
        Assert.True(new BBSensorDriver.BBSensorUsbDriver().Find(ref paths));
        // The upper-cased path is searched for the serial number between '#' characters.
        string path = paths.Find(p => p.ToUpper().Contains("#SN2001#"));
        // The path is passed in upper case, as the search above matched it.
        AssertIdentifiedAndReads(new PowerSensor18Usb(path.ToUpper()), "MA24218A", "SN2001");
    }

    [Fact]
    public void PowerSensor18GsIsFoundByTheGSDriverAndReadsPower()
    {
        ISensorDriver driver = SocketCommControl.CreateGSDriver();
        List<string> paths = new List<string>();
        driver.Find(ref paths);
        // The driver used for discovery is closed; the sensor object opens its own connection from
        // the path.
        driver.Close();
        Assert.NotEmpty(paths);
        AssertIdentifiedAndReads(new PowerSensor18Gs(paths[0].ToUpper()), "MA24507A", "SN3001");
    }

    [Fact]
    public void PowerSensor18EConnectsIsIdentifiedAndReadsPower()
    {
        PowerSensor18E sensor = new PowerSensor18E("127.0.0.1");
        try
        {
            Thread.Sleep(1000);   // as CreatePowerSensor18EThread waits for the connect
            Assert.True(sensor.IsAlive);
            Assert.Equal("OK", sensor.SendReset());
            Assert.Equal("OK", sensor.SendStart());
            sensor.ReadIDN();
            Assert.Equal("MA24118A", sensor.modelNo);
            Assert.Equal("SN4001", sensor.serialNo);
            Assert.Equal("OK", sensor.GetAllSettings());
            AssertInRange(sensor.RequestPower());
        }
        finally
        {
            sensor.ConnectionClose();
        }
    }

    [Fact]
    public void PowerSensor18EToAnAddressWhereNothingListensIsNotAlive()
    {
        // Nothing listens at this loopback address, so after a second the connect has not
        // succeeded.
        PowerSensor18E sensor = new PowerSensor18E("127.0.0.2");
        Thread.Sleep(1000);
        Assert.False(sensor.IsAlive);
    }

    [Fact]
    public void PowerSensor4IsIdentifiedAndReadsForwardAndReversePower()
    {
        PowerSensor4 sensor = new PowerSensor4(Port("SN1002"));
        Assert.True(sensor.SerialConnectionOpen());
        try
        {
            // The PowerSensor4 start returns an empty string, not "OK".
            Assert.Equal("", sensor.SendStart());
            sensor.ReadIDN();
            Assert.Equal("MA24105A", sensor.modelNo);
            Assert.Equal("SN1002", sensor.serialNo);
            Assert.Equal("OK", sensor.GetAllSettings());
            // RequestPower(false) returns forward and reverse power separated by a comma, both
            // parsed with the invariant culture.
            string[] readings = sensor.RequestPower(false).Split(',');
            Assert.InRange(double.Parse(readings[0], CultureInfo.InvariantCulture), -30, 10);
            // Reverse power gets a wider lower bound than forward power.
            Assert.InRange(double.Parse(readings[1], CultureInfo.InvariantCulture), -50, 10);
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }

    [Fact]
    public void PowerSensor6IsIdentifiedAndReadsPower()
    {
        PowerSensor6 sensor = new PowerSensor6(Port("SN1003"));
        Assert.True(sensor.SerialConnectionOpen(1));
        try
        {
            Assert.NotEqual("ERROR", sensor.SendStart());
            sensor.ReadIDN();
            Assert.Equal("MA24106A", sensor.modelNo);
            Assert.Equal("SN1003", sensor.serialNo);
            Assert.Equal("OK", sensor.GetAllSettings());
            AssertInRange(sensor.RequestPower());
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }
}
