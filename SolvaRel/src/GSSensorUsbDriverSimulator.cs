/*
 * Simulates a USB power sensor's line-based command protocol in memory behind ISensorDriver, so
 * callers can run without hardware. WriteLine splits each line into a command and comma-separated
 * arguments and dispatches it through the handler table. Each handler pushes one reply string onto
 * a queue, and ReadLine takes replies off in the same order, so each WriteLine needs one matching
 * ReadLine or later reads return older replies. Accepted set commands are checked against the
 * limits table and stored under the command name plus '?', which is the key the query handlers
 * read back from pre-seeded defaults. PWRMODE also sets a separate power mode field that picks the
 * PWR? reply, and PEAKS? builds its reply from the stored THRESHSTATE?, PEAKCNT? and THRESH?
 * values.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SolvaRel
{
    public class GSSensorUsbDriverSimulator : ISensorDriver
    {
        private StringBuilder incompleteCommand = new StringBuilder();
        /// <summary>
        /// FIFO of pending reply lines: WriteLine adds one reply per command line and ReadLine
        /// removes the oldest.
        /// </summary>
        private Queue<string> responseQ = new Queue<string>();
        /// <summary>
        /// Maps the exact command text, including any trailing '?', to its handler; lookup is
        /// case-sensitive, so "avgcnt?" gets BAD CMD.
        /// </summary>
        private Dictionary<String, Func<string, String[], bool>> commandHandlers;
        /// <summary>
        /// Query replies keyed by query name; set commands write here under their own name plus
        /// '?', so "AVGCNT 5" changes what "AVGCNT?" returns from the seeded "1" to "5".
        /// </summary>
        private Dictionary<String, String> rememberedSettings;
        /// <summary>
        /// Argument rules keyed by set command name without '?'; a set command absent here accepts
        /// any number of arguments with no checking.
        /// </summary>
        private Dictionary<String, ParameterLimits> commandParamLimits;

        /// <summary>
        /// The numeric values match the "0" and "1" arguments that PWRMODE accepts.
        /// </summary>
        enum PowerMode { Peak = 0, Channel = 1};
        static class Response {
            public static string OK = "OK";
            public static string ERR = "ERR";
            public static string BAD_CMD = "BAD CMD";
        }
        /// <summary>
        /// Starts as Peak, matching the seeded "PWRMODE?" value of "0"; only pwrModeCommandHandler
        /// changes it.
        /// </summary>
        private PowerMode powerMode = PowerMode.Peak;

        /// <summary>
        /// Base rule that rejects every value; each subclass overrides validate with its own check.
        /// </summary>
        private abstract class ParameterLimits {
            public virtual bool validate(String val) { return false; }
        }

        private class IntegerParameterLimits : ParameterLimits
        {
            private int min;
            private int max;
            public IntegerParameterLimits(int min, int max) { this.min = min; this.max = max; }
            /// <summary>
            /// Inclusive range check; text that is not a whole number, such as "5.0" or "", fails
            /// the parse and is rejected. For AVGCNT (1 to 65536), "65536" passes and "65537"
            /// fails.
            /// </summary>
            public override bool validate(string val)
            {
                int testVal;
                bool conversionOK = Int32.TryParse(val, out testVal);
                return conversionOK && (testVal >= min) && (testVal <= max);
            }
        }

        private class FloatParameterLimits : ParameterLimits
        {
            private float min;
            private float max;
            public FloatParameterLimits(float min, float max) { this.min = min; this.max = max; }
            /// <summary>
            /// Inclusive range check after float.TryParse, which reads the text with the current
            /// culture's number format. For CHAPERT (0.01 to 1000), "0.005" fails and "20" passes.
            /// </summary>
            public override bool validate(string val)
            {
                float testVal;
                bool conversionOK = float.TryParse(val, out testVal);
                return conversionOK && (testVal >= min) && (testVal <= max);
            }
        }

        private class EnumParameterLimits : ParameterLimits
        {
            List<string> enums;
            public EnumParameterLimits(params string[] args) {
                enums = new List<string>();
                foreach (string s in args) {
                    enums.Add(s);
                }
            }
            public override bool validate(string val)
            {
                // Exact, case-sensitive string match against the listed values, so "01" or "ON" is
                // rejected even where "1" or "on" is allowed.
                return enums.Contains(val);
            }
        }

        public GSSensorUsbDriverSimulator()
    	{
            // Set commands listed here must carry exactly one argument that passes the given rule,
            // or genericCommandHandler replies ERR and stores nothing.
            commandParamLimits = new Dictionary<string, ParameterLimits>
            {
                { "AVGTYP", new EnumParameterLimits("0", "1") },
                { "AVGCNT", new IntegerParameterLimits(1, 65536) },
                { "BUFFER_SIZE", new IntegerParameterLimits(1, 8192) },
                { "BUFFER_STATE", new EnumParameterLimits("0", "off", "1", "on") },
                { "CHAPERT", new FloatParameterLimits(0.01f, 1000) },
                { "SETRNG", new EnumParameterLimits("0", "1", "2", "3") },
                { "CHMOD", new EnumParameterLimits("0", "1", "2") },
                { "TRGSRC", new EnumParameterLimits("0", "1", "2") },
                { "TRGLVL", new FloatParameterLimits(-35, 20) },
                { "TRGARMTYP", new EnumParameterLimits("0", "1", "2", "3") },
                { "TRGDLY", new FloatParameterLimits(-5, 10000) },
                { "TRGEDG", new EnumParameterLimits("0", "1") },
                { "TRGHYST", new FloatParameterLimits(0.0f, 10.0f) },
                { "TRGNOISE", new IntegerParameterLimits(1, 10) },
                { "GENABLE", new EnumParameterLimits("0", "1") },
                { "CWDUTY", new FloatParameterLimits(0.01f, 100.00f) },
                { "CWREL", new EnumParameterLimits("0", "1") },
                { "AUTOAVG", new EnumParameterLimits("0", "1", "2") },
                { "AUTOAVGSRC", new IntegerParameterLimits(1, 16384) },
                { "AUTOAVGRES", new EnumParameterLimits("0", "1", "2", "3") },
                { "ENHMOD", new EnumParameterLimits("0", "1") },
                { "TRGHOLDDLY", new FloatParameterLimits(0, 10000) },
                { "STEPDETECT", new EnumParameterLimits("0", "1") },
                { "PWRMODE", new EnumParameterLimits("0", "1") },
                { "SPAN", new FloatParameterLimits(0.0000005f, 1.0f) },
                { "ACQMODE", new EnumParameterLimits("0", "1") },
                { "RES", new EnumParameterLimits("0", "1", "2") },
                { "AMP", new EnumParameterLimits("0", "1") },
                { "THRESHSTATE", new EnumParameterLimits("0", "1") },
                { "THRESH", new FloatParameterLimits(-100, 20) },
                { "PEAKCNT", new IntegerParameterLimits(1, 6) },
                { "FREQ", new FloatParameterLimits(0.0f, 110.0f) },
                { "CHOLD", new EnumParameterLimits("0", "1") }
            };
            
            // Defaults returned by queries before any set command. A few keys lack a trailing '?'
            // because genericQueryHandler looks up RDBUF and CALDATE under their own names.
            rememberedSettings = new Dictionary<string, string>
            {
                {"AVGTYP?", "0"},
                {"AVGCNT?", "1"},
                {"BUFFER_SIZE?", "8192"},
                {"BUFFER_STATE?", "0"},
                {"CHAPERT?", "20.00" },
                {"IDNFPGA?", "20150413_135916" },
                {"SETRNG?", "0"},
                {"CHMOD?", "0"},
                {"SCOPEPARAMS?", "20.000, 200"},
                {"TRGSRC?", "0"},
                {"TRGLVL?", "0.00"},
                {"TRGARMTYP?", "3"},
                {"TRGDLY?", "0.00"},
                {"TRGNOISE?", "1"},
                {"TRGEDG?", "0"},
                {"TRGHYST?", "0.0"},
                {"RDBUF" ,""},
                {"GATEPARAMS?", "0.000, 20.000, 0.000, 0.000"},
                {"GENABLE?", "0"},
                {"GATEVALUES?", "-99.030,-99.030,-99.030,0.000"},
                {"CWDUTY?", "100.00"},
                {"STATUS?", "0"},
                {"CWREL?", "0"},
                {"AUTOAVG?", "0"},
                {"AUTOAVGSRC?", "1"},
                {"AUTOAVGRES?", "2"},
                {"ENHMOD?", "0"},

                {"CALDATE", "04/14/2016"},

                {"TSLTPARAMS?", "8, 10.000, 0.020, 0.020"},
	            {"CALREV?" , "0.0"},
                {"TRGHOLDDLY?" , "0.00"},
                {"STEPDETECT?", "0"},
                {"*IDN?", "Rendalor,MA24507A,ser_sim,2.0.0.20160101.000000"},
                 {"IDN?", "Rendalor,MA24507A,ser_sim,ser_sim,2.0.0.20160101.000000"},
 
                {"PWR?", "-99.99"},
                {"TMP?", "23.3750"},
 
                {"PWRMODE?", "0"},
                {"SPAN?", "0.021"},
                {"ACQMODE?", "1"},
                {"RES?", "1"},
                {"AMP?", "0"},
                {"THRESHSTATE?", "0"},
                {"THRESH?", "0.0"},
                {"FREQ?", "2"},
                {"PEAKCNT?", "6"}
            };

            // Built in the constructor because the values are delegates to this instance's handler
            // methods, which share responseQ and rememberedSettings.
            commandHandlers = new Dictionary<string, Func<string, String[], bool>>
            {
                { "*IDN?", genericQueryHandler },
                { "IDN?", genericQueryHandler },                
                { "AVGCNT", genericCommandHandler },
                { "AVGCNT?", genericQueryHandler },
                { "AVGRST", genericCommandHandler },
                { "FREQ", genericCommandHandler },
                { "FREQ?", genericQueryHandler },
                { "PWR?", pwrQueryHandler },
                { "TMP?", genericQueryHandler },
                { "RST", genericCommandHandler },
                { "TRGIMM", genericCommandHandler },
                { "NITRGIMM", genericCommandHandler },
                { "CHOLD", genericCommandHandler },
                { "CHOLD?", genericQueryHandler },
                { "RDBUF", genericQueryHandler },
                { "AVGTYP", genericCommandHandler },
                { "AVGTYP?", genericQueryHandler },                
                { "BUFFER_READ_FULL", genericQueryHandler },
                { "BUFFER_SIZE", genericCommandHandler },
                { "BUFFER_SIZE?", genericQueryHandler },
                { "BUFFER_STATE", genericCommandHandler },
                { "BUFFER_STATE?", genericQueryHandler },
                { "CHAPERT", genericCommandHandler },
                { "CHAPERT?", genericQueryHandler },
                { "IDNFPGA?", genericQueryHandler },
                { "SETRNG", genericCommandHandler },
                { "SETRNG?", genericQueryHandler },
                { "START", genericCommandHandler },
                { "ZERO", genericCommandHandler },
                { "CHMOD", genericCommandHandler },
                { "CHMOD?", genericQueryHandler },
                { "SCOPEPARAMS", genericCommandHandler },
                { "SCOPEPARAMS?", genericQueryHandler },
                { "TRGSRC", genericCommandHandler },
                { "TRGSRC?", genericQueryHandler },
                { "TRGLVL", genericCommandHandler },
                { "TRGLVL?", genericQueryHandler },
                { "TRGARMTYP", genericCommandHandler },
                { "TRGARMTYP?", genericQueryHandler },
                { "TRGDLY", genericCommandHandler },
                { "TRGDLY?", genericQueryHandler },
                { "TRGNOISE", genericCommandHandler },
                { "TRGNOISE?", genericQueryHandler },
                { "TRGEDG", genericCommandHandler },
                { "TRGEDG?", genericQueryHandler },
                { "TRGHYST", genericCommandHandler },
                { "TRGHYST?", genericQueryHandler },
                { "GATEPARAMS", genericCommandHandler },
                { "GATEPARAMS?", genericQueryHandler },
                { "GENABLE", genericCommandHandler },
                { "GENABLE?", genericQueryHandler},
                { "GATEVALUES", genericCommandHandler },
                { "GATEVALUES?", genericQueryHandler },
                { "CWDUTY", genericCommandHandler },
                { "CWDUTY?", genericQueryHandler },
                { "STATUS?", genericQueryHandler },
                { "CWREL", genericCommandHandler },
                { "CWREL?", genericQueryHandler },                
                { "STOP", genericCommandHandler },
                { "AUTOAVG", genericCommandHandler },
                { "AUTOAVG?", genericQueryHandler },
                { "AUTOAVGSRC", genericCommandHandler },
                { "AUTOAVGSRC?", genericQueryHandler },
                { "AUTOAVGRES", genericCommandHandler },
                { "AUTOAVGRES?", genericQueryHandler },
                { "ENHMOD", genericCommandHandler },
                { "ENHMOD?", genericQueryHandler },
                { "CALDATE", genericQueryHandler },
                { "SAVE", genericCommandHandler },
                { "RECALL", genericCommandHandler },
                { "DELETE", genericCommandHandler },

                { "TSLTPARAMS", genericCommandHandler },
                { "TSLTPARAMS?", genericQueryHandler },
	            { "CALREV?" , genericQueryHandler },
                { "TRGHOLDDLY", genericCommandHandler },
                { "TRGHOLDDLY?" , genericQueryHandler },
                { "LOADLIST" , genericCommandHandler },
                { "LISTSTART" , genericCommandHandler },

                { "RESTORECAL" , genericCommandHandler },
                { "STEPDETECT" , genericCommandHandler },
                { "STEPDETECT?" , genericQueryHandler },
                { "EAVG" , genericCommandHandler },
                { "EAVG?" , genericQueryHandler },
                { "EHK", genericCommandHandler },
                { "EHK?", genericQueryHandler },
                { "ETMP?", genericQueryHandler },
                { "LOAD_CAL_HEADER", genericCommandHandler },
                { "MA", genericCommandHandler },
                { "MB", genericCommandHandler },
                { "MC", genericCommandHandler },
                { "MABC", genericCommandHandler },
                { "MABCT", genericCommandHandler },
                { "PERF_ALLADC?", genericQueryHandler },
                { "PERF_ALLVOLTAGE?", genericQueryHandler },
                { "PERF_MODE?", genericQueryHandler },
                { "PERF_PARSE", genericQueryHandler },
                { "PERF_POWERCALC?", genericQueryHandler },
                { "PERF_SAMPLE?", genericQueryHandler },
                { "UNITTEST_CALCULATELINEARITYFACTOR", genericQueryHandler },
                { "UNITTEST_FREQINTERPOLATE", genericQueryHandler },
                { "UNITTEST_PARSER", genericQueryHandler },
                { "UNITTEST_TEMPERATUREINTERPOLATE", genericQueryHandler },
                { "UNITTEST_VOLTCALC", genericQueryHandler },
                { "FPGA_TEMPERATURE?", genericQueryHandler },
                { "FPGA_VCCINT?", genericQueryHandler },
                { "FPGA_VCCAUX?", genericQueryHandler },
                { "FPGA_VCCBRAM?", genericQueryHandler },
                { "TRIGSTART", genericQueryHandler },
                { "REGRD", genericQueryHandler },
                { "REGWR", genericCommandHandler },
                { "LED", genericCommandHandler },
                { "SPIMEMTST", genericQueryHandler },
                { "ALLTMP?", genericQueryHandler },
                { "UNITTEST_TRMSPOWERCALC", genericQueryHandler },
                { "UNITTEST_REPEATAVG", genericQueryHandler },
                { "PERF_APERTURE", genericQueryHandler },
                { "UNITTEST_BIT0_BIT1_ERROR_STATUS", genericQueryHandler },
                { "UNITTEST_BIT5_ERROR_STATUS", genericQueryHandler },
                { "INTERNAL_TRIGGER_SAMPLES?", genericQueryHandler },
                { "EXTERNAL_TRIGGER_SAMPLES?", genericQueryHandler },
                { "PERF_SCOPE_CT?", genericQueryHandler },
                { "DETECTOR_MODE", genericCommandHandler },
                { "DETECTOR_MODE?", genericQueryHandler },
                { "REBOOT", genericCommandHandler },
                { "LOADFACCAL", genericCommandHandler },
                { "UPDATE", genericCommandHandler },

                { "PWRMODE", pwrModeCommandHandler },
                { "PWRMODE?", genericQueryHandler },
                { "SPAN", genericCommandHandler },
                { "SPAN?", genericQueryHandler },
                { "ACQMODE", genericCommandHandler },
                { "ACQMODE?", genericQueryHandler },
                { "RES", genericCommandHandler },
                { "RES?", genericQueryHandler },
                { "AMP", genericCommandHandler },
                { "AMP?", genericQueryHandler },
                { "THRESHSTATE", genericCommandHandler },
                { "THRESHSTATE?", genericQueryHandler },
                { "THRESH", genericCommandHandler },
                { "THRESH?", genericQueryHandler },
                { "PEAKCNT", genericCommandHandler },
                { "PEAKCNT?", genericQueryHandler },
                { "PEAKS?", peaksQueryHandler }
            };
        }
        /// <summary>
        /// Has an empty body, so the calls to it throughout the class produce no output.
        /// </summary>
        private void debugPrint(string msg)
        {
        }
 
        /// <summary>
        /// Reports success for any path and timeout; no connection state is kept.
        /// </summary>
        public bool Open(string devicePathName, UInt32 timeoutMilliseconds)
        {
            debugPrint("Open()");
            return true;
        }
 
        /// <summary>
        /// Replaces the caller's list with one fixed device path and always returns true.
        /// </summary>
        public bool Find(ref List<string> devicePathName)
        {
            debugPrint("Find()");
            devicePathName.Clear();
            devicePathName.Add(@"\\?\usb#vid_0b5b&pid_ff86#0000307#{761ed34a-ccfa-416b-94bb-33486db1f5d5}");
            return true;
        }
 
        public void Close()
        {
            debugPrint("Close()");
        }

        public String ReadLine()
        {
            debugPrint("ReadLine()");
            // Queue.Dequeue throws InvalidOperationException when no reply is pending, so a
            // ReadLine without an earlier WriteLine throws instead of blocking.
            return responseQ.Dequeue();
        }

        public String ReadString()
        {
            debugPrint("ReadString()");
            // Always returns an empty string; replies are only reachable through ReadLine.
            return "";
        }
 
        public bool Write(Byte[] dataToSend)
        {
            debugPrint("Write(Byte[])");
            // Returns true without queuing a reply; only WriteLine drives the simulated command
            // set.
            return true;
        }
 
        public bool Write(String dataToSend)
        {
            debugPrint("Write(String)");
            // Returns true without queuing a reply; only WriteLine parses commands.
            return true;
        }

        public bool WriteLine(String dataToSend)
        {
            debugPrint("WriteLine()");
            String cmd;
            String[] args;
            // "TRGLVL -10.5" becomes cmd "TRGLVL" and args ["-10.5"]; "PWR?" becomes cmd "PWR?"
            // with no args.
            extractCommandAndParameters(dataToSend, out cmd, out args);
            if (commandHandlers.ContainsKey(cmd))
            {
                // Each registered handler queues its own reply and returns true, which becomes
                // WriteLine's result.
                return commandHandlers[cmd](cmd, args);
            }
            else
            {
                // Unknown commands still queue a reply, so the caller's next ReadLine gets "BAD
                // CMD" and stays in step with its writes.
                responseQ.Enqueue(Response.BAD_CMD);
                return true;
            }
        }
 
        public bool ReadOnePacket(UInt32 maxTransferBytes, ref Byte[] data, ref UInt32 bytesRead)
        {
            debugPrint("ReadOnePacket()");
            // Returns true but leaves data and bytesRead unchanged.
            return true;
        }
 
        public UInt32 ReadPacket(ref String data)
        {
            debugPrint("ReadPacket()");
            // Reports zero bytes read and leaves data unchanged.
            return 0;
        }

        // Extract the command and its parameters from the command string.
        private void extractCommandAndParameters(String inputStr, out String command, out String[] parameters)
        {
            // The first space separates the command from its arguments, so "SCOPEPARAMS 20.000,
            // 200" gives command "SCOPEPARAMS" and parameters ["20.000", "200"] after trimming.
            if (inputStr.IndexOf(' ') != -1)
            {
                command = inputStr.Substring(0, inputStr.IndexOf(' ')).Trim();
                // Takes everything after the first space. A trailing space, as in "AVGCNT ",
                // yields one empty parameter, which the integer check then rejects.
                string paramString = inputStr.Substring(inputStr.IndexOf(' ')+1,inputStr.Length - inputStr.IndexOf(' ')-1);
                parameters = paramString.Split(',');
                for (int i = 0; i < parameters.Length; i++)
                {
                    parameters[i] = parameters[i].Trim();
                }
            }
            else
            {
                // With no space the whole input is the command as given, untrimmed, so it must
                // match a handler key exactly.
                command = inputStr;
                parameters = new String[] { };
            }
        }

        private bool genericCommandHandler(string cmd, String[] args)
        {
            debugPrint("genericCommandHandler()");
            // Commands with limits take the checked path; the rest, such as START or GATEPARAMS,
            // are accepted with any number of arguments.
            if (commandParamLimits.ContainsKey(cmd))
            {
                // Multi-value input is rejected here: "AVGCNT 5, 6" gives ERR and leaves AVGCNT?
                // unchanged.
                if (args.Length != 1)
                {
                    responseQ.Enqueue(Response.ERR);
                    return true;
                }
                if (commandParamLimits[cmd].validate(args[0]))
                {
                    responseQ.Enqueue(Response.OK);
                    // With one argument the join is just that argument, so "BUFFER_STATE on"
                    // stores "on" verbatim for BUFFER_STATE? to return.
                    rememberedSettings[cmd + "?"] = String.Join(", ", args);
                }
                else
                {
                    responseQ.Enqueue(Response.ERR);
                }
            }
            else
            {
                // Unchecked commands always succeed. The stored key is cmd plus '?' even when no
                // such query is registered, so "RST" stores "RST?" as "" and "GATEPARAMS 1, 2, 3,
                // 4" stores "1, 2, 3, 4".
                responseQ.Enqueue(Response.OK);
                rememberedSettings[cmd + "?"] = String.Join(", ", args);
            }
            return true;
        }

        /// <summary>
        /// A key that is not yet in rememberedSettings gets the ERR reply. For queries that are
        /// not pre-seeded, such as CHOLD? or EAVG?, the
        /// matching set command must come first. Non-"?" query keys such as RDBUF and CALDATE are
        /// read under their own names.
        /// </summary>
        private bool genericQueryHandler(string cmd, String[] args)
        {
            debugPrint("genericQueryHandler()");
            String value;
            // Query arguments are not used; the reply is the stored text exactly as last set or
            // seeded.
            responseQ.Enqueue(rememberedSettings.TryGetValue(cmd, out value) ? value : Response.ERR);
            return true;
        }

        /// <summary>
        /// Follows the same "0"/"1" rule as the PWRMODE limits entry, but also updates powerMode,
        /// which pwrQueryHandler reads.
        /// </summary>
        private bool pwrModeCommandHandler(string cmd, String[] args)
        {
            debugPrint("pwrModeCommandHandler()");
            // Anything but exactly one argument gives ERR and leaves both powerMode and PWRMODE?
            // unchanged.
            if(args.Length != 1)
            {
                responseQ.Enqueue(Response.ERR);
                return true;
            }
            if(args[0].Equals("0"))
            {
                // "PWRMODE 0" selects Peak and stores "0" for PWRMODE? to return.
                powerMode = PowerMode.Peak;
                responseQ.Enqueue(Response.OK);
                rememberedSettings[cmd + "?"] = args[0];
            }
            else if(args[0].Equals("1"))
            {
                // "PWRMODE 1" selects Channel, so later PWR? queries reply "-89.99" instead of
                // "-99.99".
                powerMode = PowerMode.Channel;
                responseQ.Enqueue(Response.OK);
                rememberedSettings[cmd + "?"] = args[0];
            }
            else
            {
                responseQ.Enqueue(Response.ERR);
            }
            return true;
        }

        private bool pwrQueryHandler(string cmd, String[] args)
        {
            debugPrint("pwrQueryHandler()");
            // The reply depends only on powerMode; the "PWR?" entry in rememberedSettings is never
            // read here.
            switch(powerMode)
            {
                case PowerMode.Peak:
                    responseQ.Enqueue("-99.99");
                    break;
                case PowerMode.Channel:
                    responseQ.Enqueue("-89.99");
                    break;
                default:
                    break;
            }
            return true;
        }

        private bool peaksQueryHandler(string cmd, String[] args)
        {
            debugPrint("peaksQueryHandler()");
            // Reads the stored reply strings directly, so "THRESHSTATE on" or other text is not
            // "0" and takes the single-peak branch.
            if (rememberedSettings["THRESHSTATE?"] == "0")
            {
                // return multiple peaks.
                String peakCnt = rememberedSettings["PEAKCNT?"];
                // PEAKCNT can only be stored after passing the 1 to 6 integer check, or from the
                // seeded "6", so nPeaks here is at least 1.
                int nPeaks = Convert.ToInt32(peakCnt);
                StringBuilder sb = new StringBuilder();
                for(int i=0;i<nPeaks;i++)
                {
                    sb.Append("2000000000,7.3,");
                }
                // Drops the comma after the last pair: with PEAKCNT? "2" the reply is
                // "2000000000,7.3,2000000000,7.3".
                sb.Remove(sb.Length - 1, 1);
                responseQ.Enqueue(sb.ToString());
            }
            else
            {
                // return a single peak
                String thresh = rememberedSettings["THRESH?"];
                // THRESH is stored only after passing the float check, or from the seeded "0.0".
                // Convert.ToSingle and ToString both use the current culture.
                float threshVal = Convert.ToSingle(thresh);
                // Reports one peak 1 dB above the stored threshold: THRESH? "-10" gives
                // "2000000000,-9".
                responseQ.Enqueue("2000000000," + (threshVal + 1.0f).ToString());
            }
            return true;
        }
    }
}
