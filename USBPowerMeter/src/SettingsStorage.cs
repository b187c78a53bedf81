/*
 * Keeps one ActiveSettings object per sensor serial number in a static sorted list and moves
 * settings between that list and the static MainForm.ActiveSensorSettings. Add and Remove manage
 * entries. Save stores the active object under a serial and Load makes a stored object the active
 * one, both by reference, so after either call the active and stored settings can be one object.
 * UpdateIdentity records which serial is selected, and UpdateMyNewSetting uses that value to route
 * each report from a sensor into the active settings or into the reporting sensor's stored entry.
 * UpdateIdentity therefore has to run before reports from a newly selected sensor arrive; until
 * then they go to its stored entry.
 */
using System;
using System.Collections.Generic;

namespace USBPowerMeter
{
    /// <summary>
    /// Static per-sensor settings store keyed by serial number. The selected sensor's live settings
    /// sit in MainForm.ActiveSensorSettings and are copied in and out with Save and Load.
    /// </summary>
    public static class SettingsStorage
    {
        /// <summary>
        /// SortedList keeps keys ordered by serial string. Each lookup is a binary search and each
        /// insert shifts entries, so this suits a small number of connected sensors.
        /// </summary>
        public static SortedList<String, ActiveSettings> SensorSettingsList = new SortedList<String, ActiveSettings>();
        /// <summary>
        /// Null until UpdateIdentity is first called. UpdateMyNewSetting compares it with the
        /// string != operator, which is an ordinal, case-sensitive value comparison, so "ab" and
        /// "AB" count as different sensors.
        /// </summary>
        private static String SelectedSerialNo;
        /// <summary>
        /// Idempotent: a serial that is already stored keeps its existing settings and is not reset
        /// to defaults.
        /// </summary>
        public static void Add(String serial)
        {
            // SortedList.ContainsKey throws ArgumentNullException for a null key, so a null serial
            // fails here rather than being stored.
            if (SensorSettingsList.ContainsKey(serial) == false)
            {
                // Each serial gets its own freshly constructed object, so two sensors added here
                // never share settings until Save or Load links one to the active object.
                SensorSettingsList.Add(serial, new ActiveSettings());
            }
        }

        /// <summary>
        /// A serial that is not stored is ignored. Setting the entry to null before removing it
        /// does not change the result, because Remove drops the entry either way.
        /// </summary>
        public static void Remove(String serial)
        {
            // A null serial throws ArgumentNullException from ContainsKey. If the removed entry is
            // the object MainForm.ActiveSensorSettings currently points to, the active settings
            // keep that object and stay usable after removal.
            if (SensorSettingsList.ContainsKey(serial) == true)
            {
                SensorSettingsList[serial] = null;
                SensorSettingsList.Remove(serial);
            }
        }

        /// <summary>
        /// Stores a reference to MainForm.ActiveSensorSettings, not a copy. Later edits to the
        /// active settings therefore also change this stored entry until ActiveSensorSettings is
        /// replaced by another object.
        /// </summary>
        public static void Save(String serial)
        {
            // Only serials already registered with Add can be saved. An unknown serial is logged
            // and nothing is stored.
            if (SensorSettingsList.ContainsKey(serial) == true)
            {
                // Logged before the assignment, so the log shows the attempt even if the
                // assignment that follows throws.
                LogForm.LogStatement("Saving Setting for sensor " + serial);
                SensorSettingsList[serial] = null;
                // Because only the reference is stored, saving under a different serial links
                // entries. For example, Load("A") followed by Save("B") leaves keys "A" and "B"
                // pointing at the same object, and a later edit through either one shows up under
                // both.
                SensorSettingsList[serial] = MainForm.ActiveSensorSettings;
            }
            else
            {
                LogForm.LogStatement("Save Settings ID " + serial + " doesn't exist");
            }
        }

