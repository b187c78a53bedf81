// Stand-in for System.Management (WMI) on Mono: only what the program calls. The serial-port query
// and the device watcher answer from the sensor stand-in's list file (env SENSOR_STANDIN_LIST,
// default /tmp/sensor-standin.list; TAB separated: kind model serial firmware vid pid endpoint
// [name]; kind "upgrade" is a serial sensor in its loader, whose port shows the given name).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace System.Management
{
    static class StandInList
    {
        public static string[] Lines()
        {
            string path = Environment.GetEnvironmentVariable("SENSOR_STANDIN_LIST");
            if (string.IsNullOrEmpty(path))
                path = "/tmp/sensor-standin.list";
            try
            {
                return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            }
            catch (IOException)
            {
                return new string[0];
            }
        }
    }

    public class ManagementObject
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { object value; return properties.TryGetValue(propertyName, out value) ? value : null; }
            internal set { properties[propertyName] = value; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    /// <summary>Any query gets the serial sensors of the list file as Win32_PnPEntity objects; one in
    /// its loader has no sensor product ID and is named "&lt;name&gt; (&lt;port&gt;)".</summary>
    public class ManagementObjectSearcher
    {
        public ManagementObjectSearcher(string scope, string queryString)
        {
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> found = new List<ManagementObject>();
            foreach (string line in StandInList.Lines())
            {
                string[] f = line.TrimEnd('\r').Split('\t');
                bool loader = f.Length >= 8 && f[0] == "upgrade";
                if (f.Length < 7 || (f[0] != "serial" && !loader))
                    continue;
                ManagementObject o = new ManagementObject();
                o["PNPDeviceID"] = @"USB\" + f[4] + (loader ? "" : "&" + f[5]) + @"\" + f[2];
                o["Name"] = (loader ? f[7] : "USB Serial Port") + " (" + f[6] + ")";
                o["DeviceID"] = f[6];
                found.Add(o);
            }
            return new ManagementObjectCollection(found);
        }
    }

    public class EnumerationOptions
    {
        public bool ReturnImmediately { get; set; }
        public bool Rewindable { get; set; }
        public TimeSpan Timeout { get; set; }
        public bool EnumerateDeep { get; set; }
    }

    public class WqlEventQuery
    {
        public WqlEventQuery(string queryOrEventClassName)
        {
        }
    }

    public class EventArrivedEventArgs : EventArgs
    {
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    /// <summary>
    /// While started, reads the list file every second and raises EventArrived (on a pool thread)
    /// when its set of sensors differs from the last one seen. The set seen at the first Start is
    /// the baseline; Stop/Start keep it, so a change during a stop is reported after the restart.
    /// </summary>
    public class ManagementEventWatcher
    {
        readonly Timer timer;
        HashSet<string> seen;
        int polling;

        public event EventArrivedEventHandler EventArrived;

        public ManagementEventWatcher()
        {
            timer = new Timer(Poll);
        }

        public ManagementEventWatcher(WqlEventQuery query) : this()
        {
        }

        public void Start()
        {
            if (seen == null)
                seen = Sensors();
            timer.Change(1000, 1000);
        }

        public void Stop()
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        void Poll(object state)
        {
            // The handler may Stop, wait and Start again; a tick during that time is skipped.
            if (Interlocked.Exchange(ref polling, 1) == 1)
                return;
            try
            {
                HashSet<string> now = Sensors();
                if (!now.SetEquals(seen))
                {
                    seen = now;
                    EventArrived?.Invoke(this, new EventArrivedEventArgs());
                }
            }
            finally
            {
                polling = 0;
            }
        }

        static HashSet<string> Sensors()
        {
            HashSet<string> set = new HashSet<string>();
            foreach (string line in StandInList.Lines())
            {
                if (line.Trim().Length > 0)
                    set.Add(line.Trim());
            }
            return set;
        }
    }

    public enum ImpersonationLevel
    {
        Impersonate
    }

    public enum AuthenticationLevel
    {
        Default
    }

    public class ConnectionOptions
    {
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementPath
    {
        public ManagementPath(string path)
        {
        }
    }

    /// <summary>Only the local machine exists here: Connect does nothing.</summary>
    public class ManagementScope
    {
        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; }

        public void Connect()
        {
        }
    }
}
