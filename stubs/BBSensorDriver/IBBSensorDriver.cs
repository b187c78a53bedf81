// Stand-in for the outside BB sensor USB driver library: the interface its callers use.
using System.Collections.Generic;

namespace BBSensorDriver
{
    public interface IBBSensorDriver
    {
        bool Open(string devicePathName, uint timeoutMilliseconds);
        void Close();
        string ReadLine();
        uint ReadPacket(ref string data);
        bool Write(byte[] dataToSend);
        bool Write(string dataToSend);
        bool WriteLine(string dataToSend);
        bool Find(ref List<string> devicePathName);
    }
}