        /// <summary>
        /// Makes the stored object the active one by reference, so changes made through MainForm
        /// then land in the stored entry directly.
        /// </summary>
        public static void Load(String serial)
        {
            // A null serial throws ArgumentNullException from ContainsKey, before anything is
            // logged.
            if (SensorSettingsList.ContainsKey(serial) == true)
            {
                LogForm.LogStatement("Loading Setting for sensor " + serial);
                // After this assignment, an immediate Save of the same serial stores the same
                // object again and changes nothing. Edits made while this sensor is selected are
                // already in its stored entry without a Save.
                MainForm.ActiveSensorSettings = SensorSettingsList[serial];
            }
            else
            {
                // An unknown serial only logs this message and leaves ActiveSensorSettings
                // unchanged.
                LogForm.LogStatement("Save Settings ID " + serial + " doesn't exist");
            }
        }
        /// <summary>
        /// Must be called when the selection changes. UpdateMyNewSetting compares against this
        /// value to decide whether a sensor report goes to the active settings or to the stored
        /// ones.
        /// </summary>
        public static void UpdateIdentity(String selectedSerialNo)
        {
            // The value is stored as given and is not checked against SensorSettingsList. Passing
            // null ends the selection, and every later report then goes to the stored entries.
            SelectedSerialNo = selectedSerialNo;
        }

