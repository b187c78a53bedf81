using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using USBPowerMeter;
using Xunit;

/// <summary>
/// The GS path with the program's UseGSSensorSimulator setting on: the sensor is played
/// in-process, with no server. Run in an application domain of its own, whose config file holds the
/// setting, so that the other tests keep the GS server.
/// </summary>
public class GSSimulatorTests
{
    [Fact]
    public void PowerSensor18GsIdentifiesTheSimulatedSensorAndReadsPower()
    {
        string config = Path.GetTempFileName();
        File.WriteAllText(config, "<configuration><appSettings><add key=\"UseGSSensorSimulator\" value=\"true\" /></appSettings></configuration>");
        AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
        AppDomain domain = AppDomain.CreateDomain("GS simulator", null, setup);
        try
        {
            domain.DoCallBack(ReadTheSimulatedSensor);
        }
        finally
        {
            AppDomain.Unload(domain);
            File.Delete(config);
        }
    }

    static void ReadTheSimulatedSensor()
    {
        List<string> paths = new List<string>();
        SocketCommControl.CreateGSDriver().Find(ref paths);
        PowerSensor18Gs sensor = new PowerSensor18Gs(paths[0].ToUpper());
        Assert.True(sensor.SerialConnectionOpen(1));
        try
        {
            Assert.Equal("OK", sensor.SendReset());
            Assert.Equal("OK", sensor.SendStart());
            sensor.ReadIDN();
            Assert.Equal("MA24507A", sensor.modelNo);
            Assert.Equal("ser_sim", sensor.serialNo);
            Assert.Equal("OK", sensor.GetAllSettings());
            Assert.Equal(-99.99, double.Parse(sensor.RequestPower(), CultureInfo.CurrentCulture), 2);
        }
        finally
        {
            sensor.SerialConnectionClose();
        }
    }
}
