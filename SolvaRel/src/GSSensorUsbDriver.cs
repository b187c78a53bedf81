/*
 * Adapts a short text command set (such as "FREQ 2.5" or "PWR?") to SCPI-style commands sent as
 * LF-terminated ASCII lines over a TCP connection to a service on localhost, and turns the replies
 * into strings that callers collect with ReadLine. Open reads the port number, connects, checks
 * the identity reply and reads the device's peak count and channel-power state into fields.
 * WriteLine then splits each input into a command token and comma-separated parameters and looks
 * the token up in commandHandlers. The handler writes one or more lines to the socket, reads and
 * checks the replies, and enqueues its result (OK, ERR or a value) on responseQ. Open must succeed
 * before WriteLine is used, and ReadLine must follow a WriteLine that queued something. peakCount,
 * savedPeakCount, powerMode and lastError carry state from one handler call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Diagnostics;

namespace SolvaRel
{   
    /// <summary>
    /// Sensor driver for USB attached sensor.
    /// </summary>
    public class GSSensorUsbDriver : ISensorDriver
    {
        #region private classes
        /// <summary>
        /// Three string constants used only as the inner keys of rbwVbwRelationMap.
        /// </summary>
        private static class ResSetting
        {
            public static string High = "10000";
            public static string Med = "300000";
            public static string Low = "3000000";
        }

        /// <summary>
        /// The codes "0" and "1" used as the outer keys of rbwVbwRelationMap.
        /// </summary>
        private static class AcqMode
        {
            public static string Low = "0";
            public static string High = "1";
        }

        /// <summary>
        /// Fixed reply texts that handlers enqueue. OK and ERR are the usual outcomes. BAD_CMD is
        /// queued by WriteLine for an unknown command. PWR_ERR and INF_ERR are queued by
        /// queryHandler_PWR when the power text cannot be parsed as a number.
        /// </summary>
        private static class Response
        {
            public static string OK = "OK";
            public static string ERR = "ERR";
            public static string BAD_CMD = "BAD CMD";
            public static string PWR_ERR = "e-99.9";
            public static string INF_ERR = "-120";
        }
        #endregion

        /// <summary>
        /// Selects the fetch query in queryHandler_PWR. Peak uses FETC:CWM? and takes the second
        /// comma field of the reply; Channel uses FETC:POW? and takes the whole reply. Open, and
        /// PWRMODE with an argument of 0 or 1, set it.
        /// </summary>
        private enum PowerMode { Peak = 0, Channel = 1 };

        /// <summary>
        /// Argument names listed in the same index order as the numeric codes that
        /// commandHandler_RES accepts (0 HIGH, 1 MED, 2 LOW).
        /// </summary>
        private static string[] ResArgs = new string[] { "HIGH", "MED", "LOW" };
        /// <summary>
        /// Argument names listed in the same index order as the numeric codes that
        /// commandHandler_ACQMODE accepts (0 LOW, 1 HIGH).
        /// </summary>
        private static string[] AcqArgs = new string[] { "LOW", "HIGH" };

        /// <summary>
        /// Device command mnemonics. Setters send them with a space and a value. Query forms either
        /// end in "?" already or get "?" appended by the caller or by genericQueryHandler.
        /// </summary>
        private const string cmd_chpStat = "CHP:STAT";
        private const string cmd_freqCent = "FREQ:CENT"; 
        private const string cmd_freqChwidth ="FREQ:CHW";
        private const string cmd_resolution = "RES";
        private const string cmd_acquisition = "ACQ:MODE";
        private const string cmd_avgStat = "AVER:STAT";
        private const string cmd_avgCount = "AVER:COUN";
        private const string cmd_fetcCwmax = "FETC:CWM?";
        private const string cmd_fetcChp = "FETC:POW?";
        private const string cmd_idn = "*IDN?";
        private const string cmd_initImm = "INIT:IMM";
        private const string cmd_initCont = "INIT:CONT";
        private const string cmd_systPres = "SYST:PRES";
        private const string cmd_rfGainStat = "POW:RF:GAIN:STAT";
        private const string cmd_calcCwmaxThrStat = "CALC:CWM:THR:STAT";
        private const string cmd_calcCwmaxThr = "CALC:CWM:THR";
        private const string cmd_calcCwmaxCount = "CALC:CWM:COUN";
        private const string cmd_calZero = "CAL:ZERO";
        private const string cmd_debSystTemp = "DEB:SYST:TEMP?";
        private const string cmd_opComplete = "*OPC?";
        private const string cmd_confChp = "CONF:CHP";
        private const string cmd_powRel = "POW:REL";
        private const string cmd_debVers = "DEB:VERS";
        private const string cmd_errorStatus = "*ESR?";
        private const string cmd_systErr = "SYST:ERR?";

        /// <summary>
        /// Error code set by queryHandler_PWR from device error messages and reported by STATUS?.
        /// It is 0 when no message text matched, or before any power reading has found error bits.
        /// </summary>
        private ushort lastError = 0;

        /// <summary>
        /// Default constructor
        /// </summary>
        public GSSensorUsbDriver()
        {
            // The client starts unconnected; Open connects it, and Close replaces it with a fresh
            // one.
            client = new TcpClient();
            incompleteCommand = new StringBuilder();
            responseQ = new Queue<string>();
            // Keys are the exact first token of a WriteLine input and are compared
            // case-sensitively by the default string comparer, so "freq" does not find "FREQ".
            // Each handler gets that token plus the trimmed parameters. "*IDN?" passes the
            // identity reply through unchanged, while "IDN?" reshapes it.
            commandHandlers = new Dictionary<string, Func<string, string[], bool>>()
            {
                { cmd_idn, queryHandler_starIDN},
                { "IDN?", queryHandler_IDN },
                { "AVGCNT", commandHandler_AVGCNT },
                { "AVGCNT?", queryHandler_AVGCNT },
                { "AVGRST", commandHandler_AVGRST },
                { "FREQ", commandHandler_FREQ },
                { "FREQ?", queryHandler_FREQ },
                { "PWR?", queryHandler_PWR },
                { "TMP?", queryHandler_TMP },
                { "RST", commandHandler_RST },
                { "TRGIMM", commandHandler_TRGIMM },
                { "CHOLD", commandHandler_CHOLD },
                { "CHOLD?", queryHandler_CHOLD },
                { "PWRMODE", commandHandler_PWRMODE },
                { "PWRMODE?", queryHandler_PWRMODE },
                { "SPAN", commandHandler_SPAN },
                { "SPAN?", queryHandler_SPAN },
                { "ACQMODE", commandHandler_ACQMODE },
                { "ACQMODE?", queryHandler_ACQMODE },
                { cmd_resolution, commandHandler_RES },
                { "RES?", queryHandler_RES },
                { "AMP", commandHandler_AMP },
                { "AMP?", queryHandler_AMP },
                { "THRESHSTATE", commandHandler_THRESHSTATE },
                { "THRESHSTATE?", queryHandler_THRESHSTATE },
                { "THRESH", commandHandler_THRESH },
                { "THRESH?", queryHandler_THRESH },
                { "PEAKS?", queryHandler_PEAKS },
                { "PEAKCNT", commandHandler_PEAKCNT },
                { "PEAKCNT?", queryHandler_PEAKCNT },
                { "CWREL", commandHandler_CWREL},
                { "CWREL?", queryHandler_CWREL},
                { "ZERO", commandHandler_ZERO},
                { "ZERO?", queryHandler_ZERO},
                { "IDNFPGA?", queryHandler_IDNFPGA},
                { "STATUS?", queryHandler_STATUS}
            };
            // Two-level lookup from an AcqMode code to a ResSetting value to a string, built once
            // per instance. The numbers are kept as strings, exactly as written here.
            rbwVbwRelationMap = new Dictionary<string, Dictionary<string, string>>()
            {
                { AcqMode.Low, new Dictionary<string, string>() { {ResSetting.High, "1000"}, {ResSetting.Med, "30000"}, {ResSetting.Low, "300000"} } },
                { AcqMode.High, new Dictionary<string, string>() { {ResSetting.High, "10000"}, {ResSetting.Med, "300000"}, {ResSetting.Low, "3000000"} } }
            };
        }

        /// <summary>
        /// The body is empty, so every diagnostic call in this class has no effect.
        /// </summary>
        private void debugPrint(string msg)
        {
        }

        /// <summary>
        /// Resets ScpiPort to the default on every call, then overrides it with the file's number
        /// if it parses and lies in range. Int32.TryParse allows leading and trailing whitespace,
        /// so a file holding "60000\r\n" gives 60000. A missing file, a read exception, text that
        /// does not parse, or a value outside the range all leave the default.
        /// </summary>
        private void readPortNumberFromFile()
        {
            ScpiPort = 59001;
            try
            {
                if (File.Exists(ScpiPortConfigFile))
                {
                    string portNumberString = File.ReadAllText(ScpiPortConfigFile);
                    int portNumberInt;
                    bool readNumOk = Int32.TryParse(portNumberString, out portNumberInt);
                    // The bounds are strict, so 0 and 65535 are both rejected; for example "65535"
                    // keeps 59001.
                    if (readNumOk && portNumberInt > 0 && portNumberInt < 65535)
                    {
                        ScpiPort = portNumberInt;
                    }
                }
            }
            catch (Exception) {}
        }



        /// <summary>
        /// Open the connection to the USB sensor.
        /// </summary>
        public bool Open(string devicePathName, uint timeoutMilliseconds)
        {
            // Always connects to localhost on the port from readPortNumberFromFile.
            debugPrint( "Open()");
            string idn;
            string peakCountString;
            bool ok;

            // Must run before connecting, because the port file can change between calls.
            readPortNumberFromFile();
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            // Retries Connect with no pause between attempts and swallows its exceptions. The
            // elapsed time is checked after each attempt, so at least one attempt is always made
            // before Open gives up and returns false.
            while (!client.Connected)
            {
                try
                {
                    client.Connect("localhost", ScpiPort);
                }
                catch
                {
                }
                if (stopWatch.ElapsedMilliseconds >= timeoutMilliseconds)
                {
                    return false;
                }
            }
            // Turns off send coalescing so that each short command line leaves at once, instead of
            // waiting to be batched with later writes.
            client.NoDelay = true; 
            client.Client.NoDelay = true;
            this.stream = this.client.GetStream();
            // The identity exchange uses 10 ms timeouts. If no reply arrives in that time,
            // readLineFromSocket catches the timeout IOException and returns an empty string,
            // which fails the comma check below and closes the connection.
            this.stream.ReadTimeout = 10;
            this.stream.WriteTimeout = 10;
            this.writeLineToSocket(GSSensorUsbDriver.cmd_idn);
            idn = this.readLineFromSocket();
            // Every later exchange waits up to the caller's timeout.
            this.stream.ReadTimeout = (int)timeoutMilliseconds;
            this.stream.WriteTimeout = (int)timeoutMilliseconds;
            // The identity reply must be comma-separated, and its second field (index 1) must be
            // one of the two model strings accepted below. For "A,B,C,D" the field checked is "B".
            if (idn.Contains(","))
            {
                string unitType = idn.Split(',')[1];
                if (unitType == "MA24507A" || unitType=="MA24510A")
                {
                    // Reads the device's current peak count into both peakCount and
                    // savedPeakCount, so that PWR? and PEAKS? start in step with the device. A
                    // reply that does not parse as an integer closes the connection.
                    this.writeLineToSocket(GSSensorUsbDriver.cmd_calcCwmaxCount + "?");
                    peakCountString = this.readLineFromSocket();
                    ok=Int32.TryParse(peakCountString, out peakCount);
                    if (ok)
                    {
                        savedPeakCount = peakCount;
                    }
                    else
                    {
                        Close();
                        return false;
                    }
                    // Channel-power state query. The reply is tested for "0" before "1", so a
                    // reply containing both characters maps to Peak. A reply containing neither
                    // closes the connection and makes Open fail.
                    this.writeLineToSocket(GSSensorUsbDriver.cmd_chpStat + "?");
                    peakCountString = this.readLineFromSocket();
                    if (peakCountString.Contains("0"))
                    {
                        this.powerMode = PowerMode.Peak;
                        return true;
                    }
                    else if (peakCountString.Contains("1"))
                    {
                        this.powerMode = PowerMode.Channel;
                        return true;
                    }
                    else
                    {
                        Close();
                        return false;
                    }
                }
                else
                {
                    Close();
                    return false;
                }
            }
            else
            {
                Close();
                return false;
            }
        }

        /// <summary>
        /// Find all USB sensors attached to the system.
        /// </summary>
        public bool Find(ref List<string> devicePathName)
        {
            debugPrint( "Find()");
            // When already connected, Find returns true with an empty list and does not probe.
            if (this.client.Connected)
            {
                debugPrint("Not executing Find() because we are already connected");
                devicePathName.Clear();
                return true;
            }
            try
            {
                devicePathName.Clear();
                // Probes with a throwaway connection to localhost on the configured port. If the
                // connection succeeds, one fixed path string is added. If it fails, the inner
                // catch leaves the list empty and the method still returns true. False comes only
                // from an exception outside the inner try, such as a null list.
                readPortNumberFromFile();
                try
                {
                    TcpClient tmpClient = new TcpClient();
                    tmpClient.Connect("localhost", ScpiPort);
                    devicePathName.Add(@"\\?\usb#vid_0b5b&pid_ff86#0000307#{761ed34a-ccfa-416b-94bb-33486db1f5d5}");
                    tmpClient.Close();
                }
                catch {}
                return true;
            }
            catch (Exception excep)
            {
                this.debugPrint(excep.Message);
                return false;
            }
        }

        /// <summary>
        /// Close the connection to the USB sensor.
        /// </summary>
        public void Close()
        {
            debugPrint("Close()");
            // A closed TcpClient cannot connect again, so a new one is created to let a later Open
            // start over. The stream field still refers to the old stream until Open assigns a new
            // one.
            if (this.client.Connected)
            {
                this.client.Close();
            }
            this.client = new TcpClient();
        }

        private string readLineFromSocket()
        {
            debugPrint("readLineFromSocket()");
            // Reads until a LF appears and returns the text before the first LF, trimmed, so
            // "1\r\n" becomes "1". Any bytes after that LF in the data already read are dropped,
            // which is why callers send one query and read its reply before sending the next.
            // Callers treat the empty string as failure. It is returned when not connected, on an
            // IOException (including a read timeout), or when a read returns 0 bytes because the
            // peer closed.
            if (this.client.Connected)
            {
                // Read until we encounter a LF
                byte[] inBuffer = new byte[256];
                string recvStr = string.Empty;
                while (!recvStr.Contains("\n"))
                {
                    int bytesRead;
                    try
                    {
                        bytesRead = this.stream.Read(inBuffer, 0, inBuffer.Length);
                    }
                    catch(IOException ioEx)
                    {
                        this.debugPrint(ioEx.Message);
                        return string.Empty;
                    }
                    if (bytesRead <= 0)
                    {
                        return string.Empty;
                    }
                    recvStr += Encoding.ASCII.GetString(inBuffer, 0, bytesRead);
                }
                recvStr = recvStr.Substring(0, recvStr.IndexOf('\n'));
                recvStr = recvStr.Trim();
                debugPrint("From socket: " + recvStr);
                return recvStr;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Expects a block header made of '#', one digit n, then n digits giving the length. For
        /// example "#3512..." gives lenOfLen 3 and traceLength 512. It then keeps reading into the
        /// same buffer until the total byte count reaches traceLength, and returns the whole
        /// 100000-byte buffer as ASCII text.
        /// </summary>
        private string readTraceFromSocket()
        {
            byte[] inBuffer = new byte[100000];
            int numBytesRead = this.stream.Read(inBuffer, 0, inBuffer.Length);
            Int32 lenOfLen = Int32.Parse(Encoding.ASCII.GetString(inBuffer, 1, 1));
            Int32 traceLength = Int32.Parse(Encoding.ASCII.GetString(inBuffer, 2, lenOfLen));
            while (numBytesRead < traceLength)
            {
                numBytesRead = numBytesRead + this.stream.Read(inBuffer, numBytesRead, inBuffer.Length - numBytesRead);
            }
            string recvStr = System.Text.Encoding.ASCII.GetString(inBuffer);
            return recvStr;
        }

        /// <summary>
        /// Appends LF and encodes the line as ASCII, so characters outside ASCII are sent as '?'.
        /// Returns false only on IOException, such as a write timeout. Before Open has assigned the
        /// stream, the Write call throws instead.
        /// </summary>
        private bool writeLineToSocket(string sendStr)
        {
            debugPrint("writeStringToSocket()");
            byte[] outData = System.Text.Encoding.ASCII.GetBytes(sendStr + "\n");
            try
            {
                this.stream.Write(outData, 0, outData.Length);
            }
            catch(IOException ioEx)
            {
                this.debugPrint(ioEx.Message);
                return false;
            }
            this.debugPrint("To Socket: " + sendStr);
            return true;
        }

        /// <summary>
        /// Sends *ESR? and parses the reply as an unsigned integer. An empty or non-numeric reply
        /// yields 0, because TryParse sets its output to 0 on failure. queryHandler_PWR masks out
        /// bit 0 of the result before deciding whether to drain the error queue.
        /// </summary>
        private uint deviceErrorState()
        {
            UInt32 retVal=0;
            this.writeLineToSocket(cmd_errorStatus);
            string retValStr=this.readLineFromSocket();
            UInt32.TryParse(retValStr, out retVal);
            return retVal;
        }

        #region ISensorDriver members
        /// <summary>
        /// Returns the next queued response to a command sent with WriteLine.
        /// </summary>
        public string ReadLine()
        {
            // Queue.Dequeue throws InvalidOperationException when the queue is empty, so call this
            // only after a WriteLine that enqueued a response. Responses come out in the order the
            // commands were written.
            debugPrint("ReadLine()");
            return this.responseQ.Dequeue();
            
        }

        /// <summary>
        /// Not supported; always returns an empty string.
        /// </summary>
        public string ReadString()
        {
            debugPrint("ReadString()");
            return "";
        }

        /// <summary>
        /// Not supported; always returns true.
        /// </summary>
        public bool Write(byte[] dataToSend)
        {
            debugPrint("Write(Byte[])");
            return true;
        }

        /// <summary>
        /// Not supported; always returns true.
        /// </summary>
        public bool Write(string dataToSend)
        {
            debugPrint("Write(String)");
            return true;
        }

        /// <summary>
        /// Translates the command and sends it to the device; the response is queued for ReadLine.
        /// </summary>
        public bool WriteLine(string dataToSend)
        {
            // Returns the handler's result. Handlers usually return true after queuing ERR for
            // malformed arguments, and false when a socket exchange fails or the device does not
            // confirm a value, so the queued text is the authoritative outcome.
            debugPrint("WriteLine()");
            string command;
            string[] parameters;
            this.extractCommandAndParameters(dataToSend, out command, out parameters);
            if(this.commandHandlers.ContainsKey(command))
            {
                return this.commandHandlers[command].Invoke(command, parameters);
            }
            else
            {
                // Unknown commands still queue a reply, which keeps each WriteLine paired with a
                // ReadLine.
                responseQ.Enqueue(GSSensorUsbDriver.Response.BAD_CMD);
                return true;
            }
        }


        /// <summary>
        /// Not supported; always returns true.
        /// </summary>
        public bool ReadOnePacket(uint maxTransferBytes, ref byte[] data, ref uint bytesRead)
        {
            debugPrint("ReadOnePacket()");
            return true;
        }


        /// <summary>
        /// Not supported; always returns 0.
        /// </summary>
        public uint ReadPacket(ref string data)
        {
            debugPrint("ReadPacket()");
            return 0;
        }

        #endregion

        /// <summary>
        /// Splits the input at its first space. Everything after that space is split on commas, and
        /// each piece is trimmed. For example "THRESH  -30 , 1" gives command "THRESH" and
        /// parameters ["-30", "1"], while "PWR?" gives an empty array. Tabs do not separate, so
        /// "FREQ\t2" becomes a single unknown command. A null input throws when Trim is called.
        /// </summary>
        private void extractCommandAndParameters(string inputStr, out string command, out string[] parameters)
        {
            inputStr = inputStr.Trim();
            if (inputStr.IndexOf(' ') != -1)
            {
                command = inputStr.Substring(0, inputStr.IndexOf(' ')).Trim();
                // The length covers everything after the first space. For "FREQ 2.5" the space is
                // at index 4, so the length is 8 - 4 - 1 = 3, giving "2.5".
                string parametersStr = inputStr.Substring(inputStr.IndexOf(' ') + 1, (inputStr.Length - inputStr.IndexOf(' ')) - 1);
                parameters = parametersStr.Split(',');
                for (int i = 0; i < parameters.Length; i++)
                {
                    parameters[i] = parameters[i].Trim();
                }
            }
            else
            {
                command = inputStr;
                parameters = new string[0];
            }
        }

        /// <summary>
        /// Makes sure the command ends in '?' and sends it followed by a space and the joined
        /// arguments. With no arguments the line ends in a space, for example "*IDN? ". The first
        /// reply line is queued unchanged; an empty reply or a failed write queues ERR and returns
        /// false.
        /// </summary>
        private bool genericQueryHandler(string cmd, string[] args)
        {
            bool retVal;
            string portResponse;
            string combinedArgs = string.Join(",", args);
            debugPrint("genericQueryHandler(" + cmd + "," + combinedArgs + ")");

            if (!cmd.EndsWith("?"))
            {
                cmd = cmd + "?";
            }

            retVal = this.writeLineToSocket(cmd + " " + combinedArgs);
            if (retVal)
            {
                portResponse = readLineFromSocket();
                if (portResponse != string.Empty)
                {
                    responseQ.Enqueue(portResponse);
                    return true;
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }
        }

        /// <summary>
        /// Sends "cmd args". When there are arguments, it also sends "cmd?" and requires the reply
        /// to equal the joined arguments exactly, with case-sensitive ordinal comparison. For
        /// example "RES HIGH" then "RES?" must read back "HIGH". With no arguments, nothing is read
        /// back and OK is queued as soon as the write succeeds.
        /// </summary>
        private bool genericCommandHandler(string cmd, string[] args)
        {
            bool retVal;
            string portResponse;

            string combinedArgs = string.Join(",", args);
            debugPrint("genericCommandHandler(" + cmd + "," + combinedArgs + ")");

            retVal = this.writeLineToSocket(cmd + " " + combinedArgs);
            if (combinedArgs != string.Empty)
            {
                // The set line and the query are both written before the single read, so the
                // device must not answer the set line itself; otherwise that answer would be read
                // in place of the query's reply.
                retVal &= this.writeLineToSocket(cmd + "?");
            }

            if (retVal)
            {
                if (combinedArgs != string.Empty)
                {
                    portResponse = readLineFromSocket();
                    if (portResponse.Equals(combinedArgs))
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.OK);
                        return true;
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.OK);
                    return true;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }
        }

        /// <summary>
        /// Queues OK without any socket traffic, whatever the command or arguments.
        /// </summary>
        private bool unsupportedCommandHandler(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("unsupportedCommandHandler(" + cmd + "," + combinedArgs + ")");
            responseQ.Enqueue(GSSensorUsbDriver.Response.OK);
            return true;
        }

        /// <summary>
        /// The argument must be one integer. A count of 1 turns averaging off and checks that the
        /// state reads back "0". A count of 2 or more turns averaging on, checks for "1", then sets
        /// the count and requires the read-back to equal the argument text exactly. For example
        /// "AVGCNT 16" sends AVER:STAT 1, AVER:STAT?, then AVER:COUN 16 and AVER:COUN?, and expects
        /// "16". A count of 0 or less queues ERR.
        /// </summary>
        private bool commandHandler_AVGCNT(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            int count;
            bool ok;
            bool retVal;
            string portResponse;

            debugPrint("commandHandler_AVGCNT(" + cmd + ", " + combinedArgs + ")");
            if(args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
            ok = Int32.TryParse(args[0], out count);
            if(ok)
            {
                // The value 1 is handled by switching averaging off rather than by writing a count
                // of 1.
                if (count == 1)
                {
                    retVal = this.writeLineToSocket("AVER:STAT 0");
                    retVal &= this.writeLineToSocket("AVER:STAT?");
                    if (retVal)
                    {
                        portResponse = readLineFromSocket();
                        if (portResponse.Equals("0"))
                        {
                            responseQ.Enqueue(GSSensorUsbDriver.Response.OK);
                            return true;
                        }
                        else
                        {
                            responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                            return true;
                        }
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else if (count >= 2)
                {
                    retVal = this.writeLineToSocket("AVER:STAT 1");
                    retVal &= this.writeLineToSocket("AVER:STAT?");
                    if (retVal)
                    {
                        portResponse = readLineFromSocket();
                        if (portResponse.Equals("1"))
                        {
                            // The count is sent as the caller typed it, not the parsed number, so
                            // the read-back comparison is against that same text.
                            retVal = this.writeLineToSocket("AVER:COUN " + args[0]);
                            retVal &= this.writeLineToSocket("AVER:COUN?");
                            if(retVal)
                            {
                                portResponse = readLineFromSocket();
                                if (portResponse.Equals(args[0]))
                                {
                                    responseQ.Enqueue(GSSensorUsbDriver.Response.OK);
                                    return true;
                                }
                                else
                                {
                                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                                    return true;
                                }
                            }
                            else
                            {
                                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                                return false;
                            }
                        }
                        else
                        {
                            responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                            return true;
                        }
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return true;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
        }

        /// <summary>
        /// Reports "1" when averaging is off and the device's count when it is on. Any state reply
        /// other than "0" or "1" queues ERR.
        /// </summary>
        private bool queryHandler_AVGCNT(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            bool retVal;
            string portResponse;

            debugPrint("queryHandler_AVGCNT(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            retVal = this.writeLineToSocket("AVER:STAT?");
            if (retVal)
            {
                portResponse = readLineFromSocket();
                if (portResponse.Equals("0"))
                {
                    responseQ.Enqueue("1");
                    return true;
                }
                else if (portResponse.Equals("1"))
                {
                    retVal = this.writeLineToSocket("AVER:COUN?");
                    if (retVal)
                    {
                        portResponse = readLineFromSocket();
                        if (portResponse != string.Empty)
                        {
                            responseQ.Enqueue(portResponse);
                            return true;
                        }
                        else
                        {
                            responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                            return false;
                        }
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }
        }

        /// <summary>
        /// Reads the averaging state, switches it the other way, then switches it back, checking
        /// each step. Whichever state it started in, it ends there again and queues OK only if all
        /// three read-backs matched.
        /// </summary>
        private bool commandHandler_AVGRST(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            bool retVal;
            string portResponse;

            debugPrint("commandHandler_AVGRST(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
            retVal = this.writeLineToSocket("AVER:STAT?");
            if (retVal)
            {
                portResponse = readLineFromSocket();
                if (portResponse.Equals("0"))
                {
                    retVal = this.writeLineToSocket("AVER:STAT 1");
                    retVal &= this.writeLineToSocket("AVER:STAT?");
                    if (retVal)
                    {
                        portResponse = readLineFromSocket();
                        if (portResponse.Equals("1"))
                        {
                            retVal = this.writeLineToSocket("AVER:STAT 0");
                            retVal &= this.writeLineToSocket("AVER:STAT?");
                            if (retVal)
                            {
                                portResponse = readLineFromSocket();
                                if (portResponse.Equals("0"))
                                {
                                    responseQ.Enqueue(GSSensorUsbDriver.Response.OK);
                                    return true;
                                }
                                else
                                {
                                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                                    return false;
                                }
                            }
                            else
                            {
                                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                                return false;
                            }
                        }
                        else
                        {
                            responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                            return false;
                        }
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else if (portResponse.Equals("1"))
                {
                    retVal = this.writeLineToSocket("AVER:STAT 0");
                    retVal &= this.writeLineToSocket("AVER:STAT?");
                    if (retVal)
                    {
                        portResponse = readLineFromSocket();
                        if (portResponse.Equals("0"))
                        {
                            retVal = this.writeLineToSocket("AVER:STAT 1");
                            retVal &= this.writeLineToSocket("AVER:STAT?");
                            if (retVal)
                            {
                                portResponse = readLineFromSocket();
                                if (portResponse.Equals("1"))
                                {
                                    responseQ.Enqueue(GSSensorUsbDriver.Response.OK);
                                    return true;
                                }
                                else
                                {
                                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                                    return false;
                                }
                            }
                            else
                            {
                                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                                return false;
                            }
                        }
                        else
                        {
                            responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                            return false;
                        }
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }
        }

        /// <summary>
        /// The single argument is in GHz and is multiplied by 10^9, then cast to UInt64, which
        /// drops any fraction of a hertz. For example "2.5" sends "FREQ:CENT 2500000000 hz" and
        /// expects "2500000000" back. A value of -1 or less makes the conversion throw
        /// OverflowException.
        /// </summary>
        private bool commandHandler_FREQ(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            decimal freq;
            bool ok;
            UInt64 freqHz;
            bool retVal;
            string portResponse;


            debugPrint("commandHandler_FREQ(" + cmd + ", " + combinedArgs + ")");
            if (args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
            ok = Decimal.TryParse(args[0], out freq);
            if (ok)
            {
                freqHz = (UInt64)(freq * 1000000000);

                retVal = this.writeLineToSocket("FREQ:CENT " + freqHz + " hz");
                retVal &= this.writeLineToSocket("FREQ:CENT?");
                if (retVal)
                {
                    portResponse = readLineFromSocket();
                    if (portResponse != string.Empty)
                    {
                        // A reply that differs from the sent value queues ERR but returns true,
                        // while an empty reply returns false.
                        if (portResponse.Equals(freqHz.ToString()))
                        {
                            responseQ.Enqueue(GSSensorUsbDriver.Response.OK);
                            return true;
                        }
                        else
                        {
                            responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                            return true;
                        }
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
        }

        /// <summary>
        /// The reply is parsed as a whole number of hertz and scaled to GHz as a float. For example
        /// "2500000000" gives "2.5". A reply that does not parse as Int64 leaves freq at 0, so "0"
        /// is queued. Float keeps about seven significant digits, so finer detail in large
        /// frequencies can be lost.
        /// </summary>
        private bool queryHandler_FREQ(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            bool retVal;
            string portResponse;
            Int64 freq;
            float freqGhz;
            debugPrint("queryHandler_FREQ(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            retVal = this.writeLineToSocket("FREQ:CENT?");
            if (retVal)
            {
                portResponse = readLineFromSocket();
                if (portResponse != string.Empty)
                {
                    Int64.TryParse(portResponse, out freq);
                    freqGhz = freq * 0.000000001f;
                    responseQ.Enqueue(freqGhz.ToString());
                    return true;
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }
        }

        /// <summary>
        /// Forces the device peak count to 1, starts one measurement, waits for operation complete,
        /// fetches the reading according to powerMode, and checks the event status for errors.
        /// peakCount records the device count, so the count is rewritten only when it is not
        /// already 1. PEAKS? later puts back savedPeakCount.
        /// </summary>
        private bool queryHandler_PWR(string cmd, string[] args)
        {
            string retValStr;
            string combinedArgs = string.Join(",", args);
            bool retVal;
            bool trueRC;
            string powerStr;
            double powerDouble;
            UInt32 deviceErrors;
            string errorMsg;

            debugPrint("queryHandler_PWR(" + cmd + ", " + combinedArgs + ")");

            if (args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            // Whatever the write results, a reply is read here, and both a successful write and a
            // reply containing "1" are needed to proceed.
            if (peakCount!=1)
            {
                retVal = this.writeLineToSocket(cmd_calcCwmaxCount + " 1");
                retVal &= this.writeLineToSocket(cmd_calcCwmaxCount + "?");
                retValStr=this.readLineFromSocket();
                if (retVal && retValStr.Contains("1"))
                {
                    peakCount = 1;
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }

            retVal = this.writeLineToSocket(cmd_initImm);
            if (!retVal)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }

            // *OPC? blocks on the device until the triggered measurement finishes. Its reply must
            // contain "1"; otherwise ERR is queued.
            retVal = this.writeLineToSocket(cmd_opComplete);
            if (retVal)
            {
                retValStr = this.readLineFromSocket();
                if (retValStr==string.Empty || !retValStr.Contains("1"))
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }

            powerStr = "";
            // In Peak mode the reading is the second comma-separated field of the FETC:CWM? reply.
            // A reply without a comma queues ERR.
            if (this.powerMode == PowerMode.Peak)
            {
                trueRC = this.writeLineToSocket(cmd_fetcCwmax);
                if (trueRC)
                {
                    retValStr = this.readLineFromSocket();
                    if (retValStr != string.Empty && retValStr.Contains(","))
                    {
                        powerStr = retValStr.Split(',')[1];
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            else
            {
                // The argument list is always empty here (checked at entry), so the line sent is
                // "FETC:POW? " and the whole reply is the reading.
                string fetcCmd = cmd_fetcChp;
                trueRC = this.writeLineToSocket(fetcCmd + " " + combinedArgs);
                if(trueRC)
                {
                    retValStr = this.readLineFromSocket();
                    if (retValStr != string.Empty)
                    {
                        powerStr = retValStr;
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            
            // An unparsable reading is answered with a fixed text and skips the error-status
            // check. Text containing "-inf" in any case queues INF_ERR; anything else queues
            // PWR_ERR. Both paths return true.
            powerDouble = 0;
            if (!Double.TryParse(powerStr, out powerDouble))
            {
                if (powerStr.ToLower().Contains("-inf"))
                {
                    // is an overload condition, probably because we are not attached to the device when
                    // we are actually initializing
                    responseQ.Enqueue(GSSensorUsbDriver.Response.INF_ERR);
                    return true;
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.PWR_ERR);
                    return true;
                }
            }

            // Bit 0 is masked off, so an event status of exactly 1 does not count as an error. For
            // example 4 & 0xfffffffe is 4, which is non-zero, so the error queue is drained, while
            // 1 & 0xfffffffe is 0, which skips it. lastError is reset only inside this branch, so
            // an earlier code survives readings whose status has no other bits set.
            deviceErrors = deviceErrorState();
            if((deviceErrors&0xfffffffe)!=0)
            {
                errorMsg = "";
                lastError = 0;
                // This reads SYST:ERR? until the device reports "no error" or a read returns
                // nothing. Each matching message
                // overwrites lastError, so the last match in the queue wins. For example, "ADC
                // overrange" followed by "Failed" leaves 0x800 (2048). Messages that match none of
                // the texts leave lastError at 0.
                do
                {
                    retVal=this.writeLineToSocket(cmd_systErr);
                    errorMsg = this.readLineFromSocket();
                    if (errorMsg.Contains("discont"))
                    {
                        lastError = 0x100;
                    }
                    if (errorMsg.Contains("VCXO"))
                    {
                        lastError = 0x200;
                    }
                    if (errorMsg.Contains("ADC overrange"))
                    {
                        lastError = 0x400;
                    }
                    if (errorMsg.Contains("Failed"))
                    {
                        lastError = 0x800;
                    }
                } while (errorMsg != string.Empty && !errorMsg.ToLower().Contains("no error"));
                // A recognised error prefixes the reading with "e", so "-12.5" is queued as
                // "e-12.5". Unrecognised messages leave the reading as it is.
                if (lastError!=0)
                {
                    responseQ.Enqueue("e" + powerStr);
                }
                else
                {
                    responseQ.Enqueue(powerStr);
                }
                return true;
            }

            responseQ.Enqueue(powerStr);
            return true;
        }

        /// <summary>
        /// Passes the device temperature query through and queues the reply unchanged.
        /// </summary>
        private bool queryHandler_TMP(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_TMP(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericQueryHandler(cmd_debSystTemp, this.emptyStringList); 
        }

        /// <summary>
        /// Presets the device through genericCommandHandler with no arguments, which queues OK as
        /// soon as the write succeeds. It then writes a fixed series of setup lines without reading
        /// replies or checking results. Only the preset's OK or ERR is queued, and the method
        /// returns true regardless.
        /// </summary>
        private bool commandHandler_RST(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_RST(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
            genericCommandHandler(GSSensorUsbDriver.cmd_systPres, this.emptyStringList);

            // Rendalor Parameters
            this.writeLineToSocket("POW:REL OFF");
            this.writeLineToSocket("CHP:STAT ON");
            this.writeLineToSocket("FREQ:CENT 35 GHz");
            this.writeLineToSocket("FREQ:CHW 1 MHz");
            this.writeLineToSocket("RES LOW");
            this.writeLineToSocket("ACQ:MODE HIGH");
            this.writeLineToSocket("INIT:CONT OFF");

            return true;
        }

        /// <summary>
        /// Triggers one measurement. No arguments are sent, so nothing is read back, and OK means
        /// only that the line was written.
        /// </summary>
        private bool commandHandler_TRGIMM(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_TRGIMM(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
            return this.genericCommandHandler(GSSensorUsbDriver.cmd_initImm, this.emptyStringList);
        }

        /// <summary>
        /// The argument is inverted before it reaches the device: CHOLD 0 sends "INIT:CONT 1" and
        /// CHOLD 1 sends "INIT:CONT 0". The device's read-back must match the inverted value. Only
        /// the exact texts "0" and "1" are accepted.
        /// </summary>
        private bool commandHandler_CHOLD(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_CHOLD(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            if(args[0].Equals("0"))
            {
                return this.genericCommandHandler(GSSensorUsbDriver.cmd_initCont, new string[] { "1" });
            }
            else if(args[0].Equals("1"))
            {
                return this.genericCommandHandler(GSSensorUsbDriver.cmd_initCont, new string[] { "0" });
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
        }

        /// <summary>
        /// Inverts the continuous-trigger state so the caller sees the hold value: a device reply
        /// of "0" is queued as "1", and "1" as "0". Any other reply queues ERR.
        /// </summary>
        private bool queryHandler_CHOLD(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_CHOLD(" + cmd + ", " + combinedArgs + ")");
            bool retVal;
            string rspStr;
            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            retVal = this.writeLineToSocket("INIT:CONT?");
            if (retVal)
            {
                rspStr = readLineFromSocket();
                if (rspStr == "0")
                {
                    responseQ.Enqueue("1");
                    return true;
                }
                else if (rspStr == "1")
                {
                    responseQ.Enqueue("0");
                    return true;
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }

            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }
        }

        /// <summary>
        /// Only a four-field identity reply is accepted. The third field is duplicated into
        /// position 3, giving five fields; for example "A,B,C,D" becomes "A,B,C,C,D". Any other
        /// field count queues ERR.
        /// </summary>
        private bool queryHandler_IDN(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_IDN(" + cmd + ", " + combinedArgs + ")");
            bool retVal;
            string portResponse;
            List<string> fields;
            retVal = this.writeLineToSocket(GSSensorUsbDriver.cmd_idn);
            if (retVal)
            {
                portResponse = readLineFromSocket();
                if (portResponse != string.Empty && portResponse.Contains(","))
                {
                    fields = portResponse.Split(',').ToList();
                    if (fields.Count == 4)
                    {
                        fields.Insert(3, fields[2]);
                        responseQ.Enqueue(string.Join(",", fields));
                        return true;
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }
        }

        /// <summary>
        /// Sends the identity query and queues the reply as the device gives it.
        /// </summary>
        private bool queryHandler_starIDN(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_starIDN(" + cmd + ", " + combinedArgs + ")");
            return this.genericQueryHandler(GSSensorUsbDriver.cmd_idn, this.emptyStringList);
        }

        /// <summary>
        /// powerMode is set before anything is sent, so it changes even if the device exchange that
        /// follows fails. The detector line is written without a read-back. The channel-power state
        /// is then set to the same "0" or "1" and verified by genericCommandHandler. Any other
        /// argument queues ERR.
        /// </summary>
        private bool commandHandler_PWRMODE(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_PWRMODE(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            if (args[0].Equals("0"))
            {
                this.powerMode = PowerMode.Peak;
                // Rendalor Parameters
                this.writeLineToSocket("DET POS");
                this.genericCommandHandler(cmd_chpStat, args); 
            }
            else if (args[0].Equals("1"))
            {
                this.powerMode = PowerMode.Channel;
                // Rendalor Parameters
                this.writeLineToSocket("DET RMS");
                return this.genericCommandHandler(cmd_chpStat, args); 
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
            }
            return true;
        }

        /// <summary>
        /// Reports the device's channel-power state as read, not the powerMode field.
        /// </summary>
        private bool queryHandler_PWRMODE(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_PWRMODE(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return genericQueryHandler(cmd_chpStat, emptyStringList);
        }

        /// <summary>
        /// Writes the set line and the query, then compares the reply with the expected value
        /// converted from GHz to whole hertz (the fraction is dropped). For example 0.001 GHz is
        /// expected as "1000000". A mismatch, an empty reply or a failed write queues ERR and
        /// returns false.
        /// </summary>
        private bool setAndCheckFreqCmd(string cmd, string query, decimal freqInGhz)
        {
            bool retVal = this.writeLineToSocket(cmd);
            retVal &= this.writeLineToSocket(query);
            if (retVal)
            {
                string reply = readLineFromSocket();
                if (reply != string.Empty)
                {
                    long freq = (long)(freqInGhz * 1000000000);
                    if (reply.Equals(freq.ToString()))
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.OK);
                        return true;
                    }
                    else
                    {
                        responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                        return false;
                    }
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }
        }

        private bool commandHandler_SPAN(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_SPAN(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
            decimal span;
            bool ok;
            ok = Decimal.TryParse(args[0], out span);
            if (ok)
            {
                // The argument text goes to the device as typed, with "ghz" attached directly, so
                // "SPAN 0.001" sends "FREQ:CHW 0.001ghz". The parsed value is used only for the
                // read-back comparison.
                return this.setAndCheckFreqCmd(cmd_freqChwidth + " " + args[0] + "ghz", cmd_freqChwidth + "?", span);
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
        }

        /// <summary>
        /// Converts the channel width from hertz to GHz through a double and then a decimal; for
        /// example "1000000" gives "0.001". A reply that does not parse as Int64 leaves Hz at 0, so
        /// "0" is queued.
        /// </summary>
        private bool queryHandler_SPAN(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_SPAN(" + cmd + ", " + combinedArgs + ")");
            bool retVal;
            string portResponse;
            Int64 Hz;
            decimal span;


            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            retVal = this.writeLineToSocket(cmd_freqChwidth + "?");
            if (retVal)
            {
                portResponse = readLineFromSocket();
                if (portResponse != string.Empty)
                {
                    Int64.TryParse(portResponse, out Hz);
                    span = (decimal)(Hz * 0.000000001);
                    responseQ.Enqueue(span.ToString());
                    return true;
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }
        }

        /// <summary>
        /// Accepts 0 or 1, or LOW or HIGH in any case, and always sends the upper-case name. The
        /// device must read back exactly "LOW" or "HIGH" for OK.
        /// </summary>
        private bool commandHandler_ACQMODE(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_ACQMODE(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            if (args[0].Equals("0") || args[0].ToUpper().Equals("LOW"))
            {
                return this.genericCommandHandler(cmd_acquisition, new string[] { "LOW" });
            }
            else if (args[0].Equals("1") || args[0].ToUpper().Equals("HIGH"))
            {
                return this.genericCommandHandler(cmd_acquisition, new string[] { "HIGH" });
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
        }

        private bool queryHandler_ACQMODE(string cmd, string[] args)
        {           
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_ACQMODE(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            // args is empty at this point, so the line sent is "ACQ:MODE? ".
            return this.genericQueryHandler(cmd_acquisition, args);
        }

        /// <summary>
        /// Accepts 0/HIGH, 1/MED or 2/LOW, with names in any case. The upper-case name is sent and
        /// must read back unchanged.
        /// </summary>
        private bool commandHandler_RES(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_RES(" + cmd + ", " + combinedArgs + ")");
            
            if(args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            if (args[0].Equals("0") || args[0].ToUpper().Equals("HIGH"))
            {
                return this.genericCommandHandler(cmd_resolution, new string[] { "HIGH" });
            }
            else if (args[0].Equals("1") || args[0].ToUpper().Equals("MED"))
            {
                return this.genericCommandHandler(cmd_resolution, new string[] { "MED" });
            }
            else if (args[0].Equals("2") || args[0].ToUpper().Equals("LOW"))
            {
                return this.genericCommandHandler(cmd_resolution, new string[] { "LOW" });
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
        }

        private bool queryHandler_RES(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_RES(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericQueryHandler(cmd_resolution, args);
        }

        /// <summary>
        /// Passes the single argument through to the gain-state command. The device must echo the
        /// same text, so "1" and "ON" are not treated as equal.
        /// </summary>
        private bool commandHandler_AMP(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_AMP(" + cmd + ", " + combinedArgs + ")");
            
            if(args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericCommandHandler(cmd_rfGainStat, new string[] { args[0] } );
        }

        private bool queryHandler_AMP(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_AMP(" + cmd + ", " + combinedArgs + ")");
            
            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericQueryHandler(cmd_rfGainStat, this.emptyStringList);
        }

        /// <summary>
        /// Passes the argument to the threshold-state command and requires the read-back to match
        /// the text exactly.
        /// </summary>
        private bool commandHandler_THRESHSTATE(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_THRESHSTATE(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericCommandHandler(cmd_calcCwmaxThrStat, args);
        }

        private bool queryHandler_THRESHSTATE(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_THRESHSTATE(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericQueryHandler(cmd_calcCwmaxThrStat, this.emptyStringList);
        }

        /// <summary>
        /// Passes the argument to the relative-power command and requires an exact-text read-back.
        /// </summary>
        private bool commandHandler_CWREL(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_CWREL(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericCommandHandler(cmd_powRel, args);
        }

        private bool queryHandler_CWREL(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_CWREL(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericQueryHandler(cmd_powRel, this.emptyStringList);
        }

        /// <summary>
        /// Sends the zeroing command with no arguments, so OK is queued as soon as the line is
        /// written, without waiting for the device to finish.
        /// </summary>
        private bool commandHandler_ZERO(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_ZERO(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericCommandHandler(cmd_calZero, this.emptyStringList);
        }

        /// <summary>
        /// Sends "CAL:ZERO? " and queues whatever the device replies.
        /// </summary>
        private bool queryHandler_ZERO(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_ZERO(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericQueryHandler(cmd_calZero, this.emptyStringList);
        }

        /// <summary>
        /// Passes the threshold value through and requires the device to read it back as the
        /// identical text.
        /// </summary>
        private bool commandHandler_THRESH(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("commandHandler_THRESH(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericCommandHandler(cmd_calcCwmaxThr, args);
        }

        private bool queryHandler_THRESH(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            debugPrint("queryHandler_THRESH(" + cmd + ", " + combinedArgs + ")");

            if(args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericQueryHandler(cmd_calcCwmaxThr, this.emptyStringList);
        }

        /// <summary>
        /// Puts the device peak count back to savedPeakCount if needed, starts one measurement,
        /// waits for operation complete, and queues the raw FETC:CWM? reply. Unlike the other query
        /// handlers, it does not check the argument count; any arguments are appended to the fetch
        /// query.
        /// </summary>
        private bool queryHandler_PEAKS(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            string retValStr;
            bool retVal;
            debugPrint("queryHandler_PEAKS(" + cmd + ", " + combinedArgs + ")");
            // a power measurement may have set the peak count to one; restore the user's peak count first
            if (peakCount!=savedPeakCount)
            {
                retVal = this.writeLineToSocket(cmd_calcCwmaxCount + " " + savedPeakCount);
                retVal &= this.writeLineToSocket(cmd_calcCwmaxCount + "?");
                retValStr=this.readLineFromSocket();
                // The check looks for the saved count's digits anywhere in the reply; a failed
                // write or a reply without them queues ERR.
                if (retVal && retValStr.Contains(savedPeakCount.ToString()))
                {
                    peakCount = savedPeakCount;
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }

            bool trueRetVal = this.writeLineToSocket(cmd_initImm);
            if (!trueRetVal)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }

            trueRetVal = this.writeLineToSocket(cmd_opComplete);
            if (trueRetVal)
            {
                retValStr = this.readLineFromSocket();
                if (retValStr == string.Empty || !retValStr.Contains("1"))
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            // genericQueryHandler handles the send, the empty-reply check and queuing the reply.
            return this.genericQueryHandler(cmd_fetcCwmax, args);
        }

        /// <summary>
        /// Parses straight into peakCount and copies the value to savedPeakCount before the device
        /// confirms it. For example "PEAKCNT 5" sets both fields to 5, sends "CALC:CWM:COUN 5" and
        /// expects "5" back. A parse failure leaves peakCount at 0, which the next PWR? treats as
        /// different from 1, so it rewrites the device count.
        /// </summary>
        private bool commandHandler_PEAKCNT(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            
            debugPrint("commandHandler_PEAKCNT(" + cmd + ", " + combinedArgs + ")");
            if (args.Length != 1)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
            bool converted=Int32.TryParse(args[0], out peakCount);
            if (!converted)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }
            savedPeakCount = peakCount;
            
            return this.genericCommandHandler(cmd_calcCwmaxCount, args);
        }

        /// <summary>
        /// Reports the device's current count. After a PWR? this is 1, even though savedPeakCount
        /// still holds the requested count until PEAKS? restores it.
        /// </summary>
        private bool queryHandler_PEAKCNT(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);

            debugPrint("queryHandler_PEAKCNT(" + cmd + ", " + combinedArgs + ")");

            if (args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            return this.genericQueryHandler(cmd_calcCwmaxCount, this.emptyStringList);
        }

        /// <summary>
        /// Queues the third comma field of the version reply. The reply is read before the write
        /// result is checked. A reply with fewer than three fields, or a failed write, queues ERR.
        /// </summary>
        private bool queryHandler_IDNFPGA(string cmd, string[] args)
        {
            string combinedArgs = string.Join(",", args);
            bool retVal;
            string portResponse;
            string[] fields;
            debugPrint("queryHandler_IDNFPGA(" + cmd + ", " + combinedArgs + ")");

            if (args.Length != 0)
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return true;
            }

            retVal = this.writeLineToSocket(GSSensorUsbDriver.cmd_debVers + "?");
            portResponse = readLineFromSocket();
            if (retVal)
            {
                fields = portResponse.Split(',');
                if (fields.Length >= 3)
                {
                    responseQ.Enqueue(fields[2]);
                    return true;
                }
                else
                {
                    responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                    return false;
                }
            }
            else
            {
                responseQ.Enqueue(GSSensorUsbDriver.Response.ERR);
                return false;
            }
        }
        /// <summary>
        /// Queues lastError in decimal, for example "2048" after a "Failed" message, without any
        /// device traffic and whatever the arguments.
        /// </summary>
        private bool queryHandler_STATUS(string cmd, string[] args)
        {
            responseQ.Enqueue(""+lastError);
            return true;
        }
        #region member variables
        /// <summary>
        /// Replaced by Close. stream is assigned only in Open, so it stays null until the first
        /// Open.
        /// </summary>
        private TcpClient client;
        private NetworkStream stream;
        private Dictionary<string, Func<string, string[], bool>> commandHandlers;
        private Dictionary<string, Dictionary<string, string>> rbwVbwRelationMap;
        private Queue<string> responseQ;
        /// <summary>
        /// peakCount is the device peak count as last set or confirmed by this driver.
        /// savedPeakCount is the count last requested through PEAKCNT or read in Open. PWR? forces
        /// the first to 1, and PEAKS? restores it from the second.
        /// </summary>
        private int peakCount = 1;
        private int savedPeakCount = 1;
        private string[] emptyStringList = new string[0];
        private StringBuilder incompleteCommand;
        /// <summary>
        /// Chosen in Open from the channel-power state and changed by PWRMODE; it decides which
        /// fetch path queryHandler_PWR takes.
        /// </summary>
        private PowerMode powerMode;
        /// <summary>
        /// The port file lives under the user's Personal folder, at a fixed subpath joined with
        /// backslashes.
        /// </summary>
        private string ScpiPortConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Anritsu\DeviceMonitor\port.txt";
        /// <summary>
        /// readPortNumberFromFile resets this to the same default before reading the file.
        /// </summary>
        private int ScpiPort = 59001;
        #endregion
    }
}
