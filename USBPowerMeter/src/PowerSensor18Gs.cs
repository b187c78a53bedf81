/*
 * Talks to a power sensor over a socket connection. Each command is written as a text line through
 * commControl, and a single-line reply is read back. The constructor opens the connection and
 * records the outcome in IsAlive. Each command method catches its own failures and returns
 * "A_ERR", "ERR", 0 or nothing instead of throwing. GetAllSettings and UpdatePeak query values in
 * a fixed order. For each value they fill one reused cmdParam, pass it to
 * SettingsStorage.UpdateMyNewSetting under serialNo, and copy it into inherited fields such as
 * powerMode, span or peaks. Real-valued replies are parsed with the invariant culture.
 */
using System;
using System.Globalization;
using BBDeviceLib;

namespace USBPowerMeter
{
    class PowerSensor18Gs : PowerSensor18
    {
        #region ERROR_STRINGS
        /// <summary>
        /// Returned by string-valued commands when an exception is caught, so callers can tell a
        /// local failure apart from the device's own "OK" or "ERR" text.
        /// </summary>
        private const string APPLICATION_ERR = "A_ERR";
        #endregion
        /// <summary>
        /// Path given to the constructor; it is stored before the connection is attempted, so it is
        /// kept even when that attempt fails.
        /// </summary>
        public string usbPath;
        public double trgholddly;
        /// <summary>
        /// If creating the SocketCommControl throws, commControl is left null and IsAlive false
        /// instead of the exception propagating. Command methods called afterwards hit their own
        /// catch blocks.
        /// </summary>
        public PowerSensor18Gs(string usbDevicePath)
        {
            try
            {
                usbPath = usbDevicePath;
                commControl = new SocketCommControl(usbPath);
                comPort = "Socket";
                IsAlive = true;
            }
            catch
            {
                commControl = null;
                IsAlive = false;
            }
        }

        /// <summary>
        /// Returns the inherited modelNo without querying the device.
        /// </summary>
        public override string GetModelName()
        {
            return modelNo;
        }

        /// <summary>
        /// Stores the reply to IDNFPGA? in fpgaVersionNo. On any failure the connection is closed
        /// through SerialConnectionClose, and fpgaVersionNo keeps whatever it held before.
        /// </summary>
        public override void ReadFPGA()
        {
            try
            {
                SendCommand("IDNFPGA?");
                fpgaVersionNo = commControl.ReadLine();
            }
            catch
            {
                SerialConnectionClose();
            }
        }
   
        #region BASIC_COMMANDS

        #region SYSTEM_COMMANDS

