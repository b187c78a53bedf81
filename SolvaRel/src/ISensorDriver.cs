/*
 * Declares a driver contract: open a device path with a timeout, read or write text and bytes,
 * close, and find device paths.
 */
using System.Collections.Generic;

namespace SolvaRel
{
    public interface ISensorDriver
    {
        bool Open(string devicePathName, uint timeoutMilliseconds);
        void Close();
        string ReadLine();
        string ReadString();
        /// <summary>
        /// The ref parameters let an implementation replace the buffer and report the byte count.
        /// </summary>
        bool ReadOnePacket(uint maxTransferBytes, ref byte[] data, ref uint bytesRead);
        uint ReadPacket(ref string data);
        bool Write(byte[] dataToSend);
        bool Write(string dataToSend);
        bool WriteLine(string dataToSend);
        bool Find(ref List<string> devicePathName);
    }
}
