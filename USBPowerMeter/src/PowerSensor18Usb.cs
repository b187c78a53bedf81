/*
 * Talks to a power sensor over a USB connection, using the same pattern of writing text queries
 * through commControl and reading back single-line replies. The constructor opens the link and
 * records success in IsAlive. GetAllSettings works through a long fixed list of queries, stores
 * each reply via SettingsStorage.UpdateMyNewSetting under serialNo, and copies some of them into
 * inherited fields. For certain model numbers it then forces step detection on through
 * CommandManager. Real-valued replies are made readable in the local culture by replacing '.' with
 * the current decimal separator before double.Parse. Failures are caught inside each method and
 * turned into "A_ERR", zeros or a closed connection.
 */
using System;
using System.Linq;
using System.Threading;
using BBDeviceLib;

namespace USBPowerMeter
{
    class PowerSensor18Usb : PowerSensor18
    {
        #region ERROR_STRINGS
        /// <summary>
        /// Returned by GetAllSettings when any step throws.
        /// </summary>
        private const string APPLICATION_ERR = "A_ERR";
        #endregion
        /// <summary>
        /// Path given to the constructor; it is stored before the USB connection is attempted.
        /// </summary>
        public string usbPath;
        /// <summary>
        /// Holds the last TRGHOLDDLY? value read by GetAllSettings; nothing else in this class
        /// assigns it.
        /// </summary>
        public double trgholddly;
        /// <summary>
        /// If creating the USBCommControl throws, commControl is set to null and IsAlive to false
        /// instead of the exception propagating.
        /// </summary>
        public PowerSensor18Usb(string usbDevicePath)
        {
            try
            {
                usbPath = usbDevicePath;
                commControl = new USBCommControl(usbPath);
                comPort = "USB";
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
        /// Stores the IDNFPGA? reply in fpgaVersionNo. On failure the connection is closed and
        /// fpgaVersionNo keeps its earlier value.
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

        /// <summary>
        /// The internal reply decides the format expected for both replies: "pos,neg" when it
        /// contains a comma, otherwise one count used for both directions. Every success path
        /// overwrites the starting values of 1.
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

                // For example, "12, 8" gives 12 and 8. The external reply must then also contain a
                // comma, or reading index 1 throws and control goes to the catch block.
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
                    // A single value such as "5" sets both internal counts to 5; the external
                    // reply is read the same way.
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
				// Any parse or read failure sets all four counts to 0, overwriting values already
				// parsed.
				internalSamplesPos = 0;
                internalSamplesNeg = 0;
                externalSamplesPos = 0;
                externalSamplesNeg = 0;
            }

        }