        /// <summary>
        /// Returns the raw PWRMODE? reply line without parsing or checking it, or "A_ERR" if the
        /// write or read throws.
        /// </summary>
        public string GetPWRMode()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": PWRMODE?");
                commControl.WriteLine("PWRMODE?");
                return commControl.ReadLine();
            }
            catch
            {
                return APPLICATION_ERR;
            }
        }

        #endregion
        
        /// <summary>
        /// Any write, read or parse failure returns 0, which a caller sees the same way as a
        /// genuine reading of 0.
        /// </summary>
        public double GetPWR()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": PWR?");
                commControl.WriteLine("PWR?");
                // The reply is parsed with the invariant culture, so '.' is always taken as the
                // decimal mark.
                double PWR = double.Parse(commControl.ReadLine(), CultureInfo.InvariantCulture);
                return PWR;
            }
            catch
            {
                return 0;
            }    
        }

        /// <summary>
        /// Only an exact "OK" from ReceiveReply counts as success; any other reply returns "ERR",
        /// and an exception returns "A_ERR". For example, freq = 2.45e9 goes out as "FREQ
        /// 2450000000".
        /// </summary>
        public string SetFrequency(double freq)
        {
            try
            {
                LogForm.LogStatement(serialNo + ": FREQ");
                // freq is formatted with the invariant culture, so the device is always sent '.'
                // as the decimal mark.
                commControl.WriteLine("FREQ " + freq.ToString(CultureInfo.InvariantCulture));
                string i = ReceiveReply();
                if (i != "OK")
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
        /// Reports "OK" for any value without sending anything to the device.
        /// </summary>
        public override string SetTriggerArmTyp(int trgarmtyp)
        {
            return "OK";
        }

        /// <summary>
        /// Reads the raw PEAKS? line into settings storage first and peaks second, so a throw from
        /// storage leaves peaks unchanged. All exceptions are swallowed.
        /// </summary>
        public void GetUpdatedPeaks()
        {
            try
            {
                LogForm.LogStatement(serialNo + ": PEAKS?");
                MainForm.cmdParam paramStruct = new MainForm.cmdParam();
                paramStruct.cmdCode = (byte)MainForm.Command.PEAKS;
                commControl.WriteLine("PEAKS?");
                paramStruct.stringParam = commControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                peaks = paramStruct.stringParam;
            }
            catch { }
        }

        /// <summary>
        /// The shape of the internal reply decides how both replies are read. A reply with a comma
        /// is read as "pos,neg"; a reply without one is a single count used for both directions.
        /// The starting values of 1 are always overwritten, either by parsed counts or by the zeros
        /// in the catch block.
        /// </summary>
        public override void ReadSamplings(ref int internalSamplesPos, ref int internalSamplesNeg, ref int externalSamplesPos, ref int externalSamplesNeg)
        {
            try
            {
                internalSamplesPos = 1;
                internalSamplesNeg = 1;
                externalSamplesPos = 1;
                externalSamplesNeg = 1;

                SendCommand("INTERNAL_TRIGGER_SAMPLES?");
                string bufInternal = commControl.ReadLine();

                // For example, "12, 8" gives internalSamplesPos 12 and internalSamplesNeg 8 after
                // Trim. The external reply is then split the same way, so an external reply
                // without a comma throws on index 1 and sends control to the catch block.
                if (bufInternal.Contains(","))
                {
                    string[] paramInternal = bufInternal.Split(new char[] { ',' });

                    internalSamplesPos = System.Convert.ToInt32(paramInternal[0].Trim());
                    internalSamplesNeg = System.Convert.ToInt32(paramInternal[1].Trim());

                    SendCommand("EXTERNAL_TRIGGER_SAMPLES?");
                    string bufExternal = commControl.ReadLine();

                    string[] paramExternal = bufExternal.Split(new char[] { ',' });
                    externalSamplesPos = System.Convert.ToInt32(paramExternal[0].Trim());
                    externalSamplesNeg = System.Convert.ToInt32(paramExternal[1].Trim());
                }
                else
                {
                    // A single value such as "5" sets both internal counts to 5. The external
                    // reply is then expected to be a single number as well.
                    internalSamplesPos = System.Convert.ToInt32(bufInternal.Trim());
                    internalSamplesNeg = internalSamplesPos;

                    SendCommand("EXTERNAL_TRIGGER_SAMPLES?");
                    string bufExternal = commControl.ReadLine();
                    externalSamplesPos = System.Convert.ToInt32(bufExternal.Trim());
                    externalSamplesNeg = externalSamplesPos;
                }
            }
            catch
            {
				// Any failure, including a non-numeric field, resets all four outputs to 0, even
				// ones already parsed successfully.
				internalSamplesPos = 0;
                internalSamplesNeg = 0;
                externalSamplesPos = 0;
                externalSamplesNeg = 0;
            }

        }

		/// <summary>
		/// Issues queries one after another and parses each reply before sending the next query.
		/// The first exception aborts every later step and returns "A_ERR", while settings stored
		/// before it stay stored. Mode, offset, timeout and unit are not queried; they are set
		/// locally to 0, 0, 10 and 0.
		/// </summary>
		public override string GetAllSettings(bool flag = false)
        {
            // One cmdParam is reused for every step. Each step sets cmdCode and only the parameter
            // field it needs, so fields written by earlier steps stay populated.
            MainForm.cmdParam paramStruct = new MainForm.cmdParam();
            try
            {
                LogForm.LogStatement("Retrieving settings...");
                //Power Mode (Peak or Average)
                paramStruct.cmdCode = (byte)MainForm.Command.PWR_MODE;
                commControl.WriteLine("PWRMODE?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                // Only AVG, PEAK or PEAK_TO_AVG pass. Any other integer throws before the value
                // reaches the settings store or powerMode, and the whole retrieval ends with
                // "A_ERR".
                if (paramStruct.integerParam != (int)BBDeviceLib.POWER_MODE.AVG &&
                    paramStruct.integerParam != (int)BBDeviceLib.POWER_MODE.PEAK &&
                    paramStruct.integerParam != (int)BBDeviceLib.POWER_MODE.PEAK_TO_AVG)
                    throw new Exception();
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                powerMode = paramStruct.integerParam;

                //Span
                paramStruct.cmdCode = (byte)MainForm.Command.SPAN;
                commControl.WriteLine("SPAN?");
                paramStruct.doubleParam = Double.Parse(commControl.ReadLine(), CultureInfo.InvariantCulture);
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                span = paramStruct.doubleParam;
                

                // Center Frequency
                paramStruct.cmdCode = (byte)MainForm.Command.FREQ;
                commControl.WriteLine("FREQ?");
				paramStruct.doubleParam = Double.Parse(commControl.ReadLine(), CultureInfo.InvariantCulture);
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                centerFrequency = paramStruct.doubleParam;
				// centerFrequency and dFreq receive the same parsed value.
				dFreq = paramStruct.doubleParam;
                

                // Acquisition Mode
                paramStruct.cmdCode = (byte)MainForm.Command.ACQMODE;
                commControl.WriteLine("ACQMODE?");
                paramStruct.stringParam = commControl.ReadLine();
                // This inner try keeps an unparsable ACQMODE reply from aborting retrieval. In
                // that case acquisitionMode and the stored setting keep their earlier values.
                // Enum.Parse here is case-sensitive and also accepts numeric strings.
                try
                {
                    acquisitionMode = (ACQUISITON_MODE)Enum.Parse(typeof(ACQUISITON_MODE), paramStruct.stringParam);
                    SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                }
                catch (Exception) { }

                // RES?
                paramStruct.cmdCode = (byte)MainForm.Command.RES;
                commControl.WriteLine("RES?");
                paramStruct.stringParam = commControl.ReadLine();
                // Same handling as the acquisition mode: an unrecognised RES? reply is skipped,
                // and resolution is left unchanged.
                try
                {
                    resolution = (RESOLUTION)Enum.Parse(typeof(RESOLUTION), paramStruct.stringParam);
                    SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                }
                catch (Exception) { }

                // CW Mode
                paramStruct.cmdCode = (byte)MainForm.Command.CWREL_MODE;
                commControl.WriteLine("CWREL?");
                paramStruct.integerParam = (int)Int32.Parse(commControl.ReadLine());
                // Any nonzero reply, for example "2", makes bRelative true; only "0" makes it
                // false.
                bRelative = (paramStruct.integerParam == 0 ? false : true);
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Peak Count
                paramStruct.cmdCode = (byte)MainForm.Command.PEAKCNT;
                commControl.WriteLine("PEAKCNT?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                peakcount = paramStruct.integerParam;

                //Peak parameters
                paramStruct.cmdCode = (byte)MainForm.Command.PEAKS;
                commControl.WriteLine("PEAKS?");
                paramStruct.stringParam = commControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                peaks = paramStruct.stringParam;

				//Threshold State
                paramStruct.cmdCode = (byte)MainForm.Command.THRESHSTATE;
                commControl.WriteLine("THRESHSTATE?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                threshState = paramStruct.integerParam;

                //Minimum Threshold settings
                paramStruct.cmdCode = (byte)MainForm.Command.THRESH;
                commControl.WriteLine("THRESH?");
                paramStruct.doubleParam = Double.Parse(commControl.ReadLine(), CultureInfo.InvariantCulture);
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                minPower = paramStruct.doubleParam;

                //Amplification
                paramStruct.cmdCode = (byte)MainForm.Command.AMP;
                commControl.WriteLine("AMP?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                amplification = paramStruct.integerParam;

                //Averages
                paramStruct.cmdCode = (byte)MainForm.Command.AVG_COUNT;
                commControl.WriteLine("AVGCNT?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                nAverages = paramStruct.integerParam;
				SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                LogForm.LogStatement("Retrieving settings...");
                //Mode
                paramStruct.cmdCode = (byte)MainForm.Command.MODE;
                // Mode is set to 0 rather than queried, and the check below throws unless 0
                // matches one of the three allowed MODE values.
                paramStruct.integerParam = 0;
                if (paramStruct.integerParam != (int)MODE.CONTROL &&
                    paramStruct.integerParam != (int)MODE.MONITOR &&
                    paramStruct.integerParam != (int)MODE.PARAMETERIZE_FLASH)
                    throw new Exception();
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                mode = paramStruct.integerParam;

                //Offset
                paramStruct.cmdCode = (byte)MainForm.Command.OFFSET;
                // Offset, timeout and unit are stored as fixed local defaults, without asking the
                // device.
                paramStruct.doubleParam = 0;
                dOffset = 0;
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // TIMEOUT?
                paramStruct.cmdCode = (byte)MainForm.Command.SET_TIMEOUT;
                paramStruct.integerParam = 10;
                TimeOut = 10;
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Unit
                paramStruct.cmdCode = (byte)MainForm.Command.SET_UNIT;
                paramStruct.integerParam = 0;
                iUnit = 0;
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                // Blocks the calling thread for one second after all settings are stored and
                // before "OK" is returned.
                System.Threading.Thread.Sleep(1000);
                
                return "OK";
            }
            catch (Exception)
            {
                return APPLICATION_ERR;
            }
        }

      /// <summary>
      /// Returns the parsed ZERO? reply. Any failure returns 0, the same value as a device reply of
      /// 0.
      /// </summary>
      public int IsZeroed()
      {
          try
          { 
            commControl.WriteLine("ZERO?");
            int result = Int32.Parse(commControl.ReadLine());
            return result;
        }
        catch (Exception)
        {
            return 0;
        }
    }

        /// <summary>
        /// Repeats the peak-count and peak-list steps of GetAllSettings in the same order. A
        /// failure during the count step skips the list step, and all errors are ignored.
        /// </summary>
        public void UpdatePeak()
        {
            MainForm.cmdParam paramStruct = new MainForm.cmdParam();
            try
            {
                // Peak Count
                paramStruct.cmdCode = (byte)MainForm.Command.PEAKCNT;
                commControl.WriteLine("PEAKCNT?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                peakcount = paramStruct.integerParam;

                //Peak parameters
                paramStruct.cmdCode = (byte)MainForm.Command.PEAKS;
                commControl.WriteLine("PEAKS?");
                paramStruct.stringParam = commControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                peaks = paramStruct.stringParam;
            }
            catch (Exception)
            {
 
            }
        }

        #endregion

    }
}
