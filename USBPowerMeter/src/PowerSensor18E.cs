/*
 * Drives a power sensor over TCP with a line-based ASCII protocol: each command goes out with a
 * trailing carriage return, and the answer is read back as text ending in a carriage return. The
 * constructor starts an asynchronous connect, and the socket callbacks Connected, SendData and
 * ReceiveData append incoming bytes to the shared Reply string. Callers block in TCPRead, polling
 * Reply until a carriage return arrives, the sensor is marked not alive, or two seconds pass.
 * CommandManager routes cmdParam requests to the setter methods, mirrors accepted values into
 * public fields and stores the command through SettingsStorage when the reply is "OK".
 * GetAllSettings, RequestPower and RequestBuffer query the sensor, and the readings from the last
 * two can be appended to a log file. TCPWrite empties Reply before each send, so a reply is only
 * matched to its command while a single command is outstanding at a time.
 */
using System;
using System.IO;
using System.Text;
using NationalInstruments.UI.WindowsForms;
using NationalInstruments.UI;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Management;
using System.Globalization;

namespace USBPowerMeter
{
    class PowerSensor18E:PowerSensor
    {
        /// <summary>
        /// Error text returned by most setters and by TCPRead when it gives up waiting; callers
        /// test replies against "OK", so this value never counts as success.
        /// </summary>
        const string APPLICATION_ERR = "A_ERR";
        /// <summary>
        /// Starts at 0.01. CMD_FREQ overwrites it whatever the sensor answered, and GetAllSettings
        /// overwrites it from FREQ?. It is written into the log file header.
        /// </summary>
        public double dFreq = 0.01;
        /// <summary>
        /// Held only in this class: SetFixedOffset sets it without sending anything, GetAllSettings
        /// resets it to 0, and the log header prints it.
        /// </summary>
        public double dOffset;
        /// <summary>
        /// Seconds between logged readings in RequestPower; 0 logs every reading.
        /// </summary>
        public int iLoggingInterval;
        /// <summary>
        /// Time of the last logged reading. It starts at the default DateTime, so the first
        /// interval check in RequestPower passes at once.
        /// </summary>
        private DateTime oldtimestamp;
        public int iUnit; // initial unig state
        /// <summary>
        /// Set by CMD_HOLD in software only; any nonzero parameter means true and no command
        /// reaches the sensor.
        /// </summary>
        public bool hold;
        public int myID;
        /// <summary>
        /// Mirrors the doubleParam of the last CMD_UNIT request. The poll methods read bDataLogging
        /// instead.
        /// </summary>
        public bool bLogging;
        /// <summary>
        /// Set to true after ZERO is sent. No code in this class sets it back to false.
        /// </summary>
        public bool bZero;
        /// <summary>
        /// 0 for a reading without an 'e' prefix; otherwise the number parsed from the STATUS?
        /// reply.
        /// </summary>
        public short status;
        /// <summary>
        /// modelNo, serialNo, moduleSerialNo and firmwareVersionNo come from ReadIDN and hold
        /// fields 1 to 4 of the comma-separated IDN reply.
        /// </summary>
        public string modelNo;
        /// <summary>
        /// serialNo keys every SettingsStorage update and prefixes the log statements, so it should
        /// be read by ReadIDN before settings are stored.
        /// </summary>
        public string serialNo;
        public string moduleSerialNo;
        public string firmwareVersionNo;
        /// <summary>
        /// Holds the IP address text passed to the constructor; set to null when the constructor's
        /// setup throws.
        /// </summary>
        public String comPort;
        /// <summary>
        /// Last request handled by CommandManager, overwritten on each call and passed to
        /// SettingsStorage.
        /// </summary>
        private MainForm.cmdParam commandStruct = new MainForm.cmdParam();
        /// <summary>
        /// Stored by CMD_TIMEOUT and reset to 10 by GetAllSettings. TCPRead waits a fixed two
        /// seconds and does not read this value.
        /// </summary>
        public int TimeOut = 10;
        /// <summary>
        /// Set to null by Dispose.
        /// </summary>
        public object strPowerLock = new object();
        /// <summary>
        /// Last mode sent or read back. GetAllSettings accepts only the CONT, TSLOT and SCOPE
        /// values from CHMOD?.
        /// </summary>
        public int mode;
        /// <summary>
        /// Slot count: the first comma field of TSLTPARAMS? in GetAllSettings, or the integerParam
        /// of CMD_TSLOTPARAMS.
        /// </summary>
        public int nSlots;
        /// <summary>
        /// Chooses the unit column of logged power: "dB" when true, "dBm" when false.
        /// GetAllSettings sets it from CWREL?, and CommandManager only ever clears it.
        /// </summary>
        public bool bRelative;
        public double dRelativeOffset;
        /// <summary>
        /// Scope period and point count, filled from the SCOPEPARAMS? reply or from the
        /// CMD_SCOPEPARAMS parameters.
        /// </summary>
        public double dblScopePeriod;
        public int NoOfPoints;
        /// <summary>
        /// Gate enable value, set by CMD_GATEENABLE whatever the reply and by GENABLE? in
        /// GetAllSettings.
        /// </summary>
        public int iGateEnable;
        /// <summary>
        /// Trigger source and delay, updated by CommandManager only when the sensor answers "OK",
        /// and by GetAllSettings.
        /// </summary>
        public int trgsrc;
        public double trgdly;
        /// <summary>
        /// Average count, auto-average setting and average type, each updated by CommandManager
        /// only after an "OK" reply; the first two are also set by GetAllSettings.
        /// </summary>
        public int nAverages;
        public int iAutoAveragetype;
        public int iAveragetype;
        /// <summary>
        /// Arm type last requested through CMD_TRIGGERARMTYPE, stored even when every attempt
        /// failed.
        /// </summary>
        public int iArmtyp;
        public bool requestPowerFlag = true;
        /// <summary>
        /// Time of the last parsed power reading, set just before RequestPower returns a value.
        /// </summary>
        DateTime lastpower = System.DateTime.Now;
        DateTime lastbuffer = System.DateTime.Now;
        /// <summary>
        /// Gate read by RequestPower and RequestBuffer before they write to sw; set only by
        /// SetDataLogging.
        /// </summary>
        private bool bDataLogging=false;
        /// <summary>
        /// Open log writer while logging is on, null after logging is turned off.
        /// </summary>
        private StreamWriter sw;

        /// <summary>
        /// Text received so far for the current command. ReceiveData appends to it on socket
        /// callback threads; TCPWrite and CleanIncomingBuffer empty it; TCPRead polls it from the
        /// caller's thread.
        /// </summary>
        public string Reply;

        double[] newCmd = new double[2];

        /// <summary>
        /// Connected socket. It is null before the connect completes and after a failed connect,
        /// ConnectionClose or Dispose.
        /// </summary>
        private Socket client;

        // Buffer for reading data
        private byte[] data = new byte[1024];

