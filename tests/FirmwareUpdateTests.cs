/*
 * Runs the BB firmware Updater on a generated MCS file against the StandIn's USB sensor SN2001,
 * then reads the sensor's flash back to compare it byte for byte with what the file held. Section
 * builds each part of the file. The constructor's immediate update and the private log text tie
 * the outcome to the updater's own messages. The last test checks which file names FileVerifier
 * accepts for each model.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BBFirmwareUpdater;
using BBSensorDriver;
using USBPowerMeter;
using Xunit;

/// <summary>
/// Firmware update: the BB updater against the stand-in's USB sensor, and the upgrade wizard's file-name rule.
/// </summary>
[Collection("StandIn")]
public class FirmwareUpdateTests
{
    readonly StandInFixture fixture;

    public FirmwareUpdateTests(StandInFixture fixture)
    {
        this.fixture = fixture;
    }

    /// <summary>
    /// Yields an upper-address record and then data records of up to 16 bytes with checksum 00;
    /// 1300 bytes give 81 full records and a last one of 4 bytes, with offsets written in four hex
    /// digits.
    /// </summary>
    static IEnumerable<string> Section(int upper, byte[] data)
    {
        yield return ":02000004" + upper.ToString("X4") + "00";
        for (int i = 0; i < data.Length; i += 16)
        {
            byte[] chunk = data.Skip(i).Take(16).ToArray();
            yield return ":" + chunk.Length.ToString("X2") + i.ToString("X4") + "00" + string.Concat(chunk.Select(b => b.ToString("X2"))) + "00";
        }
    }

    [Fact]
    public void UpdaterWritesBothSectionsIntoTheSensorAndItsCrcAgrees()
    {
        // Bytes derived from the position (i × 7 + 3, wrapped to a byte) make a shifted or dropped
        // record show up in the comparison.
        byte[] fpga = Enumerable.Range(0, 1300).Select(i => (byte)(i * 7 + 3)).ToArray();
        byte[] firmware = Enumerable.Range(0, 700).Select(i => (byte)(i * 13 + 11)).ToArray();
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        string file = Path.Combine(dir, "MA24218A_FW_1.0.5.mcs");
        // ":00000001FF" is the end record, and upper addresses 0x0000 and 0x0060 place the
        // sections at 0x000000 and 0x600000.
        File.WriteAllLines(file, Section(0x0000, fpga).Concat(Section(0x0060, firmware)).Concat(new[] { ":00000001FF" }));

        var driver = new BBSensorUsbDriver();
        var paths = new List<string>();
        driver.Find(ref paths);
        // Single makes the test fail if the driver finds no path, or more than one, for SN2001.
        Assert.True(driver.Open(paths.Single(p => p.Contains("SN2001")), 3000));
        try
        {
            // This constructor runs the Update button's handler at once on the given file.
            using (var updater = new Updater(driver, file))
            {
                // The log box is private, so it is read through reflection.
                var log = (RichTextBox)typeof(Updater).GetField("txtboxDetails", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(updater);
                Assert.Contains("Done performing FPGA and firmware checksum.", log.Text);
                Assert.Contains("Done updating firmware.", log.Text);
            }
            SensorStandIn.Sensor sensor = fixture.StandIn.Find("SN2001");
            // Flash reads the StandIn sensor's memory at each section's base, so these checks
            // compare what was written, not what was reported.
            Assert.Equal(fpga, sensor.Flash(0x000000, fpga.Length));
            Assert.Equal(firmware, sensor.Flash(0x600000, firmware.Length));
        }
        finally
        {
            driver.Close();
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void FileVerifierTakesOnlyTheModelsOwnFileNames()
    {
        // Matching is by model prefix and is case-sensitive; "NI USB-5680" accepts a MA24106A
        // file, and MA24240A refuses even its own name.
        Assert.True(FileVerifier.FileNameFits("MA24118A", "MA24118A.bin"));
        Assert.True(FileVerifier.FileNameFits("MA24108A", "MA24108Av2.1.bin"));
        Assert.True(FileVerifier.FileNameFits("NI USB-5680", "MA24106A-v1.02.hex"));
        Assert.False(FileVerifier.FileNameFits("MA24118A", "ma24118a.bin"));
        Assert.False(FileVerifier.FileNameFits("MA24118A", "MA24108A.bin"));
        Assert.False(FileVerifier.FileNameFits("MA24104A", "MA24106A-v1.02.hex"));
        Assert.False(FileVerifier.FileNameFits("MA24240A", "MA24240A.bin"));
    }
}
