/*
 * Runs the program's own transports against the sensors that StandInFixture starts once for the
 * StandIn collection. Each test opens a connection, writes text commands one line at a time and
 * checks each reply, then closes the connection in a finally block. Replies are read in the order
 * the commands were written, so each ReadLine pairs with the WriteLine just before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SolvaRel;
using USBPowerMeter;
using Xunit;

/// <summary>
/// The program's own transports against the sensor stand-in: the GS driver's SCPI, a serial port,
/// the BB USB driver.
/// </summary>
[Collection("StandIn")]
public class TransportTests
{
    readonly StandInFixture fixture;

    public TransportTests(StandInFixture fixture)
    {
        this.fixture = fixture;
    }

    static double Number(string text)
    {
        // Trim drops the line ending and any padding. The invariant culture makes "3.5" parse the
        // same under any locale.
        return double.Parse(text.Trim(), CultureInfo.InvariantCulture);
    }

    [Fact]
    public void GSDriverSetsAFrequencyAndReadsItBackAndAPower()
    {
        ISensorDriver driver = new GSSensorUsbDriver();
        List<string> found = new List<string>();
        driver.Find(ref found);
        // Falls back to an empty path when Find lists nothing, which leaves Open's result to
        // decide the assertion.
        Assert.True(driver.Open(found.Count > 0 ? found[0] : string.Empty, 15000));
        try
        {
            Assert.True(driver.WriteLine("FREQ 3.5"));
            Assert.Equal("OK", driver.ReadLine().Trim());
            Assert.True(driver.WriteLine("FREQ?"));
            // The precision argument is 3, so a reply of 3.5004 still rounds to 3.500 and passes.
            Assert.Equal(3.5, Number(driver.ReadLine()), 3);
            Assert.True(driver.WriteLine("PWR?"));
            double power = Number(driver.ReadLine());
            Assert.InRange(power, -60, 10);
        }
        finally
        {
            // Closing in finally releases the driver even when an assertion above throws.
            driver.Close();
        }
    }

    [Fact]
    public void SerialPortIdentifiesTheSensorAndASettingIsAnsweredOK()
    {
        // The port is a path in the temp folder, which the fixture passes as --link-dir. It ends
        // in SN1001, the serial number of the fixture's first serial sensor.
        SerialCommControl port = new SerialCommControl(Path.Combine(Path.GetTempPath(), "standin-COM-SN1001"));
        port.BaudRate = 115200;
        port.ReadTimeout = 5000;
        port.Open();
        try
        {
            port.WriteLine("IDN?");
            Assert.StartsWith("Rendalor,MA24118A,SN1001", port.ReadLine());
            // Setting and then querying AVGCNT checks that the value was stored, not only
            // acknowledged.
            port.WriteLine("AVGCNT 16");
            Assert.Equal("OK", port.ReadLine().Trim());
            port.WriteLine("AVGCNT?");
            Assert.Equal("16", port.ReadLine().Trim());
        }
        finally
        {
            port.Close();
        }
    }

    [Fact]
    public void UsbDriverFindsTheBBSensorAndTalksToIt()
    {
        BBSensorDriver.BBSensorUsbDriver driver = new BBSensorDriver.BBSensorUsbDriver();
        List<string> paths = new List<string>();
        Assert.True(driver.Find(ref paths));
        // Matches the fixture's usb sensor SN2001 case-insensitively. If no entry matches, path is
        // null and ToUpper throws, which fails the test.
        string path = paths.Find(p => p.ToUpper().Contains("SN2001"));
        USBCommControl usb = new USBCommControl(path.ToUpper());
        usb.Open();
        try
        {
            usb.WriteLine("IDN?");
            Assert.Contains("MA24218A", usb.ReadLine());
        }
        finally
        {
            usb.Close();
        }
    }
}
