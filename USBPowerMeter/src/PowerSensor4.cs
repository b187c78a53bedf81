/*
 * Drives one power sensor over a serial port using line-based text commands. Most setters write
 * one command, read one reply line and return that reply, so callers can compare it with "OK". The
 * expected order is: construct with a port name, call SerialConnectionOpen, call ReadIDN to learn
 * the serial number, then call GetAllSettings to copy the device's modes into fields. The serial
 * number prefixes every log line and is the key for stored settings. After that, CommandManager
 * routes each command to a setter and saves the ones that succeed, while RequestPower polls
 * readings, applies relative references and appends rows to the CSV file opened by SetDataLogging.
 * The mode fields iForwardMode and iReverseMode are set by both the command path and the query
 * path, and they decide how RequestPower picks and labels readings.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace USBPowerMeter
{
    class PowerSensor4 : PowerSensor
    {

        /// <summary>
        /// Returned by the setters when writing to the port throws, including when
        /// serialPortControl is null. It never equals "OK", so CommandManager then skips saving the
        /// setting.
        /// </summary>
        private const String APPLICATION_ERR = "A_ERR";

        // to share with other objects
        public int myID;
        /// <summary>
        /// Filled by ReadIDN from the identity reply and written into the data log header.
        /// </summary>
        public string modelNo;
        /// <summary>
        /// Set by ReadIDN. It prefixes every LogForm line and is the key under which
        /// SettingsStorage saves this sensor's settings; it stays null until ReadIDN succeeds.
        /// </summary>
        public string serialNo;
        private string moduleSerialNo;
        public string firmwareVersionNo;
        public string comPort;
        /// <summary>
        /// Created but not opened by the constructor. SerialConnectionOpen (on failure),
        /// SerialConnectionClose and Dispose set it to null, after which port calls throw and most
        /// wrappers return an error string.
        /// </summary>
        public System.IO.Ports.SerialPort serialPortControl;
        /// <summary>
        /// Written only by the background close retry in CloseSerialOnExit and returned by
        /// SerialConnectionClose.
        /// </summary>
        private Boolean ok = false;
        public Boolean bOffsetTableApplied;
        public string sCwDutyCycle;
        public bool bLogging;
        public object strPowerLock = new object();
        /// <summary>
        /// Fifteen frequency/offset pairs filled by ApplyOffsetTable. Index x in both arrays
        /// belongs to the same table row.
        /// </summary>
        public double[] freqArray = new double[15];
        public double[] offsetArray = new double[15];
        /// <summary>
        /// True after CMD_QUERYLAT selected the LAT command, false after it selected HAT.
        /// </summary>
        public Boolean blat = true;
        /// <summary>
        /// Set once a ZERO command has gone out through CommandManager; nothing in this class
        /// clears it.
        /// </summary>
        public Boolean bZero;
        /// <summary>
        /// Parsed reply to STATUS? when the last PWR? reply started with 'E' or 'e'; 0 after any
        /// other PWR? reply.
        /// </summary>
        public Int16 status;
        /// <summary>
        /// The last command handed to CommandManager; it is what gets saved when the reply is "OK".
        /// </summary>
        private MainForm.cmdParam commandStruct;
        /// <summary>
        /// When set, RequestPower subtracts dRelativePower from the forward reading and logs the
        /// result in dB.
        /// </summary>
        public Boolean bForwardRelative;
        public Boolean bReverseRelative;
        public double dRelativeOffset;
        /// <summary>
        /// Reference readings captured by CMD_REL_MODE from the last answer and reverseanswer. A
        /// value of exactly 0 counts as "not captured yet".
        /// </summary>
        public double dRelativePower;
        public double dRelativeReversePower;
        /// <summary>
        /// Last forward and second values parsed by RequestPower, after relative subtraction.
        /// CMD_REL_MODE captures its references from these.
        /// </summary>
        public double answer;
        public double reverseanswer;
        /// <summary>
        /// True while a log file is open through SetDataLogging. RequestPower clears it if writing
        /// a row throws.
        /// </summary>
        private Boolean bDataLogging;
        public double dOffset;
        /// <summary>
        /// Seconds between logged rows; 0 logs every reading.
        /// </summary>
        public int iLoggingInterval;
        /// <summary>
        /// Time of the last interval row. It starts at DateTime.MinValue, so the first reading of
        /// the first logging session is written at once.
        /// </summary>
        private DateTime oldtimestamp;
        public int iUnit;
        /// <summary>
        /// Changed only when the device accepts PWRMODE.
        /// </summary>
        public int iPowerMode;
        public Boolean bPowerAll;
        /// <summary>
        /// Forward and reverse measurement modes. The numbering matches the labels written by
        /// CommandManager and SetDataLogging: forward 1 to 6, reverse 1 to 4.
        /// </summary>
        public int iForwardMode;
        public int iReverseMode;
        /// <summary>
        /// Video bandwidth selector 0, 1 or 2, as labelled in the log header.
        /// </summary>
        public int iVideoBW;

        //BB related
        public double dFreq = 0.4;
        /// <summary>
        /// Writer for the data log file. It is null until logging is switched on and again after it
        /// is switched off.
        /// </summary>
        private StreamWriter sw;
        //end
        public int nAverages = 1;
        public int CurrentAvgCount = 1;
        public double dCCDFThreshold = 30;
        public int TimeOut = 10;              // max wait for averaging
        /// <summary>
        /// Cleared by CMD_POWER_SEND with integerParam 1 and set by any other value.
        /// </summary>
        public Boolean requestPowerFlag = true;
        /// <summary>
        /// Refreshed after each RequestPower that parses a reading.
        /// </summary>
        DateTime lastpower = System.DateTime.Now;
        DateTime lastbuffer = System.DateTime.Now;

        /// <summary>
        /// Builds the port object with the given name and default settings apart from ReadTimeout.
        /// It does not open the port, so SerialConnectionOpen has to follow. If the SerialPort
        /// constructor throws, the sensor is marked dead and the port is left null.
        /// </summary>
        public PowerSensor4(String portName)
        {
            // save this for the destructor's sake
            try
            {
                serialPortControl = new System.IO.Ports.SerialPort(portName);

                // Every ReadLine in this class waits up to 3000 ms before throwing
                // TimeoutException. ReceiveReply turns that into "TIMED_OUT" and RequestPower
                // turns it into "No Sensor".
                serialPortControl.ReadTimeout = 3000;

                comPort = portName;

                // this sensor is now alive, and will be constructed in the 
                // MainForm class.
                IsAlive = true;

                //BBStuff
                for (int i = 0; i < 15; i++)
                {
                    // Starts with an empty offset table, the same state ApplyOffsetTable leaves
                    // for an empty string.
                    freqArray[i] = 0;
                    offsetArray[i] = 0;
                }

            }
            catch
            {
                serialPortControl = null;
                IsAlive = false;
            }
        }
        /// <summary>
        /// Leaves the port null, so every command method falls into its error return until a port
        /// is assigned.
        /// </summary>
        public PowerSensor4()
        {
            //default constructor
        }

        /// <summary>
        /// Dispose does not read its flag, so this closes the port exactly as an explicit Dispose
        /// call would.
        /// </summary>
        ~PowerSensor4()
        {
            // the GC gets this later than the superclass, so some vars 
            // may already be gone and we have to check for null.
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes and drops the port and the lock object, then forces a garbage collection. A
        /// second call skips the close because the port is checked for null first.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            strPowerLock = null;
            if (null != serialPortControl)
            {
                serialPortControl.Close();
                serialPortControl = null;
            }
            GC.Collect();
        }

        // subclass this to label its capabilities
        public override String GetModelName()
        {
            // RequestPower compares this value with two model strings to choose between the
            // vector-sensor path and the plain path.
            return "MA24105A";
        }

        /// <summary>
        /// Casts msg to cmdParam; a different type throws InvalidCastException, which is not caught
        /// here. It then runs the matching device call or field update and returns the reply
        /// string. Only a reply of exactly "OK" makes SettingsStorage record the command under
        /// serialNo. Cases that leave rtn empty, such as CMD_ZERO, CMD_POWERALL or an unknown code,
        /// save nothing and return "".
        /// </summary>
        public String CommandManager(object msg)
        {
            String rtn = "";
            MainForm.cmdParam cmdRecd;

            cmdRecd = (MainForm.cmdParam)msg;
            commandStruct = cmdRecd;
            switch (commandStruct.cmdCode)
            {
                case (uint)TabFormCommands.CommandCodes.CMD_RESET:
                    // The reset reply is overwritten, so this case returns whatever the STOP reply
                    // is.
                    rtn = SendReset();
                    rtn = SendStop();
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_QUERYLAT:
                    // Any value other than 1 selects HAT. The replies of both commands are
                    // discarded and the case always reports "OK".
                    if (commandStruct.integerParam == 1)
                    {
                        SetLAT();
                        blat = true;
                    }
                    else
                    {
                        SetHAT();
                        blat = false;
                    }
                    rtn = "OK";
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_FREQ:
                    rtn = SetFrequency(commandStruct.doubleParam);
                    // dFreq, which goes into the log header, changes only when the device accepts
                    // the frequency.
                    if (rtn == "OK")
                    {
                        dFreq = commandStruct.doubleParam;
                    }
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_CWDUTY:
                    rtn = SetDutyCycle(commandStruct.doubleParam);
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_OFFSET:
                    // SetFixedOffset never talks to the device and stores the offset itself, so
                    // this case always returns "OK".
                    rtn = SetFixedOffset(commandStruct.doubleParam);
                    dOffset = commandStruct.doubleParam;
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_AVERAGES:
                    rtn = SetAverages(commandStruct.integerParam);
                    if (rtn == "OK")
                    {
                        nAverages = commandStruct.integerParam;
                    }
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_SETLOGGING:
                    rtn = SetDataLogging(commandStruct);
                    // Any nonzero doubleParam sets bLogging, while SetDataLogging opens a file
                    // only for exactly 1.0.
                    bLogging = (commandStruct.doubleParam == 0) ? false : true;
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_SETUNITS:
                    rtn = "OK";
                    // Units are a display choice only; nothing is sent to the sensor.
                    iUnit = commandStruct.integerParam;
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_FW_UPDATE:
                    UpgradeFirmware();
                    rtn = "OK";
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_REL_MODE:
                    // 0 clears both references, 1 keeps only forward, 2 keeps only reverse and 3
                    // keeps both. A reference is captured from the latest reading only while it is
                    // 0, so choosing mode 1 twice keeps the first capture. For example, answer
                    // -12.5 on the first call sets dRelativePower to -12.5, and a later answer of
                    // -11.0 does not replace it.
                    Int32 i = commandStruct.integerParam;
                    switch (i)
                    {
                        case 0:
                            dRelativePower = 0;
                            dRelativeReversePower = 0;
                            break;
                        case 1:
                            if (dRelativePower == 0)
                            {
                                dRelativePower = answer;
                            }
                            dRelativeReversePower = 0;
                            break;
                        case 2:
                            dRelativePower = 0;
                            if (dRelativeReversePower == 0)
                            {
                                dRelativeReversePower = reverseanswer;
                            }
                            break;
                        case 3:
                            if (dRelativePower == 0)
                            {
                                dRelativePower = answer;
                            }
                            if (dRelativeReversePower == 0)
                            {
                                dRelativeReversePower = reverseanswer;
                            }
                            break;
                    }
                    rtn = "OK";
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_ZERO:
                    // The ZERO reply is not read and rtn stays empty, so this command is neither
                    // reported as "OK" nor saved.
                    ZeroSensor();
                    bZero = true;
                    break;
                //bb stuff
                case (uint)TabFormCommands.CommandCodes.CMD_POWER_SEND:
                    if (commandStruct.integerParam == 1)
                    {
                        requestPowerFlag = false;
                    }
                    else
                    {
                        requestPowerFlag = true;
                    }
                    rtn = "OK";
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_APPLY_OFFSET_TABLE:
                    rtn = ApplyOffsetTable(commandStruct.stringParam);
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_CCDFPERIOD:
                    rtn = SetCCDFPeriod(commandStruct.doubleParam);
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_CCDFTHRESH:
                    rtn = SetCCDFThresh(commandStruct.doubleParam);
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_PEPPERIOD:
                    rtn = SetPEPPeriod(commandStruct.doubleParam);
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_VIDEOBW:
                    rtn = SetVideoBW(commandStruct.integerParam);
                    if (rtn == "OK")
                    {
                        iVideoBW = commandStruct.integerParam;
                    }
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_POWERALL:
                    // Only the field changes. rtn stays "", so the caller gets an empty string and
                    // nothing is saved.
                    bPowerAll = commandStruct.integerParam == 1 ? true : false;
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_PWRMODE:
                    rtn = SetPowerMode(commandStruct.integerParam);
                    if (rtn == "OK")
                    {
                        iPowerMode = commandStruct.integerParam;
                    }
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_BURSTPERIOD:
                    rtn = SetBurstPeriod(commandStruct.doubleParam);
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_BURSTWIDTH:
                    rtn = SetBurstWidth(commandStruct.doubleParam);
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_GO_FORWARD:
                    rtn = SetForward(commandStruct.integerParam);
                    // The new mode is recorded, and a label row is written to an open log, only
                    // when the device accepted FORWARD. A mode outside 1 to 6 is still stored but
                    // writes no label.
                    if (rtn == "OK")
                    {
                        iForwardMode = commandStruct.integerParam;
                        if (bDataLogging == true)
                        {
                            switch (iForwardMode)
                            {
                                case 1:
                                    LogDataPoint("Forward Mode,Average Power");
                                    break;
                                case 2:
                                    LogDataPoint("Forward Mode,Crest Factor");
                                    break;
                                case 3:
                                    LogDataPoint("Forward Mode,Burst Average Power Manual");
                                    break;
                                case 4:
                                    LogDataPoint("Forward Mode,Peak Envelope Power");
                                    break;
                                case 5:
                                    LogDataPoint("Forward Mode,Burst Average Power Auto");
                                    break;
                                case 6:
                                    LogDataPoint("Forward Mode,CCDF");
                                    break;
                            }
                        }
                    }
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_GO_REVERSE:
                    rtn = SetReverse(commandStruct.integerParam);
                    // Works like the forward case, with labels for reverse modes 1 to 4.
                    if (rtn == "OK")
                    {
                        iReverseMode = commandStruct.integerParam;
                        if (bDataLogging == true)
                        {
                            switch (iReverseMode)
                            {
                                case 1:
                                    LogDataPoint("Reverse Mode,Average Power");
                                    break;
                                case 2:
                                    LogDataPoint("Reverse Mode,Reflection Ceeff.");
                                    break;
                                case 3:
                                    LogDataPoint("Reverse Mode,Return Loss");
                                    break;
                                case 4:
                                    LogDataPoint("Reverse Mode,VSWR");
                                    break;
                            }
                        }
                    }
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_MODGROUP:
                    rtn = SetModulationGroup(commandStruct.integerParam);
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_GATEAVERAGING:
                    // Accepted and saved without any device traffic.
                    rtn = "OK";
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_FIXEDAVGPOWER:
                    // integerParam 0 clears bOffsetTableApplied and any other value sets it; the
                    // device is not contacted.
                    if (commandStruct.integerParam == 0)
                    {
                        bOffsetTableApplied = false;
                    }
                    else
                    {
                        bOffsetTableApplied = true;
                    }
                    rtn = "OK";
                    break;
                case (uint)TabFormCommands.CommandCodes.CMD_SETRANGE:
                    rtn = SetRange(commandStruct.integerParam);
                    break;
            }

            if (rtn == "OK")
            {

                // serialNo is null until ReadIDN succeeds, and SettingsStorage receives whatever
                // key it holds at this point.
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
            }
            return rtn;
        }

        //BB Stuff
        public String SendReset()
        {
            // ReceiveReply and SendCommand catch their own port errors, so a missing reply comes
            // back as "TIMED_OUT" rather than "ERROR".
            try
            {
                SendCommand("RST");
                System.Threading.Thread.Sleep(1000);
                return ReceiveReply();
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// The setters from here down share one shape: log the command to LogForm, write it as one
        /// line and return ReceiveReply's text. An exception before the reply, such as a null port,
        /// gives A_ERR.
        /// </summary>
        private String SetReverse(int p)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": REVERSE " + p.ToString());
                serialPortControl.WriteLine("REVERSE " + p.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        private String SetForward(int p)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": FORWARD " + p.ToString());
                serialPortControl.WriteLine("FORWARD " + p.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        private String SetBurstWidth(double p)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": BURSTWIDTH " + p.ToString("0.00"));
                // Numbers go to the device in invariant culture, so the decimal mark is always
                // '.', while the log line uses the local "0.00" format. For example, 1.5 is sent
                // as "1.5" even where the user culture writes "1,5".
                serialPortControl.WriteLine("BURSTWIDTH " + p.ToString(System.Globalization.CultureInfo.InvariantCulture));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }
        private String SetBurstPeriod(double p)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": BURSTPERIOD " + p.ToString("0.00"));
                serialPortControl.WriteLine("BURSTPERIOD " + p.ToString(System.Globalization.CultureInfo.InvariantCulture));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        private String SetPowerMode(int p)
        {
            try
            {
                // The int is logged with "0.00", so mode 2 shows as "2.00" in the log while
                // "PWRMODE 2" is sent.
                LogForm.LogStatement(serialNo + ": PWRMODE " + p.ToString("0.00"));
                serialPortControl.WriteLine("PWRMODE " + p.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Returns the device's comma-separated reply to PWRALL; RequestPower reads fields 0 to 7
        /// from it.
        /// </summary>
        public String SetPowerAll()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": PWRALL");
                serialPortControl.WriteLine("PWRALL");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        private String SetVideoBW(int p)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": VIDEOBW " + p.ToString("0.00"));
                serialPortControl.WriteLine("VIDEOBW " + p.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }
        private String SetModulationGroup(int p)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": MODTYPE " + p.ToString("0.00"));
                serialPortControl.WriteLine("MODTYPE " + p.ToString());
                return ReceiveReply();

            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public String SetRange(int range)
        {
            try
            {// -20,-10,0,10,20
                // The range is sent as given, with no check against that list; the device's reply
                // decides success.
                LogForm.LogStatement(serialNo + ": SETRNG " + range.ToString());
                serialPortControl.WriteLine("SETRNG " + range.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        private String SetPEPPeriod(double p)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": PEPPERIOD " + p.ToString("0.00"));
                serialPortControl.WriteLine("PEPPERIOD " + p.ToString(System.Globalization.CultureInfo.InvariantCulture));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }
        private String SetCCDFThresh(double p)
        {
            try
            {
                // Rounded to three decimals before both logging and sending. For example, 12.34567
                // becomes 12.346, sent as "12.346" and logged as "12.35".
                p = Math.Round(p, 3);
                LogForm.LogStatement(serialNo + ": CCDFTHRESH " + p.ToString("0.00"));
                serialPortControl.WriteLine("CCDFTHRESH " + p.ToString(System.Globalization.CultureInfo.InvariantCulture));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }
        private String SetCCDFPeriod(double p)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CCDFPERIOD " + p.ToString("0.00"));
                serialPortControl.WriteLine("CCDFPERIOD " + p.ToString(System.Globalization.CultureInfo.InvariantCulture));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }
        /// <summary>
        /// Reports whether unread bytes are waiting. Unlike most methods here it has no try block,
        /// so a null port throws to the caller.
        /// </summary>
        public Boolean CheckInputBuffer()
        {
            if (serialPortControl.BytesToRead > 0)
            {
                return true;
            }
            return false;

        }

        // public methods allow access to this object by all threads 

        // Opening and closing serial port
        public Boolean SerialConnectionOpen()
        {
            // A failed open drops the port and marks the sensor dead, after which port calls in
            // this class fail into their error returns.
            try
            {
                serialPortControl.Open();

            }
            catch
            {
                this.serialPortControl = null;
                this.comPort = null;
                this.IsAlive = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// doubleParam 0.0 stops logging and closes the file. 1.0 creates or overwrites the file
        /// named by stringParam and writes a header from the current fields. Any other value
        /// changes nothing but still returns "OK". integerParam becomes the logging interval in
        /// seconds.
        /// </summary>
        public string SetDataLogging(Object dataInfo)
        {
            MainForm.cmdParam msg;
            String rtn;
            try
            {
                msg = (MainForm.cmdParam)dataInfo;

                if (msg.doubleParam == 0.0)
                {
                    this.bDataLogging = false;
                    if (sw != null)
                    {
                        sw.Close();
                        sw = null;
                    }
                }
                else if (msg.doubleParam == 1.0)
                {
                    // bDataLogging is raised before the file is created; if CreateText throws, the
                    // catch lowers it again.
                    this.bDataLogging = true;


                    sw = File.CreateText(msg.stringParam); // create file overwriting existing one      

                    LogDataPoint("Initial setup information");
                    LogDataPoint("Sensor Model, " + modelNo);
                    LogDataPoint("Sensor Serial No, " + serialNo);
                    LogDataPoint("Frequency, " + dFreq + ", GHz");
                    LogDataPoint("Fixed Forward Offset, " + dOffset + ", dB");
                    // A video bandwidth outside 0 to 2 writes no header row.
                    switch (iVideoBW)
                    {
                        case 0:
                            LogDataPoint("Video BW:,4 KHz");
                            break;
                        case 1:
                            LogDataPoint("Video BW:,200 KHz");
                            break;
                        case 2:
                            LogDataPoint("Video BW:,FULL");
                            break;
                    }
                    if (msg.integerParam == 0)
                    {
                        LogDataPoint("Sample Interval, Full Speed");
                    }
                    else
                    {
                        LogDataPoint("Sample Interval, " + msg.integerParam + "secs");
                    }
                    // Set only when logging starts. RequestPower uses it to choose between logging
                    // every reading (0) and logging every N seconds.
                    this.iLoggingInterval = msg.integerParam;
                    switch (iForwardMode)
                    {
                        case 1:
                            LogDataPoint("Forward Mode,Average Power");
                            break;
                        case 2:
                            LogDataPoint("Forward Mode,Crest Factor");
                            break;
                        case 3:
                            LogDataPoint("Forward Mode,Burst Average Power Manual");
                            break;
                        case 4:
                            LogDataPoint("Forward Mode,Peak Envelope Power");
                            break;
                        case 5:
                            LogDataPoint("Forward Mode,Burst Average Power Auto");
                            break;
                        case 6:
                            LogDataPoint("Forward Mode,CCDF");
                            break;
                    }
                    switch (iReverseMode)
                    {
                        case 1:
                            LogDataPoint("Reverse Mode,Average Power");
                            break;
                        case 2:
                            LogDataPoint("Reverse Mode,Reflection Ceeff.");
                            break;
                        case 3:
                            LogDataPoint("Reverse Mode,Return Loss");
                            break;
                        case 4:
                            LogDataPoint("Reverse Mode,VSWR");
                            break;
                    }
                    LogDataPoint("Any setup information is not updated during data logging.");
                }
                rtn = "OK";
            }
            catch (Exception)
            {
                bDataLogging = false;
                rtn = APPLICATION_ERR;
            }
            return rtn;
        }

        /// <summary>
        /// First tries a direct close; if that throws, it retries the close on a new thread and
        /// waits for that thread. Either way, the finally block drops the port and marks the sensor
        /// dead. The return value is the ok field, which only the retry writes, so a close that
        /// works on the first try returns whatever ok held before (false at first).
        /// </summary>
        public Boolean SerialConnectionClose()
        {
            try /*finally*/  // no catch
            {
                try
                {
                    serialPortControl.Close();
                }
                catch
                {
                    Thread t = new Thread(new ThreadStart(this.CloseSerialOnExit));
                    t.Start();
                    t.Join();
                }
            }
            finally
            {
                this.serialPortControl = null;
                this.comPort = null;
                this.IsAlive = false;
            }
            return ok;
        }
        private void CloseSerialOnExit()
        {
            try
            {
                serialPortControl.Close();
                ok = true;
            }
            catch (Exception)
            {
                ok = false;
            }
        }

        // Clear the incoming buffer of the serial port
        public void CleanIncomingBuffer()
        {
            // Errors, including a closed or null port, are ignored.
            try
            {
                serialPortControl.DiscardInBuffer();
            }
            catch
            {
            }
        }

        // Clear the outgoing buffer of the serial port
        public void CleanOutgoingBuffer()
        {
            try
            {
                serialPortControl.DiscardOutBuffer();
            }
            catch
            {
            }
        }

        //Reading the device identity must be read once per startup...
        public void ReadIDN()
        {
            try
            {
                // Stale input is dropped first so the next line read is the identity reply and not
                // leftover data.
                serialPortControl.DiscardInBuffer();
                SendCommand("IDN?");
                System.Threading.Thread.Sleep(300);
                string s = serialPortControl.ReadLine();
                // Fields 1 to 4 of the comma-split reply become model, serial, module serial and
                // firmware; field 0 is not kept. A reply with fewer than five fields throws
                // partway through, which leaves the fields already assigned in place and marks the
                // sensor dead. No reply within the timeout also marks it dead.
                string[] sString = s.Split(',');
                this.modelNo = sString[1];
                this.serialNo = sString[2];
                this.moduleSerialNo = sString[3];
                this.firmwareVersionNo = sString[4];
            }
            catch
            {
                IsAlive = false;
            }
        }

        public string SetAverages(Int32 Avg)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": AVGCNT " + Avg.ToString());
                serialPortControl.WriteLine("AVGCNT " + Avg.ToString());
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends PWR? and returns the reply line, which RequestPower splits into a forward and a
        /// second value. A reply starting with 'E' or 'e' triggers a STATUS? query: the input
        /// buffer is cleared, the status line is parsed into status, and leading lowercase 'e'
        /// characters are stripped from the returned text. Timeouts, an empty reply (which fails at
        /// index 0) and parse errors are not caught here but by RequestPower.
        /// </summary>
        private string GetPwr()
        {
            string sForwardPower = String.Empty;
            string sReversePower = String.Empty;
            SendCommand("PWR?");
            // Waits about 70 ms for the PWR? reply.
            for (int i = 0; i < 7; i++)
            {
                System.Threading.Thread.Sleep(10);
            }
            sForwardPower = serialPortControl.ReadLine();
            sForwardPower = sForwardPower.TrimEnd(new char[] { '\n' });

            if ((sForwardPower[0] == 'E') || (sForwardPower[0] == 'e'))
            {
                serialPortControl.DiscardInBuffer();
                SendCommand("STATUS?");
                sReversePower = serialPortControl.ReadLine();
                sReversePower = sReversePower.TrimEnd(new char[] { '\n' });
                status = Int16.Parse(sReversePower);
                sForwardPower = sForwardPower.TrimStart(new char[] { 'e' });
            }
            else
            {
                status = 0;
            }
            return sForwardPower;
        }

        /// <summary>
        /// Reads one measurement, stores it in answer and reverseanswer, may write a log row and
        /// returns the values as text. Any read or parse failure returns "No Sensor", and a timeout
        /// also marks the sensor dead. For the two vector model names the result is
        /// "forward,second,burst"; for others it is "forward,second".
        /// </summary>
        public string RequestPower(Boolean isDisplayVSWR)
        {
            string sForwardPower = String.Empty;
            string sReversePower = String.Empty;
            string sburstpower = String.Empty;
            string modelName = String.Empty;
            string sPowerAll = String.Empty;
            string ps = String.Empty;
            string[] pstoken;
            double dburstpower = 0;

            string[] tokens;
            try
            {

                // Both buffers are flushed so a late reply to an earlier command is not taken as
                // this reading.
                serialPortControl.DiscardInBuffer();
                serialPortControl.DiscardOutBuffer();
                modelName = GetModelName();

                if (isDisplayVSWR)
                {
                    //check to see if it's a vector power sensor for VSWR display
                    if ((modelName == "MA24105A") || (modelName == "MA24103A"))
                    {
                        // In reverse mode 4 the PWR? reply already carries forward and VSWR, and
                        // that second field also serves as the burst value.
                        if (this.iReverseMode == 4) // VSWR MODE
                        {
                            ps = GetPwr();
                            pstoken = ps.Split(',');
                            ps = pstoken[0];
                            sForwardPower = pstoken[1];
                            sburstpower = pstoken[1];
                        }
                        else if ((iForwardMode == 3) || (iForwardMode == 5) || iForwardMode == 6)
                        {
                            ps = GetPwr();
                            pstoken = ps.Split(',');
                            ps = pstoken[0];
                            sForwardPower = pstoken[1];
                            sPowerAll = SetPowerAll();
                            pstoken = sPowerAll.Split(',');
                            sburstpower = pstoken[7];
                        }
                        else
                        {
                            // Other modes take everything from one PWRALL reply. iForwardMode
                            // picks the forward field (1 gives field 0, 2 gives 1, 4 gives 3) and
                            // iReverseMode picks the second (1 gives 4, 2 gives 5, 3 gives 6, 4
                            // gives 7), and field 7 is also kept as burst. A mode with no case
                            // leaves its value empty, and double.Parse then throws into the "Bad
                            // response" catch.
                            sPowerAll = SetPowerAll();
                            pstoken = sPowerAll.Split(',');
                            switch (iForwardMode)
                            {
                                case 1:
                                    ps = pstoken[0];
                                    break;
                                case 2:
                                    ps = pstoken[1];
                                    break;
                                case 4:
                                    ps = pstoken[3];
                                    break;
                            }
                            switch (iReverseMode)
                            {
                                case 1:
                                    sForwardPower = pstoken[4]; //average forward
                                    break;
                                case 2:
                                    sForwardPower = pstoken[5]; //Reflection Coeff.
                                    break;
                                case 3:
                                    sForwardPower = pstoken[6]; //return loss
                                    break;
                                case 4:
                                    sForwardPower = pstoken[7]; //VSWR
                                    break;
                            }
                            sburstpower = pstoken[7];
                        }
                        // The device sends '.' decimals. Swapping in the current culture's
                        // separator lets double.Parse, which uses that culture, read them; for
                        // example, "12.34" becomes "12,34" in a comma culture and parses as 12.34.
                        // Splitting on ',' happens before this swap, so the separator it adds does
                        // not disturb tokenizing.
                        sburstpower = sburstpower.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        dburstpower = double.Parse(sburstpower);
                    }
                    else
                    {
                        ps = GetPwr();
                        tokens = ps.Split(',');
                        ps = tokens[0];
                        sForwardPower = tokens[1];
                    }
                }
                else
                {
                    ps = GetPwr();
                    tokens = ps.Split(',');
                    ps = tokens[0];
                    sForwardPower = tokens[1];
                }
                ps = ps.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                sForwardPower = sForwardPower.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                // The second value goes into reverseanswer even though its local variable is named
                // sForwardPower.
                answer = double.Parse(ps); // change format to double 
                reverseanswer = double.Parse(sForwardPower); // change format to double
                // Relative mode subtracts the captured reference. With a reference of -12.5 dBm, a
                // reading of -10.0 becomes 2.5 and is logged in dB.
                if (bForwardRelative)
                {
                    answer -= dRelativePower;
                }
                if (bReverseRelative)
                {
                    reverseanswer -= dRelativeReversePower;
                }
            }
            catch (TimeoutException)
            {
                this.IsAlive = false;
                LogForm.LogStatement(serialNo + ":Power timeout!");
                sForwardPower = "No Sensor";
                return sForwardPower;
            }
            catch
            {
                LogForm.LogStatement(serialNo + ":Bad response!");
                sForwardPower = "No Sensor";
                return sForwardPower;
            }

            // Logging has its own try block, so a file error turns logging off but the parsed
            // reading is still returned.
            try
            {
                // Interval 0 logs every reading that parses. A row is H:M:S without zero padding
                // (for example 9:5:7), then each value with its unit. Forward is in dB when
                // relative or in mode 2, otherwise dBm. The second value is in dB when relative or
                // in mode 3, has no unit in modes 2 and 4, and is otherwise dBm.
                if ((bDataLogging == true) && (iLoggingInterval == 0))
                {
                    DateTime ts = DateTime.Now;
                    string sLog = ts.Hour + ":" + ts.Minute + ":" + ts.Second;

                    if (bForwardRelative || iForwardMode == 2)
                    {
                        sLog = sLog + ", " + answer.ToString() + " ,dB";
                    }
                    else
                    {
                        sLog = sLog + ", " + answer.ToString() + " ,dBm";
                    }
                    if (bReverseRelative || iReverseMode == 3)
                    {
                        sLog = sLog + ", " + reverseanswer.ToString() + " ,dB";
                    }
                    else if ((iReverseMode == 2) || (iReverseMode == 4))
                    {
                        sLog = sLog + ", " + reverseanswer.ToString();
                    }
                    else
                    {
                        sLog = sLog + ", " + reverseanswer.ToString() + " ,dBm";
                    }
                    LogDataPoint(sLog);
                }
                else if (bDataLogging == true)
                {
                    DateTime ts = DateTime.Now;
                    TimeSpan tsdiff = ts - oldtimestamp;
                    // Example with interval 5: after a row at 10:00:00, a reading at 10:00:04 is
                    // skipped, and the first reading at or after 10:00:05 is written and becomes
                    // the new oldtimestamp.
                    if (tsdiff.TotalSeconds >= iLoggingInterval)
                    {
                        string sLog = DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second;

                        if (bForwardRelative || iForwardMode == 2)
                        {
                            sLog = sLog + ", " + answer.ToString() + " ,dB";
                        }
                        else
                        {
                            sLog = sLog + ", " + answer.ToString() + " ,dBm";
                        }
                        if (bReverseRelative || iReverseMode == 3)
                        {
                            sLog = sLog + ", " + reverseanswer.ToString() + " ,dB";
                        }
                        else if ((iReverseMode == 2) || (iReverseMode == 4))
                        {
                            sLog = sLog + ", " + reverseanswer.ToString();
                        }
                        else
                        {
                            sLog = sLog + ", " + reverseanswer.ToString() + " ,dBm";
                        }
                        LogDataPoint(sLog);
                        oldtimestamp = ts;
                    }
                }
                lastpower = System.DateTime.Now;

                // Vector models get three values in invariant culture with '.' decimals; other
                // models get two values in the current culture's "0.00" format.
                if ((modelName == "MA24105A") || (modelName == "MA24103A"))
                {
                    sForwardPower = answer.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "," + reverseanswer.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "," + dburstpower.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    sForwardPower = answer.ToString("0.00") + "," + reverseanswer.ToString("0.00");
                }
            }
            catch (TimeoutException)
            {
                LogForm.LogStatement(serialNo + ":Datalog error: File access timeout!");
                bDataLogging = false;
                // On a logging failure only the forward value is returned, so a caller splitting
                // on ',' gets one field.
                sForwardPower = answer.ToString("0.00");
            }
            catch
            {
                LogForm.LogStatement(serialNo + ":Data log failure!");
                bDataLogging = false;
                sForwardPower = answer.ToString("0.00");
            }
            return sForwardPower;
        }

        /// <summary>
        /// Sends ZERO without reading a reply.
        /// </summary>
        public void ZeroSensor()
        {
            SendCommand("ZERO");
        }

        /// <summary>
        /// Needs sw to be open. Each caller in this class reaches it only right after opening sw or
        /// while bDataLogging is set; a null writer throws to the caller.
        /// </summary>
        private void LogDataPoint(String newPwrPoint)
        {
            sw.WriteLine(newPwrPoint);
        }


        public string SetFrequency(double freq)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": FREQ " + freq.ToString());
                // Formats with the current culture, then turns that culture's decimal separator
                // back into '.'. For example, 2.4 in a comma culture becomes "2,4" and is sent as
                // "FREQ 2.4".
                serialPortControl.WriteLine("FREQ " + freq.ToString().Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetDutyCycle(double cwDuty)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CWDUTY " + cwDuty.ToString());
                // Uses the same culture-to-'.' conversion as SetFrequency.
                serialPortControl.WriteLine("CWDUTY " + cwDuty.ToString().Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetFixedOffset(double offset)
        {
            try
            {
                // Only updates dOffset and returns "OK"; nothing is written to the sensor, so the
                // offset lives only in this object.
                LogForm.LogStatement(serialNo + ": OFFSET " + offset.ToString());
                dOffset = offset;
                return "OK"; //for compatibility
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string ReadTemperature()
        {
            SendCommand("TMP?");
            // Returns the raw reply text without parsing it.
            return ReceiveReply();
        }

        public string ReadDutyCycle()
        {
            SendCommand("CWDUTY?");
            // Caches the raw reply, including "TIMED_OUT", in sCwDutyCycle.
            return this.sCwDutyCycle = ReceiveReply();
        }

        // Start and stop streaming
        public string SendStart()
        {
            try
            {
                // The START reply is read only when bytes are already waiting right after the
                // write; otherwise "" comes back without blocking.
                SendCommand("START");
                if (serialPortControl.BytesToRead > 0)
                {
                    return serialPortControl.ReadLine();
                }
                else return "";
            }
            catch
            {
                return "ERROR";
            }
        }
        public string SendStop()
        {
            try
            {
                SendCommand("STOP");
                System.Threading.Thread.Sleep(2);
                return ReceiveReply();
            }
            catch
            {
                return "ERROR";
            }
        }

        //Change the averaging rate of the meter

        private string SetHAT()
        {
            // HAT waits one second before its reply is read and LAT waits 50 ms; CommandManager
            // ignores both replies.
            SendCommand("HAT");
            System.Threading.Thread.Sleep(1000);
            return ReceiveReply();
        }
        private string SetLAT()
        {
            SendCommand("LAT");
            System.Threading.Thread.Sleep(50);
            return ReceiveReply();
        }

        public void UpgradeFirmware()
        {
            // No reply is read after UPGRADE; the method only pauses one second and returns.
            SendCommand("UPGRADE");
            System.Threading.Thread.Sleep(1000);
            return;
        }
        //lowest level sending command of the application

        public void SendCommand(string str)
        {
            // Write errors, including a null or closed port, are swallowed, so a failed send shows
            // up only as a missing reply at the next read.
            try
            {
                serialPortControl.WriteLine(str);
            }
            catch
            {
                return;
            }
        }

        //lowest level receiveing command of the application
        public string ReceiveReply()
        {
            // Skips empty lines until a non-empty one arrives, then strips leading NUL characters.
            // Each ReadLine can wait up to ReadTimeout. Any exception becomes "TIMED_OUT", which
            // never equals "OK".
            try
            {
                string response = serialPortControl.ReadLine();
                while (response == "")
                {
                    response = serialPortControl.ReadLine();
                }
                return response.TrimStart('\0');
            }
            catch
            {
                return "TIMED_OUT";
            }
        }
        /// <summary>
        /// Queries frequency, duty cycle, forward mode, reverse mode, video bandwidth and CCDF
        /// threshold in that order, 50 ms apart. Some results are copied into fields, and each one
        /// is recorded through SettingsStorage under serialNo. Offset and units are not queried;
        /// both are reset to 0 here and saved. A first record with cmdCode 1 and integerParam 100
        /// is saved before any query. Any timeout or parse error stops the sequence with A_ERR,
        /// keeping whatever was saved before it.
        /// </summary>
        public string GetAllSettings()
        {
            MainForm.cmdParam cmdstr;
            string response;
            cmdstr = new MainForm.cmdParam();
            try
            {
                LogForm.LogStatement(serialNo + ":Retrieving settings...");
                cmdstr.cmdCode = 1;
                cmdstr.integerParam = 100;
                SettingsStorage.UpdateMyNewSetting(cmdstr, this.serialNo);
                // Leftover input is dropped so each ReadLine below matches its own query.
                CleanIncomingBuffer();

                cmdstr.cmdCode = (uint)TabFormCommands.CommandCodes.CMD_FREQ;
                serialPortControl.WriteLine("FREQ?");
                System.Threading.Thread.Sleep(50);
                // Uses the same separator swap as RequestPower, so double.Parse under the current
                // culture reads the device's '.' decimals.
                response = serialPortControl.ReadLine().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                cmdstr.doubleParam = double.Parse(response); //string to double
                this.dFreq = cmdstr.doubleParam;
                SettingsStorage.UpdateMyNewSetting(cmdstr, serialNo);

                cmdstr.cmdCode = (uint)TabFormCommands.CommandCodes.CMD_CWDUTY;
                serialPortControl.WriteLine("CWDUTY?");
                System.Threading.Thread.Sleep(50);
                response = serialPortControl.ReadLine().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                cmdstr.doubleParam = double.Parse(response); //string to double
                SettingsStorage.UpdateMyNewSetting(cmdstr, serialNo);

                cmdstr.cmdCode = (uint)TabFormCommands.CommandCodes.CMD_GO_FORWARD;
                serialPortControl.WriteLine("FORWARD?");
                System.Threading.Thread.Sleep(50);
                string sState = serialPortControl.ReadLine();
                cmdstr.integerParam = Int32.Parse(sState);
                iForwardMode = cmdstr.integerParam;
                SettingsStorage.UpdateMyNewSetting(cmdstr, serialNo);

                cmdstr.cmdCode = (uint)TabFormCommands.CommandCodes.CMD_GO_REVERSE;
                serialPortControl.WriteLine("REVERSE?");
                System.Threading.Thread.Sleep(50);
                cmdstr.integerParam = Int32.Parse(serialPortControl.ReadLine());
                iReverseMode = cmdstr.integerParam;
                SettingsStorage.UpdateMyNewSetting(cmdstr, serialNo);

                cmdstr.cmdCode = (uint)TabFormCommands.CommandCodes.CMD_VIDEOBW;
                serialPortControl.WriteLine("VIDEOBW?");
                System.Threading.Thread.Sleep(50);
                cmdstr.integerParam = Int32.Parse(serialPortControl.ReadLine());
                this.iVideoBW = cmdstr.integerParam;
                SettingsStorage.UpdateMyNewSetting(cmdstr, serialNo);

                cmdstr.cmdCode = (uint)TabFormCommands.CommandCodes.CMD_CCDFTHRESH;
                serialPortControl.WriteLine("CCDFTHRESH?");
                System.Threading.Thread.Sleep(50);
                response = serialPortControl.ReadLine().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                cmdstr.doubleParam = double.Parse(response);
                SettingsStorage.UpdateMyNewSetting(cmdstr, serialNo);

                cmdstr.cmdCode = (uint)TabFormCommands.CommandCodes.CMD_OFFSET;
                cmdstr.doubleParam = 0;
                this.dOffset = 0;
                SettingsStorage.UpdateMyNewSetting(cmdstr, serialNo);
                SettingsStorage.UpdateMyNewSetting(cmdstr, serialNo);

                cmdstr.cmdCode = (uint)TabFormCommands.CommandCodes.CMD_SETUNITS;
                cmdstr.integerParam = 0;
                this.iUnit = 0;
                SettingsStorage.UpdateMyNewSetting(cmdstr, serialNo);
                return "OK";
            }
            catch (Exception)
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Clears both 15-entry arrays, then fills them from text in which rows are separated by
        /// '|' and columns by MainForm.FILE_DELIMITER. Column 0 goes to freqArray and column 1 to
        /// offsetArray. An empty string leaves the table cleared and returns "OK". A parse error,
        /// or more rows than the arrays hold, returns "ERR" with earlier rows already written.
        /// </summary>
        public String ApplyOffsetTable(string offsetdata)
        {
            try
            {
                Int32 i;
                for (i = 0; i < 15; i++)
                {
                    freqArray[i] = 0;
                    offsetArray[i] = 0;
                }
                if (offsetdata == "")
                {//no table resetall to zero
                    return "OK";
                }
                string[] rows = offsetdata.Split('|');
                // The loop stops before the last element of the split. For example, "r0|r1|"
                // splits into three elements: r0 and r1 are read and the trailing empty element is
                // not.
                for (int x = 0; x < rows.GetUpperBound(0); x++)
                {
                    string[] cols = rows[x].ToString().Split(Convert.ToChar(MainForm.FILE_DELIMITER));
                    // Convert.ToSingle parses with the current culture, and the float result is
                    // widened into the double array.
                    freqArray[x] = Convert.ToSingle(cols[0]);
                    offsetArray[x] = Convert.ToSingle(cols[1]);
                }
                return "OK";
            }
            catch
            {
                return "ERR";
            }
        }

    }
}
