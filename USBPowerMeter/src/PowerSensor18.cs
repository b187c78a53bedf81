/*
 * Drives one power sensor over a serial link by writing text commands and reading line replies.
 * CommandManager takes a MainForm.cmdParam message, dispatches on its cmdCode to a setter that
 * writes a command such as "AVGCNT 4" and reads the reply, then stores the message through
 * SettingsStorage under the sensor's serialNo when the reply is "OK". GetAllSettings runs the
 * reverse path: it queries each setting, stores it under the same command codes and refreshes the
 * matching public fields. RequestPower, RequestGateValue and RequestBuffer poll readings, fetch
 * STATUS? when a reply carries an 'e' prefix, and RequestPower also appends readings to the log
 * file that SetDataLogging opens. All traffic shares the single commControl port, which must be
 * created and opened with SerialConnectionOpen before any exchange.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BBSensorDriver;

namespace USBPowerMeter
{
    /// <summary>
    /// Keeps one sensor's link and its last known settings. Public fields such as mode, nAverages
    /// and trgsrc are copies of sensor settings: CommandManager updates them when a set command
    /// goes through, and GetAllSettings updates them from the values read back.
    /// </summary>
    internal class PowerSensor18 : PowerSensor
    {
        /// <summary>
        /// Returned by setters and by the settings sweep when an exception interrupts the exchange.
        /// It is distinct from "ERR", which the list and mode setters return when the sensor
        /// answers with something other than the expected text.
        /// </summary>
        private const string APPLICATION_ERR = "A_ERR";
        /// <summary>
        /// Fixed offset kept only on the PC side. SetFixedOffset sets it, GetAllSettings resets it
        /// to 0, and the log header prints it in dB.
        /// </summary>
        public double dOffset;
        /// <summary>
        /// Last frequency set or read back. The log header prints it with a GHz unit.
        /// </summary>
        public double dFreq = 0.010;
        /// <summary>
        /// Seconds between logged readings, where 0 logs every reading. SetDataLogging sets it.
        /// </summary>
        public int iLoggingInterval;
        /// <summary>
        /// Time of the last point logged in interval mode. It starts at the DateTime default, so
        /// the first reading checked in interval mode is always written.
        /// </summary>
        private DateTime oldtimestamp;
        /// <summary>
        /// Unit choice from command 53, kept only locally and reset to 0 by GetAllSettings.
        /// </summary>
        public int iUnit;

        #region VARIABLES

        public int myID;
        public bool bLogging;
        /// <summary>
        /// Set to true after command 44 sends ZERO; nothing in this class sets it back to false.
        /// </summary>
        public bool bZero;
        /// <summary>
        /// Set by command 2, where 0 clears it and any other value sets it. No command is sent to
        /// the sensor for it here.
        /// </summary>
        public bool hold;
        /// <summary>
        /// Status word from the last STATUS? query, or 0 when the last reading came back without
        /// the 'e' prefix.
        /// </summary>
        public short status;
        /// <summary>
        /// Filled from the IDN? reply by ReadIDN. serialNo keys every SettingsStorage update and
        /// prefixes log lines, and modelNo picks the query sequence in GetAllSettings.
        /// </summary>
        public string modelNo, serialNo, moduleSerialNo, firmwareVersionNo;
        public string comPort;
        /// <summary>
        /// Serial link used by every exchange. It is null after a failed construction, after
        /// SerialConnectionClose and after Dispose; most methods then catch the resulting exception
        /// and return an error string.
        /// </summary>
        public CommunicationControl commControl;
        /// <summary>
        /// Channel mode. GetAllSettings accepts only 0, 1 or 2 from the sensor, and the hybrid
        /// sweep stores 100.
        /// </summary>
        public int mode;
        /// <summary>
        /// Time slot count, taken from the first field of the TSLTPARAMS? reply or from
        /// integerParam of command 9.
        /// </summary>
        public int nSlots;
        public bool bRelative;
        public double dRelativeOffset;
        /// <summary>
        /// Scope period and point count, parsed from fields 0 and 1 of the SCOPEPARAMS? reply or
        /// copied from command 10.
        /// </summary>
        public double dblScopePeriod;
        public int NoOfPoints;
        public int iGateEnable;
        public int trgsrc;
        public double trgdly;
        public int nAverages;
        public int iAutoAveragetype;
        public int iAveragetype;
        public int iArmtyp;
        public string fpgaVersionNo;
        /// <summary>
        /// Buffer setting last sent by SetFullBuffer.
        /// </summary>
        public int iFullBuffer;
        /// <summary>
        /// Result of the threaded close retry in CloseSerialOnExit, which SerialConnectionClose
        /// returns.
        /// </summary>
        private bool ok;
        public int enhMod;
        public int stepDetect;
        public int powerMode;
        public int amplification;
        public string peaks;
        public int peakcount;
        public int threshState;
        public double minPower;
        /// <summary>
        /// True while RequestPower should append readings to the log file. It is cleared when
        /// logging stops or when any write to the file throws.
        /// </summary>
        private bool bDataLogging;
        /// <summary>
        /// Log file writer, opened by SetDataLogging with doubleParam 1 and closed with doubleParam
        /// 0.
        /// </summary>
        private StreamWriter sw;
        private double[] newCmd = new double[2];
        /// <summary>
        /// Holds the message CommandManager is handling. The checks after its switch read cmdCode
        /// from this field, so they always refer to the current call.
        /// </summary>
        private MainForm.cmdParam commandStruct;
        public object strPowerLock = new object();
        public int TimeOut = 10;
        public bool requestPowerFlag = true;
        /// <summary>
        /// Both start at construction time, so a RequestPower within 46 ms of creating the object
        /// first waits out the rest of that gap.
        /// </summary>
        private DateTime lastpower = DateTime.Now, lastbuffer = DateTime.Now;
        /// <summary>
        /// Centre frequency. Command 33 overwrites it together with dFreq.
        /// </summary>
        public double centerFrequency = 2.5e-07;
        public double span = 0.001;
        public int centerFreqUnits = 2;
        public int spanUnits = 1;
        public ACQUISITON_MODE acquisitionMode = ACQUISITON_MODE.HIGH;
        public RESOLUTION resolution = RESOLUTION.LOW;
        #endregion





        #region Constructor

        /// <summary>
        /// The read timeout is 3000 ms when the Rendalor device flag is set and 500 ms otherwise.
        /// If the port object cannot be created, the sensor starts not alive with no connection.
        /// </summary>
        public PowerSensor18(string portName)
        {
            // If setting the timeout or baud rate throws, control also lands in the catch, leaving
            // commControl null and IsAlive false.
            try
            {
                // Only the port object is created here. SerialConnectionOpen is what calls Open on
                // it.
                commControl = new SerialCommControl(portName);
                commControl.ReadTimeout = MainForm.IsRendalorDeviceConnected == true ? 3000 : 500;
                commControl.BaudRate = 115000;
                comPort = portName;
                // Starts empty. ReadFPGA in this class also leaves it empty.
                fpgaVersionNo = "";
                // Marks the sensor alive as soon as the port object exists, before any open
                // attempt.
                IsAlive = true;
            }
            catch
            {
                commControl = null;
                IsAlive = false;
            }
        }

        /// <summary>
        /// Creates a sensor with no port object, so commControl stays null.
        /// </summary>
        public PowerSensor18()
        {
        }

        /// <summary>
        /// Runs Dispose(false) when the object is collected, which closes the port if commControl
        /// is still set.
        /// </summary>
        ~PowerSensor18()
        {
            Dispose(false);     // just finalize
            GC.SuppressFinalize(this);  //tell finalizer not to clean up
        }

        /// <summary>
        /// Closes the serial link and drops the lock object, so later code that locks strPowerLock
        /// must not run after disposal.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (strPowerLock != null)
            {
                strPowerLock = (object) null;
            }
            // The disposing flag is not checked, so the finalizer path also closes the port.
            if (commControl != null)
            {
                commControl.Close();
                commControl = null;

            }

            GC.Collect();

        }


        #endregion

        /// <summary>
        /// Returns a fixed name chosen by the power meter type in MainForm.CurrentTraits, not the
        /// model read by ReadIDN.
        /// </summary>
        public override string GetModelName()
        {
            if (MainForm.CurrentTraits.GetPowerMeterType().Equals(PowerMeterType.RendalorPowerMeter))
                return "MA24118A";
            else
                return "NI5681";
        }

        #region SENSOR INTERFACES



        /// <summary>
        /// Handles one command message and returns the sensor's reply text, with "OK" meaning
        /// success and "Default Error" meaning an unknown code. msg must be a MainForm.cmdParam, or
        /// the cast throws InvalidCastException. Some cases copy the request into a field whatever
        /// the reply, for example 33, 1, 9, 10, 20 and 47. Codes 1 and 20 also store the setting
        /// before the switch ends, and store it again below if the reply is OK.
        /// </summary>
        public string CommandManager(object msg)
        {
            // Counts down only the retries of command 20.
            int TimeOut = 10;
            string reply = "";
            // Stored in the field so that the checks after the switch see this command's code.
            commandStruct = (MainForm.cmdParam)msg;
            switch (commandStruct.cmdCode)
            {
                // The arm type is retried until the sensor answers "OK", with no retry limit, then
                // the sensor is reset and stopped. The reply is forced to "OK" whatever the reset
                // and stop return.
                case 54:
                    reply = SetTriggerArmTyp(commandStruct.integerParam);
                    
                    while (reply != "OK")
                    {
                        reply = SetTriggerArmTyp(commandStruct.integerParam);
                    }
                 
                    reply = SendReset();
                    reply = SendStop();

                    reply = "OK";
                    break;
                case 75:
                    // stringParam is the path of the list file. See SetLoadList for the handshake.
                    reply = SetLoadList(commandStruct.stringParam);
                    break;
                case 76:
                    reply = SetListStart();
                    break;
                case 77:
                    reply = SetListAbort();
                    break;
                case 44:
                    // ZERO is sent without reading a reply and reply stays empty. This command is
                    // therefore never stored in settings, and CommandManager returns "".
                    ZeroSensor();
                    bZero = true;
                    break;

                case 2:
                    // Any non-zero integerParam turns hold on. The reply is set to OK, so the
                    // message is stored even though the sensor is not contacted.
                    if (commandStruct.integerParam == 0)
                        hold = false;
                    else
                        hold = true;
                    reply = "OK";
                    break;

                case 33: // Set sensor frequency
                    // dFreq and centerFrequency take the new value even if the sensor rejects it.
                    reply = SetFrequency(commandStruct.doubleParam);
                    dFreq = commandStruct.doubleParam;
                    centerFrequency = commandStruct.doubleParam;
                    break;

                case 32: // Set sensor offset value
                    // SetFixedOffset answers OK unless its log call throws, so offsets are stored
                    // without any sensor exchange.
                    reply = SetFixedOffset(commandStruct.doubleParam);
                    break;

                // Arm type 3 is set before UPGRADE, with the same unlimited retry as case 54.
                case 52: // Initiate sensor firmware update
                    reply = SetTriggerArmTyp(3);
                    while (reply != "OK")
                    {
                        reply = SetTriggerArmTyp(3);
                    }

                    // No reply is read after UPGRADE. The case returns OK as soon as the line is
                    // written, and code 52 is then stored like any accepted command.
                    commControl.WriteLine("UPGRADE");
                    reply = "OK";
                    break;

                case 1: // Set channel mode
                    // mode is set and stored before the reply is checked. If the reply is OK, the
                    // storage call after the switch writes the same message again.
                    reply = SetMode(commandStruct.integerParam);
                    mode = commandStruct.integerParam;
                    SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                    break;

                case 15: // Set Auto Avg on or off
                    reply = SetAutoAveraging(commandStruct.integerParam);
                    // Here, and in cases 13, 11, 19 and 23, the local field follows the request
                    // only after an OK reply.
                    if (reply == "OK")
                        iAutoAveragetype = commandStruct.integerParam;
                    break;

                case 17: // Auto Avg resolution
                    reply = SetAutoAverageResolution(commandStruct.integerParam);
                    break;

                case 16:
                    reply = SetAutoAverageSource(commandStruct.integerParam);
                    break;

                case 9: // Timeslots
                    // The parameters are stored only if the raw reply is exactly "OK". nSlots is
                    // set from integerParam regardless.
                    reply = SetTslotParameters(commandStruct.stringParam);
                    nSlots = commandStruct.integerParam;
                    break;

                case 10: // Oscilloscope
                    // stringParam carries the text sent to the sensor, while doubleParam and
                    // integerParam carry the period and point count copied into fields.
                    reply = SetScopeParameters(commandStruct.stringParam);
                    dblScopePeriod = commandStruct.doubleParam;
                    NoOfPoints = commandStruct.integerParam;
                    break;

                case 3: // Aperture time
                    // SetApertureTime returns the raw line, so only a line that is exactly "OK"
                    // gets stored.
                    reply = SetApertureTime(commandStruct.doubleParam);
                    break;

                case 30: // Set duty cycle value
                    reply = SetDutyCycle(commandStruct.doubleParam);
                    break;

                case 31: // Set relative normal power mode
                    // Only the off case touches bRelative here. A non-zero value leaves it
                    // unchanged until GetAllSettings reads CWREL? back.
                    reply = SetRelativeNormalCycle(commandStruct.integerParam);
                    if (commandStruct.integerParam == 0)
                        bRelative = false;
                    break;

                case 13: // Average Count
                    reply = SetAverageCount(commandStruct.integerParam);
                    if (reply == "OK")
                        nAverages = commandStruct.integerParam;
                    break;

                case 11: // Average type
                    reply = SetAverageType(commandStruct.integerParam);
                    if (reply == "OK")
                        iAveragetype = commandStruct.integerParam;
                    break;

                case 19: // Trigger source
                    reply = SetTriggerSource(commandStruct.integerParam);
                    if (reply == "OK")
                        trgsrc = commandStruct.integerParam;
                    break;

                case 21: // TRG levels
                    reply = SetTriggerLevel(commandStruct.doubleParam);
                    break;

                case 72:
                    reply = SetTriggerHysteresis(commandStruct.doubleParam);
                    break;

                case 28: // Trigger Noise Reject
                    reply = SetTriggerNoise(commandStruct.integerParam);
                    break;

                // Retries at most TimeOut (10) times; after that the sensor is marked not alive.
                // iArmtyp and the stored setting are updated whether or not the sensor accepted.
                case 20: // Set armtyp
                    reply = SetTriggerArmTyp(commandStruct.integerParam);
                    while (reply != "OK")
                    {
                        // This uses the local TimeOut declared in this method, not the field set
                        // by command 55.
                        TimeOut--;
                        reply = SetTriggerArmTyp(commandStruct.integerParam);
                        if (TimeOut == 0)
                        {
                            IsAlive = false;
                            break;
                        }
                    }
                    iArmtyp = commandStruct.integerParam;
                    SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                    break;

                case 23:// Set TRG Delay
                    reply = SetTriggerDelay(commandStruct.doubleParam);
                    if (reply == "OK")
                        trgdly = commandStruct.doubleParam;
                    break;

                case 74:
                    reply = SetTriggerHoldDelay(commandStruct.doubleParam);
                    break;

                case 22: // Set TRG Edge
                    reply = SetTriggerEdge(commandStruct.integerParam);
                    break;

                case 24: // Set TRG frame level
                    reply = SetTriggerFrameLvl(commandStruct.doubleParam);
                    break;

                case 25: // Set TRG Frame Duration
                    reply = SetTriggerFrameDuration(commandStruct.doubleParam);
                    break;

                case 26: // Set TRG Hold Off
                    reply = SetTriggerHoldOff(commandStruct.doubleParam);
                    break;

                case 27: // Set TRG Settling Delay
                    reply = SetTriggerSettleDelay(commandStruct.doubleParam);
                    break;

                // doubleParam 0 stops logging and 1 starts it; see SetDataLogging.
                case 45:// Log Data to File
                    // bLogging is set from doubleParam alone, while the file state that
                    // RequestPower checks is kept in bDataLogging.
                    reply = SetDataLogging(commandStruct);
                    if (commandStruct.doubleParam == 0)
                        bLogging = false;
                    else
                        bLogging = true;
                    break;

                case 53:// Set sensor units
                    // Units are handled only on the PC side, so nothing is sent to the sensor.
                    reply = "OK";
                    iUnit = commandStruct.integerParam;
                    break;

                // AbortTrigger returns "Again" on a read timeout, so the abort is resent every 50
                // ms until the sensor replies.
                case 46:
                    reply = AbortTrigger();
                    // Any other failure makes AbortTrigger return A_ERR, which ends this loop.
                    while (reply == "Again")
                    {
                        Thread.Sleep(50);
                        reply = AbortTrigger();
                    }
                    Thread.Sleep(50);
                    break;

                case 47:
                    // iGateEnable follows the request even when the sensor rejects it.
                    reply = GateEnable(commandStruct.integerParam);
                    iGateEnable = commandStruct.integerParam;
                    break;

                case 48:
                    reply = SetGateParams(commandStruct.stringParam);
                    break;

                case 49:
                    reply = SendStop();
                    break;

                case 50:
                    reply = SendReset();
                    break;

                case 6:
                    reply = SetRange(commandStruct.integerParam);
                    break;

                case 39:
                    // Saves the current setup in slot integerParam. An OK reply also stores code
                    // 39.
                    reply = Save(commandStruct.integerParam);
                    break;

                // Gives the sensor one second to apply the recalled setup before the next command
                // is sent.
                case 40:
                    reply = Recall(commandStruct.integerParam);
                    Thread.Sleep(1000);
                    break;

                case 51:
                    // Reloads every setting from the sensor. A result of "OK" also stores code 51
                    // itself after the switch.
                    reply = GetAllSettings();
                    break;

                // This sets the retry limit field, which GetAllSettings resets to 10.
                case 55:
                    this.TimeOut = commandStruct.integerParam;
                    reply = "OK";
                    break;

                case 56:
                    reply = DeleteUserSettings();
                    break;

                case 73:
                    // Codes 73 and 78 return the sensor's raw reply. Codes 79 to 87 turn any reply
                    // other than OK into "ERR", and an exception into A_ERR.
                    reply = SetEnhancedModulationState(commandStruct.integerParam);
                    break;

                case 78:
                    reply = SetStepDetectState(commandStruct.integerParam);
                    break;

                case 79:
                    reply = SetPWRMode(commandStruct.integerParam);
                    break;

                case 80:
                    reply = SetSpan(commandStruct.doubleParam);
                    break;

                case 81:
                    reply = SetAcquisitionMode(commandStruct.integerParam);
                    break;

                case 82:
                    reply = SetResolution(commandStruct.integerParam);
                    break;

                case 83:
                    reply = SetAmplification(commandStruct.integerParam);
                    break;

                case 84:
                    reply = SetThreshState(commandStruct.integerParam);
                    break;

                case 85:
                    reply = SetThresh(commandStruct.doubleParam);
                    break;

                case 87:
                    reply = SetPeakCount(commandStruct.integerParam);
                    break;

                default:
                    // This text is not OK, so an unknown code is never stored.
                    reply = "Default Error";
                    break;
            }


          
            // In mode 1 on the PowerSensor18Gs subclass, frequency (33) and span (80) replies are
            // returned without being written to stored settings.
            if (this is PowerSensor18Gs
        && MainForm.ActiveSensorSettings.mode == 1
        && (commandStruct.cmdCode == 33u || commandStruct.cmdCode == 80u))
            {
                return reply;
            }


            // Only commands the sensor accepted with "OK" are persisted, so stored settings follow
            // the device state.
            if (reply == "OK")
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
            return reply;
        }

        /// <summary>
        /// Sends DELETE and returns the first non-empty reply. The write is not inside a try, so an
        /// exception from it reaches the caller.
        /// </summary>
        public string DeleteUserSettings()
        {
            commControl.WriteLine("DELETE");
            return ReceiveReply();
        }

        /// <summary>
        /// Retries opening every 500 ms, once per remaining attempt. When attempts reach 0, the
        /// connection is dropped and false is returned.
        /// </summary>
        public bool SerialConnectionOpen(int numberOfAttempts)
        {
            // Example: a call with 3 tries Open up to three times and sleeps 500 ms after each
            // failure. The fourth level then sees 0 and clears the connection, about 1.5 s after
            // the first attempt.
            if (numberOfAttempts <= 0)
            {
                commControl = null;
                comPort = null;
                IsAlive = false;
                return false;
            }
            try
            {
                // A null commControl makes this throw, which counts as a failed attempt.
                commControl.Open();
                IsAlive = true;
                return true;
            }
            catch
            {
                Thread.Sleep(500);
                return SerialConnectionOpen(numberOfAttempts - 1);
            }
        }

        /// <summary>
        /// If Close throws, it is retried once on a separate thread. The result is reported through
        /// the ok field, which stays false, or keeps its last value, after a first-try success.
        /// </summary>
        public bool SerialConnectionClose()
        {
            try
            {
                commControl.Close();
            }
            catch
            {
                Thread nt = new Thread(CloseSerialOnExit);
                nt.Start();
                nt.Join();
            }
            finally
            {
                // The link is dropped in every case, even when both close attempts fail.
                commControl = null;
                comPort = null;
                IsAlive = false;
            }
            return ok;
        }

        /// <summary>
        /// Runs on the helper thread started by SerialConnectionClose. The caller joins that
        /// thread, so ok is set before it is read.
        /// </summary>
        private void CloseSerialOnExit()
        {
            try
            {
                commControl.Close();
                ok = true;
            }
            catch (Exception e)
            {
                ok = false;
            }
        }

        /// <summary>
        /// Drops any received but unread bytes and ignores any exception.
        /// </summary>
        public void CleanIncomingBuffer()
        {
            try
            {
                commControl.DiscardInBuffer();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Drops bytes still waiting to be sent and ignores any exception.
        /// </summary>
        public void CleanOutgoingBuffer()
        {
            try
            {
                commControl.DiscardOutBuffer();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads each setting from the sensor in a fixed order and stores it under its command
        /// code. Any parse or I/O failure aborts the rest and returns A_ERR, leaving the settings
        /// read so far stored.
        /// </summary>
        public virtual string GetAllSettings(bool flag = false)
        {
            // A model string picks the shorter hybrid query sequence.
            if (modelNo == "MA24240A")
                return GetAllSettingsHybrid();
                
            string[] tslots;
            string[] scope;
            // One local message is reused for every query. Each step overwrites cmdCode and the
            // parameter it needs before storing, so values from earlier steps never reach the
            // stored entry.
            MainForm.cmdParam commandStruct;
            commandStruct = new MainForm.cmdParam();

            try
            {
                LogForm.LogStatement("Retrieving settings...");
                commandStruct.cmdCode = 1;
                commControl.WriteLine("CHMOD?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                // Only channel modes 0, 1 and 2 are accepted; any other value is treated as a
                // failed read.
                if ((commandStruct.integerParam != 0) && (commandStruct.integerParam != 1) && (commandStruct.integerParam != 2))
                    throw (new Exception());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                mode = commandStruct.integerParam;

                commandStruct.cmdCode = 3;
                commControl.WriteLine("CHAPERT?");
                // The sensor uses '.' as decimal point; it is replaced with the culture separator
                // before parsing.
                string strRead = commControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = Double.Parse(strRead);
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                // 50 ms pauses follow the first few queries before the next command is written.
                Thread.Sleep(50);

                commandStruct.cmdCode = 30;
                commControl.WriteLine("CWDUTY?");
                strRead = commControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = Double.Parse(strRead);
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                Thread.Sleep(50);

                commandStruct.cmdCode = 31;
                commControl.WriteLine("CWREL?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                bRelative = commandStruct.integerParam == 0 ? false : true;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                Thread.Sleep(50);

                commandStruct.cmdCode = 9;
                commControl.WriteLine("TSLTPARAMS?");
                commandStruct.stringParam = commControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                // The first comma-separated field of the timeslot parameters is the slot count.
                tslots = commandStruct.stringParam.Split(',');
                nSlots = Int32.Parse(tslots[0]);
                Thread.Sleep(50);

                commandStruct.cmdCode = 10;
                commControl.WriteLine("SCOPEPARAMS?");
                commandStruct.stringParam = commControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                // Field 0 is the scope period and field 1 is the point count.
                scope = commandStruct.stringParam.Split(',');
                // The scope period is parsed with the invariant culture. The other doubles first
                // have '.' swapped for the current separator. Both ways read the sensor's '.'
                // correctly.
                dblScopePeriod = Double.Parse(scope[0], CultureInfo.InvariantCulture);
                NoOfPoints = Int32.Parse(scope[1]);

                commandStruct.cmdCode = 33;
                commControl.WriteLine("FREQ?");
                strRead = commControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = Double.Parse(strRead);
                dFreq = commandStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 13;
                commControl.WriteLine("AVGCNT?");
                // Integer replies go through Int32.Parse, so a blank or error line throws and ends
                // the sweep with A_ERR.
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                nAverages = commandStruct.integerParam;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 11;
                commControl.WriteLine("AVGTYP?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                // The average type is stored here, but iAveragetype is not updated, unlike in
                // CommandManager.
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                commandStruct.cmdCode = 15;
                commControl.WriteLine("AUTOAVG?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                iAutoAveragetype = commandStruct.integerParam;


                commandStruct.cmdCode = 17;
                commControl.WriteLine("AUTOAVGRES?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                commandStruct.cmdCode = 48;
                commControl.WriteLine("GATEPARAMS?");
                // Gate parameters are stored as the raw reply text, without parsing.
                commandStruct.stringParam = commControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 6;
                commControl.WriteLine("SETRNG?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 47;
                commControl.WriteLine("GENABLE?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                iGateEnable = commandStruct.integerParam;

                commandStruct.cmdCode = 19;
                commControl.WriteLine("TRGSRC?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                trgsrc = commandStruct.integerParam;

                commandStruct.cmdCode = 20;
                commControl.WriteLine("TRGARMTYP?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                // The arm type is stored, but iArmtyp keeps its previous value, which
                // SetFullBuffer restores.
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                commandStruct.cmdCode = 21;
                commControl.WriteLine("TRGLVL?");
                strRead = commControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = Double.Parse(strRead);
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                commandStruct.cmdCode = 23;
                commControl.WriteLine("TRGDLY?");
                strRead = commControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = Double.Parse(strRead);
                trgdly = commandStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                // TRGHOLDDLY? is queried only for the listed models.
                if (modelNo == "MA24218A" || modelNo == "NI USB-5683" || modelNo == "MA24208A" || modelNo == "NI USB-5684" || 
                    modelNo == "MA24330A" || modelNo == "MA24331A" || modelNo == "MA24340A" || modelNo == "MA24341A" ||
                    modelNo == "MA24350A" || modelNo == "MA24351A" )
                {
                    commandStruct.cmdCode = 74;
                    commControl.WriteLine("TRGHOLDDLY?");
                    strRead = commControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    commandStruct.doubleParam = Double.Parse(strRead);
                    SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                }

                commandStruct.cmdCode = 28;
                commControl.WriteLine("TRGNOISE?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                commandStruct.cmdCode = 22;
                commControl.WriteLine("TRGEDG?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                // Offset, retry limit and units are not read from the sensor; they are reset
                // locally to 0, 10 and 0.
                commandStruct.cmdCode = 32;
                commandStruct.doubleParam = 0;
                dOffset = 0;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 55;
                commandStruct.integerParam = 10;
                TimeOut = 10;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 53;
                commandStruct.integerParam = 0;
                iUnit = 0;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                // "OK" means every query in the sequence parsed and was stored.
                return "OK";
            }
            catch (Exception e)
            {
                return APPLICATION_ERR;
            }
        }
        /// <summary>
        /// The MA24240A path has no CHMOD? query; mode is stored as 100. Timeslot, scope, gate,
        /// hold-delay and noise queries are also skipped.
        /// </summary>
        public string GetAllSettingsHybrid()
        {
            MainForm.cmdParam commandStruct;
            commandStruct = new MainForm.cmdParam();
	        try
	        {
		        LogForm.LogStatement("Retrieving settings...");
                commandStruct.cmdCode = 1;
                commandStruct.integerParam = 100;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                mode = commandStruct.integerParam;

                commandStruct.cmdCode = 3;
                commControl.WriteLine("CHAPERT?");
                // From here on the queries and parsing match GetAllSettings. The first reply that
                // fails to parse returns A_ERR and keeps everything stored before it.
                string strRead = commControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = Double.Parse(strRead);
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                Thread.Sleep(50);

                commandStruct.cmdCode = 30;
                commControl.WriteLine("CWDUTY?");
                strRead = commControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = Double.Parse(strRead);
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                Thread.Sleep(50);

                commandStruct.cmdCode = 31;
                commControl.WriteLine("CWREL?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                bRelative = commandStruct.integerParam == 0 ? false : true;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                Thread.Sleep(50);

                commandStruct.cmdCode = 33;
                commControl.WriteLine("FREQ?");
                strRead = commControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = Double.Parse(strRead);
                dFreq = commandStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 13;
                commControl.WriteLine("AVGCNT?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                nAverages = commandStruct.integerParam;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 11;
                commControl.WriteLine("AVGTYP?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                commandStruct.cmdCode = 15;
                commControl.WriteLine("AUTOAVG?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                iAutoAveragetype = commandStruct.integerParam;


                commandStruct.cmdCode = 17;
                commControl.WriteLine("AUTOAVGRES?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                commandStruct.cmdCode = 6;
                commControl.WriteLine("SETRNG?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 19;
                commControl.WriteLine("TRGSRC?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);
                trgsrc = commandStruct.integerParam;

                commandStruct.cmdCode = 20;
                commControl.WriteLine("TRGARMTYP?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 23;
                commControl.WriteLine("TRGDLY?");
                strRead = commControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                commandStruct.doubleParam = Double.Parse(strRead);
                trgdly = commandStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 22;
                commControl.WriteLine("TRGEDG?");
                commandStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                commandStruct.cmdCode = 32;
                commandStruct.doubleParam = 0;
                dOffset = 0;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 55;
                commandStruct.integerParam = 10;
                TimeOut = 10;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);

                commandStruct.cmdCode = 53;
                commandStruct.integerParam = 0;
                iUnit = 0;
                SettingsStorage.UpdateMyNewSetting(commandStruct, serialNo);


                return "OK";
	        }
	        catch (Exception e)
	        {
		        return APPLICATION_ERR;
	        }
        }
        /// <summary>
        /// Returns the sensor's first non-empty reply, or A_ERR if the log call or the write
        /// throws.
        /// </summary>
        public string Save(int setup)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": SAVE " + setup);
                commControl.WriteLine("SAVE " + setup);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string Recall(int setup)
        {
            try
            {
                // Slot 0 resets the sensor with RST instead of recalling a saved setup. Other
                // slots send RECALL with the slot number.
                if (setup == 0)
                {
                    commControl.WriteLine("RST");
                    return ReceiveReply();
                }
                else
                {
                    LogForm.LogStatement(serialNo + ": RECALL " + setup);
                    commControl.WriteLine("RECALL " + setup);
                    return ReceiveReply();
                }
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public void GetFactorySettings()
        {
        }

        /// <summary>
        /// The IDN reply must have at least five comma-separated fields: index 1 is the model, 2
        /// the serial, 3 the module serial and 4 the firmware version. A shorter reply, or any
        /// failure, closes the port and returns "ERR".
        /// </summary>
        public string ReadIDN()
        {
            try
            {
                SendCommand("IDN?");
                // Gives the sensor time to answer IDN? before reading.
                Thread.Sleep(150);
                // The line is read directly, without skipping blanks. Example: a reply
                // "X,M1,S2,S3,F4" sets modelNo M1, serialNo S2, moduleSerialNo S3 and
                // firmwareVersionNo F4, and field 0 is ignored.
                string strRead = commControl.ReadLine();

                string[] strDelim = strRead.Split(',');
                modelNo = strDelim[1];
                serialNo = strDelim[2];
                moduleSerialNo = strDelim[3];
                firmwareVersionNo = strDelim[4];

                return strRead;
            }
            catch
            {
                // A failure also marks the sensor not alive, through SerialConnectionClose.
                SerialConnectionClose();
                return "ERR";
            }
        }

        /// <summary>
        /// Has no FPGA query and leaves the version empty. The method is virtual, so a subclass can
        /// replace it.
        /// </summary>
        public virtual void ReadFPGA()
        {
            fpgaVersionNo = "";
        }

        /// <summary>
        /// Reports zero for all four counts in this class.
        /// </summary>
        public virtual void ReadSamplings(ref int internalSamplesPos, ref int internalSamplesNeg, ref int externalSamplesPos, ref int externalSamplesNeg)
        {
            internalSamplesPos = 0;
            internalSamplesNeg = 0;
            externalSamplesPos = 0;
            externalSamplesNeg = 0;
        }

        /// <summary>
        /// Arming is held at type 3 until accepted, FULLBUF is sent, then the previous arm type
        /// iArmtyp is restored. The returned value is the reply to restoring the arm type.
        /// </summary>
        public string SetFullBuffer(int buf)
        {
            string strTemp = "";
            // Any reply other than exactly "OK", including A_ERR, repeats the request.
            while (strTemp != "OK")
            {
                strTemp = SetTriggerArmTyp(3);
            }
            SendCommand("FULLBUF " + buf);
            strTemp = ReceiveReply();

            if (strTemp == "OK")
                iFullBuffer = buf;
            iFullBuffer = buf;
            strTemp = SetTriggerArmTyp(iArmtyp);
            return strTemp;
        }

        /// <summary>
        /// Returns the first gate value with two decimals. Any failure marks the sensor not alive
        /// and returns "No Sensor".
        /// </summary>
        public string RequestGateValue()
        {
            string returnStr;
            string statusStr;
            double value;




            try
            {
                // Stale bytes are dropped first, so the line read belongs to this query.
                commControl.DiscardInBuffer();
                SendCommand("GATEVALUES?");

                int timeloop;
                // About 100 ms of wait before reading the reply.
                for (timeloop = 0; timeloop < 10; timeloop++)
                {
                    Thread.Sleep(10);
                }

                returnStr = commControl.ReadLine().TrimEnd('\n');

                // An empty line makes the index throw, and the general catch reports that as a
                // query failure. An 'e' prefix triggers the STATUS? query and is removed before
                // parsing.
                if (returnStr[0] == 'e')
                {
                    commControl.DiscardInBuffer();
                    SendCommand("STATUS?");
                    statusStr = commControl.ReadLine().TrimEnd('\n');
                    status = Int16.Parse(statusStr);
                    returnStr = returnStr.TrimStart('e');
                }
                else
                {
                    status = 0;
                }

                // Only the first comma-separated value is used. Example: "-10.456,-11.2" parses
                // -10.456 and returns "-10.46" under a '.' culture.
                string[] numbers = returnStr.Split(',');
                value = Double.Parse(numbers[0], CultureInfo.InvariantCulture);


                // The two-decimal text uses the current culture, so its separator may be a comma.
                returnStr = value.ToString("0.00");


                return returnStr;
            }
            catch (TimeoutException ti)
            {
                IsAlive = false;
                LogForm.LogStatement("Gate timeout!");
                return "No Sensor";
            }
            catch
            {
                IsAlive = false;
                LogForm.LogStatement("Gate query failure!");
                return "No Sensor";
            }
        }

        /// <summary>
        /// Returns the latest reading as two-decimal text. It returns "No Sensor" on a timeout or
        /// on a reply that cannot be parsed, and only the timeout also marks the sensor not alive.
        /// </summary>
        public string RequestPower()
        {
            string returnStr = "";
            double value;


            try
            {
                // Both buffers are cleared so that a leftover reply cannot be taken as the answer
                // to this PWR?.
                commControl.DiscardInBuffer();
                commControl.DiscardOutBuffer();

                // Keeps at least 46 ms between consecutive PWR? queries, measured from the end of
                // the previous successful read.
                while ((DateTime.Now - lastpower).TotalMilliseconds < 46)
                {
                    System.Threading.Thread.Sleep(1);
                }


                SendCommand("PWR?");
                returnStr = commControl.ReadLine().TrimEnd('\n');

                // A reply starting with 'e' flags a sensor error: the status word is fetched with
                // STATUS? and the 'e' is stripped so the rest still parses as a number. Otherwise
                // status is cleared to 0.
                if (returnStr[0] == 'e')
                {
                    commControl.DiscardInBuffer();
                    SendCommand("STATUS?");
                    string statusStr = commControl.ReadLine().TrimEnd('\n');
                    status = Int16.Parse(statusStr);
                    returnStr = returnStr.TrimStart('e');
                }
                else
                {
                    status = 0;
                }

                // A "nan" reading is mapped to -99.99 so that Double.Parse below succeeds and the
                // display shows a floor value instead of failing.
                if (returnStr.CompareTo("nan") == 0)
                {
                    returnStr = "-99.99";
                }


                // The sensor always answers with '.' as decimal point; it is swapped for the
                // current culture's separator because Double.Parse uses the current culture.
                // Example: "12.34" becomes "12,34" under a comma culture.
                returnStr = returnStr.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                // Example: the reply "e-5.1" sets status from STATUS? and parses as -5.1. "enan"
                // is stripped to "nan" and becomes -99.99.
                value = Double.Parse(returnStr);
            }
            catch (TimeoutException ti)
            {
                IsAlive = false;
                LogForm.LogStatement(serialNo + ":Power timeout!");
                return "No Sensor";
            }
            catch
            {
                LogForm.LogStatement(serialNo + ":Bad response!");
                return "No Sensor";
            }

            // Logging runs after the reading has been parsed, so a file failure never loses the
            // power value. Any logging exception turns logging off and still returns the reading.
            try
            {
                // An interval of 0 logs every reading ("Full Speed"); otherwise a point is written
                // only when at least iLoggingInterval seconds have passed since the last logged
                // point.
                if ((bDataLogging) && (iLoggingInterval == 0))
                {
                    DateTime curTime;
                    curTime = DateTime.Now;
                    // Time stamps are H:M:S without zero padding, for example 9:5:7. The unit is
                    // dB in relative mode and dBm otherwise.
                    string strTime = (curTime.Hour) + ":" + curTime.Minute + ":" + curTime.Second;
                    if (!bRelative)
                        LogDataPoint(strTime + ", " + value.ToString() + " ,dBm");
                    else
                        LogDataPoint(strTime + ", " + value.ToString() + " ,dB");
                }
                else if (bDataLogging)
                {
                    DateTime curTime;
                    curTime = DateTime.Now;
                    TimeSpan diff = curTime - oldtimestamp;
                    // Example: with iLoggingInterval 5 and a point logged at 10:00:00, readings
                    // before 10:00:05 are skipped. The first reading at or after that time is
                    // logged and becomes the new reference.
                    if (diff.TotalSeconds >= iLoggingInterval)
                    {
                        string strTime1 = (DateTime.Now.Hour) + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second;
                        if (!bRelative)
                            LogDataPoint(strTime1 + ", " + value.ToString() + " ,dBm");
                        else
                            LogDataPoint(strTime1 + ", " + value.ToString() + " ,dB");
                        oldtimestamp = curTime;
                    }
                }
                // Updated only on success, so a failed query does not reset the 46 ms spacing.
                lastpower = DateTime.Now;
                // Always formatted with two decimals, e.g. -12.3456 becomes "-12.35".
                return value.ToString("0.00");
            }
            catch (TimeoutException ti)
            {
                LogForm.LogStatement(serialNo + ":Datalog error: File access timeout!");
                bDataLogging = false;
                return value.ToString("0.00");
            }
            catch
            {
                LogForm.LogStatement(serialNo + ":Data log failure!");
                bDataLogging = false;
                return value.ToString("0.00");
            }
        }

        /// <summary>
        /// Any failure, including an empty reply line, marks the sensor not alive and returns "No
        /// Sensor".
        /// </summary>
        public string RequestBuffer()
        {
            string returnStr;
            string statusStr;
            try
            {
                commControl.DiscardInBuffer();

                SendCommand("RDBUF");

                int timeloop;
                // About 80 ms of wait before reading the buffer.
                for (timeloop = 0; timeloop < 8; timeloop++)
                {
                    Thread.Sleep(10);
                }

                returnStr = commControl.ReadLine().TrimEnd('\n');

                if (returnStr[0] == 'e')
                {
                    commControl.DiscardInBuffer();
                    SendCommand("STATUS?");
                    statusStr = commControl.ReadLine().TrimEnd('\n');
                    status = Int16.Parse(statusStr);
                    returnStr = returnStr.TrimStart('e');
                }
                else
                {
                    status = 0;
                }
                // The raw comma-separated buffer is returned with the error flag removed; it is
                // not parsed here.
                return returnStr.ToString();
            }
            catch
            {
                IsAlive = false;
                LogForm.LogStatement(serialNo + ":Rdbuf query failure!");
                return "No Sensor";
            }
        }

        /// <summary>
        /// Returns the sensor's reply, or A_ERR if the log call or the write throws.
        /// </summary>
        public string SetFrequency(double freq)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": FREQ " + freq);
                // PowerSensor18Gs sends the value rounded to 7 decimals through decimal, which
                // prints without an exponent (for example 2.5E-07 becomes 0.00000025). Other
                // sensors use double formatting with '.' forced as separator.
                if (this is PowerSensor18Gs)
                {
                    string su = "FREQ " + Convert.ToDecimal(Math.Round(freq, 7));
                    commControl.WriteLine(su);
                }
                else
                {
                    // Example: 1.5 prints as "1,5" under a comma culture and is sent as "FREQ
                    // 1.5".
                    commControl.WriteLine("FREQ " + freq.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                }
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// The offset is only stored locally and is never sent to the sensor.
        /// </summary>
        public string SetFixedOffset(double offset)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": OFFSET " + offset);
                dOffset = offset;
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }

        /// <summary>
        /// Sends the integer range and returns the first non-empty reply, which CommandManager
        /// compares with OK.
        /// </summary>
        public string SetRange(int range)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": SETRNG " + range);
                commControl.WriteLine("SETRNG " + range);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// SendCommand and ReceiveReply already turn write and read errors into strings, so a
        /// failed exchange normally reports TIMED_OUT.
        /// </summary>
        public string SendStart()
        {
            try
            {

                SendCommand("START");
                return ReceiveReply();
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
                // A 10 ms pause follows STOP before the reply is read.
                Thread.Sleep(10);
                return ReceiveReply();
            }
            catch
            {
                return "ERROR";
            }
        }

        public string SendReset()
        {
            try
            {

                // Waits one second after RST before reading the reply.
                SendCommand("RST");
                Thread.Sleep(1000);
                return ReceiveReply();
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// The raw reply is returned with a newline appended.
        /// </summary>
        public string SetHold(int chold)
        {
            try
            {

                SendCommand("CHOLD " + chold);
                return commControl.ReadLine() + "\n";
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// No reply is read after ZERO. If the sensor answers, that line is left for the next read
        /// or buffer discard.
        /// </summary>
        public void ZeroSensor()
        {
            try
            {
                SendCommand("ZERO");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the first non-empty reply, which CommandManager compares with OK before storing
        /// mode.
        /// </summary>
        public string SetMode(int newMode)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CHMOD " + newMode);
                SendCommand("CHMOD " + newMode);	// change channel mode!
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Returns the mode as unparsed reply text.
        /// </summary>
        public string GetMode()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CHMOD?");
                SendCommand("CHMOD?");	// query channel mode!
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }





        /// <summary>
        /// The value is sent as an integer. CommandManager copies it into iAutoAveragetype only
        /// after an OK reply.
        /// </summary>
        public string SetAutoAveraging(int newOnOffOnce)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AUTOAVG " + newOnOffOnce);
                SendCommand("AUTOAVG " + newOnOffOnce);    // send commandStr
                return ReceiveReply();     // receive reply
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the resolution as an integer and returns the first non-empty reply.
        /// </summary>
        public string SetAutoAverageResolution(int newResolution)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AUTOAVGRES " +newResolution);
                SendCommand("AUTOAVGRES " + newResolution);    // send commandStr
                return ReceiveReply();     // receive reply
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the source as an integer and returns the first non-empty reply.
        /// </summary>
        public string SetAutoAverageSource(int newSource)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AUTOAVGSRC " + newSource);
                SendCommand("AUTOAVGSRC " + newSource);    // send commandStr
                return ReceiveReply();     // receive reply
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }



        /// <summary>
        /// Write failures are swallowed; the following read then times out and the caller sees an
        /// error reply.
        /// </summary>
        public void SendCommand(string str)
        {
            try
            {
                commControl.WriteLine(str);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Skips empty lines until a non-empty reply arrives and strips leading NUL characters. Any
        /// exception, including a read timeout, is reported as "TIMED_OUT".
        /// </summary>
        public string ReceiveReply()
        {
            try
            {

                string strRead;

                strRead = commControl.ReadLine();
                // Each empty line triggers another read, so only a read failure ends a run of
                // blank lines.
                while (strRead == "")
                {
                    strRead = commControl.ReadLine();
                }
                // Example: "\0\0OK" becomes "OK".
                return strRead.TrimStart('\0');
            }
            catch
            {
                return "TIMED_OUT";
            }
        }

        /// <summary>
        /// Reports whether unread bytes are waiting on the serial input.
        /// </summary>
        public bool CheckInputBuffer()
        {
            if (commControl.BytesToRead > 0)
                return true;
            return false;
        }

        /// <summary>
        /// The value is printed in the current culture with its separator replaced by '.', so 0,01
        /// is sent as 0.01. The raw ReadLine result is returned, so an empty line comes back as ""
        /// instead of being skipped.
        /// </summary>
        public string SetApertureTime(double aperture)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CHAPERT " + aperture);
                commControl.WriteLine("CHAPERT " + aperture.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return commControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetApertureTime()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CHAPERT?");
                commControl.WriteLine("CHAPERT?");
                return commControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Uses the same formatting and raw-line reply as SetApertureTime.
        /// </summary>
        public string SetDutyCycle(double duty)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CWDUTY " + duty);
                commControl.WriteLine("CWDUTY " + duty.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return commControl.ReadLine();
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
                commControl.WriteLine("CWDUTY?");
                return commControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the relative mode as an integer and returns the first non-empty reply.
        /// </summary>
        public string SetRelativeNormalCycle(int rMode)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": CWREL " + rMode);
                commControl.WriteLine("CWREL " + rMode);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// tsltparams is sent as given, in the comma-separated form that GetAllSettings reads back.
        /// The raw line is returned.
        /// </summary>
        public string SetTslotParameters(string tsltparams)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TSLTPARAMS " + tsltparams);
                commControl.WriteLine("TSLTPARAMS " + tsltparams);
                return commControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Unlike SetTslotParameters, this reply goes through ReceiveReply, so blank lines are
        /// skipped.
        /// </summary>
        public string SetScopeParameters(string scpParams)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": SCOPEPARAMS " + scpParams);
                commControl.WriteLine("SCOPEPARAMS " + scpParams);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the count and returns the first non-empty reply. CommandManager updates nAverages
        /// only on OK.
        /// </summary>
        public string SetAverageCount(int avgCnt)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AVGCNT " + avgCnt);
                commControl.WriteLine("AVGCNT " + avgCnt);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetAverageCount()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AVGCNT?");
                commControl.WriteLine("AVGCNT?");
                return commControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Returns the raw line, so CommandManager stores the type only when that line is exactly
        /// "OK".
        /// </summary>
        public string SetAverageType(int avgType)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": AVGTYP " + avgType);
                commControl.WriteLine("AVGTYP " + avgType);
                return commControl.ReadLine();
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
                commControl.WriteLine("AVGTYP?");
                return commControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the source number and returns the first non-empty reply. CommandManager updates
        /// trgsrc only on OK.
        /// </summary>
        public string SetTriggerSource(int srcTyp)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGSRC " + srcTyp);
                commControl.WriteLine("TRGSRC " + srcTyp);
                return ReceiveReply();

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

                commControl.WriteLine("TRGSRC?");

                return ReceiveReply();



            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// The level is printed in the current culture and its separator replaced by '.' before
        /// sending.
        /// </summary>
        public string SetTriggerLevel(double trglvl)
        {
            try
            {
                double temp;
                temp = trglvl;
                LogForm.LogStatement(serialNo + ": TRGLVL " + temp);
                commControl.WriteLine("TRGLVL " + temp.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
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
                double temp;
                temp = trghyst;
                LogForm.LogStatement(serialNo + ": TRGHYST " + temp);
                commControl.WriteLine("TRGHYST " + temp.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// The state is widened to double before it is printed, and whole numbers print without a
        /// decimal part, so 1 is sent as "ENHMOD 1".
        /// </summary>
        public string SetEnhancedModulationState(int enhMod)
        {
            try
            {
                double temp;
                temp = enhMod;
                LogForm.LogStatement(serialNo + ": ENHMOD " + temp);
                commControl.WriteLine("ENHMOD " + temp);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// stepDetect is set before the reply is read, so it follows the request even if the sensor
        /// rejects it. The log header reads this field.
        /// </summary>
        public string SetStepDetectState(int stepDet)
        {
            try
            {
                double temp;
                temp = stepDet;
                LogForm.LogStatement(serialNo + ": STEPDETECT " + temp);
                commControl.WriteLine("STEPDETECT " + temp);
                stepDetect = stepDet;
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
                commControl.WriteLine("TRGLVL?");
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
                commControl.WriteLine("TRGHYST?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerEdge(int trgedge)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGEDG " + trgedge);
                commControl.WriteLine("TRGEDG " + trgedge);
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
                commControl.WriteLine("TRGEDG?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// For arm type 3 the sensor can send other lines first, so reading continues until a line
        /// contains "OK" or "Aborted!". Other arm types return the first line as it is.
        /// </summary>
        public virtual string SetTriggerArmTyp(int trgarmtyp)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGARMTYP " + trgarmtyp);
                commControl.WriteLine("TRGARMTYP " + trgarmtyp);
                // Short pause before reading the reply.
                Thread.Sleep(5);
                string recvd = commControl.ReadLine();

                if (trgarmtyp == 3)
                {
                    // Example: a status line followed by "OK" returns "OK". A read timeout inside
                    // this loop returns A_ERR.
                    while ((recvd.IndexOf("OK") < 0) && (recvd.IndexOf("Aborted!") < 0))
                        recvd = commControl.ReadLine();
                }
                return recvd;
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
                commControl.WriteLine("TRGARMTYP?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// CommandManager updates trgdly from this value only after an OK reply.
        /// </summary>
        public string SetTriggerDelay(double trgdelay)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGDLY " + trgdelay);
                commControl.WriteLine("TRGDLY " + trgdelay.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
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
                commControl.WriteLine("TRGDLY?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sent for any model when asked. GetAllSettings queries the hold delay only for certain
        /// models.
        /// </summary>
        public string SetTriggerHoldDelay(double trgholddly)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGHOLDDLY " + trgholddly);
                commControl.WriteLine("TRGHOLDDLY " + trgholddly.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string GetTriggerHoldDelay()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGHOLDDLY?");
                commControl.WriteLine("TRGHOLDDLY?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerFrameLvl(double trgflvl)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGFLEV " + trgflvl);
                commControl.WriteLine("TRGFLEV " + trgflvl.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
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
                commControl.WriteLine("TRGFLEV?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerFrameDuration(double trgftim)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGFTIM " + trgftim);
                commControl.WriteLine("TRGFTIM " + trgftim.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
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
                commControl.WriteLine("TRGFTIM?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerHoldOff(double trghldoff)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGHLDOFF " + trghldoff);
                commControl.WriteLine("TRGHLDOFF " + trghldoff.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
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
                commControl.WriteLine("TRGHLDOFF?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerSettleDelay(double trgstldly)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGSTLDLY " + trgstldly);
                commControl.WriteLine("TRGSTLDLY " + trgstldly.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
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
                commControl.WriteLine("TRGSTLDLY?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        public string SetTriggerNoise(int trgnoise)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": TRGNOISE " + trgnoise);
                commControl.WriteLine("TRGNOISE " + trgnoise);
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
                commControl.WriteLine("TRGNOISE?");
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// doubleParam 1 creates or overwrites the file named in stringParam and writes a header.
        /// integerParam is the logging interval in seconds, where 0 means every reading.
        /// doubleParam 0 closes the file.
        /// </summary>
        public string SetDataLogging(object dataInfo)
        {
            try
            {
                // dataInfo must be a MainForm.cmdParam. Any other type throws, which turns logging
                // off and returns A_ERR.
                MainForm.cmdParam cp = (MainForm.cmdParam)dataInfo;
                if (cp.doubleParam == 0)
                {
                    bDataLogging = false;
                    // Closing the writer flushes it, and the field is set to null so that a later
                    // start creates a new writer.
                    if (sw != null)
                    {
                        sw.Close();
                        sw = null;
                    }
                }
                else if (cp.doubleParam == 1)
                {
                    bDataLogging = true;
                    // File.CreateText overwrites an existing file with the same name.
                    sw = File.CreateText(cp.stringParam);

                    LogDataPoint("Initial setup information");
                    LogDataPoint("Sensor Model, " + modelNo);
                    LogDataPoint("Sensor Serial No, " + serialNo);
                    LogDataPoint("Frequency, " + dFreq + ", GHz");
                    LogDataPoint("Fixed Offset, " + dOffset + ", dB");
                    // Modulation and step-detect lines appear only when those fields are non-zero.
                    if (enhMod != 0)
                    {
                        LogDataPoint("Enhanced Modulation, " + "ON");
                    }
                    if (stepDetect != 0)
                    {
                        LogDataPoint("Step Detect, " + "ON");
                    }
                    if (cp.integerParam == 0)
                        LogDataPoint("Sample Interval, " + "Full Speed");
                    else
                        LogDataPoint("Sample Interval, " + cp.integerParam + "secs");

                    // The interval is set after the header lines. If a header write throws, the
                    // previous interval stays in place.
                    iLoggingInterval = cp.integerParam;
                    LogDataPoint("Any setup information is not updated during data logging.");
                }

                return "OK";
            }
            catch (Exception e)
            {
                bDataLogging = false;
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Needs an open writer; calling this while no log file is open throws.
        /// </summary>
        public void LogDataPoint(string newPwrPoint)
        {
            sw.WriteLine(newPwrPoint);
        }

        /// <summary>
        /// A read timeout returns "Again" so the caller can retry; other errors return A_ERR.
        /// </summary>
        public string AbortTrigger()
        {
            try
            {
                commControl.WriteLine("ABT");
                return commControl.ReadLine();
            }
            catch (TimeoutException)
            {
                LogForm.LogStatement("Trying to abort!");
                return "Again";
            }
            catch (Exception ex)
            {
                LogForm.LogStatement(ex.Message);
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the gate enable value and returns the first non-empty reply.
        /// </summary>
        public string GateEnable(int genable)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": GENABLE " + genable);
                commControl.WriteLine("GENABLE " + genable);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }

        public string SetGateParams(String gateparams)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": GATEPARAMS " + gateparams);
                commControl.WriteLine("GATEPARAMS " + gateparams);
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }

        }

        /// <summary>
        /// Protocol: LOADLIST with the file length must return OK, then READY? must return READY.
        /// Each 512-character block must be acknowledged with OK, and a final READY? must return
        /// READY. Any other reply returns "ERR".
        /// </summary>
        public string SetLoadList(String ListFileName)
        {
            try
            {
                string returnStr = "";
                FileInfo f2 = new FileInfo(ListFileName);

                // Convert.ToInt32 throws for a file longer than Int32.MaxValue bytes, which
                // returns A_ERR.
                Int32 fileLength = Convert.ToInt32(f2.Length);

                var strCmd = "LOADLIST " + fileLength.ToString();
                LogForm.LogStatement(serialNo + ":" + strCmd);
                commControl.WriteLine(strCmd);

                returnStr = ReceiveReply();

                if (returnStr != "OK")
                {
                    return "ERR";
                }
                LogForm.LogStatement(serialNo + ":READY? ");
                commControl.WriteLine("READY?");


                returnStr = ReceiveReply();

                if (returnStr != "READY")
                {
                    return "ERR";
                }

                int len = 0;

                using (StreamReader fs = new StreamReader(ListFileName))
                {   //Creating StreamReader instance 
                    char[] buffer = new char[512];
                    ASCIIEncoding enc = new ASCIIEncoding();
                    byte[] myBytes;

                    // Example: a 1200-character file is read as 512, 512 and 176 characters and
                    // sent as three 512-character writes, each of which must be answered with OK.
                    while ((len = fs.ReadBlock(buffer, 0, buffer.Length)) > 0)
                    {// (Continue till the eof of the file)
                        // The whole 512-character buffer is encoded, so a short last block also
                        // sends leftover characters from the previous block.
                        myBytes = enc.GetBytes(new String(buffer));
                        commControl.Write(myBytes);

                        // Each block reply is read raw, so an empty line counts as a failed block.
                        returnStr = commControl.ReadLine();
                        if (returnStr != "OK")
                        {
                            return "ERR";
                        }


                    }
                }
                LogForm.LogStatement(serialNo + ":READY?");
                commControl.WriteLine("READY?");


                returnStr = ReceiveReply();

                if (returnStr != "READY")
                {
                    return "ERR";
                }
                return "OK";
                
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Maps any reply other than OK to "ERR". A_ERR comes only from an exception.
        /// </summary>
        public string SetListStart()
        {
            try
            {

                LogForm.LogStatement(serialNo + ":LISTSTART");
                commControl.WriteLine("LISTSTART");
                string returnStr = ReceiveReply();

                if (returnStr != "OK")
                {
                    return "ERR";
                }
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// A successful abort is confirmed by "Aborted!", not by "OK".
        /// </summary>
        public string SetListAbort()
        {
            try
            {

                LogForm.LogStatement(serialNo + ":LISTABORT");
                commControl.WriteLine("LISTABORT");
                string returnStr = ReceiveReply();

                if (returnStr != "Aborted!")
                {
                    return "ERR";
                }
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// The log line shows only the command name, not the value sent.
        /// </summary>
        public string SetPWRMode(int mode)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": PWRMODE");
                commControl.WriteLine("PWRMODE " + mode);


                string returnStr = ReceiveReply();

                if (returnStr != "OK")
                {
                    return "ERR";
                }
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Example: under a '.' culture, 1.23456789 is sent as "SPAN 1.2345679" and 0.001 as "SPAN
        /// 0.001".
        /// </summary>
        public string SetSpan(double span)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": SPAN");
                // Rounded to 7 decimals and formatted as decimal so the command has no exponent
                // and uses '.' independently of culture.
                string su = "SPAN " + Convert.ToDecimal(Math.Round(span, 7));
                commControl.WriteLine(su);



                string returnStr = ReceiveReply();

                if (returnStr != "OK")
                {
                    return "ERR";
                }
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the mode number. Like every setter from here on, only an exact OK passes through,
        /// and TIMED_OUT or any other text becomes "ERR".
        /// </summary>
        public string SetAcquisitionMode(int acqMode)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": ACQMODE");
                commControl.WriteLine("ACQMODE " + acqMode);


                string returnStr = ReceiveReply();

                if (returnStr != "OK")
                {
                    return "ERR";
                }
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the resolution number and returns OK or "ERR".
        /// </summary>
        public string SetResolution(int res)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": RES");
                commControl.WriteLine("RES " + res);


                string returnStr = ReceiveReply();

                if (returnStr != "OK")
                {
                    return "ERR";
                }
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the amplification number and returns OK or "ERR".
        /// </summary>
        public string SetAmplification(int ampl)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": AMP");
                commControl.WriteLine("AMP " + ampl);


                string returnStr = ReceiveReply();

                if (returnStr != "OK")
                {
                    return "ERR";
                }
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the threshold state number and returns OK or "ERR".
        /// </summary>
        public string SetThreshState(int threshState)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": THRESHSTATE");
                commControl.WriteLine("THRESHSTATE " + threshState);


                string returnStr = ReceiveReply();

                if (returnStr != "OK")
                {
                    return "ERR";
                }
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Uses the same 7-decimal rounding through decimal as SetSpan, so small thresholds are
        /// sent without exponent notation.
        /// </summary>
        public string SetThresh(double thresh)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": THRESH");
                string su = "THRESH " + Convert.ToDecimal(Math.Round(thresh, 7));
                commControl.WriteLine(su);


                string returnStr = ReceiveReply();

                if (returnStr != "OK")
                {
                    return "ERR";
                }
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Sends the peak count and returns OK or "ERR". The peakcount field is not updated here.
        /// </summary>
        public string SetPeakCount(int peakCnt)
        {
            try
            {

                LogForm.LogStatement(serialNo + ": PEAKCNT");
                string su = "PEAKCNT " +peakCnt;
                commControl.WriteLine(su);


                string returnStr = ReceiveReply();

                if (returnStr != "OK")
                {
                    return "ERR";
                }
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

    


        #endregion
    }
}
