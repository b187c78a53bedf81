// Stand-in for the outside BB sensor USB driver: there is no USB here. Find lists the "usb" sensors
// of the sensor stand-in's list file (env SENSOR_STANDIN_LIST, default /tmp/sensor-standin.list;
// TAB separated: kind model serial firmware vid pid endpoint), and Open talks to one of them over
// TCP at its endpoint (127.0.0.1:<port>).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace BBSensorDriver
{
    public class BBSensorUsbDriver : IBBSensorDriver
    {
        const string InterfaceGuid = "{6f1d3b2a-5c4e-4a7b-9d8e-2b7c1e0a9f35}";
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        TcpClient client;
        Socket socket;
        int timeout;
        readonly List<byte> received = new List<byte>();

        /// <summary>Adds \\?\usb#vid_xxxx&amp;pid_xxxx#serial#{guid} for each usb line of the list file.</summary>
        public bool Find(ref List<string> devicePathName)
        {
            if (devicePathName == null)
                devicePathName = new List<string>();
            List<string[]> usb = UsbLines();
            foreach (string[] f in usb)
                devicePathName.Add(@"\\?\usb#" + f[4].ToLowerInvariant() + "&" + f[5].ToLowerInvariant() + "#" + f[2] + "#" + InterfaceGuid);
            return usb.Count > 0;
        }

        /// <summary>Connects to the endpoint of the usb sensor whose serial is field 2 of the path (any case).</summary>
        public bool Open(string devicePathName, uint timeoutMilliseconds)
        {
            Close();
            timeout = (int)Math.Min(timeoutMilliseconds, int.MaxValue);
            string[] tokens = (devicePathName ?? "").Split('#');
            if (tokens.Length < 3)
                return false;
            foreach (string[] f in UsbLines())
            {
                if (!string.Equals(f[2], tokens[2], StringComparison.OrdinalIgnoreCase))
                    continue;
                int colon = f[6].LastIndexOf(':');
                int port;
                if (colon < 0 || !int.TryParse(f[6].Substring(colon + 1), out port))
                    return false;
                TcpClient c = new TcpClient();
                try
                {
                    IAsyncResult ar = c.BeginConnect(f[6].Substring(0, colon), port, null, null);
                    if (!ar.AsyncWaitHandle.WaitOne(timeout) || !c.Connected)
                    {
                        c.Close();
                        return false;
                    }
                    c.EndConnect(ar);
                }
                catch (Exception)
                {
                    c.Close();
                    return false;
                }
                c.NoDelay = true;
                client = c;
                socket = c.Client;
                return true;
            }
            return false;
        }

        public void Close()
        {
            if (client != null)
                client.Close();
            client = null;
            socket = null;
            received.Clear();
        }

        public bool WriteLine(string dataToSend)
        {
            return Write(dataToSend + "\n");
        }

        public bool Write(string dataToSend)
        {
            return Write(Latin1.GetBytes(dataToSend ?? ""));
        }

        /// <summary>False when not open; a broken connection throws (the callers catch it).</summary>
        public bool Write(byte[] dataToSend)
        {
            if (socket == null)
                return false;
            socket.Send(dataToSend);
            return true;
        }

        /// <summary>
        /// Reads up to LF and returns the line without CR/LF. Throws TimeoutException when no full
        /// line comes within the open timeout (what was read so far is kept for the next call),
        /// IOException when the sensor closed the connection.
        /// </summary>
        public string ReadLine()
        {
            if (socket == null)
                throw new InvalidOperationException("Device not open.");
            DateTime deadline = DateTime.Now.AddMilliseconds(timeout);
            int lf;
            while ((lf = received.IndexOf((byte)'\n')) < 0)
            {
                int left = (int)(deadline - DateTime.Now).TotalMilliseconds;
                if (left <= 0)
                    throw new TimeoutException("No reply from the sensor.");
                if (socket.Poll(Math.Min(left, 1000) * 1000, SelectMode.SelectRead) && Receive() == 0)
                    throw new IOException("The sensor closed the connection.");
            }
            string line = Latin1.GetString(received.GetRange(0, lf).ToArray());
            received.RemoveRange(0, lf + 1);
            return line.TrimEnd('\r');
        }

        /// <summary>
        /// Does not wait: takes what has arrived, up to and including the first LF, into data and
        /// returns its length (0 when nothing is waiting). A packet never holds more than one line,
        /// because the callers drop whatever follows the first LF.
        /// </summary>
        public uint ReadPacket(ref string data)
        {
            data = string.Empty;
            if (socket == null)
                return 0;
            try
            {
                if (socket.Available > 0)
                    Receive();
            }
            catch (SocketException)
            {
            }
            int lf = received.IndexOf((byte)'\n');
            int count = lf < 0 ? received.Count : lf + 1;
            data = Latin1.GetString(received.GetRange(0, count).ToArray());
            received.RemoveRange(0, count);
            return (uint)count;
        }

        int Receive()
        {
            byte[] buffer = new byte[4096];
            int n = socket.Receive(buffer);
            for (int i = 0; i < n; i++)
                received.Add(buffer[i]);
            return n;
        }

        static List<string[]> UsbLines()
        {
            List<string[]> usb = new List<string[]>();
            string path = Environment.GetEnvironmentVariable("SENSOR_STANDIN_LIST");
            if (string.IsNullOrEmpty(path))
                path = "/tmp/sensor-standin.list";
            if (!File.Exists(path))
                return usb;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.TrimEnd('\r').Split('\t');
                if (f.Length >= 7 && f[0] == "usb")
                    usb.Add(f);
            }
            return usb;
        }
    }
}
