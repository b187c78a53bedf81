// Stand-in for the sensor hardware: one simulated RF power sensor speaking the line protocol of
// PowerSensor4/6/18/18E/18Usb and the firmware-update dialogue of BBFirmwareUpdater's Updater.
// It listens on 127.0.0.1 (one connection at a time; a new connection replaces the old one),
// stores every setting it is sent and computes its readings from those settings and the input
// level. Protocol summary: see Program.cs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SensorStandIn
{
    public sealed class Sensor
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        // Value of every "NAME?" query the program makes before it has set NAME (also after RST).
        static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "CHMOD", "0" }, { "CHAPERT", "0.01" }, { "CWDUTY", "100" }, { "CWREL", "0" },
            { "TSLTPARAMS", "1,10,0,0" }, { "SCOPEPARAMS", "20,200" }, { "GATEPARAMS", "0,10,0,0" },
            { "FREQ", "1" }, { "AVGCNT", "1" }, { "AVGTYP", "0" }, { "AUTOAVG", "0" }, { "AUTOAVGRES", "1" },
            { "AUTOAVGSRC", "0" }, { "SETRNG", "0" }, { "GENABLE", "0" }, { "FULLBUF", "0" },
            { "TRGSRC", "0" }, { "TRGARMTYP", "0" }, { "TRGLVL", "-20" }, { "TRGHYST", "0" }, { "TRGDLY", "0" },
            { "TRGHOLDDLY", "0" }, { "TRGNOISE", "1" }, { "TRGEDG", "0" }, { "TRGFLEV", "0" }, { "TRGFTIM", "0" },
            { "TRGHLDOFF", "0" }, { "TRGSTLDLY", "0" }, { "ENHMOD", "0" }, { "STEPDETECT", "0" },
            { "PWRMODE", "0" }, { "SPAN", "0.001" }, { "ACQMODE", "0" }, { "RES", "0" }, { "AMP", "0" },
            { "THRESHSTATE", "0" }, { "THRESH", "0" }, { "PEAKCNT", "1" },
            { "FORWARD", "1" }, { "REVERSE", "1" }, { "VIDEOBW", "2" }, { "CCDFTHRESH", "30" }, { "CCDFPERIOD", "1" },
            { "PEPPERIOD", "1" }, { "BURSTWIDTH", "1" }, { "BURSTPERIOD", "10" }, { "MODTYPE", "0" },
            { "FIXOFF", "0" }, { "TIMEOUT", "10" }, { "CHUNIT", "0" },
            // Samples a second: 131027 is the program's own default sample time, 7.632 us.
            { "INTERNAL_TRIGGER_SAMPLES", "131027,131027" }, { "EXTERNAL_TRIGGER_SAMPLES", "131027,131027" },
        };
        // The MA24240A's aperture is whole milliseconds (the setup panel rounds it to one before
        // its range check), so its default is 1 ms, not 0.01.
        static readonly Dictionary<string, string> Ma24240ADefaults = new Dictionary<string, string> { { "CHAPERT", "1" } };

        public string Kind { get; }      // serial | usb | tcp | gs
        public string Family { get; }    // PS18 | PS6 | PS4 | GS
        public string Model { get; }
        public string Serial { get; }
        public string Firmware { get; }
        public string Pid { get; }
        public int Port { get; private set; }
        /// <summary>127.0.0.1:port, or the pty link path for kind serial.</summary>
        public string Endpoint { get; private set; }
        /// <summary>Simulated input signal level in dBm.</summary>
        public double Level { get { return level; } set { level = value; if (Kind == "gs") GsScpiServer.SetLevel(Serial, value); } }
        /// <summary>A serial sensor after UPGRADE: it plays its loader (listed as kind "upgrade").</summary>
        public bool InLoader { get; private set; }
        /// <summary>Called (on a pool thread) when the sensor's list line changes; set by StandIn.</summary>
        public Action ListChanged;

        volatile bool running;
        double level;
        readonly object sync = new object();
        Dictionary<string, string> settings = new Dictionary<string, string>();
        readonly Dictionary<int, Dictionary<string, string>> slots = new Dictionary<int, Dictionary<string, string>>();
        double relRef;                                   // reference of CWREL 1, dBm
        readonly List<double> noise = new List<double>(); // last raw noise samples (averaged by AVGCNT)
        uint seed = 12345;
        long samples;
        // Firmware update: state 1 = waiting for the password line, 2 = in update mode.
        int updateState;
        bool upgradeRequested;
        readonly Dictionary<uint, byte[]> flash = new Dictionary<uint, byte[]>();
        // List mode
        int listLength;
        List<byte> listBytes;
        List<double[]> listEntries;
        string listResult;
        DateTime listDue, lastPush;
        bool singleDone;
        // Raw bytes expected after a command (LOADLIST blocks, UPDATE_DATA_BLOCK), per connection.
        int rawNeed;
        Func<byte[], string> rawDone;

        TcpListener listener;
        Socket client;
        Process socat, holder;   // holder keeps the pty slave open

        public Sensor(string kind, string family, string model, string serial, string firmware, string pid, double level)
        {
            Kind = kind; Family = family; Model = model; Serial = serial; Firmware = firmware; Pid = pid;
            this.level = level;
        }

        /// <summary>Starts the listener (port 0 = any free port); kind serial also starts socat.</summary>
        public void Start(int port, string linkDir)
        {
            running = true;
            if (Kind == "gs")
            {
                Port = port;
                Endpoint = "127.0.0.1:" + port;
                listener = GsScpiServer.Start(IPAddress.Loopback, port, Model, Serial, Firmware);
                GsScpiServer.SetLevel(Serial, level);
                return;
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Endpoint = "127.0.0.1:" + Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "accept " + Serial }.Start();
            if (Kind == "serial")
            {
                Endpoint = Path.Combine(linkDir, "standin-COM-" + Serial);
                new Thread(SocatLoop) { IsBackground = true, Name = "socat " + Serial }.Start();
            }
        }

        public void Stop()
        {
            running = false;
            try { listener?.Stop(); } catch (Exception) { }
            try { client?.Close(); } catch (Exception) { }
            lock (sync)
            {
                try { if (socat != null && !socat.HasExited) socat.Kill(); } catch (Exception) { }
                try { if (holder != null && !holder.HasExited) holder.Kill(); } catch (Exception) { }
            }
            if (Kind == "serial")
                try { File.Delete(Endpoint); } catch (Exception) { }
        }

        // socat ends when the pty slave is closed, so a holder process keeps the slave open while
        // the program opens and closes the port (the link then stays, and replies come at once);
        // socat is started again should it end all the same.
        void SocatLoop()
        {
            while (running)
            {
                try { File.Delete(Endpoint); } catch (Exception) { }
                var psi = new ProcessStartInfo("socat", "pty,link=" + Endpoint + ",raw,echo=0,wait-slave,pty-interval=0.01 tcp:127.0.0.1:" + Port)
                { UseShellExecute = false, RedirectStandardError = true };
                Process p;
                lock (sync)
                {
                    if (!running) break;
                    p = socat = Process.Start(psi);
                }
                p.ErrorDataReceived += (s, e) => { };
                p.BeginErrorReadLine();
                for (int i = 0; i < 500 && !File.Exists(Endpoint) && !p.HasExited; i++) Thread.Sleep(10);
                Process h = Process.Start(new ProcessStartInfo("sh", "-c \"exec sleep 2147483647 < '" + Endpoint + "'\"") { UseShellExecute = false });
                lock (sync) holder = h;
                p.WaitForExit();
                try { if (!h.HasExited) h.Kill(); } catch (Exception) { }
                if (running) Thread.Sleep(20);
            }
        }

        void AcceptLoop()
        {
            while (running)
            {
                Socket s;
                try { s = listener.AcceptSocket(); }
                catch (Exception) { break; }
                // Open to one client at a time, as a device in use is: another open while the
                // client is still connected is closed at once (the program's rescans open every
                // sensor they find); a client that has gone is replaced.
                if (Connected(client))
                {
                    s.Close();
                    continue;
                }
                Socket old = Interlocked.Exchange(ref client, s);
                try { old?.Close(); } catch (Exception) { }
                new Thread(() => Serve(s)) { IsBackground = true, Name = "serve " + Serial }.Start();
            }
        }

        static bool Connected(Socket s)
        {
            try { return s != null && !(s.Poll(0, SelectMode.SelectRead) && s.Available == 0); }
            catch (Exception) { return false; }
        }

        void Serve(Socket s)
        {
            var buf = new List<byte>();
            var tmp = new byte[8192];
            DateTime lastRx = DateTime.Now;
            rawNeed = 0;
            try
            {
                while (running && client == s)
                {
                    if (rawNeed > 0)
                    {
                        // Leading CR/LF may be extras (the updater's WriteLine("...\n") gets a second LF
                        // from the driver). The program waits for the reply, so more than rawNeed bytes
                        // means extras; exactly rawNeed starting with CR/LF waits 50 ms for one more byte.
                        bool lead = buf.Count > 0 && (buf[0] == '\n' || buf[0] == '\r');
                        if (buf.Count > rawNeed || (buf.Count == rawNeed && (!lead || !s.Poll(50000, SelectMode.SelectRead))))
                        {
                            int skip = 0;
                            while (buf.Count - skip > rawNeed && (buf[skip] == '\n' || buf[skip] == '\r')) skip++;
                            byte[] data = buf.GetRange(skip, rawNeed).ToArray();
                            buf.RemoveRange(0, skip + rawNeed);
                            var done = rawDone;
                            rawNeed = 0;
                            string reply;
                            lock (sync) reply = done(data);
                            Send(s, reply);
                            continue;
                        }
                        if (buf.Count < rawNeed && (DateTime.Now - lastRx).TotalMilliseconds > 1000)
                            rawNeed = 0; // nothing came (a serial port sends no raw bytes): back to lines
                    }
                    else
                    {
                        int eol = buf.FindIndex(b => b == '\n' || b == '\r');
                        if (eol >= 0)
                        {
                            string line = Latin1.GetString(buf.GetRange(0, eol).ToArray()).Trim('\0', ' ', '\t');
                            buf.RemoveRange(0, eol + 1);
                            if (line.Length == 0)
                                continue;
                            string reply = Handle(line);
                            if (rawNeed > 0) lastRx = DateTime.Now;
                            Send(s, reply);
                            continue;
                        }
                    }
                    if (s.Poll(100000, SelectMode.SelectRead))
                    {
                        int n = s.Receive(tmp);
                        if (n <= 0) break;
                        buf.AddRange(tmp.Take(n));
                        lastRx = DateTime.Now;
                    }
                    else if (rawNeed == 0 && buf.Count == 0)
                    {
                        string push;
                        lock (sync) push = Tick();
                        Send(s, push);
                    }
                }
            }
            catch (Exception) { }
            try { s.Close(); } catch (Exception) { }
        }

        /// <summary>Sends reply lines ('\n' separated, null = no reply) with the kind's line end.</summary>
        void Send(Socket s, string reply)
        {
            if (reply == null) return;
            string eol = Kind == "tcp" ? "\r" : "\n";
            s.Send(Latin1.GetBytes(string.Join(eol, reply.Split('\n')) + eol));
        }

        string Get(string name)
        {
            string v;
            if (settings.TryGetValue(name, out v) || (Model == "MA24240A" && Ma24240ADefaults.TryGetValue(name, out v)) || Defaults.TryGetValue(name, out v)) return v;
            return null;
        }

        double GetD(string name, int field = 0)
        {
            double d;
            string[] f = (Get(name) ?? "").Split(',');
            return field < f.Length && double.TryParse(f[field].Trim(), NumberStyles.Float, Inv, out d) ? d : 0;
        }

        static string F(double d, string fmt = "0.00") { return d.ToString(fmt, Inv); }
        static double MilliWatt(double dBm) { return Math.Pow(10, dBm / 10); }

        /// <summary>Handles one command line; returns the reply lines ('\n' separated) or null.</summary>
        public string Handle(string line)
        {
            lock (sync) return HandleLine(line);
        }

        string HandleLine(string line)
        {
            int sp = line.IndexOf(' ');
            string head = (sp < 0 ? line : line.Substring(0, sp)).ToUpperInvariant();
            string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            string[] a = arg.Split(',');
            if (updateState == 1)
            {
                updateState = 2;    // any line is taken as the password
                return "PASSWORD OK";
            }
            switch (head)
            {
                case "IDN?":
                    return "Rendalor," + Model + "," + Serial + ",M" + Serial + "," + (upgradeRequested ? "UPDATE_ME_" : "") + Firmware;
                case "IDNFPGA?": return Firmware;
                case "PWR?": return PowerReply();
                case "PWRALL": return PowerAll();
                case "STATUS?": return "0";
                case "TMP?": return F(25 + 0.3 * Math.Sin(samples / 20.0), "0.0");
                case "RDBUF": return Buffer();
                case "GATEVALUES?": { double p = Reading(); return F(p) + "," + F(p + 3); }
                case "START": return Family == "PS4" ? null : "OK";  // PowerSensor4's start-up fails on a START reply
                case "STOP": case "HAT": case "LAT": case "ABT": case "CHOLD": case "ZERO": case "REVERT_MODE":
                    return "OK";
                case "RST":
                    settings = new Dictionary<string, string>();
                    relRef = 0; upgradeRequested = false; listResult = null;
                    return "OK";
                case "SAVE": slots[ParseInt(arg)] = new Dictionary<string, string>(settings); return "OK";
                case "RECALL":
                    {
                        Dictionary<string, string> slot;
                        if (!slots.TryGetValue(ParseInt(arg), out slot)) return "ERR";
                        settings = new Dictionary<string, string>(slot);
                        return "OK";
                    }
                case "DELETE": slots.Clear(); return "OK";
                case "CWREL":
                    relRef = 0;
                    relRef = ParseInt(arg) == 1 ? Reading() : 0;
                    settings[head] = arg;
                    return "OK";
                case "TRGARMTYP": settings[head] = arg; singleDone = false; return "OK";
                case "UPGRADE":
                    upgradeRequested = true;   // the sensor restarts into its loader
                    if (Kind == "serial")
                    {
                        // Its port goes away (the program's connection ends) and comes back as the loader's.
                        InLoader = true;
                        try { if (socat != null && !socat.HasExited) socat.Kill(); } catch (Exception) { }
                        ThreadPool.QueueUserWorkItem(_ => ListChanged?.Invoke());
                    }
                    return null;
                case "LOADLIST":
                    listLength = ParseInt(arg); listBytes = new List<byte>(); listEntries = null; listResult = null;
                    return "OK";
                case "READY?":
                    if (listBytes != null && listEntries == null && listBytes.Count < listLength)
                        ExpectListBlock();
                    return "READY";
                case "LISTSTART":
                    if (listEntries == null) return "ERR";
                    listResult = string.Join(",", listEntries.Select(e => F(Reading(e[0], (int)e[2]))));
                    listDue = DateTime.Now.AddMilliseconds(Math.Min(5000, 300 + 50 * listEntries.Count));
                    return "OK";
                case "LISTABORT": listResult = null; return "Aborted!";
                case "UPDATE": updateState = 1; return "OK";
                case "UPDATE_PREPARE": return Prepare((uint)ParseLong(a[0]), ParseInt(a.Length > 1 ? a[1] : "0"));
                case "UPDATE_DATA_BLOCK":
                    {
                        uint addr = (uint)ParseLong(a[0]);
                        int n = ParseInt(a.Length > 1 ? a[1] : "0");
                        rawNeed = Math.Max(512, (n + 511) / 512 * 512);   // the updater always writes whole 512-byte buffers
                        rawDone = data => { WriteFlash(addr, data, n); return "OK"; };
                        return null;
                    }
                case "PERFORM_CRC": return PerformCrc((uint)ParseLong(a[0]), (uint)ParseLong(a.Length > 1 ? a[1] : "0"), ParseInt(a.Length > 2 ? a[2] : "0"));
                case "UPDATE_DONE": updateState = 0; upgradeRequested = false; return "OK";
            }
            if (head.EndsWith("?"))
                return Get(head.TrimEnd('?')) ?? "ERR";
            if (arg.Length > 0)
                settings[head] = arg;   // every other command is a setting: stored and acknowledged
            return "OK";
        }

        static int ParseInt(string s) { double d; return double.TryParse(s.Trim(), NumberStyles.Float, Inv, out d) ? (int)d : 0; }
        static long ParseLong(string s) { long l; return long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out l) ? l : 0; }

        // ---- readings ----

        /// <summary>Absolute power in dBm at freq (GHz) with avg averages: level, a slope of -0.05 dB
        /// per GHz, FIXOFF, and a deterministic ripple + noise averaged over the last avg samples.</summary>
        double Absolute(double freqGHz, int avg)
        {
            seed = seed * 1664525 + 1013904223;
            double raw = ((seed >> 8) / 16777216.0 - 0.5) * 0.16 + 0.02 * Math.Sin(samples++ / 5.0);
            noise.Add(raw);
            if (noise.Count > 1024) noise.RemoveAt(0);
            avg = Math.Max(1, Math.Min(avg, noise.Count));
            double n = noise.Skip(noise.Count - avg).Average();
            return level - 0.05 * freqGHz + GetD("FIXOFF") + n;
        }

        double Reading(double freqGHz, int avg) { return Absolute(freqGHz, avg) - relRef; }
        double Reading() { return Reading(GetD("FREQ"), (int)GetD("AVGCNT")); }

        /// <summary>dBm, or watts when CHUNIT is 1.</summary>
        string Unit(double dBm) { return GetD("CHUNIT") == 1 ? F(MilliWatt(dBm) / 1000, "0.000000E+00") : F(dBm); }

        string PowerReply()
        {
            if (Family != "PS4")
                return Unit(Reading());
            // PowerSensor4: "forward,reverse"; each field follows its FORWARD / REVERSE mode.
            double[] all = All();
            int fwd = (int)GetD("FORWARD"), rev = (int)GetD("REVERSE");
            double f = fwd == 2 ? all[1] : fwd == 3 || fwd == 5 ? all[2] : fwd == 4 ? all[3] : fwd == 6 ? CcdfPercent() : all[0];
            double r = rev >= 2 && rev <= 4 ? all[3 + rev] : all[4];
            return F(f) + "," + F(r, rev == 2 ? "0.000" : "0.00");
        }

        // PWRALL fields: average forward power, crest factor, burst average power, peak envelope
        // power, average reverse power, reflection coefficient, return loss, VSWR.
        double[] All()
        {
            double p = Reading();
            double cf = 3.0 + 0.1 * GetD("MODTYPE");
            double duty = Math.Max(1e-3, Math.Min(1, GetD("BURSTWIDTH") / Math.Max(1e-9, GetD("BURSTPERIOD"))));
            const double rl = 20;
            double gamma = Math.Pow(10, -rl / 20);
            return new[] { p, cf, p - 10 * Math.Log10(duty), p + cf, p - rl, gamma, rl, (1 + gamma) / (1 - gamma) };
        }

        double CcdfPercent() { return 100 * Math.Exp(-Math.Max(0, GetD("CCDFTHRESH")) / 3.0); }

        string PowerAll()
        {
            double[] v = All();
            return string.Join(",", v.Select((x, i) => F(x, i == 5 ? "0.000" : "0.00")));
        }

        /// <summary>RDBUF / triggered data: "$,v1,...,vn,$" in linear mW; slots (CHMOD 1) or scope
        /// points (CHMOD 2); with GENABLE 1 in scope mode the gate value as PowerSensor18's callers parse it.</summary>
        string Buffer()
        {
            int mode = (int)GetD("CHMOD");
            if (mode == 3)
            {
                if (listResult == null || DateTime.Now < listDue) return "OK";
                string r = listResult; listResult = null;
                return r;
            }
            double p = Reading();
            int n = mode == 1 ? (int)GetD("TSLTPARAMS") : mode == 2 ? (int)GetD("SCOPEPARAMS", 1) : 1;
            n = Math.Max(1, Math.Min(n, 4096));
            var v = new double[n];
            for (int i = 0; i < n; i++)
                v[i] = MilliWatt(mode == 2 ? (i < n / 2 || n == 1 ? p + 0.02 * Math.Sin(i) : p - 30) : p - 0.5 * (i % 4));
            string gate = F(MilliWatt(p), "0.000000E+00");
            string buf = "$," + string.Join(",", v.Select(x => F(x, "0.000000E+00"))) + ",$";
            if (mode == 2 && GetD("GENABLE") == 1)
                return GetD("FULLBUF") == 1 ? buf + "," + gate : "$," + gate + ",$";
            return buf;
        }

        /// <summary>Unsolicited data while idle: list results, and triggered
        /// measurements (TRGSRC 1 = internal level trigger, armed auto/single/multi, level above TRGLVL).</summary>
        string Tick()
        {
            DateTime now = DateTime.Now;
            // List results: polled with RDBUF while TRGSRC is 0 (the program's polling mode), sent
            // unasked only while it listens (TRGSRC not 0): a USB link has no DiscardInBuffer, so a
            // stray line would shift every later reply.
            if (listResult != null && now >= listDue && GetD("TRGSRC") != 0)
            {
                string r = listResult; listResult = null;
                return r;
            }
            int arm = (int)GetD("TRGARMTYP");
            if (GetD("TRGSRC") != 1 || GetD("CHMOD") == 3 || arm > 2 || (arm == 1 && singleDone) || (now - lastPush).TotalMilliseconds < 250)
                return null;
            if (level < GetD("TRGLVL"))
                return null;
            lastPush = now;
            singleDone = arm == 1;
            return GetD("CHMOD") == 0 ? Unit(Reading()) : Buffer();
        }

        // ---- list mode ----

        // LOADLIST n: the file comes in raw 512-byte blocks (the last one padded), each answered OK.
        void ExpectListBlock()
        {
            rawNeed = 512;
            rawDone = block =>
            {
                listBytes.AddRange(block);
                if (listBytes.Count < listLength)
                    ExpectListBlock();
                else
                    ParseList();
                return "OK";
            };
        }

        // The list file: a header line, then "freq GHz,aperture,averages" per measurement.
        void ParseList()
        {
            string text = Latin1.GetString(listBytes.Take(listLength).ToArray());
            listEntries = new List<double[]>();
            foreach (string l in text.Split('\n').Skip(1))
            {
                string[] t = l.Trim().Split(',');
                double f;
                if (t.Length >= 1 && double.TryParse(t[0], NumberStyles.Float, Inv, out f))
                    listEntries.Add(new[] { f, t.Length > 1 ? ParseInt(t[1]) : 0, t.Length > 2 ? Math.Max(1, ParseInt(t[2])) : 1 });
            }
        }

        // ---- firmware update ----

        string Prepare(uint baseAddr, int n)
        {
            for (long addr = baseAddr; addr < (long)baseAddr + n; addr += 4096)
                flash.Remove((uint)(addr / 4096));   // erased pages read 0xFF
            int count = Math.Max(1, (n + 65535) / 65536);
            var lines = new List<string> { count.ToString(Inv) };
            for (int i = 1; i <= count; i++) lines.Add(i.ToString(Inv));
            lines.Add("UPDATE_PREPARE_OK");
            return string.Join("\n", lines);
        }

        void WriteFlash(uint addr, byte[] data, int n)
        {
            for (int i = 0; i < n && i < data.Length; i++)
            {
                uint a = addr + (uint)i;
                byte[] page;
                if (!flash.TryGetValue(a / 4096, out page))
                {
                    page = Enumerable.Repeat((byte)0xFF, 4096).ToArray();
                    flash[a / 4096] = page;
                }
                page[a % 4096] = data[i];
            }
        }

        /// <summary>The n bytes of flash from baseAddr (what the updater wrote there).</summary>
        public byte[] Flash(uint baseAddr, int n)
        {
            lock (sync) return Enumerable.Range(0, n).Select(i => ReadFlash(baseAddr + (uint)i)).ToArray();
        }

        byte ReadFlash(uint a) { byte[] page; return flash.TryGetValue(a / 4096, out page) ? page[a % 4096] : (byte)0xFF; }

        // PERFORM_CRC expected,base,n: the Adler-32 of what was written at base..base+n is compared
        // with the expected one. Replies: the number of read steps, one line per step, then
        // PERFORM_CRC_OK, or PERFORM_CRC_ERR <computed> instead of the step lines on a mismatch.
        string PerformCrc(uint expected, uint baseAddr, int n)
        {
            uint a = 1, b = 0;
            for (int i = 0; i < n; i++)
            {
                a = (a + ReadFlash(baseAddr + (uint)i)) % 65521;
                b = (b + a) % 65521;
            }
            uint crc = (b << 16) | a;
            int steps = Math.Max(1, (n + 65535) / 65536);
            var lines = new List<string> { steps.ToString(Inv) };
            if (crc != expected)
            {
                lines.Add("PERFORM_CRC_ERR " + crc.ToString(Inv));
                return string.Join("\n", lines);
            }
            for (int i = 1; i <= steps; i++) lines.Add(i.ToString(Inv));
            lines.Add("PERFORM_CRC_OK");
            return string.Join("\n", lines);
        }
    }
}
