/*
 * Shows up to six rows of frequency, power and power relative to the first row in a WinForms grid,
 * in one of two modes chosen by SetPowerHunterMode or SetChannelMonitorMode. In power hunter mode
 * the rows come from the active sensor's comma-separated peak string, reloaded on every
 * UpdatePowerHunterGridDisplay, and double-clicking a row enqueues a frequency command to the
 * sensor and raises SwitchToContinuousModeEvent. In channel monitor mode the user types
 * frequencies into column 1, the CellEndEdit handler cleans them into channelMonitorTableData,
 * UpdatePowerInChannelMonitorTable stores incoming readings, and UpdateChannelMonitorGridDisplay
 * repaints them unless UIEditMode is set. Both display paths add the sensor offset in dB, take
 * deltas against the first entry and convert dBm to the unit chosen in
 * MainForm.ActiveSensorSettings. A Set...Mode call must come first: it sets currentMode and
 * creates the grid rows that the update methods read by position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace USBPowerMeter
{
    public partial class GridView : UserControl
    {
        /// <summary>
        /// Raised by the double-click handler after a power hunter row's frequency has been
        /// enqueued to the sensor; it is invoked directly, with a null sender and the cell event
        /// arguments.
        /// </summary>
        public event EventHandler SwitchToContinuousModeEvent;

        /// <summary>
        /// Values stored in currentMode; each update method returns without work unless currentMode
        /// holds its own value.
        /// </summary>
        public const int POWER_HUNTER_MODE = 1;
        public const int CHANNEL_MONITOR_MODE = 2;


        // Table constant 
        const int MAX_TABLE_ROW = 6;
        /// <summary>
        /// Column count for the read-only loop in InitializeChannelMonitorData, which locks columns
        /// 0, 2 and 3 of each row and leaves column 1 editable.
        /// </summary>
        const int MAX_TABLE_COL = 4;
        /// <summary>
        /// Number of power hunter entries the peak parser pads up to with "-" placeholders when the
        /// sensor reports fewer pairs.
        /// </summary>
        const int MAX_PEAK_COUNT = 6;
        const double DBM_TO_WATTS = 0.001258925;
        /// <summary>
        /// Target passed to Qcontroller.EnqueueToSensor when a power hunter row is double-clicked;
        /// set through UpdateSensorID.
        /// </summary>
        public int currentSensorID;
        /// <summary>
        /// Compared against two sensor name literals in DataGridViewCellValueChanged to pick the
        /// accepted frequency range; any other name skips the range check.
        /// </summary>
        public string currentSensorName;
        public void UpdateSensorID(int id)
        {
            this.currentSensorID = id;
        }
        public void UpdateSensorName(string sensor)
        {
            this.currentSensorName = sensor;
        }
        /// <summary>
        /// While true, UpdateChannelMonitorGridDisplay does nothing, so a refresh cannot overwrite
        /// a cell being typed in or rows being rebuilt. Set by CellBeginEdit, KeyDown and
        /// InitializeChannelMonitorData; cleared by KeyUp and at the end of the edit handler and of
        /// the rebuild.
        /// </summary>
        public bool UIEditMode;
        /// <summary>
        /// Peak entries with frequency in GHz and power in dBm, both as strings, "-" meaning empty;
        /// cleared and refilled from the sensor on every SetTableDataForPowerHunter call.
        /// </summary>
        private List<POWER_FREQ> powerHunterTableData = new List<POWER_FREQ>();
        /// <summary>
        /// Six user-chosen channels: freq is the typed frequency in GHz and powerIndBm the latest
        /// reading stored by UpdatePowerInChannelMonitorTable. It survives mode switches and is
        /// replaced only by ResetChannelMonitor.
        /// </summary>
        private List<POWER_FREQ> channelMonitorTableData = new List<POWER_FREQ>();
        /// <summary>
        /// One command object reused for every enqueue from the double-click handler; its fields
        /// are overwritten before each call.
        /// </summary>
        private MainForm.cmdParam issueCmd = new MainForm.cmdParam();

        /// <summary>
        /// -1 matches neither mode constant, so no display update runs until SetPowerHunterMode or
        /// SetChannelMonitorMode is called.
        /// </summary>
        public int currentMode = -1;
        /// <summary>
        /// Group 1 captures the first number in the text, with an optional minus sign and
        /// fractional part, after skipping any leading non-digits; trailing text is ignored. "f
        /// 2.45 GHz" yields "2.45", ".5" yields ".5", and "-" alone does not match.
        /// </summary>
        Regex digitsOnly = new Regex(@"^\D*?((-?(\d+(\.\d+)?))|(-?\.\d+)).*");

        public GridView()
        {
            InitializeComponent();

            // Each column gets a 14-pixel Arial cell font; the headers keep the bold style set in
            // the designer.
            foreach (DataGridViewColumn dataGrid in dataGridView.Columns)
            {
                dataGrid.DefaultCellStyle.Font = new Font("Arial", 14, GraphicsUnit.Pixel);
            }

            // These header height and column widths match the ones SetPowerHunterMode and
            // SetChannelMonitorMode apply again.
            dataGridView.ColumnHeadersHeight = 80;
            dataGridView.Columns[0].Width = 40;
            // Row 0 exists at this point only as the blank new-row placeholder, since
            // AllowUserToAddRows is still at its default of true.
            dataGridView.Rows[0].Height = 40;
            dataGridView.Columns[1].Width = 120;
            dataGridView.Columns[2].Width = 120;
            dataGridView.Columns[3].Width = 120;
            // Without the placeholder row every grid row is a data row, so RowCount and Rows[i]
            // line up with the rows the mode setup methods add.
            dataGridView.AllowUserToAddRows = false;

            // Header clicks cannot re-sort rows, keeping them in the order they were added, which
            // the Delete handler relies on when it maps the current row index straight to a list
            // index.
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// Sets ReadOnly for the whole grid, blocking all cell edits while true.
        /// </summary>
        public void SetReadOnly(bool bReadOnly)
        {
            this.dataGridView.ReadOnly = bReadOnly;
        }

        /// <summary>
        /// Returns the list itself, not a copy, so the caller sees later edits; after
        /// ResetChannelMonitor assigns a new list, a reference taken earlier no longer follows the
        /// grid.
        /// </summary>
        public List<POWER_FREQ> GetChannelMonitorTableData()
        {
            return this.channelMonitorTableData;
        }


        /// <summary>
        /// Rebuilds powerHunterTableData from MainForm.ActiveSensorSettings.peaks, read as
        /// alternating frequency and amplitude tokens. For "2.4e9,-30.5,5.8e9,-42" it adds (2.4,
        /// -30.5) and (5.8, -42) and then four "-" placeholders, six entries in all. Any exception
        /// leaves the list as far as it was filled.
        /// </summary>
        private void SetTableDataForPowerHunter()
        {
            try
            {
                this.powerHunterTableData.Clear();
                
                //get the peaks from the active sensor
                string peak = MainForm.ActiveSensorSettings.peaks;
                    int count = MainForm.ActiveSensorSettings.peakcount;

                    // "NAN" in any letter case, or "ERR", leads to the else branch and six
                    // placeholder entries.
                    if (peak.ToUpper() != "NAN" && peak != null && peak != "ERR")
                    {
                        string[] tokenList = peak.Split(new char[] { ',' });

                        // Fewer than two tokens means no complete pair; the method returns with
                        // the list left empty.
                        if (tokenList.Count() < 2) { return; }

                        // Integer division drops an odd trailing token: five tokens give two
                        // pairs.
                        count = tokenList.Count() / 2;
                        for (int index = 0; index < count; index++)
                        {
                            int freqTokenIndex = index * 2;
                            int amplitudeTokenIndex = index * 2 + 1;
                            string frequencyString = "-";
                            string amplitudeString = "-";
                            

                            if (tokenList[freqTokenIndex] != null)
                            {
                                frequencyString = tokenList[freqTokenIndex];
                            }
                            if (tokenList[amplitudeTokenIndex] != null)
                            {
                                amplitudeString = tokenList[amplitudeTokenIndex];
                            }

                            POWER_FREQ pairs = new POWER_FREQ();

                            double value;
                            // Only a pair whose frequency token parses as a number is kept; the
                            // amplitude token is stored as text and parsed later by the display
                            // methods. A frequency of 2.4e9 is stored as "2.4".
                            if(double.TryParse(frequencyString, out value) && tokenList[freqTokenIndex] != null && tokenList[amplitudeTokenIndex] != null)
                            {
                                //convert to GHZ
                                pairs.freq = ((double.Parse(frequencyString))/1.0e9).ToString();
                                pairs.powerIndBm = amplitudeString;
                            }
                            else{
                                pairs.freq = "-";
                                pairs.powerIndBm = "-";
                            }
                            this.powerHunterTableData.Add(pairs);
                        }
                        // Pads with "-" entries up to MAX_PEAK_COUNT when fewer pairs arrived;
                        // with more than six pairs this loop adds nothing and the list holds them
                        // all.
                        for (int index = count; index < MAX_PEAK_COUNT; index++)
                        {
                            POWER_FREQ pairs = new POWER_FREQ();
                            pairs.freq = "-";
                            pairs.powerIndBm = "-";
                            this.powerHunterTableData.Add(pairs);
                        }
                    }
                    else
                    {
                        for (int index = 0; index < MAX_PEAK_COUNT; index++)
                        {
                            POWER_FREQ pairs = new POWER_FREQ();
                            pairs.freq = "-";
                            pairs.powerIndBm = "-";
                            this.powerHunterTableData.Add(pairs);
                        }
                    }
                    /* Sort the power hunter table's power value in descending order */
                    var sortPowerHunterTableQry =
                        from powerFreqElement in this.powerHunterTableData
                        orderby powerFreqElement.powerIndBm descending
                        select powerFreqElement;
            }
            catch (Exception e1)
            {

            }
        }
        /// <summary>
        /// Delegate type used to run ResetPowerHunter again on the control's UI thread.
        /// </summary>
        public delegate void ResetPowerHunterDelegate();
        /// <summary>
        /// Clears the grid rows and replaces powerHunterTableData with an empty list. Called off
        /// the UI thread, it marshals itself through Invoke and the nested call does the work;
        /// exceptions are logged through LogForm.
        /// </summary>
        public void ResetPowerHunter()
        {
            try {
                if (InvokeRequired) { Invoke(new ResetPowerHunterDelegate(ResetPowerHunter)); }
                else{
                    this.dataGridView.Rows.Clear();
                    this.dataGridView.Refresh();
                    this.powerHunterTableData = new List<POWER_FREQ>();
                }
            } 
                catch (Exception e1) { LogForm.LogStatement(e1.Message); }
        }
        /// <summary>
        /// Refreshes the existing power hunter rows in place rather than adding rows: it reloads
        /// the peaks from the sensor, then for each of six grid rows takes the 1-based number in
        /// column 0 and writes entry n-1's frequency, converted power and delta into columns 1 to
        /// 3. It needs the six rows made by SetPowerHunterMode; any exception, such as a missing
        /// row or unparsable value, ends the update silently.
        /// </summary>
        public void UpdatePowerHunterGridDisplay()
        {
            if (this.currentMode != POWER_HUNTER_MODE) return;
            this.SetTableDataForPowerHunter();
            try
            {
                for (int rowIndex = 0; rowIndex < MAX_TABLE_ROW; rowIndex++)
                {
                    string freqVal = this.dataGridView.Rows[rowIndex].Cells[0].Value.ToString();
                    // Rows whose number cell reads "-" are skipped, and numbers outside 1 to
                    // MAX_PEAK_COUNT are ignored.
                    if (freqVal != "-")
                    {
                        int index = int.Parse(freqVal);

                        if (index > 0 && index <= MAX_PEAK_COUNT)
                        {
                            string power = this.powerHunterTableData[index - 1].powerIndBm;
                            string freq = this.powerHunterTableData[index - 1].freq;

                            if (power != "-" && freq != "-")
                            {
                                // The sensor offset is added in dB before any unit conversion.
                                double powerValue = double.Parse(power) + MainForm.ActiveSensorSettings.offset;
                                double freqValue = double.Parse(freq);
                                double deltaPowerValue = 0;

                                if (powerHunterTableData[0].powerIndBm != "-")
                                {
                                    // The delta is taken against entry 0 with the offset added to
                                    // both sides, so the offset cancels: -25 dBm against -10 dBm
                                    // gives -15.00 dB whatever the offset.
                                    deltaPowerValue = powerValue - (double.Parse(powerHunterTableData[0].powerIndBm) + MainForm.ActiveSensorSettings.offset);
                                }

                                /* Get the units */
                                if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.W_INDEX)
                                {
                                    // 10^(P/10) gives milliwatts, so 10 dBm becomes 10 mW, which
                                    // is 0.01 W here, and 10000 uW or 10000000 nW in the branches
                                    // below; any other unit index leaves the value in dBm.
                                    powerValue = Math.Pow(10, powerValue / 10.0) / 1000.0;
                                }
                                else if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.MILLIWATTS_INDEX)
                                {
                                    powerValue = Math.Pow(10, powerValue / 10.0);
                                }
                                else if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.MICROWATTS_INDEX)
                                {
                                    powerValue = Math.Pow(10, powerValue / 10.0) * 1000.0;
                                }
                                else if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.NANOWATTS_INDEX)
                                {
                                    powerValue = Math.Pow(10, powerValue / 10.0) * 1000000.0;
                                }

                                // Frequencies under 1e-4 GHz use a custom exponent format with
                                // three leading digits, so 5e-5 shows as 500E-07; larger ones are
                                // rounded to four decimals here, three in the other display paths.
                                if (freqValue < 1.0e-4)
                                {
                                    this.dataGridView.Rows[rowIndex].Cells[1].Value = string.Format("{0:000.##E+00}", freqValue);
                                }
                                else
                                {
                                    this.dataGridView.Rows[rowIndex].Cells[1].Value = Math.Round(freqValue, 4).ToString();
                                }

                                // "F" prints two decimals, so -15 shows as -15.00; the delta
                                // column uses the same format.
                                this.dataGridView.Rows[rowIndex].Cells[2].Value = Math.Round(powerValue, 2).ToString("F");

                                this.dataGridView.Rows[rowIndex].Cells[3].Value = Math.Round(deltaPowerValue, 2).ToString("F");
                            }
                            else
                            {
                                this.dataGridView.Rows[rowIndex].Cells[1].Value = "-";
                                this.dataGridView.Rows[rowIndex].Cells[2].Value = "-";
                                this.dataGridView.Rows[rowIndex].Cells[3].Value = "-";
                            }
                        }
                    }
                }

                // Entry 0 is the reference for all deltas, so row 0's delta cell shows "-".
                this.dataGridView.Rows[0].Cells[3].Value = "-";

                // Column 2's header names the unit the values were converted to; any unit index
                // other than the four listed is labelled W.
                switch (MainForm.ActiveSensorSettings.powerUnit)
                {
                    case (int)MainForm.PowerUnit.DBM_INDEX:
                        this.dataGridView.Columns[2].HeaderText = "Power (dBm)";
                        break;
                    case (int)MainForm.PowerUnit.MILLIWATTS_INDEX:
                        this.dataGridView.Columns[2].HeaderText = "Power (mW)";
                        break;
                    case (int)MainForm.PowerUnit.MICROWATTS_INDEX:
                        this.dataGridView.Columns[2].HeaderText = "Power (uW)";
                        break;
                    case (int)MainForm.PowerUnit.NANOWATTS_INDEX:
                        this.dataGridView.Columns[2].HeaderText = "Power (nW)";
                        break;
                    default:
                        this.dataGridView.Columns[2].HeaderText = "Power (W)";
                        break;
                }
            }
            catch (Exception e1)
            {
            }
        }


        /// <summary>
        /// Switches to power hunter mode and rebuilds the grid from fresh sensor peaks, one row per
        /// entry with its 1-based number in column 0. Unlike UpdatePowerHunterGridDisplay it takes
        /// the delta from the raw dBm strings without the offset, which gives the same difference,
        /// and rounds frequency to three decimals. The row-height loop expects at least six rows.
        /// </summary>
        public void SetPowerHunterMode()
        {
            this.SetTableDataForPowerHunter();
            this.currentMode = POWER_HUNTER_MODE;
            this.dataGridView.Rows.Clear();
            this.dataGridView.Refresh();
            // With header visual styles off, the header back colour and bold font from the
            // designer are drawn instead of the system theme.
            dataGridView.EnableHeadersVisualStyles = false;
            this.dataGridView.ColumnHeadersHeight = 80;
            this.dataGridView.Columns[0].Width = 40;
            this.dataGridView.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView.Columns[1].Width = 120;
            this.dataGridView.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView.Columns[2].Width = 120;
            this.dataGridView.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView.Columns[3].Width = 120;
            this.dataGridView.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            try
            {
                for (int index = 0; index < this.powerHunterTableData.Count; index++)
                {
                    if (powerHunterTableData[index].powerIndBm != "-" && powerHunterTableData[index].freq != "-")
                    {
                        double freq = double.Parse(this.powerHunterTableData[index].freq);
                        double deltaPowerValue = 0;
                        if (powerHunterTableData[0].powerIndBm != "-")
                        {
                            deltaPowerValue = double.Parse(powerHunterTableData[index].powerIndBm) - double.Parse(this.powerHunterTableData[0].powerIndBm);
                        }
                        else
                        {
                            deltaPowerValue = 0;
                        }

                        /* Apply offset to power and write to data grid */
                        double powerValue = double.Parse(powerHunterTableData[index].powerIndBm) + MainForm.ActiveSensorSettings.offset;

                        if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.W_INDEX)
                        {
                            powerValue = Math.Pow(10, powerValue / 10.0) / 1000.0;
                        }
                        else if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.MILLIWATTS_INDEX)
                        {
                            powerValue = Math.Pow(10, powerValue / 10.0);
                        }
                        else if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.MICROWATTS_INDEX)
                        {
                            powerValue = Math.Pow(10, powerValue / 10.0) * 1000.0;
                        }
                        else if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.NANOWATTS_INDEX)
                        {
                            powerValue = Math.Pow(10, powerValue / 10.0) * 1000000.0;
                        }
                        string deltaString = Math.Round(deltaPowerValue, 2).ToString("F");
                        string powerString = Math.Round(powerValue, 2).ToString("F");
                        string frequencyString = "";
                        if (freq < 1.0e-4)
                        {
                            frequencyString = string.Format("{0:000.##E+00}", freq);
                        }
                        else
                        {
                            frequencyString = Math.Round(freq, 3).ToString();
                        }


                        dataGridView.Rows.Add((index + 1), frequencyString, powerString, deltaString);
                    }
                    else
                    {
                        this.dataGridView.Rows.Add((index + 1), "-", "-", "-");
                    }
                    // Rewritten on every pass so row 0's delta stays "-"; row 0 exists from the
                    // first pass on.
                    this.dataGridView.Rows[0].Cells[3].Value = "-";
                }
                // Header auto-sizing from the designer is switched off here and the header height
                // is then fixed at 40, replacing the 80 set above.
                this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                this.dataGridView.ColumnHeadersHeight = 40;
                // Fixed count of six; with fewer rows Rows[index] throws into the catch after the
                // data rows are already in place.
                for (int index = 0; index < 6; index++)
                {
                    this.dataGridView.Rows[index].Height = 40;
                }
            }
            catch (Exception e1) { }
        }

        /// <summary>
        /// Stores a new reading for the channel at zero-based index, as text and without the
        /// offset, which the display paths add. Channels whose frequency is "-" ignore readings,
        /// and an index outside the list is swallowed by the catch. The grid changes only at the
        /// next UpdateChannelMonitorGridDisplay.
        /// </summary>
        public void UpdatePowerInChannelMonitorTable(double power, int index)
        {
            try
            {
                if (this.channelMonitorTableData != null && this.channelMonitorTableData[index].freq != "-")
                {
                    POWER_FREQ pairs = this.channelMonitorTableData[index];
                    pairs.powerIndBm = power.ToString();
                    this.channelMonitorTableData[index] = pairs;
                }
            }
            catch (Exception e1)
            {

            }
        }

        /// <summary>
        /// Repaints the channel rows in place from channelMonitorTableData, the same way
        /// UpdatePowerHunterGridDisplay does for peaks, but only when UIEditMode is false and the
        /// grid has more than one row. Deltas within 0.001 dB of zero are shown as 0, and row
        /// heights are reset to 40 on each call.
        /// </summary>
        public void UpdateChannelMonitorGridDisplay()
        {
            if (!this.UIEditMode && this.currentMode == CHANNEL_MONITOR_MODE)
            {
                try
                {
                    if (dataGridView.RowCount > 1)
                    {
                        for (int rowIndex = 0; rowIndex < MAX_TABLE_ROW; rowIndex++)
                        {
                            string freqVal = this.dataGridView.Rows[rowIndex].Cells[0].Value.ToString();
                            if (freqVal != "-")
                            {
                                int index = int.Parse(freqVal);
                                // Channel numbers are checked against MAX_TABLE_ROW, the size of
                                // the channel list.
                                if (index > 0 && index <= MAX_TABLE_ROW)
                                {
                                    string power = this.channelMonitorTableData[index - 1].powerIndBm;
                                    string freq = this.channelMonitorTableData[index - 1].freq;
                                    if (power != "-" && freq != "-")
                                    {
                                        double powerValue = double.Parse(power) + MainForm.ActiveSensorSettings.offset;
                                        double freqValue = double.Parse(freq);
                                        double deltaPowerValue = 0;

                                        if (this.channelMonitorTableData[0].powerIndBm != "-")
                                        {
                                            deltaPowerValue = powerValue - (double.Parse(this.channelMonitorTableData[0].powerIndBm) + MainForm.ActiveSensorSettings.offset);
                                        }

                                        if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.W_INDEX)
                                        {
                                            powerValue = Math.Pow(10, powerValue / 10.0) / 1000.0;
                                        }
                                        if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.MILLIWATTS_INDEX)
                                        {
                                            powerValue = Math.Pow(10, powerValue / 10.0);
                                        }
                                        if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.MICROWATTS_INDEX)
                                        {
                                            powerValue = Math.Pow(10, powerValue / 10.0) * 1000.0;
                                        }
                                        if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.NANOWATTS_INDEX)
                                        {
                                            powerValue = Math.Pow(10, powerValue / 10.0) * 1000000.0;
                                        }
                                        
                                        this.dataGridView.Rows[rowIndex].Cells[0].Value = freqVal;
                                        if (freqValue < 1.0e-4)
                                        {
                                            this.dataGridView.Rows[rowIndex].Cells[1].Value = string.Format("{0:000.##E+00}", freqValue);
                                        }
                                        else
                                        {
                                            this.dataGridView.Rows[rowIndex].Cells[1].Value = Math.Round(freqValue, 3).ToString();
                                        }

                                        this.dataGridView.Rows[rowIndex].Cells[2].Value = Math.Round(powerValue, 2).ToString("F");

                                        // A delta smaller than 0.001 dB either way is written as
                                        // the integer 0 rather than "0.00".
                                        if (Math.Abs(deltaPowerValue) >= 0.001)
                                        {
                                            this.dataGridView.Rows[rowIndex].Cells[3].Value = Math.Round(deltaPowerValue, 2).ToString("F");
                                        }
                                        else
                                        {
                                            this.dataGridView.Rows[rowIndex].Cells[3].Value = 0;
                                        }
                                    }
                                    else
                                    {
                                        this.dataGridView.Rows[rowIndex].Cells[1].Value = "-";
                                        this.dataGridView.Rows[rowIndex].Cells[2].Value = "-";
                                        this.dataGridView.Rows[rowIndex].Cells[3].Value = "-";
                                    }
                                }
                            }
                        }

                        this.dataGridView.Rows[0].Cells[3].Value = "-";

                        for (int rowIndex = 0; rowIndex < MAX_TABLE_ROW; rowIndex++)
                        {
                            dataGridView.Rows[rowIndex].Height = 40;
                        }

                        switch (MainForm.ActiveSensorSettings.powerUnit)
                        {
                            case (int)MainForm.PowerUnit.DBM_INDEX:
                                this.dataGridView.Columns[2].HeaderText = "Power (dBm)";
                                break;
                            case (int)MainForm.PowerUnit.MILLIWATTS_INDEX:
                                this.dataGridView.Columns[2].HeaderText = "Power (mW)";
                                break;
                            case (int)MainForm.PowerUnit.MICROWATTS_INDEX:
                                this.dataGridView.Columns[2].HeaderText = "Power (uW)";
                                break;
                            case (int)MainForm.PowerUnit.NANOWATTS_INDEX:
                                this.dataGridView.Columns[2].HeaderText = "Power (nW)";
                                break;
                            default:
                                this.dataGridView.Columns[2].HeaderText = "Power (W)";
                                break;
                        }

                        // Update redraws invalidated areas at once and Refresh invalidates and
                        // redraws the whole grid, so the new values show without waiting for the
                        // message loop.
                        dataGridView.Update();
                        dataGridView.Refresh();
                    }
                }
                catch (Exception e2)
                {
                }
            }
        }

        /// <summary>
        /// Fills the grid for channel monitor mode. On first use it creates six "-" entries and
        /// rows; later it rebuilds one row per saved entry, so channel frequencies chosen earlier
        /// reappear after a mode switch. UIEditMode is held true throughout, which keeps
        /// UpdateChannelMonitorGridDisplay away from the half-built rows.
        /// </summary>
        private void InitializeChannelMonitorData()
        {
            this.UIEditMode = true;
            try
            {
                if (channelMonitorTableData.Count == 0)
                {
                    for (int count = 0; count < MAX_TABLE_ROW; count++)
                    {
                        POWER_FREQ pairs = new POWER_FREQ();
                        pairs.freq = "-";
                        pairs.powerIndBm = "-";
                        this.channelMonitorTableData.Add(pairs);
                        this.dataGridView.Rows.Add((count + 1), "-", "-", "-");
                    }
                }
                else if (channelMonitorTableData.Count > 0)
                {
                    for (int count = 0; count < this.channelMonitorTableData.Count; count++)
                    {
                        if (this.channelMonitorTableData[count].powerIndBm != "-" && this.channelMonitorTableData[count].freq != "-")
                        {
                            double powerValue = double.Parse(this.channelMonitorTableData[count].powerIndBm) + MainForm.ActiveSensorSettings.offset;
                            double freqValue = double.Parse(this.channelMonitorTableData[count].freq);
                            double deltaPowerValue = 0;

                            if (this.channelMonitorTableData[0].powerIndBm != "-")
                            {
                                deltaPowerValue = powerValue - (double.Parse(this.channelMonitorTableData[0].powerIndBm) + MainForm.ActiveSensorSettings.offset);
                            }

                            /* Get the units */
                            if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.W_INDEX)
                            {
                                powerValue = Math.Pow(10, powerValue / 10.0) / 1000.0;
                            }
                            else if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.MILLIWATTS_INDEX)
                            {
                                powerValue = Math.Pow(10, powerValue / 10.0);
                            }
                            else if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.MICROWATTS_INDEX)
                            {
                                powerValue = Math.Pow(10, powerValue / 10.0) * 1000.0;
                            }
                            else if (MainForm.ActiveSensorSettings.powerUnit == (int)MainForm.PowerUnit.NANOWATTS_INDEX)
                            {
                                powerValue = Math.Pow(10, powerValue / 10.0) * 1000000.0;
                            }
                            
                            string frequencyString = "";

                            if (freqValue < 1.0e-4)
                            {
                                frequencyString = string.Format("{0:000.##E+00}", freqValue);
                            }
                            else
                            {
                                frequencyString = Math.Round(freqValue, 3).ToString();
                            }

                            // Any delta below 0.001 is added as the integer 0; here cells receive
                            // numbers rather than the strings the update path writes.
                            if (deltaPowerValue >= 0.001)
                            {                              
                                dataGridView.Rows.Add((count + 1), frequencyString, Math.Round(powerValue, 2), Math.Round(deltaPowerValue, 2));
                            }
                            else
                            {
                                int deltaAmp = 0;
                                dataGridView.Rows.Add((count + 1), frequencyString, Math.Round(powerValue, 2), deltaAmp);
                            }
                            // Runs after each valued row so row 0 shows "-" as soon as it exists.
                            this.dataGridView.Rows[0].Cells[3].Value = "-";
                        }
                        else
                        {
                            this.dataGridView.Rows.Add((count + 1), "-", "-", "-");
                        }
                    }
                }

                // This loop and the one below expect exactly six rows, which holds whenever the
                // channel list has six entries.
                for (int index = 0; index < 6; index++)
                {
                    this.dataGridView.Rows[index].Height = 40;
                }

                /* Only the frequency column is editable by the user */
                for (int rowIndex = 0; rowIndex < MAX_TABLE_ROW; rowIndex++)
                {
                    for (int colIndex = 0; colIndex < MAX_TABLE_COL; colIndex++)
                    {
                        if (colIndex != 1)
                        {
                            this.dataGridView[colIndex, rowIndex].ReadOnly = true;
                        }
                    }
                }
            }
            catch (Exception e1)
            {

            }
            finally
            {
                // Placed in finally so row 0's frequency cell becomes current and UIEditMode is
                // cleared even when the build throws.
                dataGridView.CurrentCell = dataGridView[1, 0];
                this.UIEditMode = false;
            }
        }
        /// <summary>
        /// Delegate type used to run ResetChannelMonitor again on the control's UI thread.
        /// </summary>
        public delegate void ResetChannelMonitorDelegate();
        /// <summary>
        /// Clears the rows and discards all saved channels by assigning a new list, so the next
        /// SetChannelMonitorMode starts from six placeholders. Marshals to the UI thread and logs
        /// exceptions like ResetPowerHunter.
        /// </summary>
        public void ResetChannelMonitor()
        {
            try {
                if (InvokeRequired) { Invoke(new ResetChannelMonitorDelegate(ResetChannelMonitor)); }
                else{
                    this.dataGridView.Rows.Clear();
                    this.dataGridView.Refresh();
                    this.channelMonitorTableData = new List<POWER_FREQ>();
                 }
            } catch (Exception e1) { LogForm.LogStatement(e1.Message); }
        }
        /// <summary>
        /// currentMode is set first, so any SelectionChanged raised while
        /// InitializeChannelMonitorData adds rows and sets the current cell already takes the
        /// channel monitor branch. Cell selection mode lets that branch work on single frequency
        /// cells.
        /// </summary>
        public void SetChannelMonitorMode()
        {
            this.currentMode = CHANNEL_MONITOR_MODE;
            this.dataGridView.Rows.Clear();
            this.dataGridView.Refresh();
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            /* Inital channel monitor table data */
            this.InitializeChannelMonitorData();
            dataGridView.EnableHeadersVisualStyles = false;
            this.dataGridView.ColumnHeadersHeight = 80;
            this.dataGridView.Columns[0].Width = 40;
            this.dataGridView.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView.Columns[1].Width = 120;
            this.dataGridView.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView.Columns[2].Width = 120;
            this.dataGridView.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView.Columns[3].Width = 120;
            this.dataGridView.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.ColumnHeadersHeight = 40;
        }

        /// <summary>
        /// Wired to CellDoubleClick. In power hunter mode it takes the selected row's frequency
        /// text in GHz and, if it parses, enqueues command code 33 with that value for
        /// currentSensorID, records it as MainForm.ActiveSensorSettings.frequency and raises
        /// SwitchToContinuousModeEvent. Rows showing "-" do nothing.
        /// </summary>
        private void dataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {

            if (currentMode == POWER_HUNTER_MODE)
            {
                int rowIndex = this.dataGridView.SelectedCells[0].RowIndex;
                // EditedFormattedValue is the cell's text as shown, so the value sent is the
                // rounded one in the cell, not the full-precision peak.
                string freqVal = this.dataGridView.Rows[rowIndex].Cells[1].EditedFormattedValue.ToString();
                double value;
                if (freqVal != "-" && double.TryParse(freqVal, out value))
                {
                    this.issueCmd.cmdCode = 33;
                    this.issueCmd.integerParam = 0;
                    this.issueCmd.doubleParam = Convert.ToDouble(double.Parse(freqVal));
                    this.issueCmd.stringParam = "";
                    Qcontroller.EnqueueToSensor(this.currentSensorID,issueCmd);
                    MainForm.ActiveSensorSettings.frequency = this.issueCmd.doubleParam;
                    this.SwitchToContinuousModeEvent(null, e);
                }
            }
        }

        /// <summary>
        /// Guards against re-entry: the handler changes CurrentCell and styles, which can raise
        /// SelectionChanged again; nested calls return at once and the flag is cleared in finally.
        /// </summary>
        bool selectionChangeInProgress;
        /// <summary>
        /// Highlights the selection. In power hunter mode the selected row turns DodgerBlue and all
        /// other rows white. In channel monitor mode a single selected cell turns its row
        /// PaleTurquoise, moves the current cell to that row's frequency column and paints it light
        /// gray with red selection text.
        /// </summary>
        private void DataGridView1_SelectionChanged(Object sender, EventArgs e)
        {
            if (this.selectionChangeInProgress) { return; }
            this.selectionChangeInProgress = true;
            try
            {
                if (currentMode == POWER_HUNTER_MODE)
                {
                    int rowIndex = 0;
                    // With nothing selected, row 0 is highlighted.
                    if (this.dataGridView.SelectedCells != null && this.dataGridView.SelectedCells.Count != 0)
                    {
                        rowIndex = this.dataGridView.SelectedCells[0].RowIndex;
                    }

                    for (int r = 0; r < dataGridView.RowCount; ++r)
                    {
                        dataGridView.Rows[r].DefaultCellStyle.BackColor = Color.White;
                    }
                    dataGridView.DefaultCellStyle.SelectionBackColor = Color.DodgerBlue;
                    dataGridView.DefaultCellStyle.SelectionForeColor = Color.Black;
                    dataGridView.Rows[rowIndex].DefaultCellStyle.BackColor = Color.DodgerBlue;
                    dataGridView.Rows[rowIndex].DefaultCellStyle.ForeColor = Color.Black;
                }
                else if (currentMode == CHANNEL_MONITOR_MODE)
                {
                    int rowIndex = -1;
                    int colIndex = -1;

                    /* Select one cell at a time */
                    int selectedCount = dataGridView.SelectedCells.Count;
                    // Only a single selected cell sets rowIndex and colIndex; with none or several
                    // they stay -1, and Rows[-1] below throws into the catch after the white reset
                    // has been applied.
                    switch (selectedCount)
                    {
                        case 0:
                            rowIndex = -1;
                            colIndex = -1;
                            break;
                        case 1:
                            rowIndex = dataGridView.SelectedCells[0].RowIndex;
                            colIndex = dataGridView.SelectedCells[0].ColumnIndex;
                            break;
                    }
                    // Clearing the frequency cells' own back colour removes the light gray left on
                    // a previous current cell, since a cell's own style takes precedence over the
                    // row default.
                    for (int idx = 0; idx < dataGridView.RowCount; ++idx)
                    {
                        dataGridView.Rows[idx].Cells[1].Style.BackColor = Color.White;
                    }
                    for (int r = 0; r < dataGridView.RowCount; ++r)
                    {
                        dataGridView.Rows[r].DefaultCellStyle.BackColor = Color.White;
                    }
                    dataGridView.Rows[rowIndex].DefaultCellStyle.BackColor = Color.PaleTurquoise;
                    foreach (DataGridViewCell cell in this.dataGridView.SelectedCells)
                    {
                        if (cell.RowIndex == rowIndex && cell.ColumnIndex == colIndex)
                        {
                            this.dataGridView.CurrentCell = this.dataGridView[1, rowIndex];
                            this.dataGridView.CurrentCell.Style.BackColor = Color.LightGray;
                            dataGridView.DefaultCellStyle.SelectionBackColor = Color.LightGray;
                            dataGridView.DefaultCellStyle.SelectionForeColor = Color.Red;
                        }
                        else
                        {
                            cell.Selected = false;
                        }
                    }
                }
            }
            catch (Exception e1)
            {

            }
            finally
            {
                this.selectionChangeInProgress = false;
            }
        }

        /// <summary>
        /// Wired to CellBeginEdit: raising UIEditMode stops UpdateChannelMonitorGridDisplay from
        /// overwriting the cell being edited.
        /// </summary>
        private void BeginValueEdit(object sender, EventArgs e)
        {
            this.UIEditMode = true;
        }

        /// <summary>
        /// Wired to CellEndEdit. It re-reads column 1 of all six rows, not only the edited one, and
        /// writes each cleaned value into the channel entry named by column 0. Text is reduced to
        /// its first number by digitsOnly, empty results become "-", and the cell is rewritten in
        /// display form. Any exception stops the pass at that row, and UIEditMode is cleared in
        /// finally.
        /// </summary>
        private void DataGridViewCellValueChanged(object sender, EventArgs e)
        {
            try
            {
                for (int rowIndex = 0; rowIndex < MAX_TABLE_ROW; rowIndex++)
                {
                    int chVal = int.Parse(this.dataGridView.Rows[rowIndex].Cells[0].Value.ToString());
                    POWER_FREQ tempEle = this.channelMonitorTableData[chVal - 1];
                    tempEle.freq = this.dataGridView.Rows[rowIndex].Cells[1].Value.ToString();
                    Match match = digitsOnly.Match(tempEle.freq);
                    // Convert.ToDecimal normalises the match, so ".5" becomes "0.5"; text with no
                    // number gives "".
                    tempEle.freq = match.Success ? Convert.ToDecimal(match.Groups[1].Value).ToString() : "";
                    double value;
                    if (tempEle.freq == "")
                    {
                        tempEle.freq = "-";
                    }
                    else if (!double.TryParse(tempEle.freq, out value))
                    {
                        // Text that double.TryParse rejects keeps the entry's previous frequency.
                        tempEle.freq = this.channelMonitorTableData[chVal - 1].freq;
                    }
                    else if (currentSensorName == "MA24507A")
                    {
                        // For this sensor name only frequencies from 0.00000025 up to, but not
                        // including, 70 GHz are accepted; anything else shows a message box and
                        // keeps the previous value. The next branch does the same with 110 as the
                        // upper bound.
                        if (double.Parse(tempEle.freq) < 0.00000025 || (double.Parse(tempEle.freq)) >= 70)
                        {
                            MessageBox.Show("Frequency out of range");
                            tempEle.freq = this.channelMonitorTableData[chVal - 1].freq;
                        }

                    }
                    else if (currentSensorName == "MA24510A")
                    {
                        if (double.Parse(tempEle.freq) < 0.00000025 || (double.Parse(tempEle.freq)) >= 110)
                        {
                            MessageBox.Show("Frequency out of range");
                            tempEle.freq = this.channelMonitorTableData[chVal - 1].freq;
                        }
                    }

                    // The cell is rewritten the way the display paths show frequencies: "-" as is,
                    // below 1e-4 in exponent form, otherwise rounded to three decimals.
                    double freq1;
                    if (!double.TryParse(tempEle.freq, out freq1))
                    {
                        this.dataGridView.Rows[rowIndex].Cells[1].Value = tempEle.freq;
                    }
                    else if (freq1 < 1.0e-4)
                    {
                        this.dataGridView.Rows[rowIndex].Cells[1].Value = string.Format("{0:000.##E+00}", freq1);
                    }
                    else
                    {
                        this.dataGridView.Rows[rowIndex].Cells[1].Value = Math.Round(freq1, 3).ToString();
                    }
                    // The changed entry is stored back into the slot it was read from; its power
                    // reading is left as it was.
                    this.channelMonitorTableData[chVal - 1] = tempEle;
                }
            }
            catch (Exception e1)
            {

            }
            finally
            {
                
                this.UIEditMode = false;
            }
        }

        /// <summary>
        /// Ends the edit guard raised by KeyDown once the key is released.
        /// </summary>
        private void KeyUp(object sender, KeyEventArgs e)
        {
            this.UIEditMode = false;
        }

        /// <summary>
        /// Raises UIEditMode while a key is held. Delete clears the current row's entry in the list
        /// for the active mode, using the grid row index as the list index, and shows "-" in
        /// columns 1 to 3. In power hunter mode the next UpdatePowerHunterGridDisplay rebuilds the
        /// list from the sensor, so a cleared peak comes back then.
        /// </summary>
        private void KeyDown(object sender, KeyEventArgs e)
        {
            this.UIEditMode = true;
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    if (currentMode == POWER_HUNTER_MODE)
                    {
                        POWER_FREQ tempEle = this.powerHunterTableData[this.dataGridView.CurrentCell.RowIndex];
                        tempEle.freq = "-";
                        tempEle.powerIndBm = "-";
                        this.powerHunterTableData[this.dataGridView.CurrentCell.RowIndex] = tempEle;
                    }
                    else
                    {
                        // Any mode other than power hunter, including the initial -1, clears the
                        // channel list entry.
                        POWER_FREQ tempEle = this.channelMonitorTableData[this.dataGridView.CurrentCell.RowIndex];
                        tempEle.freq = "-";
                        tempEle.powerIndBm = "-";
                        this.channelMonitorTableData[this.dataGridView.CurrentCell.RowIndex] = tempEle;
                    }

                    dataGridView.Rows[this.dataGridView.CurrentCell.RowIndex].Cells[1].Value = "-";
                    dataGridView.Rows[this.dataGridView.CurrentCell.RowIndex].Cells[2].Value = "-";
                    dataGridView.Rows[this.dataGridView.CurrentCell.RowIndex].Cells[3].Value = "-";
                }
            }
            catch (Exception e2)
            {

            }
        }

        private void dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
        }
    }
}
