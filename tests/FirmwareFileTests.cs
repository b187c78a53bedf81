/*
 * Checks how FirmwareFileMcs reads MCS hex-record files into two DataBuffers: the FPGA section at
 * base 0 and the firmware section at 0x600000, chosen by the upper-address records before them.
 * Read writes the lines to a temp file, parses it with 4 as the last argument and deletes the
 * file; the first test shows six bytes split into chunks of 4 and 2.
 */
using System.IO;
using BBFirmwareUpdater;
using Xunit;

public class FirmwareFileTests
{
    static string Record(int length, int offset, int type, string data)
    {
        // Builds a record with the checksum field set to 00, e.g. Record(2, 0, 4, "0000") gives
        // ":02000004000000".
        return ":" + length.ToString("X2") + offset.ToString("X4") + type.ToString("X2") + data + "00";
    }

    static FirmwareFileMcs.FileStatus Read(string[] lines, out FirmwareFileMcs.DataBuffer fpga, out FirmwareFileMcs.DataBuffer firmware)
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, lines);
        fpga = new FirmwareFileMcs.DataBuffer(0x000000);
        firmware = new FirmwareFileMcs.DataBuffer(0x600000);
        FirmwareFileMcs.FileStatus status = new FirmwareFileMcs().GetMcsDataFromFile(path, ref fpga, ref firmware, 4);
        File.Delete(path);
        return status;
    }

    /// <summary>
    /// Type 4 records set upper address 0x0000 and then 0x0060, so the second data record lands at
    /// 0x600000, in the firmware buffer; the type 1 record ends the file.
    /// </summary>
    static readonly string[] Good =
    {
        Record(2, 0, 4, "0000"),
        Record(6, 0, 0, "010203040506"),
        Record(2, 0, 4, "0060"),
        Record(3, 0, 0, "0A0B0C"),
        Record(0, 0, 1, ""),
    };

    [Fact]
    public void ReadsBothSectionsUpToTheEndOfFileRecord()
    {
        FirmwareFileMcs.DataBuffer fpga, firmware;
        Assert.Equal(FirmwareFileMcs.FileStatus.Ok, Read(Good, out fpga, out firmware));
        Assert.Equal(6, fpga.numBytes);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, fpga.dataBuffers[0]);
        Assert.Equal(new byte[] { 5, 6 }, fpga.dataBuffers[1]);
        Assert.Equal(new byte[] { 0x0A, 0x0B, 0x0C }, firmware.dataBuffers[0]);
    }

    [Fact]
    public void CorruptOrUnfinishedFilesGiveTheirErrors()
    {
        FirmwareFileMcs.DataBuffer fpga, firmware;
        string[] corrupt = (string[])Good.Clone();
        // Replacing the leading ':' makes the line corrupt.
        corrupt[1] = "X" + corrupt[1].Substring(1);
        Assert.Equal(FirmwareFileMcs.FileStatus.Error_McsRecordCorrupt, Read(corrupt, out fpga, out firmware));

        string[] gap = (string[])Good.Clone();
        // A data record at offset 8 leaves bytes 0 to 7 of the firmware section unwritten, and the
        // reader reports this as corrupt.
        gap[3] = Record(3, 8, 0, "0A0B0C");
        Assert.Equal(FirmwareFileMcs.FileStatus.Error_McsRecordCorrupt, Read(gap, out fpga, out firmware));

        // With the end record left out, the reader runs out of lines and returns EndOfFile.
        Assert.Equal(FirmwareFileMcs.FileStatus.EndOfFile, Read(new[] { Good[0], Good[1], Good[2], Good[3] }, out fpga, out firmware));
    }
}