        /// <summary>
        /// Constructor that takes the portname as an argument
        /// </summary>
        /// <param name="portName"></param>
        public PowerSensor18E(String portName)
        {
            // The connect is asynchronous, so the constructor returns before the link is up.
            // IsAlive becomes true only when Connected runs successfully.
            try
            {
                // IPAddress.Parse accepts only a literal address. A host name throws
                // FormatException, and the catch then marks the sensor not alive and clears
                // comPort.
                comPort = portName;
                Socket newClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp); 
                // The sensor is reached on TCP port 23 at the given address.
                IPEndPoint iep = new IPEndPoint(IPAddress.Parse(portName), 23);
                // The socket is passed as the async state so Connected can recover it from the
                // IAsyncResult.
                newClient.BeginConnect(iep, new AsyncCallback(Connected), newClient);
            }
            catch
            {
                IsAlive = false;
                comPort = null;
            }
            
        }

        #region TCPClient methods
        /// <summary>
        /// Runs on a callback thread when the connect finishes. EndConnect rethrows any connect
        /// error, and only SocketException is caught here.
        /// </summary>
        private void Connected(IAsyncResult iar)
        {
            // client is assigned before EndConnect, so it briefly refers to the socket even when
            // the connect then fails and the catch clears it.
            client = (Socket)iar.AsyncState;
            try
            {
                client.EndConnect(iar);
                IsAlive = true;
                // A first receive is posted at once, so anything the sensor sends before the first
                // command is also appended to Reply.
                client.BeginReceive(data, 0, 1024, SocketFlags.None,
                                    new AsyncCallback(ReceiveData), client);
            }
            catch (SocketException)
            {
                // Marks the sensor not alive, so a later TCPRead returns without waiting the two
                // seconds.
                IsAlive = false;
                client = null;
            }
        }
        #endregion

