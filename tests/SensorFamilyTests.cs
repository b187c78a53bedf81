using System.Globalization;
using System.IO;
using USBPowerMeter;
using Xunit;

/// <summary>
/// Each sensor family through its own class against the stand-in: opened, identified, a reading parsed.
/// </summary>
[Collection("StandIn")]
public class SensorFamilyTests
{
    readonly StandInFixture fixture;

    public SensorFamilyTests(StandInFixture fixture)
    {
        this.fixture = fixture;
    }

    static string Port(string serial)
    {
        return Path.Combine(Path.GetTempPath(), "standin-COM-" + serial);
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
            string reading = sensor.RequestPower();
            Assert.InRange(double.Parse(reading, CultureInfo.CurrentCulture), -30, 10);
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }
}