        /// <summary>
        /// Applies one setting reported by a sensor. For the selected sensor it writes into
        /// MainForm.ActiveSensorSettings. For any other sensor it writes into that sensor's stored
        /// entry, creating the entry if needed. The two switches must be kept in step when a
        /// command is added.
        /// </summary>
        public static void UpdateMyNewSetting(MainForm.cmdParam myParam, String serialNo)
        {
            // A null SelectedSerialNo, meaning no selection yet, sends every report to the stored
            // entries.
            if (serialNo != SelectedSerialNo)
            {
                // for sensors which are not selected we need to create instance, as it is not checked
                if (SensorSettingsList.ContainsKey(serialNo) == false)
                {
                    // An entry created here starts from the ActiveSettings defaults, with only the
                    // reported field overwritten.
                    SensorSettingsList.Add(serialNo, new ActiveSettings());
                }
                // A cmdCode that matches no case reaches default and changes nothing. An entry
                // created just above for an unknown serial stays in the list with its default
                // values.
                switch (myParam.cmdCode)
                {
                    case (uint)MainForm.COMMAND.FREQUENCY:
                        // The value is copied as sent. No range check or unit conversion is done
                        // here.
                        SensorSettingsList[serialNo].frequency = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.MODE:
                        // RESOLUTION reports read this mode to choose their target field, so the
                        // MODE report has to be applied first. Otherwise the resolution goes into
                        // the field of the previous mode.
                        SensorSettingsList[serialNo].mode = (short)(myParam.integerParam);
                        break;
                    // A null stringParam throws NullReferenceException at Split, which is outside
                    // every try block, so that exception reaches the caller.
                    case (uint)MainForm.COMMAND.TIMESLOT:
                        // The payload is comma separated: slot count, width, start exclusion, end
                        // exclusion. Each field is parsed on its own, so a missing or bad field
                        // leaves only that setting unchanged. Example: "8,10.5,0,0" sets the count
                        // to 8 and the width to 10.5.
                        String[] drum = myParam.stringParam.Split(',');
                        try
                        {
                            // Int16 covers -32768 to 32767. A count such as "40000" raises
                            // OverflowException, and "8.0" raises FormatException because no
                            // separator replacement is done for this field. The catch swallows
                            // both, and tsltnum keeps its previous value.
                            SensorSettingsList[serialNo].tsltnum = Int16.Parse(drum[0]);
                        }
                        catch { }
                        // A payload with fewer fields, such as "8", makes drum[1], drum[2] and
                        // drum[3] raise IndexOutOfRangeException inside their own try blocks. Only
                        // tsltnum is updated then.
                        try
                        {
                            // The sensor sends '.' as the decimal point, but Double.Parse uses the
                            // current culture. Under a culture with a ',' separator, "10.5"
                            // becomes "10,5" before parsing.
                            drum[1] = drum[1].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            SensorSettingsList[serialNo].tsltwdth = (double)(Double.Parse(drum[1]));
                        }
                        catch { }
                        try
                        {
                            drum[2] = drum[2].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            // The value is converted only after the separator replacement
                            // succeeds. A text such as "1.2.3" still fails to parse, and tsltexs
                            // stays unchanged.
                            SensorSettingsList[serialNo].tsltexs = (double)(Double.Parse(drum[2]));
                        }
                        catch { }
                        try
                        {
                            drum[3] = drum[3].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            // Fields after the fourth are ignored. "8,10.5,0,0,99" sets the same
                            // four values as "8,10.5,0,0".
                            SensorSettingsList[serialNo].tsltexe = (double)(Double.Parse(drum[3]));
                        }
                        catch { }
                        break;
                    // A null stringParam throws at Split, outside the try blocks. "20.0,abc"
                    // stores 20.0 as the period and keeps the old numScopePoints.
                    case (uint)MainForm.COMMAND.SCOPEWIDTH:
                        // The payload is period then point count, for example "20.0,200". Each
                        // part is wrapped separately so a bad count still keeps the parsed period.
                        String[] split = myParam.stringParam.Split(',');
                        try
                        {
                            split[0] = split[0].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            SensorSettingsList[serialNo].period = (double)(Double.Parse(split[0]));
                        }
                        catch { }
                        try
                        {
                            // The point count gets no separator replacement, so "200.0" throws
                            // FormatException, the catch swallows it, and the count is left
                            // unchanged.
                            SensorSettingsList[serialNo].numScopePoints = Int32.Parse(split[1]);
                        }
                        catch { }
                        break;
                    case (uint)MainForm.COMMAND.APERTURE:
                        SensorSettingsList[serialNo].aperture = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.CWDUTY:
                        SensorSettingsList[serialNo].cwduty = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.RELATIVEMODE:
                        SensorSettingsList[serialNo].relative = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.AVERAGES:
                        SensorSettingsList[serialNo].averages = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.AVGTYPE:
                        SensorSettingsList[serialNo].avgType = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.AUTOAVGTYPE:
                        SensorSettingsList[serialNo].autoAvgType = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.AUTOAVGRES:
                        SensorSettingsList[serialNo].autoAvgRes = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.AUTOAVGSRC:
                        SensorSettingsList[serialNo].autoAvgSrc = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.GATEEN:
                        // Only exactly 1 enables the gate. Any other value, 2 or -1 for example,
                        // disables it.
                        if (myParam.integerParam == 1)
                        {
                            SensorSettingsList[serialNo].gateEnable = true;
                        }
                        else
                        {
                            SensorSettingsList[serialNo].gateEnable = false;
                        }
                        break;
                    case (uint)MainForm.COMMAND.GATE:
                        // The payload is gate start, gate end, fence start, fence end. Unlike the
                        // other cases there is no try block here: fewer than four fields throws
                        // IndexOutOfRangeException, and a non-numeric field throws
                        // FormatException, to the caller. Fields parsed before the failure are
                        // already stored.
                        String[] split2 = myParam.stringParam.Split(',');
                        // All four fields are read here before any value is parsed. A payload with
                        // three fields therefore throws at split2[3] and stores none of the four
                        // gate or fence values.
                        split2[0] = split2[0].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        split2[1] = split2[1].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        split2[2] = split2[2].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        split2[3] = split2[3].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        // Example: "1.5,2.5,0,10" sets gatestart 1.5, gateend 2.5, fencestart 0
                        // and fenceend 10. Under a culture with a ',' decimal separator each field
                        // is first turned into text like "1,5".
                        SensorSettingsList[serialNo].gatestart = (double)(Double.Parse(split2[0]));
                        SensorSettingsList[serialNo].gateend = (double)(Double.Parse(split2[1]));
                        SensorSettingsList[serialNo].fencestart = (double)(Double.Parse(split2[2]));
                        SensorSettingsList[serialNo].fenceend = (double)(Double.Parse(split2[3]));
                        break;
                    case (uint)MainForm.COMMAND.OFFSET:
                        SensorSettingsList[serialNo].offset = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.ARMTYPE:
                        SensorSettingsList[serialNo].armtyp = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.ARME:
                        // ARME carries no value. It always sets the arm type to external.
                        SensorSettingsList[serialNo].armtyp = (int)(SolvaRel.ARMTYPE.ARM_EXT);
                        break;
                    case (uint)MainForm.COMMAND.TRGSRC:
                        SensorSettingsList[serialNo].trgsrc = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.TRGNOISE:
                        SensorSettingsList[serialNo].trgnoise = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.TRGLVL:
                        SensorSettingsList[serialNo].trglvl = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.TRGHYST:
                        SensorSettingsList[serialNo].trghyst = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.TRGDLY:
                        SensorSettingsList[serialNo].trgdly = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.TRGHOLDDLY:
                        SensorSettingsList[serialNo].trgholddly = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.TRGEDG:
                        SensorSettingsList[serialNo].trgedg = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.RANGE:
                        SensorSettingsList[serialNo].range = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.UNIT:
                        SensorSettingsList[serialNo].unit = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.TIMEOUT:
                        SensorSettingsList[serialNo].timeout = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.LAT:
                        SensorSettingsList[serialNo].lat = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.HOLD:
                        // This test is the reverse of GATEEN: 0 turns hold off and any other value
                        // turns it on, so 2 sets hold to true while it would disable the gate.
                        if (myParam.integerParam == 0)
                        {
                            SensorSettingsList[serialNo].hold = false;
                        }
                        else
                        {
                            SensorSettingsList[serialNo].hold = true;
                        }
                        break;
                    case (uint)MainForm.COMMAND.OFFSETTABLE:
                        // Same zero test as HOLD: only 0 clears the flag.
                        if (myParam.integerParam == 0)
                        {
                            SensorSettingsList[serialNo].offsettable = false;
                        }
                        else
                        {
                            SensorSettingsList[serialNo].offsettable = true;
                        }
                        break;
                    case (uint)MainForm.COMMAND.FORWARDLOAD:
                        SensorSettingsList[serialNo].iForwardMode = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.REVERSELOAD:
                        SensorSettingsList[serialNo].iReverseMode = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.VIDEOBW:
                        SensorSettingsList[serialNo].iVideoBW = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.CCDFTHRESHOLD:
                        SensorSettingsList[serialNo].dCCDFThreshold = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.MODTYPE:
                        // These two cases write to the stored entry of the reporting sensor.
                        SensorSettingsList[serialNo].modType = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.ENHMOD:
                        SensorSettingsList[serialNo].enhMod = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.STEPDETECT:
                        // Written to the stored entry.
                        SensorSettingsList[serialNo].stepDetect = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.POWERMODE:
                        // For a stored entry the power mode is taken in every mode, CR included.
                        // Only the selected-sensor branch skips it in CR mode.
                        SensorSettingsList[serialNo].powerMode = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.SPAN:
                        // For a stored entry the raw value always goes to span, whatever the mode.
                        // cmSpan is not written here and no scaling by 1000 is applied, unlike the
                        // selected-sensor branch.
                        SensorSettingsList[serialNo].span = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.ACQ_MODE:
                        // Enum.Parse throws ArgumentException if the text does not name an
                        // ACQUISITON_MODE member. The comparison is case-sensitive.
                        SensorSettingsList[serialNo].acquisitionMode = (ACQUISITON_MODE)Enum.Parse(typeof(ACQUISITON_MODE), myParam.stringParam);
                        break;
                    case (uint)MainForm.COMMAND.RESOLUTION:
                        // The target field is chosen by the stored mode of the sensor that sent
                        // the report. Any mode other than CW or CR writes CMresolution.
                        if (SensorSettingsList[serialNo].mode == (short)MainForm.MODE.MEASURE_CW)
                        {
                            // The mode tested is the one stored in this entry. For an entry just
                            // created above, that is the ActiveSettings default, because no MODE
                            // report has been applied to it yet.
                            SensorSettingsList[serialNo].resolution = (RESOLUTION)Enum.Parse(typeof(RESOLUTION), myParam.stringParam);
                        }
                        else if (SensorSettingsList[serialNo].mode == (short)MainForm.MODE.MEASURE_CR)
                        {
                            SensorSettingsList[serialNo].PHresolution = (RESOLUTION)Enum.Parse(typeof(RESOLUTION), myParam.stringParam);
                        }
                        else
                        {
                            SensorSettingsList[serialNo].CMresolution = (RESOLUTION)Enum.Parse(typeof(RESOLUTION), myParam.stringParam); 
                        }
                        break;
                    case (uint)MainForm.COMMAND.AMPLIFICATION:
                        SensorSettingsList[serialNo].amplification = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.PEAKS:
                        // The string reference is stored as sent, with no parsing or check.
                        SensorSettingsList[serialNo].peaks = myParam.stringParam;
                        break;
                    case (uint)MainForm.COMMAND.PEAKCOUNT:
                        SensorSettingsList[serialNo].peakcount = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.THRESHOLDSTATE:
                        // For a stored entry the threshold state is taken in every mode. The
                        // selected-sensor branch keeps it only in CR mode.
                        SensorSettingsList[serialNo].threshState = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.THRESHOLD:
                        // Reports of this command are accepted and ignored.
                        break;
                    case (uint)MainForm.COMMAND.MINPOWER:
                        SensorSettingsList[serialNo].minPower = (double)(myParam.doubleParam);
                        break;
                    // Unknown command codes are ignored without logging.
                    default: break;
                }
            }
            else
            {
                // Writes here go to whatever object MainForm.ActiveSensorSettings refers to. If
                // Load made it the stored entry, that entry changes as well; otherwise the stored
                // copy is updated only by a later Save. A null ActiveSensorSettings makes any
                // writing case throw NullReferenceException.
                switch (myParam.cmdCode)
                {
                    case (uint)MainForm.COMMAND.FREQUENCY:
                        MainForm.ActiveSensorSettings.frequency = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.MODE:
                        MainForm.ActiveSensorSettings.mode = (short)(myParam.integerParam);
                        break;
                    // Same field-by-field parsing as the stored branch: each field is in its own
                    // try block, so a bad or missing field leaves only that setting unchanged.
                    case (uint)MainForm.COMMAND.TIMESLOT:
                        String[] drum = myParam.stringParam.Split(',');
                        try
                        {
                            MainForm.ActiveSensorSettings.tsltnum = Int16.Parse(drum[0]);
                        }
                        catch { }
                        try
                        {
                            drum[1] = drum[1].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            MainForm.ActiveSensorSettings.tsltwdth = (double)(Double.Parse(drum[1]));
                        }
                        catch { }
                        try
                        {
                            drum[2] = drum[2].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            MainForm.ActiveSensorSettings.tsltexs = (double)(Double.Parse(drum[2]));
                        }
                        catch { }
                        try
                        {
                            drum[3] = drum[3].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            MainForm.ActiveSensorSettings.tsltexe = (double)(Double.Parse(drum[3]));
                        }
                        catch { }
                        break;
                    case (uint)MainForm.COMMAND.SCOPEWIDTH:
                        String[] split = myParam.stringParam.Split(',');
                        try
                        {
                            split[0] = split[0].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            MainForm.ActiveSensorSettings.period = (double)(Double.Parse(split[0]));
                        }
                        catch { }
                        try
                        {
                            // As in the stored branch, "200.0" is not a valid Int32 text, so the
                            // point count keeps its old value.
                            MainForm.ActiveSensorSettings.numScopePoints = Int32.Parse(split[1]);
                        }
                        catch { }
                        break;
                    case (uint)MainForm.COMMAND.APERTURE:
                        MainForm.ActiveSensorSettings.aperture = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.CWDUTY:
                        MainForm.ActiveSensorSettings.cwduty = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.RELATIVEMODE:
                        MainForm.ActiveSensorSettings.relative = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.AVERAGES:
                        MainForm.ActiveSensorSettings.averages = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.AVGTYPE:
                        MainForm.ActiveSensorSettings.avgType = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.AUTOAVGTYPE:
                        MainForm.ActiveSensorSettings.autoAvgType = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.AUTOAVGRES:
                        MainForm.ActiveSensorSettings.autoAvgRes = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.AUTOAVGSRC:
                        MainForm.ActiveSensorSettings.autoAvgSrc = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.GATEEN:
                        // As for stored entries, only exactly 1 enables the gate.
                        if (myParam.integerParam == 1)
                            MainForm.ActiveSensorSettings.gateEnable = true;
                        else
                            MainForm.ActiveSensorSettings.gateEnable = false;
                        break;
                    // No try block here either. A short payload throws on the split2[3] access
                    // before anything is stored, and a FormatException leaves the fields parsed
                    // before it already set.
                    case (uint)MainForm.COMMAND.GATE:
                        String[] split2 = myParam.stringParam.Split(',');
                        split2[0] = split2[0].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        split2[1] = split2[1].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        split2[2] = split2[2].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        split2[3] = split2[3].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        MainForm.ActiveSensorSettings.gatestart = (double)(Double.Parse(split2[0]));
                        MainForm.ActiveSensorSettings.gateend = (double)(Double.Parse(split2[1]));
                        MainForm.ActiveSensorSettings.fencestart = (double)(Double.Parse(split2[2]));
                        MainForm.ActiveSensorSettings.fenceend = (double)(Double.Parse(split2[3]));
                        break;
                    case (uint)MainForm.COMMAND.OFFSET:
                        MainForm.ActiveSensorSettings.offset = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.ARMTYPE:
                        MainForm.ActiveSensorSettings.armtyp = (int)(myParam.integerParam);
                        break;
                    case (uint)MainForm.COMMAND.ARME:
                        // ARME always sets external arming, whatever value the report carries.
                        MainForm.ActiveSensorSettings.armtyp = (int)(SolvaRel.ARMTYPE.ARM_EXT);
                        break;
                    case (uint)MainForm.COMMAND.TRGSRC:
                        MainForm.ActiveSensorSettings.trgsrc = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.TRGNOISE:
                        MainForm.ActiveSensorSettings.trgnoise = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.TRGLVL:
                        MainForm.ActiveSensorSettings.trglvl = (double)myParam.doubleParam;
                        break;
                    case (uint)MainForm.COMMAND.TRGHYST:
                        MainForm.ActiveSensorSettings.trghyst = (double)(myParam.doubleParam);
                        break;
                    case (uint)MainForm.COMMAND.TRGDLY:
                        MainForm.ActiveSensorSettings.trgdly = (double)myParam.doubleParam;
                        break;
                    case (uint)MainForm.COMMAND.TRGHOLDDLY:
                        MainForm.ActiveSensorSettings.trgholddly = (double)myParam.doubleParam;
                        break;
                    case (uint)MainForm.COMMAND.TRGEDG:
                        MainForm.ActiveSensorSettings.trgedg = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.RANGE:
                        MainForm.ActiveSensorSettings.range = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.UNIT:
                        MainForm.ActiveSensorSettings.unit = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.TIMEOUT:
                        MainForm.ActiveSensorSettings.timeout = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.LAT:
                        MainForm.ActiveSensorSettings.lat = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.HOLD:
                        // As in the stored branch, any nonzero value sets hold.
                        if (myParam.integerParam == 0)
                            MainForm.ActiveSensorSettings.hold = false;
                        else
                            MainForm.ActiveSensorSettings.hold = true;
                        break;
                    case (uint)MainForm.COMMAND.OFFSETTABLE:
                        if (myParam.integerParam == 0)
                            MainForm.ActiveSensorSettings.offsettable = false;
                        else
                            MainForm.ActiveSensorSettings.offsettable = true;
                        break;
                    case (uint)MainForm.COMMAND.FORWARDLOAD:
                        MainForm.ActiveSensorSettings.iForwardMode = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.REVERSELOAD:
                        MainForm.ActiveSensorSettings.iReverseMode = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.VIDEOBW:
                        MainForm.ActiveSensorSettings.iVideoBW = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.CCDFTHRESHOLD:
                        MainForm.ActiveSensorSettings.dCCDFThreshold = (double)myParam.doubleParam;
                        break;
                    case (uint)MainForm.COMMAND.MODTYPE:
                        MainForm.ActiveSensorSettings.modType = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.ENHMOD:
                        MainForm.ActiveSensorSettings.enhMod = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.STEPDETECT:
                        MainForm.ActiveSensorSettings.stepDetect = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.POWERMODE:
                        // In CR mode, power mode reports are ignored for the selected sensor.
                        if (MainForm.ActiveSensorSettings.mode != (short)MainForm.MODE.MEASURE_CR)
                            MainForm.ActiveSensorSettings.powerMode = (int)myParam.integerParam;
                        break;
                    // In CM mode the value is multiplied by 1000 and clamped, so cmSpan always
                    // ends up between 0.001 and 1000. For example, 0.0005 gives 0.5, 0.0000001
                    // gives 0.001 and 2 gives 1000. The CW span takes the value unscaled.
                    case (uint)MainForm.COMMAND.SPAN:
                        // Span is kept per mode. Outside CW and CM the report is ignored.
                        if (MainForm.ActiveSensorSettings.mode == (short)MainForm.MODE.MEASURE_CW)
                        {
                            MainForm.ActiveSensorSettings.span = (double)myParam.doubleParam;
                        }
                        else if (MainForm.ActiveSensorSettings.mode == (short)MainForm.MODE.MEASURE_CM)
                        {
                            //When reading for eg: 0.001 (this is in GHZ) we just need to gather and save 1MHZ
                            if(myParam.doubleParam<(0.000001))
                                MainForm.ActiveSensorSettings.cmSpan = 0.001;
                            else if (myParam.doubleParam > 1)
                                MainForm.ActiveSensorSettings.cmSpan = 1000;
                            else
                                MainForm.ActiveSensorSettings.cmSpan = ((double)myParam.doubleParam) * 1000;
                        }
                        break;
                    case (uint)MainForm.COMMAND.ACQ_MODE:
                        // Same parsing as the stored branch, so numeric text is accepted and a
                        // non-member name throws ArgumentException to the caller.
                        MainForm.ActiveSensorSettings.acquisitionMode = (ACQUISITON_MODE)Enum.Parse(typeof(ACQUISITON_MODE), myParam.stringParam);
                        break;
                    case (uint)MainForm.COMMAND.RESOLUTION:
                        // The mode is compared after an int cast here and a short cast in the
                        // stored branch. Both compare the same numbers, so the same field is
                        // chosen.
                        if (MainForm.ActiveSensorSettings.mode == (int)MainForm.MODE.MEASURE_CW)
                        {
                            MainForm.ActiveSensorSettings.resolution = (RESOLUTION)Enum.Parse(typeof(RESOLUTION), myParam.stringParam);
                        }
                        else if (MainForm.ActiveSensorSettings.mode == (int)MainForm.MODE.MEASURE_CR)
                        {
                            MainForm.ActiveSensorSettings.PHresolution = (RESOLUTION)Enum.Parse(typeof(RESOLUTION), myParam.stringParam);
                        }
                        else
                        {
                            MainForm.ActiveSensorSettings.CMresolution = (RESOLUTION)Enum.Parse(typeof(RESOLUTION), myParam.stringParam); 
                        }
                        break;
                    case (uint)MainForm.COMMAND.AMPLIFICATION:
                        MainForm.ActiveSensorSettings.amplification = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.PEAKS:
                        MainForm.ActiveSensorSettings.peaks = (string)myParam.stringParam;
                        break;
                    case (uint)MainForm.COMMAND.PEAKCOUNT:
                        MainForm.ActiveSensorSettings.peakcount = (int)myParam.integerParam;
                        break;
                    case (uint)MainForm.COMMAND.THRESHOLDSTATE:
                        // Threshold state is only stored for the selected sensor while it is in CR
                        // mode.
                        if (MainForm.ActiveSensorSettings.mode == (short)MainForm.MODE.MEASURE_CR)
                        {
                            MainForm.ActiveSensorSettings.threshState = (int)myParam.integerParam;
                        }
                        break;
                    // Threshold values are dropped for the selected sensor as well. Only the
                    // threshold state is kept, and only in CR mode.
                    case (uint)MainForm.COMMAND.THRESHOLD:
                        break;
                    case (uint)MainForm.COMMAND.MINPOWER:
                        MainForm.ActiveSensorSettings.minPower = (double)(myParam.doubleParam);
                        break;
                    // Unknown command codes leave the active settings unchanged.
                    default: break;
                }
            }//else selected id
        }//UpdateMyNewSetting
    }
}
