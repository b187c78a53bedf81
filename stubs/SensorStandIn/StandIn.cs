// Stand-in for the sensor hardware: the in-process core. new StandIn().Start(args) plays the
// sensors given (syntax in Program.cs), writes the sensor list file and takes control lines
// (Execute, stdin, control FIFO); Stop() removes every sensor and the list file.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace SensorStandIn
{
    public sealed class StandIn
    {
        readonly List<Sensor> sensors = new List<Sensor>();
        readonly ManualResetEvent stopped = new ManualResetEvent(false);
        string vid = Environment.GetEnvironmentVariable("SENSOR_STANDIN_VID") ?? "VID_0B5B";
        int tcpPort = 23, gsPort = 59001;
        string linkDir = "/tmp";
        double defaultLevel = -10;

        public string ListPath { get; private set; } = Environment.GetEnvironmentVariable("SENSOR_STANDIN_LIST") ?? "/tmp/sensor-standin.list";
        public string ControlPath { get; private set; }
        public IReadOnlyList<Sensor> Sensors { get { lock (sensors) return sensors.ToList(); } }
        /// <summary>Set when Stop ran (e.g. after a "quit" control line).</summary>
        public WaitHandle Stopped { get { return stopped; } }

        public Sensor Find(string serial)
        {
            lock (sensors) return sensors.FirstOrDefault(s => string.Equals(s.Serial, serial, StringComparison.OrdinalIgnoreCase));
        }

        public void Start(string[] args)
        {
            var specs = new List<string>();
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                string name = arg.StartsWith("--") ? (eq < 0 ? arg.Substring(2) : arg.Substring(2, eq - 2)) : null;
                string value = eq < 0 ? "" : arg.Substring(eq + 1);
                switch (name)
                {
                    case null: specs.Add(arg); break;
                    case "list": ListPath = value; break;
                    case "vid": vid = value; break;
                    case "tcp-port": tcpPort = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "gs-port": gsPort = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "link-dir": linkDir = value; break;
                    case "level": defaultLevel = double.Parse(value, CultureInfo.InvariantCulture); break;
                    case "control": ControlPath = value; break;
                    default: throw new ArgumentException("unknown option " + arg);
                }
            }
            foreach (string spec in specs)
                Add(spec, false);
            if (!string.IsNullOrEmpty(ControlPath))
            {
                try { File.Delete(ControlPath); } catch (Exception) { }   // a plain file there would be read again and again
                Process.Start(new ProcessStartInfo("mkfifo", ControlPath) { UseShellExecute = false }).WaitForExit();
                new Thread(ControlLoop) { IsBackground = true, Name = "control" }.Start();
            }
            WriteList();   // last: when the list file appears, everything is up
        }

        public void Stop()
        {
            foreach (Sensor s in Sensors)
                s.Stop();
            lock (sensors) sensors.Clear();
            try { File.Delete(ListPath); } catch (Exception) { }
            stopped.Set();
        }

        /// <summary>Adds a sensor given as kind:family:model:serial:firmware[:PID_xxxx[:level]].</summary>
        public Sensor Add(string spec, bool writeList = true)
        {
            string[] f = spec.Split(':');
            string kind = f[0].ToLowerInvariant();
            if (f.Length < 5 || !new[] { "serial", "usb", "tcp", "gs" }.Contains(kind))
                throw new ArgumentException("sensor spec must be kind:family:model:serial:firmware[:PID_xxxx[:level]]: " + spec);
            string pid = f.Length > 5 && f[5] != "" ? f[5].ToUpperInvariant() : null;
            string family = f[1].ToUpperInvariant();
            if (family == "")
                family = kind == "gs" ? "GS" : pid == "PID_FFC9" || pid == "PID_FFCC" ? "PS6" : pid == "PID_FF80" || pid == "PID_FF8B" ? "PS4" : "PS18";
            if (pid == null)
                pid = kind == "usb" ? "PID_FF82" : kind == "gs" ? "PID_FF86" : kind == "tcp" ? "PID_0000"
                    : family == "PS6" ? "PID_FFC9" : family == "PS4" ? "PID_FF80" : "PID_FFCB";
            string model = f[2] != "" ? f[2] : kind == "usb" ? "MA24218A" : kind == "gs" ? "MA24507A"
                : family == "PS6" ? "MA24106A" : family == "PS4" ? "MA24105A" : pid == "PID_FF81" ? "MA24240A" : "MA24118A";
            double level = f.Length > 6 && f[6] != "" ? double.Parse(f[6], CultureInfo.InvariantCulture) : defaultLevel;
            if (Find(f[3]) != null)
                throw new ArgumentException("serial " + f[3] + " is already played");
            var sensor = new Sensor(kind, family, model, f[3], f[4], pid, level);
            sensor.Start(kind == "tcp" ? tcpPort : kind == "gs" ? gsPort : 0, linkDir);
            sensor.ListChanged = () => { if (Find(sensor.Serial) == sensor) WriteList(); };
            lock (sensors) sensors.Add(sensor);
            if (writeList) WriteList();
            return sensor;
        }

        public bool Remove(string serial)
        {
            Sensor s = Find(serial);
            if (s == null) return false;
            lock (sensors) sensors.Remove(s);
            s.Stop();
            WriteList();
            return true;
        }

        /// <summary>Control line: level SERIAL|all DBM, remove SERIAL, add SPEC, list,
        /// flash SERIAL BASE N [FILE], quit. Returns the text to show.</summary>
        public string Execute(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            try
            {
                switch (w[0].ToLowerInvariant())
                {
                    case "level":
                        double dBm = double.Parse(w[2], CultureInfo.InvariantCulture);
                        var hit = Sensors.Where(s => w[1] == "all" || string.Equals(s.Serial, w[1], StringComparison.OrdinalIgnoreCase)).ToList();
                        hit.ForEach(s => s.Level = dBm);
                        return hit.Count > 0 ? "level " + w[1] + " " + dBm.ToString(CultureInfo.InvariantCulture) + " dBm" : "no sensor " + w[1];
                    case "remove": return Remove(w[1]) ? "removed " + w[1] : "no sensor " + w[1];
                    case "add": return "added " + Add(w[1]).Endpoint;
                    case "flash":
                        {
                            Sensor s = Find(w[1]);
                            if (s == null) return "no sensor " + w[1];
                            byte[] data = s.Flash(uint.Parse(w[2], CultureInfo.InvariantCulture), int.Parse(w[3], CultureInfo.InvariantCulture));
                            if (w.Length > 4) File.WriteAllBytes(w[4], data);
                            uint a = 1, b = 0;
                            foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
                            return "flash " + w[1] + " " + w[2] + ": " + data.Length + " bytes, Adler-32 " + ((b << 16) | a).ToString(CultureInfo.InvariantCulture) + (w.Length > 4 ? ", written to " + w[4] : "");
                        }
                    case "list": return string.Join("\n", Sensors.Select(s => ListLine(s) + "\t" + s.Level.ToString("0.00", CultureInfo.InvariantCulture) + " dBm"));
                    case "quit": Stop(); return "bye";
                    default: return "commands: level SERIAL|all DBM, remove SERIAL, add SPEC, list, flash SERIAL BASE N [FILE], quit";
                }
            }
            catch (Exception e)
            {
                return "error: " + e.Message;
            }
        }

        string ListLine(Sensor s)
        {
            // A sensor in its loader: kind "upgrade" and the port's device name as the program looks for it.
            if (s.InLoader)
                return string.Join("\t", "upgrade", s.Model, s.Serial, s.Firmware, vid, s.Pid, s.Endpoint, "Rendalor Sensor Upgrade Driver");
            return string.Join("\t", s.Kind, s.Model, s.Serial, s.Firmware, vid, s.Pid, s.Endpoint);
        }

        [DllImport("libc", SetLastError = true)]
        static extern int rename(string oldpath, string newpath);

        /// <summary>Rewrites the list file atomically, after the pty links exist.</summary>
        void WriteList()
        {
            List<Sensor> all = Sensors.ToList();
            DateTime until = DateTime.Now.AddSeconds(5);
            while (all.Any(s => s.Kind == "serial" && !File.Exists(s.Endpoint)) && DateTime.Now < until)
                Thread.Sleep(20);
            string text = string.Concat(all.Select(s => ListLine(s) + "\n"));
            string tmp = ListPath + ".tmp";
            File.WriteAllText(tmp, text);
            bool renamed = false;
            try { renamed = rename(tmp, ListPath) == 0; } catch (Exception) { }
            if (!renamed)
            {
                File.WriteAllText(ListPath, text);
                File.Delete(tmp);
            }
        }

        // Control lines from a FIFO: echo 'level SN1001 -20' > PATH
        void ControlLoop()
        {
            while (!stopped.WaitOne(0))
            {
                try
                {
                    using (var r = new StreamReader(ControlPath))
                    {
                        string line;
                        while ((line = r.ReadLine()) != null)
                            Console.WriteLine(Execute(line));
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("control: " + e.Message);
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
