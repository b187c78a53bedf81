/*
 * Drives one power sensor over a serial port using line-based text commands such as PWR?, FREQ and
 * ZERO. The main form sends cmdParam structs to CommandManager, which calls the matching sensor
 * method and saves each setting whose result is "OK" under the sensor's serial number.
 * RequestPower is the polling path: it reads one value, applies relative mode, appends the value
 * to the open CSV log when logging is on, and returns it as text with two decimals. Writes mostly
 * go through SendCommand, which pauses 150 ms after each write unless
 * MainForm.IsRendalorDeviceConnected is set. Every read can block up to the port's read timeout.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.IO.Ports;         // This using required for serial port operations
using System.Threading;
using System.Windows.Forms;
using USBPowerMeter;

namespace USBPowerMeter
{
    /// <summary>
    /// Holds the port and the per-sensor settings that CommandManager changes and RequestPower
    /// reads, such as relative mode, logging state and the averaging buffer.
    /// </summary>
    class PowerSensor6 : PowerSensor
    {
        /// <summary>
        /// Setting methods return this when they catch an exception, so CommandManager does not
        /// save the setting.
        /// </summary>
        private const string APPLICATION_ERR = "A_ERR";
        public int myID;
        /// <summary>
        /// ReadIDN fills these from the comma-separated IDN? reply; serialNo also keys the stored
        /// settings and prefixes log lines.
        /// </summary>
        public string modelNo;
        public string serialNo;
        string moduleSerialNo;
        public string firmwareVersionNo;
        public string comPort;
        public SerialPort serialPortControl;
        /// <summary>
        /// Offset table of up to 15 frequency/offset pairs. The constructor and ApplyOffsetTable
        /// zero it before use, so unused rows stay 0.
        /// </summary>
        public double[] freqArray = new double[15];
        public double[] offsetArray = new double[15];

        private bool ok;
        
        public object strPowerLock = new object();
        /// <summary>
        /// Set only through the OFFSETTABLEFLAG command; loading a table does not change it.
        /// </summary>
        public bool bOffsetTableApplied=false;
        public bool blat = true;
        public bool bLogging;
        public bool bZero = false;
        /// <summary>
        /// Status from the last reading: the parsed STATUS? reply when the reply started with 'E',
        /// otherwise 0.
        /// </summary>
        public short status = 0;
        /// <summary>
        /// When true, RequestPower subtracts dRelativePower from each reading; GetAllSettings
        /// clears it.
        /// </summary>
        public bool bRelative = false;
        public double dRelativeOffset = 0;
        /// <summary>
        /// Reference value that SET_RELMODE copies from answer.
        /// </summary>
        public double dRelativePower;
        /// <summary>
        /// Last parsed reading after any relative subtraction; SET_RELMODE and the log both use it.
        /// </summary>
        public double answer = 0;
        /// <summary>
        /// Gates the CSV writes in RequestPower. It is cleared when stopping the log or when a log
        /// write fails.
        /// </summary>
        private bool bDataLogging = false;
        /// <summary>
        /// Last command handled by CommandManager; the same struct is passed to SettingsStorage.
        /// </summary>
        private MainForm.cmdParam commandStruct = new MainForm.cmdParam();
        public double dOffset = 0.0;
        /// <summary>
        /// Logging interval in seconds; 0 logs every reading.
        /// </summary>
        public int iLoggingInterval = 0;
        /// <summary>
        /// Number of entries in aLPower; computeAverages keeps the two in step.
        /// </summary>
        public int nAverages = 1;
        public int CurrentAvgCount = 1;
        public int TimeOut = 10;
        public bool requestPowerFlag = true;
        /// <summary>
        /// Time of the last logged point for a nonzero interval. Its default value is far in the
        /// past, so the first reading is always logged.
        /// </summary>
        private DateTime oldtimestamp;
        /// <summary>
        /// Set after each successful reading.
        /// </summary>
        private DateTime lastpower = DateTime.Now;
        private DateTime lastbuffer = DateTime.Now;
        public int iUnit = 0;
        public double dFreq=0.050;
        /// <summary>
        /// Averaging buffer. The constructor adds one 0.0f entry to match nAverages = 1.
        /// </summary>
        public ArrayList aLPower;
        /// <summary>
        /// Next slot in aLPower. IncrementPointer advances it and computeAverages resets it.
        /// </summary>
        public int powerArrayPointer1;
        /// <summary>
        /// Open CSV log writer, or null when logging is off.
        /// </summary>
        StreamWriter sw;

        /// <summary>
        /// Only creates and configures the port; the port stays closed until SerialConnectionOpen
        /// is called. If creating it throws, the object has no port and IsAlive is false.
        /// </summary>
        public PowerSensor6(string portName)
        {
            try
            {
                serialPortControl = new SerialPort(portName);
                // The Rendalor device gets a 3000 ms read timeout and other sensors get 500 ms.
                // RequestPower treats a second timeout as an unplugged sensor.
                serialPortControl.ReadTimeout = MainForm.IsRendalorDeviceConnected ? 3000 : 500;
                comPort = portName;
                IsAlive = true;
                aLPower = new ArrayList();
                aLPower.Add(0.0f);
                for (int j = 0; j < 15; j++)
                {
                    freqArray[j] = 0;
                    offsetArray[j] = 0;
                }
            }
            catch
            {
                serialPortControl = null;
                IsAlive = false;
            }
        }

        public PowerSensor6()
       {
            
       }
        /// <summary>
        /// Runs the same cleanup as an explicit Dispose call.
        /// </summary>
        ~PowerSensor6()
        {
            Dispose(false);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not read. Both paths close the port, drop the lock object and the
        /// buffer, and force a collection.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (strPowerLock != null)
            {
                strPowerLock = null;
            }

            if (serialPortControl != null)
            {
                serialPortControl.Close();
                serialPortControl = null;
            }

            if (aLPower != null)
            {
                aLPower = null;
            }

            System.GC.Collect(); 
        }

        /// <summary>
        /// The name comes from the app-wide power meter type in MainForm.CurrentTraits, not from
        /// this port; modelNo holds the model the sensor reported.
        /// </summary>
        public override String GetModelName()
        {
            if (MainForm.CurrentTraits.GetPowerMeterType() == PowerMeterType.RendalorPowerMeter)
            {
                return "MA24106A";
            }
            else
            {
                return "NI5680";
            }
        }

        /// <summary>
        /// Dispatches one cmdParam by cmdCode. Only a result equal to "OK" is saved through
        /// SettingsStorage under serialNo. A failed command, an unknown code (empty result) or
        /// RESET_CHAN (which sets no result) can change the device or this object without anything
        /// being stored.
        /// </summary>
        public string CommandManager(Object msg)
        {
            string temp = "";
            commandStruct = (MainForm.cmdParam)msg;
            switch (commandStruct.cmdCode)
            {
                case MainForm.ACCUM:
                    {
                        // integerParam 1 clears requestPowerFlag; any other value sets it.
                        if (commandStruct.integerParam == 1)
                        {
                            requestPowerFlag = false;
                        }
                        else
                        {
                            requestPowerFlag = true;
                        }
                        temp = "OK";
                        break;
                    }

                case MainForm.AVERAGE:
                    {
                        temp = computeAverages(commandStruct.integerParam);
                        break;
                    }

                case MainForm.START:
                    {
                        temp = SendStart();
                        break;
                    }

                case MainForm.WIDE:
                    {
                        // integerParam 1 sends LAT and other values send HAT. The device reply is
                        // not checked, so the result is always "OK".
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
                        temp = "OK";
                        break;
                    }

                case MainForm.SET_FREQ:
                    {
                        temp = SetFrequency(commandStruct.doubleParam);
                        // dFreq changes only when the sensor answered exactly "OK"; a rejected or
                        // timed-out FREQ keeps the old value.
                        if (temp == "OK")
                        {
                            dFreq = commandStruct.doubleParam;
                        }
                        break;
                    }
                case MainForm.SET_FIXEDOFFSET:
                    {
                        temp = SetFixedOffset(commandStruct.doubleParam);
                        // dOffset is assigned whatever SetFixedOffset returned.
                        dOffset = commandStruct.doubleParam;
                        break;
                    }
                case MainForm.DATA_LOGGING_MODE:
                    {
                        temp = SetDataLogging(commandStruct);
                        // bLogging follows doubleParam (nonzero means on), whatever SetDataLogging
                        // returned.
                        this.bLogging = commandStruct.doubleParam == 0 ? false : true;
                        break;
                    }
                case MainForm.UNIT:
                    {
                        temp = "OK";
                        iUnit = commandStruct.integerParam;
                        break;
                    }
                case MainForm.UPGRADE_FIRM:
                    {
                        UpgradeFirmware();
                        temp = "OK";
                        break;
                    }
                case MainForm.SET_RELMODE:
                    {
                        // Takes the latest reading as the relative reference; bRelative is not
                        // changed here.
                        dRelativePower = this.answer;
                        temp = "OK";
                        break;
                    }
                case MainForm.RESET_CHAN:
                    {
                        // No result is set, so the caller gets "" and the zero is not stored as a
                        // setting.
                        ZeroSensor();
                        bZero = true;
                        break;
                    }
                case MainForm.LOAD_OFF_TABLE:
                    {
                        // On failure this returns "ERR" rather than A_ERR; in either case nothing
                        // is saved.
                        temp = ApplyOffsetTable((string)commandStruct.stringParam);
                        break;
                    }
                case MainForm.INST_SAVE_RECALL_RESTORE_STATE:
                    {
                        temp = "OK";
                        break;
                    }
                case MainForm.OFFSETTABLEFLAG:
                    {
                        if (commandStruct.integerParam == 0)
                        {
                            bOffsetTableApplied = false;
                        }
                        else
                        {
                            bOffsetTableApplied = true;
                        }
                        temp = "OK";
                        break;
                    }
                default:
                    break;
            }
            if(temp=="OK")
                SettingsStorage.UpdateMyNewSetting(commandStruct,this.serialNo);
            return temp;
        }

        /*
         *  Checks for data in the input buffer.  Returns TRUE if there is data
         *  available, FALSE if the buffer is empty.
         */
        public bool CheckInputBuffer()
        {
            if (serialPortControl.BytesToRead == 0)
                return false;
            else 
                return true;
        }

        /// <summary>
        /// Closes and reopens the port, retrying recursively with a 500 ms pause after each failed
        /// Open. If 3 attempts all fail, there are three Open calls and three 500 ms sleeps. The
        /// call with 0 then drops the port, clears comPort, marks the sensor not alive and returns
        /// false.
        /// </summary>
        public bool SerialConnectionOpen(int numberOfAttempts)
        { 
            if (numberOfAttempts <= 0)
            {
                serialPortControl = null;
                comPort = null;
                IsAlive = false;
                return false;
            }
            else
            {
                try
                {
                    // Close errors are ignored; the Open below is tried either way.
                    serialPortControl.Close();
                }
                catch
                {
                }
                try
                {
                    serialPortControl.Open();
                    return true;
                }
                catch
                {
                    Thread.Sleep(500);
                    return SerialConnectionOpen(numberOfAttempts - 1);
                }
            }
        }

        /// <summary>
        /// doubleParam 0 stops logging and closes the file. 1 creates or overwrites the file named
        /// by stringParam and writes a header. Any other value changes nothing and still returns
        /// "OK".
        /// </summary>
        public string SetDataLogging(object dataInfo)
        {
            try
            {
                MainForm.cmdParam replyStruct = (MainForm.cmdParam)dataInfo;
                if (replyStruct.doubleParam == 0)
                {
                    bDataLogging = false;
                    if (sw != null)
                    {
                        sw.Close();
                        sw = null;
                    }
                }
                else if (replyStruct.doubleParam == 1)
                {
                    bDataLogging = true;
                    sw = File.CreateText(replyStruct.stringParam);
                    LogDataPoint("Initial setup information");
                    LogDataPoint("Sensor Model, " + modelNo);
                    LogDataPoint("Sensor Serial No, " + serialNo);
                    LogDataPoint("Frequency, " + dFreq.ToString() + ", GHz");
                    LogDataPoint("Fixed Offset, " + dOffset.ToString() + ", dB");
                    if (replyStruct.integerParam == 0)
                    {
                        LogDataPoint("Sample Interval, Full Speed");
                    }
                    else
                    {
                        // integerParam is the interval in seconds; 0 logs every reading.
                        LogDataPoint("Sample Interval, " + replyStruct.integerParam.ToString() + "secs");
                    }
                    iLoggingInterval = replyStruct.integerParam;
                    LogDataPoint("Any setup information is not updated during data logging.");
                }
                return "OK";
            }
            catch (Exception e1)
            {
                // Any failure, such as a path that cannot be created, leaves logging off.
                this.bDataLogging = false;
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Closes the port, and if that Close throws, tries again on another thread. It always
        /// drops the port and marks the sensor not alive. The result is the ok field, which only
        /// CloseSerialOnExit sets, so after a first Close that succeeds it is whatever ok held
        /// before.
        /// </summary>
        public bool SerialConnectionClose()
        {
            try
            {
                serialPortControl.Close();
            }
            catch
            {
                Thread closeSerialPort = new Thread(CloseSerialOnExit);
                closeSerialPort.Start();
                closeSerialPort.Join();
            }
            finally
            {
                serialPortControl = null;
                comPort = null;
                IsAlive = false;
            }

            return ok;
        }

        /// <summary>
        /// Sets ok for SerialConnectionClose, which joins this thread before reading it.
        /// </summary>
        private void CloseSerialOnExit()
        {
            try
            {
                serialPortControl.Close();
                ok = true;
            }
            catch (Exception e3)
            {
                ok = false;
            }
        }

        /// <summary>
        /// Any exception, for example from a closed or missing port, is swallowed.
        /// </summary>
        public void CleanIncomingBuffer()
        {
            try
            {
                serialPortControl.DiscardInBuffer();
            }
            catch
            {
            }
        }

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

        /// <summary>
        /// Expects a comma-separated IDN? reply with at least five fields. Fields 1 to 4 go into
        /// modelNo, serialNo, moduleSerialNo and firmwareVersionNo; field 0 is ignored. A short
        /// reply or a read timeout throws into the catch.
        /// </summary>
        public void ReadIDN()
        {
            try
            {
                // Stale input is discarded first so the line read belongs to this query.
                serialPortControl.DiscardInBuffer();
                 SendCommand("IDN?");
                // This wait adds to the 150 ms pause SendCommand already takes for sensors other
                // than the Rendalor device.
                Thread.Sleep(150);
                String reading = serialPortControl.ReadLine();
                String[] ID_returnValues = reading.Split(new char[] { ',' });
                modelNo = (String)ID_returnValues[1];
                serialNo = (String)ID_returnValues[2];
                moduleSerialNo = (String)ID_returnValues[3];
                firmwareVersionNo = (String)ID_returnValues[4];
            }
            catch
            {
                IsAlive = false;  // if a port is opened, but the IDNquery fails right now, then mark sensor as not alive.  Scan in process will allow another attempt to get ID
            }

        }

        /// <summary>
        /// Returns the reading as text with two decimals, or "No Sensor" when the exchange fails. A
        /// read timeout causes one resend of PWR?, and a second timeout marks the sensor not alive.
        /// Other failures, such as an empty reply or text Double.Parse rejects, also return "No
        /// Sensor" but leave IsAlive unchanged.
        /// </summary>
        public string RequestPower()
        {
            String replyString;
            int i, j;
            try
            {
                if (MainForm.IsRendalorDeviceConnected)
                {
                    // For the Rendalor device both buffers are cleared, so a leftover reply is not
                    // read as this one.
                    this.serialPortControl.DiscardInBuffer();
                    this.serialPortControl.DiscardOutBuffer();
                }
                SendCommand("PWR?");
                if (MainForm.IsRendalorDeviceConnected)
                {
                    // Waits about 70 ms.
                    for (i = 0; i < 7; i++)
                    {
                        Thread.Sleep(10);
                    }
                }
                try
                {
                    replyString = serialPortControl.ReadLine().TrimEnd('\n');
                }
                catch (TimeoutException)
                {
                    SendCommand("PWR?");
                    if (MainForm.IsRendalorDeviceConnected)
                    {
                        for (j = 0; j < 7; j++)
                        {
                            Thread.Sleep(10);
                        }
                    }
                    replyString = serialPortControl.ReadLine().TrimEnd('\n');
                }
                
                // A reply starting with 'E' makes the method query STATUS? into status and then
                // parse the rest. For example, "E-10.5" gives the device's status and a reading of
                // -10.5.
                if (replyString[0] == 'E')
                {
                    this.serialPortControl.DiscardInBuffer();
                    SendCommand("STATUS?");
                    string status = serialPortControl.ReadLine().TrimEnd('\n');
                    this.status = short.Parse(status);
                    replyString = replyString.TrimStart(new char[] { 'E' });
                }
                else
                {
                    this.status = 0;
                }
                // The reply's '.' is replaced by the current culture's separator before parsing,
                // so "-12.5" becomes "-12,5" under a comma culture.
                replyString = replyString.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                answer = Double.Parse(replyString);
                if (this.bRelative)
                {
                    // In relative mode the result is the difference from the SET_RELMODE
                    // reference. A reference of -10 and a reading of -13.2 give -3.2.
                    answer = answer - dRelativePower;
                }
                
            }
            
            catch (Exception e)
            {
                // Serious serial port error - sensor unplugged, most likely.
                if (e is TimeoutException)
                {
                    IsAlive = false;
                    LogForm.LogStatement(serialNo + ":Power timeout!");
                    return "No Sensor";
                }
                LogForm.LogStatement(serialNo + ":Bad response!");
                return ("No Sensor");
            }
            try
            {
                // Handle data logging.  This has its own limited safety measures.
                if (bDataLogging && iLoggingInterval == 0)
                {
                    DateTime timestamp = DateTime.Now;
                    // Fields are not zero-padded, so 09:05:07 is written as 9:5:7.
                    string timestampcsv = timestamp.Hour + ":" + timestamp.Minute + ":" + timestamp.Second;
                    // The unit follows the mode: dBm for absolute readings, dB in relative mode.
                    if (!bRelative)
                    {
                        LogDataPoint(timestampcsv + ", " + answer.ToString() + " ,dBm");
                    }
                    else
                    {
                        LogDataPoint(timestampcsv + ", " + answer.ToString() + " ,dB");
                    }
                }
                else if (bDataLogging)
                {
                    DateTime t1 = DateTime.Now;
                    TimeSpan tdif = t1 - oldtimestamp;
                    // A point is written only once iLoggingInterval seconds have passed since the
                    // last logged one. With interval 5 and a reading every 2 s, points are logged
                    // at 0 s, 6 s and 12 s.
                    if (tdif.TotalSeconds >= iLoggingInterval)
                    {
                        string timestampcsv = DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second;
                        if (!bRelative)
                        {
                            LogDataPoint(timestampcsv + ", " + answer.ToString() + " ,dBm");
                        }
                        else
                        {
                            LogDataPoint(timestampcsv + ", " + answer.ToString() + " ,dB");
                        }
                        oldtimestamp = t1;
                    }
                }
                lastpower = System.DateTime.Now;
                // The text uses the current culture, so -12.3 becomes "-12.30" or "-12,30".
                return answer.ToString("0.00");   // generate return
            }
            catch (Exception e)
            {
                // File logging protections - Catch everything here,
                if (e is TimeoutException)
                {
                    LogForm.LogStatement(serialNo + ":Datalog error: File access timeout!");
                    bDataLogging = false;
                    return (answer.ToString("0.00"));   // If this fails, just stop data logging, we still have valid data here
                }
                LogForm.LogStatement(serialNo + ":Data log failure!");
                bDataLogging = false;
                return (answer.ToString("0.00"));   // If this fails, just stop data logging, we still have valid data here
            }
        }

        /// <summary>
        /// Sends ZERO and reads no reply.
        /// </summary>
        public void ZeroSensor()
        {
            SendCommand("ZERO");
        }

        /*
         *  Log an individual point to the open data log file.
         */
        private void LogDataPoint(string newPwrPoint)
        {
            // Throws when no log is open; both callers catch it.
            this.sw.WriteLine(newPwrPoint);
        }

        /// <summary>
        /// Logs the request, then writes the value directly with '.' as separator whatever the
        /// culture, skipping SendCommand's pause. Returns the sensor's reply line, "TIMED_OUT" when
        /// none comes, or A_ERR if the write throws.
        /// </summary>
        public string SetFrequency(double freq)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": FREQ " + freq.ToString());
                this.serialPortControl.WriteLine("FREQ " + freq.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                return ReceiveReply();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Only records the offset here and in the log; nothing is sent to the sensor.
        /// </summary>
        public string SetFixedOffset(double offset)
        {
            try
            {
                LogForm.LogStatement(serialNo+ ": OFFSET " + offset.ToString());
                this.dOffset = offset;
                return "OK";
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        /// <summary>
        /// Returns the raw TMP? reply, or "TIMED_OUT".
        /// </summary>
        public string ReadTemperature()
        {
            SendCommand("TMP?");
            return ReceiveReply();
        }

        /// <summary>
        /// Returns the first line that arrives within 25 ms of a START, "" when none does, or
        /// "ERROR" on an exception. BytesToRead only shows that some bytes arrived, so ReadLine can
        /// still wait up to the read timeout for the rest of the line.
        /// </summary>
        public string SendStart()
        {
            try
            {
                SendCommand("START");
                Thread.Sleep(25);
                if (serialPortControl.BytesToRead > 0)
                {
                    return serialPortControl.ReadLine();
                }
                else
                {
                    // The Rendalor device gets up to four START commands, each followed by a 25 ms
                    // wait. "" means none of them got an answer.
                    if (MainForm.IsRendalorDeviceConnected)
                    {
                        SendCommand("START");
                        Thread.Sleep(25);
                        if (serialPortControl.BytesToRead > 0)
                        {
                            return serialPortControl.ReadLine();
                        }
                        SendCommand("START");
                        Thread.Sleep(25);
                        if (serialPortControl.BytesToRead > 0)
                        {
                            return serialPortControl.ReadLine();
                        }
                        SendCommand("START");
                        Thread.Sleep(25);
                        if (serialPortControl.BytesToRead > 0)
                        {
                            return serialPortControl.ReadLine();
                        }
                    }
                    return "";
                }
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// Sends STOP and waits for one reply line; returns "TIMED_OUT" if none arrives within the
        /// read timeout.
        /// </summary>
        public string SendStop()
        {
            try
            {
                SendCommand("STOP");
                Thread.Sleep(2);
                return ReceiveReply();
            }
            catch
            {
                return "ERROR";
            }
        }

        /// <summary>
        /// Waits 1000 ms after HAT, against 50 ms after LAT, before reading the reply.
        /// </summary>
        private string SetHAT()
        {
            SendCommand("HAT");
            Thread.Sleep(1000);
            string reply = ReceiveReply();
            return reply;
        }

        /// <summary>
        /// The reply is returned, but CommandManager does not use it.
        /// </summary>
        private string SetLAT()
        {
            SendCommand("LAT");
            Thread.Sleep(50);
            string reply = ReceiveReply();
            return reply;
        }
        
        /// <summary>
        /// Sends UPGRADE and pauses 1 s; no reply is read.
        /// </summary>
        public void UpgradeFirmware()
        {
            SendCommand("UPGRADE");
            System.Threading.Thread.Sleep(1000);
        }


        /*
         * Sends a command to the serial port, ensuring that the timing requirements are
         * met for the sensor to respond without error.
         * 
         * return none
         */
        public void SendCommand(string str)
        {
            try
            {
                // Write failures are swallowed, so a dead port shows up only as a timeout on the
                // next read.
                this.serialPortControl.WriteLine(str);
                if (!MainForm.IsRendalorDeviceConnected)
                {
                    System.Threading.Thread.Sleep(150);
                }
            }
            catch
            {
            }
        }

        /*
         * This function reads data from the sensor and kills any beginning 
         * null characters that might lurk. It is called subsequent to using 
         * the serial port write command. (Basic).
         * return reply, the cleaned output string
         */
        public string ReceiveReply()
        {
            string reply;
            try
            {
                reply = this.serialPortControl.ReadLine();
                // Blank lines are skipped, so reading repeats until a non-empty line arrives or
                // the timeout throws.
                while (reply == "")
                {
                    reply = this.serialPortControl.ReadLine();
                }
                reply = reply.TrimStart(new char[] { '\0' });
            }
            catch
            {
                // Any exception, not only a timeout, is reported as "TIMED_OUT".
                reply = "TIMED_OUT";
            }
            return reply;
        }

        /* Sensor reset routine.  Resets the stored sensor configuration.
        */
        public string GetAllSettings()
        {
            string sensor;
            // Relative mode off, offset 0 and unit 0 are forced and stored; only the frequency is
            // read back from the sensor with FREQ?. Each step is saved through SettingsStorage as
            // it runs, so a failure partway keeps the earlier steps stored and returns A_ERR.
            MainForm.cmdParam cmdStruct = new MainForm.cmdParam();
            try   // Catch all for this routine
            {
                LogForm.LogStatement(serialNo + ":Retrieving settings...");
                //  Relative mode
                cmdStruct.cmdCode = MainForm.SET_RELMODE;
                cmdStruct.integerParam = 0;
                  this.bRelative = cmdStruct.integerParam == 0 ? false : true;
                SettingsStorage.UpdateMyNewSetting(cmdStruct, this.serialNo);
                Thread.Sleep(50);
                // Frequency
                cmdStruct.cmdCode = MainForm.SET_FREQ;
                // Written directly, skipping SendCommand's pause; the 10 ms wait and the read
                // timeout bound the reply.
                this.serialPortControl.WriteLine("FREQ?");  // Inquire Frequency setting in sensor
                Thread.Sleep(10);
                // Same '.' to culture-separator swap as in RequestPower: "2.4" becomes "2,4" under
                // a comma culture.
                sensor = this.serialPortControl.ReadLine().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                cmdStruct.doubleParam = Double.Parse(sensor); // Presumes sensor emits only numbers
                 this.dFreq = cmdStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(cmdStruct, this.serialNo);
                // Fixed Offset
                cmdStruct.cmdCode = MainForm.SET_FIXEDOFFSET;
                cmdStruct.doubleParam = 0;
                this.dOffset = cmdStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(cmdStruct, this.serialNo);
                // SFCorrection

                SettingsStorage.UpdateMyNewSetting(cmdStruct, this.serialNo);

                // Unit
                cmdStruct.cmdCode = MainForm.UNIT;
                cmdStruct.integerParam = 0;
                 this.iUnit = 0;
                SettingsStorage.UpdateMyNewSetting(cmdStruct, this.serialNo);

                return "OK";   // For now until we NEED to do something
            }
            catch (Exception e)
            {
                // This is truly all, all, all the catch.  This routine should not throw exceptions.  We have likely
                // LOST SERIAL COMMUNICATION with the sensor!
                return APPLICATION_ERR;

            }


        }

        /*
         * This method resizes the averaging buffer depending on the value 
         * of averaging count entered by the user.
         * 
         *  return         string  OK
         */

        private string computeAverages(int aCount)
        {
            // Grows or shrinks aLPower to aCount entries. Growing from 1 to 4 adds three 0.0f
            // entries and points powerArrayPointer1 at index 1, the first new slot. Shrinking from
            // 4 to 2 removes indices 3 and 2 and resets the pointer to 0. Equal counts take the
            // shrink branch, which removes nothing but still resets the pointer; CurrentAvgCount
            // is reset in every case.
            if (aCount > nAverages)
            {
                for (int i = nAverages; i < aCount; i++)
                {
                    aLPower.Add(0.0f);
                }
                powerArrayPointer1 = nAverages;
            }
            else
            {
                for (int i = nAverages - 1; i >= aCount; i--)
                {
                    aLPower.RemoveAt(i);
                }
                powerArrayPointer1 = 0;
            }
            nAverages = aCount;
            CurrentAvgCount = 0;
            return "OK";

        }

        /// <summary>
        /// Compares the value before the increment, so the pointer wraps to 0 after index maxIndex
        /// - 1. With maxIndex 4, a pointer at 3 becomes 0 and a pointer at 1 becomes 2.
        /// </summary>
        public void IncrementPointer(int maxIndex)
        {
            if (powerArrayPointer1++ == (maxIndex - 1))
            {
                powerArrayPointer1 = 0;
            }
        }

        public String ApplyOffsetTable(String offsetdata)
        {
            // Clears the table, then parses rows separated by '|'. Each row is split on
            // MainForm.FILE_DELIMITER into a frequency and an offset.
            try
            {
                int i;
                for (i = 0; i < 15; i++)
                {
                    freqArray[i] = 0;
                    offsetArray[i] = 0;
                }

                // An empty string just leaves the table cleared.
                if (offsetdata == "")
                {
                    return "OK";
                }

                string[] offsetTable = offsetdata.Split('|');

                int index;
                // The loop stops before the last piece: "r0|r1|" splits into three pieces and
                // fills rows 0 and 1. More than 15 rows, a short row or a non-numeric field throws
                // and returns "ERR", keeping the rows already read.
                for (index = 0; index < offsetTable.GetUpperBound(0); index++)
                {
                    string[] row = offsetTable[index].ToString().Split((Convert.ToChar(MainForm.FILE_DELIMITER)));
                    freqArray[index] = System.Convert.ToSingle(row[0]);
                    offsetArray[index] = System.Convert.ToSingle(row[1]);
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
