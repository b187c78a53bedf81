// Stand-in for the GS sensor's SCPI server. No real sensor exists here: this plays one GS sensor
// on a TCP port the way SolvaRel.GSSensorUsbDriver expects it (127.0.0.1:59001 by default).
// Protocol: ASCII lines ending in LF (CR is ignored); ';' separates several commands on one line.
// A query (header ending in '?') gets exactly one reply line; a setting or action gets none.
// Settings are kept in a generic store keyed by the normalized header (upper case, SCPI short
// form, optional SENS: dropped, ON/OFF stored as 1/0, frequencies stored as whole Hz) and every
// query is answered from that store, falling back to the defaults below. Readings are computed
// from the stored settings and a signal level set with SetLevel (default -20 dBm).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public static class GsScpiServer
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly Dictionary<string, double> levels = new Dictionary<string, double>();
    const double DefaultLevel = -20.0;

    /// <summary>Starts listening (throws at once if the port cannot be bound) and serves
    /// connections one per background thread; several connections may come and go. Stopping the
    /// returned listener ends the accepting.</summary>
    public static TcpListener Start(IPAddress address, int port, string model, string serial, string firmware)
    {
        var sensor = new Sensor(Clean(model), Clean(serial), Clean(firmware));
        var listener = new TcpListener(address, port);
        listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        listener.Start();
        Run("GS accept " + port, () => AcceptLoop(listener, sensor));
        Run("GS warm-up " + port, () => WarmUp(address, port));
        return listener;
    }

    /// <summary>Sets the signal level (dBm) seen by the sensor with this serial number.</summary>
    public static void SetLevel(string serial, double dBm) { lock (levels) levels[serial ?? ""] = dBm; }

    static double Level(string serial)
    {
        lock (levels) { double v; return levels.TryGetValue(serial ?? "", out v) ? v : DefaultLevel; }
    }

    static string Clean(string s) { return (s ?? "").Replace(',', '_').Replace('\n', ' ').Trim(); }

    static void Run(string name, ThreadStart body) { new Thread(body) { IsBackground = true, Name = name }.Start(); }

    static void AcceptLoop(TcpListener listener, Sensor sensor)
    {
        var clients = new List<TcpClient>();
        while (true)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (SocketException) when (listener.Server.IsBound) { Thread.Sleep(50); continue; }
            catch (Exception)
            {
                // The listener was stopped: the sensor is unplugged, so its connections end too.
                lock (clients) clients.ForEach(c => c.Close());
                return;
            }
            lock (clients) clients.Add(client);
            Run("GS connection", () => { Serve(client, sensor); lock (clients) clients.Remove(client); });
        }
    }

    static void Serve(TcpClient client, Sensor sensor)
    {
        using (client)
        {
            try
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                var buffer = new byte[4096];
                var pending = new StringBuilder();
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.Append(Encoding.ASCII.GetString(buffer, 0, n));
                    string text = pending.ToString();
                    int nl;
                    while ((nl = text.IndexOf('\n')) >= 0)
                    {
                        string line = text.Substring(0, nl).Trim();
                        text = text.Substring(nl + 1);
                        if (line.Length == 0) continue;
                        string reply;
                        lock (sensor) reply = sensor.Execute(line);
                        if (reply == null) continue;
                        byte[] outData = Encoding.ASCII.GetBytes(reply + "\n");
                        stream.Write(outData, 0, outData.Length);
                    }
                    pending.Clear();
                    if (text.Length < 65536) pending.Append(text);
                }
            }
            catch (Exception) { } // peer closed or reset the connection
        }
    }

    // The driver allows only 10 ms for the first *IDN? reply, so the whole reply path is run once
    // through a real connection before any client arrives (JIT warm-up under Mono).
    static void WarmUp(IPAddress address, int port)
    {
        IPAddress target = address.Equals(IPAddress.Any) ? IPAddress.Loopback
            : address.Equals(IPAddress.IPv6Any) ? IPAddress.IPv6Loopback : address;
        try
        {
            using (var c = new TcpClient(target.AddressFamily))
            {
                c.Connect(target, port);
                NetworkStream s = c.GetStream();
                s.ReadTimeout = 5000;
                byte[] q = Encoding.ASCII.GetBytes("*IDN?;CALC:CWM:COUN?;CHP:STAT?;*ESR?\n");
                s.Write(q, 0, q.Length);
                var buf = new byte[1024];
                int total = 0;
                while (total < buf.Length && Array.IndexOf(buf, (byte)'\n', 0, total) < 0)
                {
                    int r = s.Read(buf, total, buf.Length - total);
                    if (r <= 0) break;
                    total += r;
                }
            }
        }
        catch (Exception) { }
    }

    sealed class Sensor
    {
        static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "FREQ:CENT", "2000000000" }, { "FREQ:CHW", "1000000" }, { "RES", "LOW" }, { "ACQ:MODE", "HIGH" },
            { "AVER:STAT", "0" }, { "AVER:COUN", "4" }, { "CHP:STAT", "0" }, { "DET", "POS" },
            { "CALC:CWM:COUN", "6" }, { "CALC:CWM:THR:STAT", "0" }, { "CALC:CWM:THR", "-80" },
            { "POW:RF:GAIN:STAT", "0" }, { "POW:REL", "0" }, { "INIT:CONT", "1" },
            { "CORR:OFFS", "0" }, { "UNIT:POW", "DBM" }, { "TRAC:POIN", "101" },
        };
        static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>
        {
            { "FREQ", "FREQ:CENT" }, { "AVER", "AVER:STAT" }, { "INIT", "INIT:IMM" }, { "CHP", "CHP:STAT" },
            { "POW:RF:GAIN", "POW:RF:GAIN:STAT" },
            { "*RST", "SYST:PRES" }, { "FETC", "FETC:POW" }, { "READ", "READ:POW" }, { "MEAS", "MEAS:POW" },
            { "TRAC", "TRAC:DATA" }, { "DET:FUNC", "DET" },
        };
        // key -> { min, max, 1 if the value must be a whole number }. FREQ:CHW is the span: the
        // program's Power Hunter sends stop - start (34 to 36 GHz by default), CW max up to 70 GHz.
        static readonly Dictionary<string, double[]> Limits = new Dictionary<string, double[]>
        {
            { "FREQ:CENT", new[] { 0, 110e9, 1 } }, { "FREQ:CHW", new[] { 100, 110e9, 1 } },
            { "AVER:COUN", new[] { 1, 65536, 1.0 } }, { "CALC:CWM:COUN", new[] { 1, 6, 1.0 } },
            { "CALC:CWM:THR", new[] { -100, 30, 0.0 } }, { "CORR:OFFS", new[] { -100, 100, 0.0 } },
            { "TRAC:POIN", new[] { 2, 10001, 1.0 } },
        };
        static readonly Dictionary<string, string[]> Choices = new Dictionary<string, string[]>
        {
            { "RES", new[] { "HIGH", "MED", "LOW" } }, { "ACQ:MODE", new[] { "LOW", "HIGH" } },
            { "DET", new[] { "POS", "NEG", "RMS", "SAMP", "AVER" } },
            { "UNIT:POW", new[] { "DBM", "W", "MW", "UW", "NW" } },
        };
        static readonly string[] FreqKeys = { "FREQ:CENT", "FREQ:CHW" };
        static readonly string[] ResetAveraging = { "FREQ:CENT", "FREQ:CHW", "AVER:STAT", "AVER:COUN", "RES", "ACQ:MODE", "POW:RF:GAIN:STAT" };
        // Signal scene around the centre frequency: a carrier plus spurs placed at fractions of the
        // channel width (the span) and at fixed levels below the carrier.
        static readonly double[] ToneAt = { 0, 0.31, -0.23, 0.42, -0.37, 0.12, -0.08 };
        static readonly double[] ToneDb = { 0, -9, -14, -19, -25, -31, -36 };
        const double JitterDb = 0.2;          // standard deviation of one unaveraged sweep
        const string FpgaVersion = "20160101_120000";

        readonly string model, serial, firmware;
        readonly Dictionary<string, string> store = new Dictionary<string, string>();
        readonly Queue<string> errors = new Queue<string>();
        readonly double[] smooth = new double[ToneAt.Length + 1];   // per-tone averaged jitter, last = channel
        readonly Random rnd = new Random();
        readonly DateTime born = DateTime.UtcNow;
        int esr, sweeps;
        bool zeroed;
        double relRef;

        public Sensor(string model, string serial, string firmware)
        {
            this.model = model; this.serial = serial; this.firmware = firmware;
            for (int i = 0; i < smooth.Length; i++) smooth[i] = 1;
        }

        public string Execute(string line)
        {
            var replies = new List<string>();
            foreach (string part in line.Split(';'))
            {
                string cmd = part.Trim();
                if (cmd.Length == 0) continue;
                int sp = cmd.IndexOfAny(new[] { ' ', '\t' });
                string head = sp < 0 ? cmd : cmd.Substring(0, sp);
                string arg = sp < 0 ? "" : cmd.Substring(sp + 1).Trim();
                bool query = head.EndsWith("?");
                string key = Normalize(query ? head.Substring(0, head.Length - 1) : head);
                if (query) replies.Add(Query(key));
                else if (arg.Length == 0) Action(key);
                else Set(key, arg);
            }
            return replies.Count == 0 ? null : string.Join(";", replies);
        }

        static string Normalize(string head)
        {
            List<string> nodes = head.Trim().TrimStart(':').ToUpperInvariant().Split(':').Select(Short).ToList();
            if (nodes.Count > 1 && nodes[0] == "SENS") nodes.RemoveAt(0);
            string key = string.Join(":", nodes), alias;
            return Aliases.TryGetValue(key, out alias) ? alias : key;
        }

        // SCPI short form: first four letters, or three when the fourth is a vowel; suffix 1 = none.
        static string Short(string node)
        {
            if (node.StartsWith("*")) return node;
            string letters = node.TrimEnd("0123456789".ToCharArray());
            string suffix = node.Substring(letters.Length);
            if (letters.Length > 4) letters = letters.Substring(0, "AEIOU".IndexOf(letters[3]) >= 0 ? 3 : 4);
            return letters + (suffix == "1" ? "" : suffix);
        }

        void Error(int code, string text)
        {
            if (errors.Count < 10) errors.Enqueue(code + ",\"" + text + "\"");
            esr |= code <= -200 && code > -300 ? 16 : code <= -100 && code > -200 ? 32 : 8;
        }

        string Get(string key)
        {
            string v;
            return store.TryGetValue(key, out v) || Defaults.TryGetValue(key, out v) ? v : null;
        }
        double Num(string key) { double d; return double.TryParse(Get(key), NumberStyles.Float, Inv, out d) ? d : 0; }
        bool On(string key) { return Get(key) == "1"; }

        void Set(string key, string arg)
        {
            string v = arg.Trim('"', '\'', ' ').ToUpperInvariant();
            if (v == "ON") v = "1"; else if (v == "OFF") v = "0";
            double[] lim; string[] choices; double d;
            if (FreqKeys.Contains(key))
            {
                Match m = Regex.Match(v, @"^([-+]?[0-9]*\.?[0-9]+(?:E[-+]?[0-9]+)?)\s*(HZ|KHZ|MHZ|GHZ)?$");
                decimal num;
                if (!m.Success || !decimal.TryParse(m.Groups[1].Value, NumberStyles.Float, Inv, out num)) { Error(-224, "Illegal parameter value"); return; }
                string unit = m.Groups[2].Value;
                num *= unit == "GHZ" ? 1000000000m : unit == "MHZ" ? 1000000m : unit == "KHZ" ? 1000m : 1m;
                v = decimal.Truncate(num).ToString(Inv);
            }
            bool isBool = key.EndsWith(":STAT") || key == "POW:REL" || key == "INIT:CONT";
            if (isBool && v != "0" && v != "1") { Error(-224, "Illegal parameter value"); return; }
            if (Limits.TryGetValue(key, out lim))
            {
                if (!double.TryParse(v, NumberStyles.Float, Inv, out d)) { Error(-224, "Illegal parameter value"); return; }
                if (d < lim[0] || d > lim[1] || (lim[2] == 1 && d != Math.Floor(d))) { Error(-222, "Data out of range"); return; }
            }
            if (Choices.TryGetValue(key, out choices) && !choices.Contains(v)) { Error(-224, "Illegal parameter value"); return; }
            string old = Get(key);
            store[key] = v;
            if (ResetAveraging.Contains(key) && old != v) sweeps = 0;
            if (key == "POW:REL" && v == "1" && old != "1")
                relRef = (On("CHP:STAT") ? ChannelDbm() : MeasuredTones().Max(t => t.Value)) + Num("CORR:OFFS");
        }

        void Action(string key)
        {
            switch (key)
            {
                case "SYST:PRES": store.Clear(); sweeps = 0; relRef = 0; break;
                case "INIT:IMM": Sweep(); break;
                case "CAL:ZERO": zeroed = true; sweeps = 0; break;
                case "*CLS": errors.Clear(); esr = 0; break;
                case "*WAI": case "ABOR": break;
                default: Error(-109, "Missing parameter"); break;
            }
        }

        string Query(string key)
        {
            switch (key)
            {
                case "*IDN": return "Rendalor," + model + "," + serial + "," + firmware;
                case "*OPC": return "1";
                case "*TST": return "0";
                case "*ESR": { int v = esr; esr = 0; return v.ToString(Inv); }
                case "*STB": return ((errors.Count > 0 ? 4 : 0) | (esr != 0 ? 32 : 0)).ToString(Inv);
                case "SYST:ERR": return errors.Count > 0 ? errors.Dequeue() : "0,\"No error\"";
                case "DEB:VERS": return firmware + "," + model + "," + FpgaVersion;
                case "DEB:SYST:TEMP":
                    double minutes = (DateTime.UtcNow - born).TotalMinutes;
                    return (23.0 + 4.5 * (1 - Math.Exp(-minutes / 15)) + 0.0625 * Math.Round(Gauss())).ToString("0.0000", Inv);
                case "CAL:ZERO": return zeroed ? "1" : "0";
                case "READ:POW": case "MEAS:POW": Sweep(); return Output(ChannelDbm());
                case "READ:CWM": case "MEAS:CWM": Sweep(); return Peaks();
                case "FETC:POW": if (On("INIT:CONT")) Sweep(); return Output(ChannelDbm());
                case "FETC:CWM": if (On("INIT:CONT")) Sweep(); return Peaks();
                case "TRAC:DATA": if (On("INIT:CONT")) Sweep(); return Trace();
            }
            string value = Get(key);
            if (value != null) return value;
            Error(-113, "Undefined header");
            return "";
        }

        // ---- measurement model ----
        static double Lin(double dbm) { return Math.Pow(10, dbm / 10); }
        static double Db(double mw) { return 10 * Math.Log10(mw); }
        static double FreqTerm(double hz) { double g = hz / 1e9; return -0.05 * g + 0.25 * Math.Sin(0.7 * g); }
        double Gauss() { return Math.Sqrt(-2 * Math.Log(1 - rnd.NextDouble())) * Math.Cos(2 * Math.PI * rnd.NextDouble()); }

        // Resolution bandwidth from resolution and acquisition mode (same pairs as the driver's map).
        double Rbw()
        {
            double[] bw = Get("ACQ:MODE") == "LOW" ? new[] { 1e3, 30e3, 300e3 } : new[] { 10e3, 300e3, 3e6 };
            return bw[Math.Max(0, Array.IndexOf(Choices["RES"], Get("RES")))];
        }
        double NoiseDensity() { return -174 + (On("POW:RF:GAIN:STAT") ? 6 : 18); }   // dBm/Hz
        double ToneHz(int i) { return Num("FREQ:CENT") + ToneAt[i] * Num("FREQ:CHW"); }
        double ToneDbm(int i) { return Level(serial) + ToneDb[i] + FreqTerm(ToneHz(i)); }

        void Sweep()
        {
            sweeps++;
            int n = On("AVER:STAT") ? Math.Max(1, (int)Num("AVER:COUN")) : 1;
            for (int i = 0; i < smooth.Length; i++)
            {
                double x = Lin(JitterDb * Gauss());
                smooth[i] = sweeps == 1 ? x : smooth[i] + (x - smooth[i]) / Math.Min(sweeps, n);
            }
            if (ToneDbm(0) > (On("POW:RF:GAIN:STAT") ? 0 : 20)) Error(-231, "Data questionable;ADC overrange");
        }

        double ChannelDbm()
        {
            double mw = Lin(NoiseDensity()) * Num("FREQ:CHW");
            for (int i = 0; i < ToneAt.Length; i++) mw += Lin(ToneDbm(i));
            return Db(mw * smooth[ToneAt.Length]);
        }

        // Detected peaks (frequency in Hz -> dBm): tone plus the noise in one resolution bandwidth.
        List<KeyValuePair<double, double>> MeasuredTones()
        {
            double floor = NoiseDensity() + Db(Rbw());
            var list = new List<KeyValuePair<double, double>>();
            for (int i = 0; i < ToneAt.Length; i++)
            {
                double p = Db(Lin(ToneDbm(i)) * smooth[i] + Lin(floor));
                if (ToneHz(i) >= 0 && p > floor + 6) list.Add(new KeyValuePair<double, double>(ToneHz(i), p));
            }
            if (list.Count == 0) list.Add(new KeyValuePair<double, double>(Num("FREQ:CENT"), double.NegativeInfinity));
            return list;
        }

        // Power Hunter list "f1,p1,f2,p2,..." (Hz, dBm), strongest first, at most CALC:CWM:COUN
        // pairs; with the threshold on only peaks at or above it; "<centre>,-inf" if none is left.
        string Peaks()
        {
            double offset = Num("CORR:OFFS"), thr = Num("CALC:CWM:THR");
            var peaks = MeasuredTones().Where(t => !On("CALC:CWM:THR:STAT") || t.Value + offset >= thr)
                .OrderByDescending(t => t.Value).Take((int)Num("CALC:CWM:COUN")).ToList();
            if (peaks.Count == 0) return Num("FREQ:CENT").ToString("0", Inv) + ",-inf";
            return string.Join(",", peaks.Select(t => t.Key.ToString("0", Inv) + "," + Output(t.Value)));
        }

        // Trace across the channel as an IEEE 488.2 definite-length block: #<n><length><csv dBm>.
        string Trace()
        {
            int n = (int)Num("TRAC:POIN");
            double fc = Num("FREQ:CENT"), span = Num("FREQ:CHW"), rbw = Rbw(), floor = Lin(NoiseDensity() + Db(rbw));
            var points = new string[n];
            for (int k = 0; k < n; k++)
            {
                double f = fc - span / 2 + span * k / (n - 1), mw = floor * (0.7 + 0.6 * rnd.NextDouble());
                for (int i = 0; i < ToneAt.Length; i++)
                    mw += Lin(ToneDbm(i)) * smooth[i] * Math.Exp(-Math.Pow((f - ToneHz(i)) / rbw, 2));
                points[k] = Output(Db(mw));
            }
            string body = string.Join(",", points), len = body.Length.ToString(Inv);
            return "#" + len.Length + len + body;
        }

        // Offset, relative mode (dB against the reference taken when POW:REL went on) and units.
        string Output(double dbm)
        {
            if (double.IsNegativeInfinity(dbm)) return "-inf";
            dbm += Num("CORR:OFFS");
            if (On("POW:REL")) return (dbm - relRef).ToString("0.000", Inv);
            switch (Get("UNIT:POW"))
            {
                case "W": return (Lin(dbm) / 1e3).ToString("0.0000E+00", Inv);
                case "MW": return Lin(dbm).ToString("0.0000E+00", Inv);
                case "UW": return (Lin(dbm) * 1e3).ToString("0.0000E+00", Inv);
                case "NW": return (Lin(dbm) * 1e6).ToString("0.0000E+00", Inv);
                default: return dbm.ToString("0.000", Inv);
            }
        }
    }
}
