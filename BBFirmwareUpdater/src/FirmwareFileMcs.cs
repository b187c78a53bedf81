/*
 * Reads an Intel MCS firmware file and splits its data bytes between two caller-supplied buffers,
 * one for FPGA data and one for firmware data. OpenFile stores the reader in the shared field sr,
 * and ReadRecord parses one line at a time from that field, so a file must be opened before any
 * record is read. GetMcsDataFromFile drives the whole pass: it opens the file, reads records until
 * an end-of-file record or an error, routes data records to whichever buffer's base address
 * matches the current extended linear address, and closes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BBFirmwareUpdater
{
    public class FirmwareFileMcs
    {
        const string FILE_FILTER = "Intel MCS (*.mcs)|*.mcs";

        const byte MCS_RECORD_TYPE_DATA = 0x00;
        const byte MCS_RECORD_TYPE_END_OF_FILE = 0x01;
        const byte MCS_RECORD_TYPE_EXTENDED_SEGMENT_ADDRESS = 0x02;
        const byte MCS_RECORD_TYPE_START_SEGMENT_ADDRESS = 0x03;
        const byte MCS_RECORD_TYPE_EXTENDED_LINEAR_ADDRESS = 0x04;
        const byte MCS_RECORD_TYPE_START_LINEAR_ADDRESS = 0x05;
        const byte MCS_RECORD_MARK = (byte)':';

        public enum FileStatus
        {
            EndOfFile = 0,
            Ok = 1,
            Error_McsRecordCorrupt = 2,
            Error_Filename = 3,
        }

        enum McsRecordType
        {
            Data = 0,
            EndOfFile = 1,
            ExtendedSegmentAddress = 2,
            StartSegmentAddress = 3,
            ExtendedLinearAddress = 4,
            StartLinearAddress = 5,
        }

        /// <summary>
        /// Holds one parsed line; data is sized 255 because the length field is one byte, so a
        /// record can carry at most 255 data bytes.
        /// </summary>
        class McsRecord
        {
            public byte mark;
            public byte length;
            public int loadOffset;
            public byte type;
            public byte[] data;
            public byte checksum;

            public McsRecord()
            {
                data = new byte[255];
            }
        }

        /// <summary>
        /// numBytes counts every byte stored across all sub-buffers, and it is what the contiguity
        /// check in GetMcsDataFromFile compares against.
        /// </summary>
        public class DataBuffer
        {
            public UInt32 baseAddress;
            public int numBytes;
            public List<List<byte>> dataBuffers;

            public DataBuffer(UInt32 baseAddress)
            {
                this.baseAddress = baseAddress;
                numBytes = 0;
                dataBuffers = new List<List<byte>>();
            }
        }

        public FirmwareFileMcs()
        {
            fileDialog = new FileDialog(FILE_FILTER);
        }

        FileDialog fileDialog;

        StreamReader sr;

        public string GetPathAndFilename()
        {
            string fullPathAndFilename = "";

            fullPathAndFilename = fileDialog.GetPathAndFilename();

            return fullPathAndFilename;
        }

        /// <summary>
        /// Returns null when the file does not exist, and callers treat null as a filename error;
        /// the same reader is kept in sr for ReadRecord and CloseFile.
        /// </summary>
        public StreamReader OpenFile(string fullPathAndFilename)
        {
            sr = null;
            if (File.Exists(fullPathAndFilename))
            {
                sr = new StreamReader(fullPathAndFilename);
            }

            return sr;
        }

        public void CloseFile()
        {
            if (sr != null)
            {
                sr.Close();
            }
        }

        public string Filename
        {
            get
            {
                return fileDialog.Filename;
            }
        }

        /// <summary>
        /// Reads from the field sr set by OpenFile. Any malformed or missing line (short text, bad
        /// hex, or null at end of stream) is reported as Error_McsRecordCorrupt instead of
        /// throwing.
        /// </summary>
        FileStatus ReadRecord(StreamReader stream, ref McsRecord mcsRecord)
        {
            FileStatus status = FileStatus.Ok;
            string line;

            line = sr.ReadLine();

            try
            {
                mcsRecord.mark = (byte)line[0];
                if (mcsRecord.mark != MCS_RECORD_MARK)
                {
                    status = FileStatus.Error_McsRecordCorrupt;
                    return status;
                }

                // Fixed character layout: mark at 0, length at 1-2, load offset at 3-6, type at
                // 7-8, then two hex characters per data byte from 9.
                mcsRecord.length = Convert.ToByte(line.Substring(1, 2), 16);
                mcsRecord.loadOffset = Convert.ToInt32(line.Substring(3, 4), 16);
                mcsRecord.type = Convert.ToByte(line.Substring(7, 2), 16);

                int dataIndex = 9;
                // For a length of 0x10 the 16 data bytes occupy characters 9 to 40, leaving
                // dataIndex at 41 for the checksum.
                for (int i = 0; i < mcsRecord.length; i++)
                {
                    mcsRecord.data[i] = Convert.ToByte(line.Substring(dataIndex, 2), 16);
                    dataIndex = dataIndex + 2;
                }

                mcsRecord.checksum = Convert.ToByte(line.Substring(dataIndex, 2), 16);
            }
            catch (ArgumentOutOfRangeException)
            {
                status = FileStatus.Error_McsRecordCorrupt;
            }
            catch (IndexOutOfRangeException)
            {
                status = FileStatus.Error_McsRecordCorrupt;
            }
            catch (NullReferenceException)
            {
                status = FileStatus.Error_McsRecordCorrupt;
            }
            catch (FormatException)
            {
                status = FileStatus.Error_McsRecordCorrupt;
            }

            // Checked after parsing, so the last line of the stream yields EndOfFile even if it
            // parsed as a valid record, and this replaces a corrupt status on that line.
            if (sr.EndOfStream)
            {
                status = FileStatus.EndOfFile;
            }

            return status;
        }

        /// <summary>
        /// Shows the file dialog first; if the user cancels before ever choosing a file, the path
        /// is null, File.Exists returns false and the result is Error_Filename.
        /// </summary>
        public FileStatus GetMcsDataFromFile(ref DataBuffer fpgaDataBuffer, ref DataBuffer firmwareDataBuffer, int bytesPerBuffer)
        {
            return GetMcsDataFromFile(GetPathAndFilename(), ref fpgaDataBuffer, ref firmwareDataBuffer, bytesPerBuffer);
        }

        public FileStatus GetMcsDataFromFile(string filepath, ref DataBuffer fpgaDataBuffer, ref DataBuffer firmwareDataBuffer, int bytesPerBuffer)
        {
            FileStatus status = FileStatus.Ok;

            StreamReader sr = OpenFile(filepath);

            if (sr != null)
            {
                bool readMcsFile = false;
                int subBufferIndex = 0;
                UInt32 address = 0x00000000;
                UInt32 baseAddress = 0x00000000;
                DataBuffer dataBuffer = null;
                while (!readMcsFile)
                {
                    McsRecord mcsRecord = new McsRecord();
                    FileStatus mcsFileStatus = ReadRecord(sr, ref mcsRecord);

                    // Only an EndOfFile read whose record is itself an end-of-file record goes on
                    // to processing; any other non-Ok status stops the loop and becomes the result
                    // without processing that record.
                    if ((mcsFileStatus != FileStatus.EndOfFile) || (mcsRecord.type != MCS_RECORD_TYPE_END_OF_FILE))
                    {
                        if (mcsFileStatus != FileStatus.Ok)
                        {
                            status = mcsFileStatus;
                            readMcsFile = true;
                            continue;  // break out of parent while loop
                        }
                    }

                    /// process mcs record
                    switch (mcsRecord.type)
                    {
                        case MCS_RECORD_TYPE_DATA:
                            // Requires a selected buffer and a record that continues exactly where
                            // the buffer ends. With base 0x00010000, address 0x00010000 and 32
                            // bytes stored, only load offset 0x0020 is accepted. The uint and int
                            // operands are widened to long, so the subtraction does not wrap. A
                            // rejected record is skipped, and the corrupt status remains the
                            // result unless a later read error replaces it.
                            if ((dataBuffer == null) || ((address + mcsRecord.loadOffset - baseAddress) != dataBuffer.numBytes))
                            {
                                status = FileStatus.Error_McsRecordCorrupt;
                                continue;  // skip to the next record
                            }
                            for (int i = 0; i < mcsRecord.length; i++)
                            {
                                dataBuffer.dataBuffers[subBufferIndex].Add(mcsRecord.data[i]);
                                dataBuffer.numBytes = dataBuffer.numBytes + 1;
                                // Once a sub-buffer holds bytesPerBuffer bytes, a new empty one is
                                // started. With 256, the 256th byte fills index 0 and later bytes
                                // go to index 1, so a total that is an exact multiple leaves a
                                // trailing empty sub-buffer.
                                if (dataBuffer.dataBuffers[subBufferIndex].Count >= bytesPerBuffer)
                                {
                                    dataBuffer.dataBuffers.Add(new List<byte>());
                                    subBufferIndex++;
                                }
                            }
                            break;
                        case MCS_RECORD_TYPE_END_OF_FILE:
                            readMcsFile = true;
                            break;
                        case MCS_RECORD_TYPE_EXTENDED_SEGMENT_ADDRESS:
                            break;
                        case MCS_RECORD_TYPE_START_SEGMENT_ADDRESS:
                            // data format: CS (2 bytes) + IP (2 bytes)
                            // physical address = (CS * 10H) + IP
                            break;
                        case MCS_RECORD_TYPE_EXTENDED_LINEAR_ADDRESS:
                            // The two data bytes form the upper 16 bits of the address: data 0x00,
                            // 0x01 gives 0x00010000.
                            address = ((UInt32)mcsRecord.data[0] << 8) + mcsRecord.data[1];
                            address = address << 16;
                            // The FPGA buffer is tested first, so it wins if both base addresses
                            // are equal. An address matching neither buffer keeps the previous
                            // buffer selected but changes address, so following data records fail
                            // the contiguity check.
                            if (address == fpgaDataBuffer.baseAddress)
                            {
                                dataBuffer = fpgaDataBuffer;
                                dataBuffer.dataBuffers.Add(new List<byte>());
                                subBufferIndex = 0;
                                baseAddress = fpgaDataBuffer.baseAddress;
                            }
                            else if (address == firmwareDataBuffer.baseAddress)
                            {
                                dataBuffer = firmwareDataBuffer;
                                dataBuffer.dataBuffers.Add(new List<byte>());
                                subBufferIndex = 0;
                                baseAddress = firmwareDataBuffer.baseAddress;
                            }
                            break;
                        case MCS_RECORD_TYPE_START_LINEAR_ADDRESS:
                            // data format: EIP (4 bytes)
                            // EIP = 32-bit Linear Address that goes into the EIP register
                            break;
                        default:
                            break;
                    }

                    if ((mcsFileStatus == FileStatus.EndOfFile) && !readMcsFile)
                    {
                        status = FileStatus.EndOfFile;
                        readMcsFile = true;
                    }
                }
            }
            else
            {
                status = FileStatus.Error_Filename;
            }

            // Runs after both success and failure; when the file was never opened sr is null and
            // nothing is closed.
            CloseFile();

            return status;
        }
    }
}