        /// <summary>
        /// Close the TCP connection
        /// </summary>
        public void ConnectionClose()
        {
            // Closes the socket if one is open and then clears client; a second call finds null
            // and does nothing.
            if (client != null)
                client.Close();

            client = null;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~PowerSensor18E()
        {
            // The finalizer calls Dispose(false), which closes the socket if one is still open.
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the TCP client... very important to do this
        /// </summary>
        /// <param name="disposing"></param>
        public virtual void Dispose(bool disposing)
        {
            // Dispose never reads the disposing flag: it clears the lock object, closes and clears
            // the socket, then forces a garbage collection.
            if (strPowerLock != null)
                strPowerLock = null;

            if (client != null)
            {
                client.Close();
                client = null;
            }

            GC.Collect();
            
        }

        /// <summary>
        /// Returns a fixed model string, not the modelNo read by ReadIDN.
        /// </summary>
        public override string GetModelName()
        {
            return "MA24118AE";
        }
        /// <summary>
        /// Command dispatcher
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public String CommandManager(object msg)
        {
            // One retry budget of 10 for the whole call. The arm-type retry loops below draw on
            // it.
            int retriesLeft = 10;
            
            // An empty status is returned by cases that never set it, such as CMD_ZERO. It is not
            // "OK", so those cases do not store settings.
            String strStatus = "";

            // The cast throws InvalidCastException for anything other than a cmdParam, and
            // CommandManager does not catch it.
            commandStruct = (MainForm.cmdParam)msg;

             // Each case calls one sensor method, mirrors some parameters into fields and leaves
             // its reply in strStatus; that reply decides below whether the command is stored.
             switch (commandStruct.cmdCode)
            {
                case (uint)MainForm.CMDS.CMD_ARMTYPE:
                     strStatus = this.SetTriggerArmTyp(commandStruct.integerParam);
                     // Repeats the arm-type command until the sensor answers exactly "OK", at
                     // most 10 more times. If it never does, the last reply is returned.
                     while (strStatus != "OK" && retriesLeft-- > 0)
                     {
                         strStatus = this.SetTriggerArmTyp(commandStruct.integerParam);
                     }
                     // If no attempt returned "OK", the last reply is returned unchanged, and
                     // reset, stop and the settings update are skipped.
                     if (strStatus != "OK")
                         break;
                     // Reset and stop each wait in TCPRead, so the next command starts only after
                     // the sensor answers or two seconds pass. Their replies are dropped and the
                     // case reports "OK".
                     strStatus = SendReset();
                     strStatus = SendStop();
                     strStatus = "OK";
                    break;

                // ZERO is sent without reading any reply, so strStatus stays empty and the zero
                // request is not stored in the settings.
                case (uint)MainForm.CMDS.CMD_ZERO:
                    ZeroSensor();
                    bZero = true;
                    break;

                case (uint)MainForm.CMDS.CMD_HOLD:
                    // Any nonzero parameter turns hold on. Nothing is sent to the sensor, and the
                    // case always reports "OK".
                    if (commandStruct.integerParam == 0)
                        hold = false;
                    else
                        hold = true;
                    strStatus = "OK";
                    break;

                case (uint)MainForm.CMDS.CMD_FREQ:
                    // dFreq takes the new value even if the sensor rejected the FREQ command.
                    strStatus = this.SetFrequency(commandStruct.doubleParam);
                    dFreq = commandStruct.doubleParam;
                    break;

                case (uint)MainForm.CMDS.CMD_OFFSET:
                    // The offset is only stored locally, so this case reports "OK" unless logging
                    // the statement throws.
                    strStatus = this.SetFixedOffset(commandStruct.doubleParam);
                    break;

                case (uint)MainForm.CMDS.CMD_UPGRADE:
                    strStatus = this.SetTriggerArmTyp(3);
                    // Arm type 3 is set first and retried at most 10 more times until it is
                    // accepted. Only then is UPGRADE sent, and no reply to it is read.
                    while (strStatus != "OK" && retriesLeft-- > 0)
                    {
                        strStatus = this.SetTriggerArmTyp(3);
                    }
                    if (strStatus != "OK")
                        break;
                    // UPGRADE goes out only after arm type 3 was accepted.
                    TCPWrite("UPGRADE");
                    // Reporting "OK" makes the final check store this upgrade command through
                    // SettingsStorage.
                    strStatus = "OK";
                    break;

                case (uint)MainForm.CMDS.CMD_MODE:                 
                        // just wrapper 
                        strStatus = this.SetMode(commandStruct.integerParam);
                        // The mode field is updated even when the sensor did not accept CHMOD.
                        mode = commandStruct.integerParam;
                    break;


                case (uint)MainForm.CMDS.CMD_AUTOAVG:
                    strStatus = this.SetAutoAveraging(commandStruct.integerParam);
                    // The field changes only on "OK", so a rejected value leaves the earlier
                    // setting in place.
                    if (strStatus == "OK")
                        iAutoAveragetype = commandStruct.integerParam;
                    break;
                case (uint)MainForm.CMDS.CMD_AUTOAVGRESOLUTION:
                    strStatus = this.SetAutoAverageResolution(commandStruct.integerParam);
                    break;
                case (uint)MainForm.CMDS.CMD_AUTOAVGSORUCE:
                    strStatus = this.SetAutoAverageSource(commandStruct.integerParam);
                    break;

                case (uint)MainForm.CMDS.CMD_TSLOTPARAMS:
                    // The parameter string is sent to the sensor as given; nSlots comes from
                    // integerParam, not from that string.
                    strStatus = this.SetTslotParameters(commandStruct.stringParam);
                    nSlots = commandStruct.integerParam; // just a label for matching graph
                    break;

                case (uint)MainForm.CMDS.CMD_SCOPEPARAMS:
                    // The period and point count are copied from doubleParam and integerParam
                    // whatever the sensor replied.
                    strStatus = this.SetScopeParameters(commandStruct.stringParam);
                    dblScopePeriod = commandStruct.doubleParam;
                    NoOfPoints = commandStruct.integerParam; // just a label for matching graph
                    break;

                case (uint)MainForm.CMDS.CMD_APERTURE:
                    strStatus = this.SetApertureTime(commandStruct.doubleParam);
                    break;

                case (uint)MainForm.CMDS.CMD_DUTYCYCLE:
                    strStatus = this.SetDutyCycle(commandStruct.doubleParam);
                    break;

                case (uint)MainForm.CMDS.CMD_RELATIVENORMAL:
                    strStatus = this.SetRelativeNormalCycle(commandStruct.integerParam);
                    // Only 0 changes the local flag. A nonzero value is sent to the sensor but
                    // leaves bRelative as it was.
                    if (commandStruct.integerParam == 0)
                        bRelative = false;
                    break;

                case (uint)MainForm.CMDS.CMD_AVERAGECOUNT:
                    strStatus = this.SetAverageCount(commandStruct.integerParam);
                    if (strStatus == "OK")
                        nAverages = commandStruct.integerParam;
                    break;

                case (uint)MainForm.CMDS.CMD_AVERAGETYPE:
                    strStatus = this.SetAverageType(commandStruct.integerParam);
                    if (strStatus == "OK")               
                        iAveragetype = commandStruct.integerParam;                    
                    break;

                case (uint)MainForm.CMDS.CMD_TRIGGERSOURCE:
                    strStatus = this.SetTriggerSource(commandStruct.integerParam);
                    if (strStatus == "OK")
                        trgsrc = commandStruct.integerParam;
                    break;

               

                case (uint)MainForm.CMDS.CMD_TRIGGERLEVEL:
                    strStatus = this.SetTriggerLevel(commandStruct.doubleParam);
                    break;

                case (uint)MainForm.CMDS.CMD_TRIGGERHYST:
                    strStatus = this.SetTriggerHysteresis(commandStruct.doubleParam);
                    break;

                case (uint)MainForm.CMDS.CMD_TRIGGERNOISE:
                    strStatus = this.SetTriggerNoise(commandStruct.integerParam);
                    break;

                case (uint)MainForm.CMDS.CMD_TRIGGERARMTYPE:
                    // Each failure uses one retry before trying again. When the budget reaches 0
                    // the sensor is marked not alive and the loop stops, so at most 11 attempts
                    // are made.
                    strStatus = this.SetTriggerArmTyp(commandStruct.integerParam);
                    while (strStatus != "OK")
                    {
                        retriesLeft--;
                        strStatus = this.SetTriggerArmTyp(commandStruct.integerParam);
                        if (retriesLeft == 0)
                        {
                            IsAlive = false;
                            break;
                        }
                    }
                    // The arm type is recorded and stored here even after a failed loop; on "OK"
                    // the final check stores it a second time.
                    iArmtyp = commandStruct.integerParam;
                    SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                     break;

                case (uint)MainForm.CMDS.CMD_TRIGGERDELAY:
                    strStatus = this.SetTriggerDelay(commandStruct.doubleParam);
                    if (strStatus == "OK")
                        trgdly = commandStruct.doubleParam;
                    break;

                case (uint)MainForm.CMDS.CMD_TRIGGEREDGE:
                    strStatus = this.SetTriggerEdge(commandStruct.integerParam);
                    break;

                case (uint)MainForm.CMDS.CMD_TRIGGERFRAMELEVEL:
                    strStatus = this.SetTriggerFrameLvl(commandStruct.doubleParam);
                    break;

                case (uint)MainForm.CMDS.CMD_TRIGGERFRAMEDURATIN:
                    strStatus = this.SetTriggerFrameDuration(commandStruct.doubleParam);
                    break;

                case (uint)MainForm.CMDS.CMD_TRIGGERHOLDOFF:
                    strStatus = this.SetTriggerHoldOff(commandStruct.doubleParam);
                    break;

                case (uint)MainForm.CMDS.CMD_TRIGGERSETTLEDELAY:
                    strStatus = this.SetTriggerSettleDelay(commandStruct.doubleParam);
                    break;

                case (uint)MainForm.CMDS.CMD_UNIT:
                    // SetDataLogging opens or closes the log file. bLogging follows doubleParam,
                    // so any nonzero value sets it, although SetDataLogging acts only on 0 and 1.
                    strStatus = this.SetDataLogging(commandStruct);
                    if (commandStruct.doubleParam == 0)
                        bLogging = false;
                    else
                        bLogging = true;
                    break;
                
                case (uint)MainForm.CMDS.CMD_UNITSTATE:
                    // The unit state is stored locally and always reported as "OK"; nothing is
                    // sent.
                    strStatus = "OK";
                    iUnit = commandStruct.integerParam;
                    break;

                case (uint)MainForm.CMDS.CMD_ABORTTRIGGER:
                    // AbortTrigger returns "Again" only when it catches a TimeoutException. Any
                    // other failure returns A_ERR and skips the loop.
                    strStatus = this.AbortTrigger();
                    while (strStatus == "Again")
                    {
                        // Waits 50 ms between abort attempts and once more before returning.
                        Thread.Sleep(50);
                        this.AbortTrigger();
                    }
                        Thread.Sleep(50);
                    break;

                case (uint)MainForm.CMDS.CMD_GATEENABLE:
                    strStatus = this.GateEnable(commandStruct.integerParam);
                    iGateEnable = commandStruct.integerParam;
                    break;

                case (uint)MainForm.CMDS.CMD_GATEPARAMS:
                    strStatus = this.SetGateParams(commandStruct.stringParam);
                    break;

                case (uint)MainForm.CMDS.CMD_SENSORSTOP:
                    strStatus = this.SendStop();
                    break;

                case (uint)MainForm.CMDS.CMD_SENSORRESET:
                    strStatus = this.SendReset();
                    break;

                case (uint)MainForm.CMDS.CMD_RANGE:
                    strStatus = this.SetRange(commandStruct.integerParam);
                    break;

                case (uint)MainForm.CMDS.CMD_SAVE:
                    strStatus = this.Save(commandStruct.integerParam);
                    break;

                case (uint)MainForm.CMDS.CMD_RECALL:
                    strStatus = this.Recall(commandStruct.integerParam);
                    // Waits one second after RECALL before the next command can go out.
                    Thread.Sleep(1000);
                    break;

                case (uint)MainForm.CMDS.CMD_GETSETTINGS:
                    strStatus = this.GetAllSettings();
                    break;

                case (uint)MainForm.CMDS.CMD_TIMEOUT:
                    // The value is stored but not sent to the sensor.
                    this.TimeOut = commandStruct.integerParam; // just keep it local
                    strStatus = "OK";
                    break;

                case (uint)MainForm.CMDS.CMD_DELETESETTINGS:
                    strStatus = this.DeleteUserSettings();
                    break;

                default:
                    // An unknown command code gives this text, which is not "OK", so nothing is
                    // stored.
                    strStatus = "Default Error";
                    break;

            }
             // Only an exact "OK" is stored. Replies such as "OK\r" from SendStop, "A_ERR" or an
             // empty string leave the settings store unchanged.
             if (strStatus == "OK")
             {
                 SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
             }
            return strStatus;
        }

        public String DeleteUserSettings()
        {
            // The DELETE reply is returned as read, or "TIMED_OUT" if reading throws.
            TCPWrite("DELETE");

            String strStatus = this.ReceiveReply();

            return strStatus;
        }
        /// <summary>
        /// Function to clean all incoming buffers... for cleaning up all sorts of problems
        /// </summary>
        public void CleanIncomingBuffer()
        {
            // Empties Reply so the next read does not see text already consumed. TCPRead calls it
            // after each reply it returns.
            try
            {
                Reply = "";
            }
            catch { }
            return;
            
        }
        /// <summary>
        /// Get Settings from the sensor
        /// </summary>
        /// <returns></returns>
        public String GetAllSettings()
        {
            // Queries each setting in a fixed order: a query command, a TCPRead, a parse, then a
            // store under the matching command code. The first failure jumps to the catch and
            // leaves the earlier settings stored and the later ones untouched.
            String[] splitString;
            String tempStat="";
            // One cmdParam is reused for every setting, so fields left by an earlier query ride
            // along with later stores.
            MainForm.cmdParam myNewSetting = new MainForm.cmdParam();
            try
            {
                LogForm.LogStatement("Retrieving settings...");
                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_MODE;
                TCPWrite("CHMOD?");
                // A timed-out read returns "A_ERR", which Int32.Parse rejects. That throws, and
                // the method returns A_ERR.
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                // Any mode other than CONT, TSLOT or SCOPE is treated as a failed read, and the
                // method returns before anything is stored.
                if ((myNewSetting.integerParam != (int)MainForm.MODES.CONT) && (myNewSetting.integerParam != (int)MainForm.MODES.TSLOT)
                    && (myNewSetting.integerParam != (int)MainForm.MODES.SCOPE))
                    throw new Exception();
                SettingsStorage.UpdateMyNewSetting(myNewSetting,serialNo);
                mode = myNewSetting.integerParam;

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_APERTURE;
                TCPWrite("CHAPERT?");
                // The sensor writes '.' as its decimal point; swapping it for the local separator
                // lets Double.Parse work in any culture. For example "1.5" becomes "1,5" under a
                // comma culture and parses as 1.5.
                tempStat = TCPRead().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                myNewSetting.doubleParam = Double.Parse(tempStat);
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_DUTYCYCLE;
                TCPWrite("CWDUTY?");
                tempStat = TCPRead().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                myNewSetting.doubleParam = Double.Parse(tempStat);
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_RELATIVENORMAL;
                TCPWrite("CWREL?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                // Any nonzero CWREL? value counts as relative mode.
                bRelative = (myNewSetting.integerParam == 0) ? false : true;
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_TSLOTPARAMS;
                TCPWrite("TSLTPARAMS?");
                myNewSetting.stringParam = TCPRead();
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);
                // The slot count is the first comma field: a reply of "4,..." gives nSlots = 4. A
                // reply with no comma still parses the whole text as the count.
                splitString = myNewSetting.stringParam.Split(new Char[] { ',' });
                nSlots = Int32.Parse(splitString[0]);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_SCOPEPARAMS;
                TCPWrite("SCOPEPARAMS?");
                myNewSetting.stringParam = TCPRead();
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);
                splitString = myNewSetting.stringParam.Split(new Char[] { ',' });
                // The scope reply is "period,points". The period gets the same
                // decimal-separator swap used above.
                dblScopePeriod = Double.Parse(splitString[0].Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                // The point count is the second field: "0.002,200" gives a period of 0.002 and 200
                // points. A reply with one field throws here and ends the method.
                NoOfPoints = Int32.Parse(splitString[1]);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_FREQ;
                TCPWrite("FREQ?");
                tempStat = TCPRead().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                myNewSetting.doubleParam = Double.Parse(tempStat);
                dFreq = myNewSetting.doubleParam;
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_AVERAGECOUNT;
                TCPWrite("AVGCNT?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                nAverages = myNewSetting.integerParam;
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_AVERAGETYPE;
                TCPWrite("AVGTYP?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo); ;

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_AUTOAVG;
                TCPWrite("AUTOAVG?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);
                iAutoAveragetype = myNewSetting.integerParam;

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_AUTOAVGRESOLUTION;
                TCPWrite("AUTOAVGRES?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                // The gate parameters are stored as the raw reply text, with nothing parsed.
                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_GATEPARAMS;
                TCPWrite("GATEPARAMS?");
                myNewSetting.stringParam = TCPRead(); 
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_RANGE;
                TCPWrite("SETRNG?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_GATEENABLE;
                TCPWrite("GENABLE?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);
                iGateEnable = myNewSetting.integerParam;

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_TRIGGERSOURCE;
                TCPWrite("TRGSRC?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);
                trgsrc = myNewSetting.integerParam;

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_TRIGGERARMTYPE;
                TCPWrite("TRGARMTYP?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_TRIGGERLEVEL;
                TCPWrite("TRGLVL?");
                tempStat = TCPRead().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                myNewSetting.doubleParam = Double.Parse(tempStat);
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_TRIGGERDELAY;
                TCPWrite("TRGDLY?");
                tempStat = TCPRead().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                myNewSetting.doubleParam = Double.Parse(tempStat);
                trgdly = myNewSetting.doubleParam;
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_TRIGGERNOISE;
                TCPWrite("TRGNOISE?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_TRIGGEREDGE;
                TCPWrite("TRGEDG?");
                myNewSetting.integerParam = Int32.Parse(TCPRead());
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                // The offset is not held by the sensor, so it is reset to 0 here and stored.
                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_OFFSET;
                myNewSetting.doubleParam =  0;
                dOffset = 0;
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_TIMEOUT;
                // The timeout, and below it the unit state, are reset to fixed local values and
                // stored without any query.
                myNewSetting.integerParam = 10;
                this.TimeOut = 10;
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);

                myNewSetting.cmdCode = (uint)MainForm.CMDS.CMD_UNITSTATE;
                myNewSetting.integerParam = 0;
                iUnit = 0;
                SettingsStorage.UpdateMyNewSetting(myNewSetting, serialNo);
                


            }
            catch (Exception)
            {
                // Any exception, from a parse or a failed validation, turns into A_ERR.
                return APPLICATION_ERR;
            }
            return "OK";

        }

        /// <summary>
        /// SAVE Setup
        /// </summary>
        /// <param name="setup"></param>
        /// <returns></returns>
        public String Save(int setup)
        {
            String result;
            try
            {
                // Returns the SAVE reply as read, or A_ERR if logging or sending throws.
                LogForm.LogStatement(serialNo + ": SAVE " + setup.ToString());
                TCPWrite("SAVE " + setup.ToString());
                    result = ReceiveReply();
                    return result;
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// RECALL Setup
        /// </summary>
        /// <param name="setup"></param>
        /// <returns></returns>
        public String Recall(int setup)
        {
            try
            {
                // Setup 0 sends RST instead of RECALL and reports "OK" without reading a reply.
                // That answer stays in Reply until the next TCPWrite empties it.
                if (setup == 0)
                {
                    TCPWrite("RST");
                    return "OK";
                }

                LogForm.LogStatement(serialNo + ": RECALL " + setup.ToString());
                TCPWrite("RECALL " + setup.ToString());
                // Any other setup number is recalled, and the sensor's reply is returned as read.
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Get all factory default settings
        /// </summary>
        public void GetFactorySettings()
        {

        }

        /// <summary>
        /// IDN Query - Get's the sensor version info
        /// </summary>
        public void ReadIDN()
        {
            try
            {
                // Waits 150 ms after sending before reading. The reply is split on commas and
                // field 0 is skipped.
                SendCommand("IDN?");
                Thread.Sleep(150);
                String strTemp;
                strTemp = TCPRead();
                String[] strSplit;
                strSplit = strTemp.Split(new Char[]{','});
                // A reply with fewer than five fields throws IndexOutOfRangeException, and the
                // catch marks the sensor not alive.
                modelNo = strSplit[1];
                serialNo = strSplit[2];
                moduleSerialNo = strSplit[3];
                firmwareVersionNo = strSplit[4];

            }
            catch
            {
                IsAlive = false;
            }
            
        }

        /// <summary>
        /// Request Power
        /// </summary>
        /// <returns></returns>
        public String RequestPower()
        {
           
            try
            {
                // Reads one power value. A reply prefixed with 'e' triggers an extra STATUS? query
                // before the number is parsed.
                SendCommand("PWR?");
                
                // TCPRead already trims carriage returns, so this trim only matters if TCPRead
                // returned the raw text.
                String newPower = TCPRead().TrimEnd(new char[] { '\r' });

                // A literal "ERR" reply is treated as a timeout: the sensor is marked not alive
                // and "No Sensor" is returned.
                if ("ERR" == newPower)
                {
                    throw new System.TimeoutException();
                }
                // An empty reply makes this index throw, and the general catch returns "No
                // Sensor". With "e-12.34", status comes from STATUS? and -12.34 is parsed.
                if (newPower[0] == 'e')
                {
                    // Reply is emptied before STATUS? is sent so the status answer is read on its
                    // own.
                    Reply = "";
                    SendCommand("STATUS?");
                    String strTemp;
                    strTemp = TCPRead().TrimEnd(new char[] { '\r' });
                    // A non-numeric status reply throws FormatException, and the sensor is then
                    // reported as "No Sensor".
                    status = short.Parse(strTemp);
                    newPower = newPower.TrimStart(new char[] { 'e' });

                }
                else
                {
                    status = 0;
                }
                newPower = newPower.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                // Parses in the current culture after the separator swap, so "-12.34" reads as
                // -12.34 even where ',' is the decimal separator.
                double pwr = Double.Parse(newPower);
                // With an interval of 0 every reading is logged. Times are written without zero
                // padding, for example "9:5:7" for 09:05:07.
                if (bDataLogging && iLoggingInterval == 0)
                {
                    DateTime timestamp = System.DateTime.Now;
                    string formatstamp = timestamp.Hour + ":" + timestamp.Minute + ":" + timestamp.Second;
                    if (!bRelative)
                        LogDataPoint(formatstamp + ", " + pwr.ToString()+" ,dBm");
                    else
                        LogDataPoint(formatstamp + ", " + pwr.ToString() + " ,dB");
                    
                }
                else if (bDataLogging)
                {
                    DateTime timestamp = System.DateTime.Now;
                    TimeSpan tsp = timestamp - oldtimestamp;
                    // With a 5 s interval and the last entry at 10:00:00, a reading at 10:00:03 is
                    // skipped and one at 10:00:05 is logged and becomes the new reference.
                    if (tsp.TotalSeconds >= iLoggingInterval)
                    {
                        string formatstamp = System.DateTime.Now.Hour + ":" + System.DateTime.Now.Minute + ":" + System.DateTime.Now.Second;
                        if (!bRelative)
                            LogDataPoint(formatstamp + ", " + pwr.ToString() + " ,dBm");
                        else
                            LogDataPoint(formatstamp + ", " + pwr.ToString() +" ,dB");
                        oldtimestamp = timestamp;
                    }
                }
                lastpower = System.DateTime.Now;
                // Returns two decimals in the current culture, so -12.3456 becomes "-12.35", or
                // "-12,35" under a comma culture.
                return pwr.ToString("0.00");

            }
            catch (System.TimeoutException)
            {
                // Both failure paths mark the sensor not alive and return "No Sensor" rather than
                // throwing.
                IsAlive = false;
                LogForm.LogStatement("Power timeout!");
                return "No Sensor";
                
            }
            catch
            {
                LogForm.LogStatement("Power failure!");
                IsAlive = false;
                return "No Sensor";
            }
        }

        public String RequestBuffer()
        {
            try
            {
                // Reads a buffer with RDBUF and handles the 'e' prefix and the status exactly as
                // RequestPower does, but returns the text without parsing it.
                Reply = "";
                SendCommand("RDBUF");
                String strTemp = TCPRead().TrimEnd(new char[] { '\r' });
                // A literal "ERR" reply throws here. The catch below then marks the sensor not
                // alive and returns "No Sensor".
                if (strTemp == "ERR")
                {
                    throw new System.TimeoutException();
                }
                if (strTemp[0] == 'e')
                {
                    Reply = "";
                    SendCommand("STATUS?");
                    String strStatus;
                    strStatus = TCPRead();
                    strStatus = strStatus.TrimEnd(new char[] { '\r' });
                    status = short.Parse(strStatus);
                    strTemp = strTemp.TrimStart(new char[] { 'e' });

                }
                else
                {
                    status = 0;
                }

                // Every buffer read is logged while logging is on, with no interval check and no
                // unit column.
                if (bDataLogging)
                {
                    DateTime timestamp = System.DateTime.Now;
                    string formatstamp = timestamp.Hour + ":" + timestamp.Minute + ":" + timestamp.Second;
                    LogDataPoint(formatstamp + ", " + strTemp.ToString());
                }

                return strTemp.ToString();
            }
            catch
            {
                IsAlive = false;
                LogForm.LogStatement("Rdbuf query failure!");
                return "No Sensor";
            }
        }
        /// <summary>
        /// Set Frequency
        /// </summary>
        /// <param name="freq"></param>
        /// <returns></returns>
        public String SetFrequency(double freq)
        {
            String result;
            try
            {
                LogForm.LogStatement(serialNo + ": FREQ "+freq.ToString());
                // The value is written with '.' as the decimal point whatever the local culture,
                // so 2.5 is sent as "FREQ 2.5" even where it prints as "2,5".
                TCPWrite("FREQ " + freq.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
               
                   
                 result = ReceiveReply();
                
                    return result;

            }
            catch
            {
               return APPLICATION_ERR;

            }       
        }


        /// <summary>
        /// Set Offset
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public String SetFixedOffset(double offset)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": OFFSET " + offset.ToString());
                // Only the local offset changes; the sensor is not told.
                dOffset=offset;
                
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// SetRange
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public String SetRange(int range)
        {
            String result;
            try
            {

                LogForm.LogStatement(serialNo + ": SETRNG " + range.ToString());

                // The SETRNG reply is returned as read.
                TCPWrite("SETRNG " + range.ToString());
                 result = ReceiveReply();
                  
                    return result;
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Send Start
        /// </summary>
        /// <returns></returns>
        public String SendStart()
        {
            try
            {
                // Waits 50 ms after START and returns the raw reply. Failures give "ERROR", not
                // A_ERR.
                SendCommand("START");
                Thread.Sleep(50);
                return TCPRead();
               
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// Send Stop
        /// </summary>
        /// <returns></returns>
        public String SendStop()
        {
            try
            {
 
                SendCommand("STOP");
                // The reply gets a carriage return appended, so a plain "OK" comes back as "OK\r"
                // and does not match "OK" in CommandManager.
                Thread.Sleep(2);
                return TCPRead() + "\r";
            }
            catch
            {
                return "ERROR";
            }
        }

        public String SendReset()
        {
            try
            {
                // Sends RST and returns the reply without waiting first. Failures give "ERROR".
                SendCommand("RST");
                return TCPRead();
            }
            catch
            {
                return "ERROR";
            }
        }
        /// <summary>
        /// Send Hold
        /// </summary>
        /// <param name="chold"></param>
        /// <returns></returns>
        public String SetHold(int chold)
        {
            try
            {

                // Like SendStop, this appends a carriage return to the reply text.
                SendCommand("CHOLD " + chold.ToString());
                return TCPRead() + "\r";
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// Send Zero
        /// </summary>
        public void ZeroSensor()
        {
            try
            {

                // No reply is read. Anything the sensor sends back stays in Reply until the next
                // TCPWrite empties it.
                SendCommand("ZERO");
            }
            catch
            { }
        }

        /// <summary>
        /// Set Mode
        /// </summary>
        /// <param name="newMode"></param>
        /// <returns></returns>
        public String SetMode(int newMode)
        {
            String result;
            try
            {
                LogForm.LogStatement(serialNo + ": CHMOD " + newMode.ToString());

                // Sends the mode number; the caller decides from the reply whether to keep it.
                SendCommand("CHMOD " + newMode.ToString());
                result = ReceiveReply();
                    return result;
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public String GetMode()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CHMOD?");

                // Returns the current mode as the raw reply text, with nothing parsed.
                SendCommand("CHMOD?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }



        /// <summary>
        /// SendAutoAveraging
        /// </summary>
        /// <param name="newOnOffOnce"></param>
        /// <returns></returns>
        public String SetAutoAveraging(int newOnOffOnce)
        {
            String result;
            try
            {
                LogForm.LogStatement(serialNo + ": AUTOAVG " + newOnOffOnce.ToString());

                // Sends the auto-averaging value and returns the sensor's reply unchanged.
                SendCommand("AUTOAVG " + newOnOffOnce.ToString());
                 result = ReceiveReply();
                   return result;
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// SetAutoAverageResolution
        /// </summary>
        /// <param name="newResolution"></param>
        /// <returns></returns>
        public String SetAutoAverageResolution(int newResolution)
        {
            String result;
            try
            {
                LogForm.LogStatement(serialNo + ": AUTOAVGRES " + newResolution.ToString());

                // Sends the resolution and returns the sensor's reply unchanged.
                SendCommand("AUTOAVGRES " + newResolution.ToString());
                    result = ReceiveReply();
                    return result;
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        
        /// <summary>
        /// SetAverageSource
        /// </summary>
        /// <param name="newSource"></param>
        /// <returns></returns>
        public String SetAutoAverageSource(int newSource)
        {
            String result;
            try
            {
                LogForm.LogStatement(serialNo + ": AUTOAVGSRC " + newSource.ToString());

                // Sends the source and returns the sensor's reply unchanged.
                SendCommand("AUTOAVGSRC " + newSource.ToString());
                    result = ReceiveReply();
                    return result;
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }



        /// <summary>
        /// General Send Command
        /// </summary>
        /// <param name="str"></param>
        public void SendCommand(String str)
        {
            try
            {
                // Swallows any exception so callers go on to read, where a missing reply shows up
                // as a timed-out read.
                TCPWrite(str);
            }
            catch
            {
            }
        }

        /// <summary>
        /// General Response
        /// </summary>
        public String ReceiveReply()
        {
            try
            {
                // TCPRead reports a timeout as "A_ERR" rather than throwing, so "TIMED_OUT" comes
                // back only if an exception escapes it.
                String rep = TCPRead();
               
                return rep;
            }
            catch
            {
                return "TIMED_OUT";
            }
            
        }

        public bool CheckInputBuffer()
        {
            // Available counts the bytes already received by the socket. When there are any, a
            // receive is posted so they are appended to Reply, and the method returns true.
            if (client.Available != 0)
            {
                client.BeginReceive(data, 0, 1024, SocketFlags.None,
                                    new AsyncCallback(ReceiveData), client);
                return true;
            }
            else return false;


        }
        /// <summary>
        /// Aperture Time
        /// </summary>
        /// <param name="aperture"></param>
        /// <returns></returns>
        public string SetApertureTime(double aperture)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": CHAPERT " + aperture.ToString());
                // Sends the value with '.' as the decimal point and returns the reply read
                // directly, without the ReceiveReply wrapper.
                TCPWrite("CHAPERT " + aperture.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));

                return TCPRead();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public String GetApertureTime()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CHAPERT?");
                // Returns the aperture reply as text; GetAllSettings parses the same query itself.
                TCPWrite("CHAPERT?");
                return TCPRead();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Duty Cycle
        /// </summary>
        /// <param name="duty"></param>
        /// <returns></returns>
        public string SetDutyCycle(double duty)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CWDUTY " + duty.ToString());
                // Sends the value with '.' as the decimal point and returns the reply as read.
                TCPWrite("CWDUTY " + duty.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return TCPRead();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetDutyCycle()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CWDUTY?");
                // Returns the duty-cycle reply as text without parsing it.
                TCPWrite("CWDUTY?");
                return TCPRead();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public String SetRelativeNormalCycle(int rMode)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CWREL " + rMode.ToString());
                // Sends the relative mode number; CommandManager clears bRelative only when this
                // number is 0.
                TCPWrite("CWREL " + rMode.ToString());
                return TCPRead();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }

        /// <summary>
        /// TimeSlot Parameters
        /// </summary>
        /// <param name="tsltparams"></param>
        /// <returns></returns>
        public string SetTslotParameters(string tsltparams)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TSLTPARAMS " + tsltparams);
                // The parameter string is sent as given, with no check of its fields.
                TCPWrite("TSLTPARAMS " + tsltparams);
                
                return TCPRead();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Scope Parameters
        /// </summary>
        /// <param name="scpParams"></param>
        /// <returns></returns>
        public string SetScopeParameters(string scpParams)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": SCOPEPARAMS " + scpParams);
                // The parameter string is sent as given; the reply comes through ReceiveReply.
                TCPWrite("SCOPEPARAMS " + scpParams);
                

                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Average Count
        /// </summary>
        /// <param name="avgCnt"></param>
        /// <returns></returns>
        public String SetAverageCount(int avgCnt)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AVGCNT " + avgCnt.ToString());
                // The count is sent as an integer, so no decimal separator swap is needed.
                TCPWrite("AVGCNT " + avgCnt.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public String GetAverageCount()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AVGCNT?");
                // Returns the average count reply as text.
                TCPWrite("AVGCNT?");
                return TCPRead();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Average Type
        /// </summary>
        /// <param name="avgType"></param>
        /// <returns></returns>
        public string SetAverageType(int avgType)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": AVGTYP " + avgType.ToString());
                // Sends the average type; CommandManager keeps the value only on "OK".
                TCPWrite("AVGTYP " + avgType.ToString());
                return TCPRead();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        public string GetAverageType()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AVGTYP?");
                // Returns the average type reply as text.
                TCPWrite("AVGTYP?");
                return TCPRead();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        /// <summary>
        /// Trigger Source
        /// </summary>
        /// <param name="srcTyp"></param>
        /// <returns></returns>
        public String SetTriggerSource(int srcTyp)
        {
            String result;
            try
            {

                LogForm.LogStatement(serialNo + ": TRGSRC " + srcTyp.ToString());
                // Sends the source number; CommandManager keeps it in trgsrc only on "OK".
                TCPWrite("TRGSRC " + srcTyp.ToString());
                result = ReceiveReply();
                
                    return result;

            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerSource()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGSRC?");
                // Returns the trigger source reply as text.
                TCPWrite("TRGSRC?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        /// <summary>
        /// Trigger Level
        /// </summary>
        /// <param name="trglvl"></param>
        /// <returns></returns>
        public string SetTriggerLevel(double trglvl)
        {

            try
            {
                double dTemp = trglvl;
                LogForm.LogStatement(serialNo + ": TRGLVL " + dTemp.ToString());
                // Sends the level with '.' as the decimal point; the value is logged in the local
                // format.
                TCPWrite("TRGLVL " + dTemp.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }


        public string SetTriggerHysteresis(double trghyst)
        {

            try
            {
                double dTemp = trghyst;
                LogForm.LogStatement(serialNo + ": TRGHYST " + dTemp.ToString());
                // Sends the hysteresis with '.' as the decimal point and returns the reply.
                TCPWrite("TRGHYST " + dTemp.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        
        public string GetTriggerLevel()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGLVL?");
                // Returns the trigger level reply as text without parsing it.
                TCPWrite("TRGLVL?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerHysteresis()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGHYST?");
                // Returns the hysteresis reply as text without parsing it.
                TCPWrite("TRGHYST?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Trigger Edge
        /// </summary>
        /// <param name="trgedge"></param>
        /// <returns></returns>
        public string SetTriggerEdge(int trgedge)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGEDG " + trgedge.ToString());
                // Sends the edge number and returns the reply.
                TCPWrite("TRGEDG " + trgedge.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerEdge()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGEDG?");
                // Returns the edge reply as text.
                TCPWrite("TRGEDG?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Trigger Arm Type
        /// </summary>
        /// <param name="trgarmtyp"></param>
        /// <returns></returns>
        public string SetTriggerArmTyp(int trgarmtyp)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGARMTYP " + trgarmtyp.ToString());
                // Waits 5 ms before reading. The retry loops in CommandManager call this method
                // repeatedly until it returns "OK".
                TCPWrite("TRGARMTYP " + trgarmtyp.ToString());
                Thread.Sleep(5);
                return TCPRead();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerArmTyp()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGARMTYP?");
                // Returns the arm-type reply as text.
                TCPWrite("TRGARMTYP?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Trigger Delay
        /// </summary>
        /// <param name="trgdelay"></param>
        /// <returns></returns>
        public string SetTriggerDelay(double trgdelay)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGDLY " + trgdelay.ToString());
                // Sends the delay with '.' as the decimal point; CommandManager keeps it in trgdly
                // only on "OK".
                TCPWrite("TRGDLY " + trgdelay.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerDelay()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGDLY?");
                // Returns the delay reply as text.
                TCPWrite("TRGDLY?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        /// <summary>
        /// Trigger Frame Level
        /// </summary>
        /// <param name="trgflvl"></param>
        /// <returns></returns>
        public string SetTriggerFrameLvl(double trgflvl)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGFLEV " + trgflvl.ToString());
                // Sends the frame level with '.' as the decimal point and returns the reply.
                TCPWrite("TRGFLEV " + trgflvl.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerFrameLvl()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGFLEV?");
                // Returns the frame level reply as text.
                TCPWrite("TRGFLEV?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        /// <summary>
        /// Trigger Frame Duration
        /// </summary>
        /// <param name="trgftim"></param>
        /// <returns></returns>
        public string SetTriggerFrameDuration(double trgftim)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGFTIM " + trgftim.ToString());
                // Sends the frame duration with '.' as the decimal point and returns the reply.
                TCPWrite("TRGFTIM " + trgftim.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerFrameDuration()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGFTIM?");
                // Returns the frame duration reply as text.
                TCPWrite("TRGFTIM?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        /// <summary>
        /// Trigger HoldOff
        /// </summary>
        /// <param name="trghldoff"></param>
        /// <returns></returns>
        public string SetTriggerHoldOff(double trghldoff)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGHLDOFF " + trghldoff.ToString());
                // Sends the hold-off with '.' as the decimal point and returns the reply.
                TCPWrite("TRGHLDOFF " + trghldoff.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerHoldOff()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGHLDOFF?");
                // Returns the hold-off reply as text.
                TCPWrite("TRGHLDOFF?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Trigger SetTriggerSettleDelay
        /// </summary>
        /// <param name="trgstldly"></param>
        /// <returns></returns>
        public string SetTriggerSettleDelay(double trgstldly)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGSTLDLY " + trgstldly.ToString());
                // Sends the settle delay with '.' as the decimal point and returns the reply.
                TCPWrite("TRGSTLDLY " + trgstldly.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        public string GetTriggerSettleDelay()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGSTLDLY?");
                // Returns the settle delay reply as text.
                TCPWrite("TRGSTLDLY?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        /// <summary>
        /// Trigger Noise
        /// </summary>
        /// <param name="trgnoise"></param>
        /// <returns></returns>
        public string SetTriggerNoise(int trgnoise)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGNOISE " + trgnoise.ToString());
                // Sends the noise setting as an integer and returns the reply.
                TCPWrite("TRGNOISE " + trgnoise.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerNoise()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGNOISE?");
                // Returns the noise reply as text.
                TCPWrite("TRGNOISE?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Data Logging
        /// </summary>
        /// <param name="dataInfo"></param>
        /// <returns></returns>
        public string SetDataLogging(object dataInfo)
        {
            try
            {
                // This local cast shadows the receive buffer field named data within this method.
                MainForm.cmdParam data = (MainForm.cmdParam)dataInfo;
                
                // A value of 0 stops logging and closes the file. A value of 1 opens the file
                // named by stringParam and writes the header. Any other value changes nothing but
                // still returns "OK".
                if (data.doubleParam == 0)
                {
                    bDataLogging = false;
                    if (sw != null)
                    {
                        sw.Close();
                        sw = null;
                    }
                }

                else if (data.doubleParam == 1)
                {
                    // File.CreateText overwrites an existing file. An invalid path throws, and the
                    // method returns A_ERR with logging left off.
                    sw = File.CreateText(data.stringParam);
                    bDataLogging = true;
                    LogDataPoint("Initial setup information");
                    LogDataPoint("Sensor Model, " + modelNo);
                    LogDataPoint("Sensor Serial No, " + serialNo);
                    // The header records the frequency and offset as they are at this moment;
                    // later changes are not written to the file.
                    LogDataPoint("Frequency, " + this.dFreq + ", GHz");
                    LogDataPoint("Fixed Offset, " + this.dOffset + ", dB");
                    if (data.integerParam == 0)
                        LogDataPoint("Sample Interval, Full Speed");
                    else
                        LogDataPoint("Sample Interval, " + data.integerParam + "secs");
                    // integerParam sets the logging interval in seconds, with 0 meaning every
                    // reading.
                    iLoggingInterval = data.integerParam;
                    LogDataPoint("Any setup information is not updated during data logging.");

                }
                return "OK";

            }
            catch (System.Exception )
            {
                return APPLICATION_ERR;
            }
        }

        private void LogDataPoint(String newPwrPoint)
        {
            // Expects sw to be open. RequestPower and RequestBuffer check bDataLogging before
            // calling, and SetDataLogging sets it only after the file is created.
            sw.WriteLine(newPwrPoint);
        }

        /// <summary>
        /// Abort Trigger
        /// </summary>
        /// <returns></returns>
        public string AbortTrigger()
        {
            try
            {
                // Sends ABT and returns the reply. Only a TimeoutException gives "Again"; any
                // other exception is logged and gives A_ERR.
                TCPWrite("ABT");
                return TCPRead();
            }
            catch (System.TimeoutException )
            {
                LogForm.LogStatement("Trying to abort!");
                return "Again";
            }
            catch (System.Exception ex)
            {
                LogForm.LogStatement(ex.Message);
                return APPLICATION_ERR;
            }
        }

        public string GateEnable(int genable)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": GENABLE " + genable.ToString());
                // Sends the gate enable value; CommandManager stores it in iGateEnable whatever
                // the reply.
                TCPWrite("GENABLE " + genable.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetGateParams(string gateparams)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": GATEPARAMS " + gateparams);
                // The gate parameter string is sent as given and the reply is returned.
                TCPWrite("GATEPARAMS " + gateparams);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Encapsulate TcpWrite
        /// </summary>
        /// <param name="command"></param>
        private void TCPWrite(String command)
        {
            try
            {
                // Appends the carriage return the sensor expects and encodes the text as ASCII, so
                // any character outside ASCII is sent as '?'.
                String cmd = command + "\r";
                byte[] byData = System.Text.Encoding.ASCII.GetBytes(cmd);

                // The send is asynchronous, so this returns before the bytes leave. Callers then
                // wait for the answer in TCPRead, and the receive for that answer is posted from
                // SendData. Reply is emptied before the send, so a late reply to an earlier
                // command is discarded and the answer, however soon it comes, is kept.
                Reply = "";
                client.BeginSend(byData, 0, byData.Length, SocketFlags.None, new AsyncCallback(SendData), client);
                
            }
            catch
            {
                // Send errors are only logged. The caller then waits in TCPRead and gets A_ERR
                // after two seconds.
                LogForm.LogStatement("TCP error");
            }
        }

        /// <summary>
        /// TCP Send data
        /// </summary>
        /// <param name="iar"></param>
        private void SendData(IAsyncResult iar)
        {
            try
            {
                // client is passed as the state, so a null here means the send was started without
                // a socket.
                Socket remote = (Socket)iar.AsyncState;
                if (remote == null)
                    return;

                        // After the send completes, a receive is posted so the answer to this
                        // command gets appended to Reply.
                        int sent = remote.EndSend(iar);
                        
                        remote.BeginReceive(data, 0, 1024, SocketFlags.None,
                                        new AsyncCallback(ReceiveData), remote);
                   }        
                    catch
                    {
                       LogForm.LogStatement("TCP error");
                    }
        }

        /// <summary>
        /// TCP Receive
        /// </summary>
        /// <param name="iar"></param>
        private void ReceiveData(IAsyncResult iar)
        {
            try
            {
                Socket remote = (Socket)iar.AsyncState;
                // A socket that is already disconnected ends the receive chain without reading.
                if (!remote.Connected)
                    return;
                
                int recv = remote.EndReceive(iar);
                
                // The received bytes are appended before the zero check. A zero-byte receive means
                // the remote side closed, so the sensor is marked not alive.
                Reply += System.Text.Encoding.ASCII.GetString(data, 0, recv);
                if (recv == 0)
                {
                   
                    IsAlive = false;
                    return;
                }

                // Zeroes the bytes just consumed so no stale data stays in the shared buffer.
                for (int i = 0; i < recv; i++)
                    data[i] = 0;

                  // A new receive is posted only while no carriage return has arrived. For
                  // example, "-12.3" followed by "4\r" builds "-12.34\r" and then stops. After
                  // that, no receive is pending until SendData or CheckInputBuffer posts one.
                  if (Reply.IndexOf('\r') == -1)
                    {
                        remote.BeginReceive(data, 0, 1024, SocketFlags.None,
                                        new AsyncCallback(ReceiveData), remote);
                    }


            }
            catch
            {
                IsAlive = false;

            }

            
        }

        /// <summary>
        /// Encapsulate TCPRead
        /// </summary>
        /// <returns></returns>
        private String TCPRead()
        {
            try
            {
                // Polls every 50 ms for up to two seconds. If IsAlive turns false, the loop ends
                // at once and whatever is in Reply, possibly empty, is returned.
                DateTime now = System.DateTime.Now;
                while (Reply.IndexOf('\r') == -1 && IsAlive)
                {
                    
                    if ((System.DateTime.Now - now).TotalSeconds > 2.0)
                        return PowerSensor18E.APPLICATION_ERR;
                    Thread.Sleep(50);

                }
                
                // Takes the whole of Reply, including any text after the first carriage return.
                // Only trailing carriage returns are trimmed, so "OK\r" becomes "OK".
                String rep = Reply;

                rep = rep.TrimEnd(new char[] { '\r' });
                // Reply is emptied after the copy, so the same answer cannot be read twice.
                CleanIncomingBuffer();

                return rep;
            }
            catch
            {
                // Any exception is logged and null is returned, so a caller that parses or indexes
                // the result will then throw.
                LogForm.LogStatement("TCP error");
                return null;
            }
        }
    }
}