		/// <summary>
		/// Each query is answered before the next one is sent. The first exception ends retrieval
		/// with "A_ERR", and settings stored up to that point remain. Offset, timeout and unit are
		/// not queried but set locally to 0, 10 and 0.
		/// </summary>
		public override string GetAllSettings(bool flag = false)
        {
            // One cmdParam is reused across all steps. Each step rewrites cmdCode and only the
            // parameter field it uses.
            MainForm.cmdParam paramStruct = new MainForm.cmdParam();
            try
            {
                LogForm.LogStatement("Retrieving settings...");
                // CHMOD?
                paramStruct.cmdCode = (byte)MainForm.Command.MODE;
                commControl.WriteLine("CHMOD?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                // A mode reply outside CONTROL, MONITOR or PARAMETERIZE_FLASH throws before it is
                // stored or copied into mode, which aborts the whole retrieval.
                if (paramStruct.integerParam != (int)MODE.CONTROL &&
                    paramStruct.integerParam != (int)MODE.MONITOR &&
                    paramStruct.integerParam != (int)MODE.PARAMETERIZE_FLASH)
                    throw new Exception();
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                mode = paramStruct.integerParam;

                // Pulse Time
                paramStruct.cmdCode = (byte)MainForm.Command.SLT1MIN;
                commControl.WriteLine("CHAPERT?");
                // A reply of "12.5" becomes "12,5" under a culture whose separator is ',', which
                // double.Parse in that culture reads as 12.5. Under a '.' culture the text is
                // unchanged. This value is only stored, not copied into a field.
                String str = commControl.ReadLine().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                paramStruct.doubleParam = double.Parse(str);
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                // Pauses 50 ms after this step. Only some of the later steps pause like this.
                Thread.Sleep(50);

                // Pulse Duty Cycle
                paramStruct.cmdCode = (byte)MainForm.Command.CW_DUTY;
                commControl.WriteLine("CWDUTY?");
                str = commControl.ReadLine().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                paramStruct.doubleParam = double.Parse(str);
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                Thread.Sleep(50);

                // CW Mode
                paramStruct.cmdCode = (byte)MainForm.Command.CWREL_MODE;
                commControl.WriteLine("CWREL?");
                paramStruct.integerParam = (int)Int32.Parse(commControl.ReadLine());
                bRelative = (paramStruct.integerParam == 0 ? false : true);
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                Thread.Sleep(50);

                // Slot parameters
                paramStruct.cmdCode = (byte)MainForm.Command.SLTPARAMS;
                // The raw comma-separated reply is stored whole before it is parsed, so it stays
                // stored even if the parse below throws.
                commControl.WriteLine("TSLTPARAMS?");
                paramStruct.stringParam = commControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                string[] param = paramStruct.stringParam.Split(new char[] { ',' });

                // Only the first field is read, into nSlots. An empty or non-numeric first field
                // throws and ends retrieval with "A_ERR".
                nSlots = Int32.Parse(param[0]);

                Thread.Sleep(50);

                // Scope parameters
                paramStruct.cmdCode = (byte)MainForm.Command.SCOPEPARAMS;
                commControl.WriteLine("SCOPEPARAMS?");
                paramStruct.stringParam = commControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                // The reply needs at least two fields: field 0 is the scope period and field 1 is
                // the point count. With fewer fields, indexing param[1] throws.
                param = paramStruct.stringParam.Split(new char[] { ',' });

                // As with the other real-valued replies, '.' is swapped for the local separator
                // before this field is parsed.
                dblScopePeriod = double.Parse(param[0].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

                NoOfPoints = Int32.Parse(param[1]);

                // Center Frequency
                paramStruct.cmdCode = (byte)MainForm.Command.FREQ;
                commControl.WriteLine("FREQ?");
                str = commControl.ReadLine().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                paramStruct.doubleParam = double.Parse(str);
                // Only dFreq is updated from this reply; centerFrequency is not assigned anywhere
                // in this method.
                dFreq = paramStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Averages
                paramStruct.cmdCode = (byte)MainForm.Command.AVG_COUNT;
                commControl.WriteLine("AVGCNT?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                nAverages = paramStruct.integerParam;
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // AVGTYP?
                paramStruct.cmdCode = (byte)MainForm.Command.AVG_TYPE;
                // The averaging type and, below, the auto-average resolution are stored only. The
                // auto-average setting is also copied into iAutoAveragetype.
                commControl.WriteLine("AVGTYP?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // AUTOAVG?
                paramStruct.cmdCode = (byte)MainForm.Command.AUTOAVG;
                commControl.WriteLine("AUTOAVG?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                iAutoAveragetype = paramStruct.integerParam;

                // AUTOAVGRES?
                paramStruct.cmdCode = (byte)MainForm.Command.AUTOAVG_RES;
                commControl.WriteLine("AUTOAVGRES?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                //Gate parameters
                paramStruct.cmdCode = (byte)MainForm.Command.GATEPARAMS;
                commControl.WriteLine("GATEPARAMS?");
                // The gate parameter reply is stored as raw text without being split or checked.
                paramStruct.stringParam = commControl.ReadLine();
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Attenuation
                paramStruct.cmdCode = (byte)MainForm.Command.SET_ATTN;
                // The attenuation setting comes from the SETRNG? query and is stored under
                // SET_ATTN.
                commControl.WriteLine("SETRNG?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                //Gate enable settings
                paramStruct.cmdCode = (byte)MainForm.Command.GATE_ENABLE;
                commControl.WriteLine("GENABLE?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                iGateEnable = paramStruct.integerParam;

                // Trigger Source
                paramStruct.cmdCode = (byte)MainForm.Command.TRG_SOURCE;
                commControl.WriteLine("TRGSRC?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                trgsrc = paramStruct.integerParam;

                // Trigger Arm Type
                paramStruct.cmdCode = (byte)MainForm.Command.TRGARMTYP;
                commControl.WriteLine("TRGARMTYP?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Triger Level
                paramStruct.cmdCode = (byte)MainForm.Command.TRGLVL;
                commControl.WriteLine("TRGLVL?");
                str = commControl.ReadLine().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                paramStruct.doubleParam = double.Parse(str);
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Triger Hysteresis
                paramStruct.cmdCode = (byte)MainForm.Command.TRGHYST;
                commControl.WriteLine("TRGHYST?");
                str = commControl.ReadLine().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                paramStruct.doubleParam = double.Parse(str);
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Delay Before Trigger
                paramStruct.cmdCode = (byte)MainForm.Command.TRGDLY;
                commControl.WriteLine("TRGDLY?");
                str = commControl.ReadLine().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                paramStruct.doubleParam = double.Parse(str);
                trgdly = paramStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Hold time during trigger positive and negative transitions
                paramStruct.cmdCode = (byte)MainForm.Command.TRGHOLDDLY;
                commControl.WriteLine("TRGHOLDDLY?");
                str = commControl.ReadLine().Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                paramStruct.doubleParam = double.Parse(str);
                trgholddly = paramStruct.doubleParam;
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Trigger Noise 
                paramStruct.cmdCode = (byte)MainForm.Command.TRG_MIN_PEAK;
                // The TRGNOISE? reply is stored under the TRG_MIN_PEAK command code.
                commControl.WriteLine("TRGNOISE?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Trigger Edge
                paramStruct.cmdCode = (byte)MainForm.Command.TRGEDG;
                commControl.WriteLine("TRGEDG?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);

                // Enhanced Mode 
                paramStruct.cmdCode = (byte)MainForm.Command.ENH_MOD;
                commControl.WriteLine("ENHMOD?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                enhMod = paramStruct.integerParam;

                //Pulse step detect
                paramStruct.cmdCode = (byte)MainForm.Command.STEPDETECT;
                commControl.WriteLine("STEPDETECT?");
                paramStruct.integerParam = Int32.Parse(commControl.ReadLine());
                SettingsStorage.UpdateMyNewSetting(paramStruct, serialNo);
                stepDetect = paramStruct.integerParam;
                // For the listed model numbers (exact, case-sensitive matches), step detection is
                // forced to 1 through CommandManager, and stepDetect becomes 1 whatever the device
                // just reported. This block does not call UpdateMyNewSetting itself. Other models
                // keep the queried value.
                if (modelNo == "MA24218A" ||
                    modelNo == "NI USB-5683" ||
                    modelNo == "MA24208A" ||
                    modelNo == "NI USB-5684" || 
					modelNo == "MA24330A" ||
					modelNo == "MA24331A" ||
					modelNo == "MA24340A" ||
					modelNo == "MA24341A" ||
					modelNo == "MA24350A" ||
					modelNo == "MA24351A")	{
        			paramStruct.cmdCode = (byte)MainForm.Command.STEPDETECT;
        			paramStruct.integerParam = 1;
                	CommandManager(paramStruct);  				
        			stepDetect = paramStruct.integerParam;
                }

                //Offset
                paramStruct.cmdCode = (byte)MainForm.Command.OFFSET;
                // Offset, timeout and unit are fixed local defaults stored without a device query.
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

                return "OK";
            }
            catch (Exception)
            {
                return APPLICATION_ERR;
            }
        }

    }
}
