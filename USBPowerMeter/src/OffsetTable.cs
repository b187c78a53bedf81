/*
 * Offset-table editor built on a two-column grid. The constructor applies the default limits of
 * 0.01 to 18 GHz; a caller then narrows them with UpdateSensorFamily, loads the sensor's rows with
 * UpdateTable and shows the form modally. OK commits any pending edit and validates every
 * non-blank row against the current limits. It then checks the row count and duplicate
 * frequencies, and only when all checks pass does it rewrite arrList and close. A failure shows a
 * message and keeps the dialog open; Cancel and Clear leave arrList as it was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace USBPowerMeter
{
    /// <summary>
    /// Shows and edits the sensor's offset table: up to MAX_ROWS rows of frequency (GHz) and
    /// offset (dB). UpdateTable fills it from the table the sensor reports. OK checks the rows,
    /// sorts them by frequency (the interpolation in MainForm expects ascending frequencies) and
    /// leaves them in arrList as "frequency" + MainForm.FILE_DELIMITER + "offset" strings, the row
    /// format ApplyOffsetTable of PowerSensor4 and PowerSensor6 parses once the caller has joined
    /// them with '|'. An empty table is allowed: the caller then switches the offset table off.
    /// </summary>
    public class OffsetTable : Form
    {
        /// <summary>
        /// Counted after blank rows are skipped, and checked only once every row has parsed, so a
        /// bad cell is reported before a row count that is too high.
        /// </summary>
        private const int MAX_ROWS = 15;
        private const double OFFSET_MIN = -100;   // dB, the same limits as the fixed offset
        private const double OFFSET_MAX = 100;

        /// <summary>
        /// The rows accepted by the last OK, in ascending frequency.
        /// </summary>
        public readonly ArrayList arrList = new ArrayList();

        private double freqMin = 0.01;             // GHz
        private double freqMax = 18;               // GHz
        private DataGridView dgvTable;
        private Label lblLimits;
        private Button btnClear;
        private Button btnOK;
        private Button btnCancel;

        public OffsetTable()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because UpdateSensorFamily writes lblLimits.
            UpdateSensorFamily("");
        }

        /// <summary>
        /// Set by the caller; when set, the dialog is first shown centred on it.
        /// </summary>
        public Form MyParentForm { get; set; }

        /// <summary>
        /// Sets the frequency range the rows are checked against, from the sensor model.
        /// </summary>
        public void UpdateSensorFamily(string model)
        {
            // Reset first, so an unlisted model (or "") falls back to 0.01 to 18 GHz instead of
            // keeping the limits of a model set earlier.
            this.freqMin = 0.01;
            this.freqMax = 18;
            switch (model)
            {
                case "MA24103A":
                    this.freqMin = 0.025;
                    this.freqMax = 1;
                    break;
                case "MA24104A":
                    this.freqMin = 0.6;
                    this.freqMax = 4;
                    break;
                case "MA24105A":
                    this.freqMin = 0.35;
                    this.freqMax = 4;
                    break;
                case "MA24106A":
                    this.freqMin = 0.05;
                    this.freqMax = 6;
                    break;
            }
            this.lblLimits.Text = "Up to " + MAX_ROWS + " rows. Frequency " + this.freqMin + " to " + this.freqMax
                + " GHz, offset " + OFFSET_MIN + " to " + OFFSET_MAX + " dB.";
        }

        /// <summary>
        /// Shows the table the sensor reports: rows separated by '|', each "frequency" +
        /// MainForm.FILE_DELIMITER + "offset". Rows with frequency 0 are unused and left out. A
        /// malformed number throws, for the caller to report.
        /// </summary>
        public void UpdateTable(string table)
        {
            // Discards an edit in progress before the rows are replaced.
            if (this.dgvTable.IsCurrentCellInEditMode)
            {
                this.dgvTable.CancelEdit();
            }
            this.dgvTable.Rows.Clear();

            foreach (string row in table.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // For example, "2.5" + FILE_DELIMITER + "1.25" gives cols {"2.5", "1.25"}. A row
                // without the delimiter has no cols[1], and reading it throws.
                string[] cols = row.Split(new string[] { MainForm.FILE_DELIMITER }, StringSplitOptions.None);
                double freq = Double.Parse(cols[0]);
                double offset = Double.Parse(cols[1]);
                if (freq != 0)
                {
                    // The offset is rounded to two decimals for display, so -3 shows as "-3.00".
                    this.dgvTable.Rows.Add(freq.ToString(), offset.ToString("0.00"));
                }
            }
        }

        /// <summary>
        /// When MyParentForm is set, the location computed here replaces the CenterParent
        /// placement. For example, a parent with Left 100 and Width 800 and a dialog 336 wide gives
        /// Left 100 + 232 = 332.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.MyParentForm != null)
            {
                this.Location = new Point(
                    this.MyParentForm.Left + (this.MyParentForm.Width - this.Width) / 2,
                    this.MyParentForm.Top + (this.MyParentForm.Height - this.Height) / 2);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            this.dgvTable.Rows.Clear();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Commits the cell still being typed in; without this, its text would not yet be in
            // the cell's Value and would be missed.
            this.dgvTable.EndEdit();

            List<double[]> rows = new List<double[]>();
            foreach (DataGridViewRow row in this.dgvTable.Rows)
            {
                // Skips the blank entry row the grid keeps at the bottom.
                if (row.IsNewRow)
                {
                    continue;
                }
                // Convert.ToString turns an empty (null) cell into "", so untouched cells compare
                // equal to "".
                string freqText = Convert.ToString(row.Cells[0].Value).Trim();
                string offsetText = Convert.ToString(row.Cells[1].Value).Trim();
                // Only fully blank rows are skipped; a row with one empty cell fails the parse
                // below.
                if (freqText == "" && offsetText == "")
                {
                    continue;
                }

                double freq;
                double offset;
                // For example, with the MA24106A limits of 0.05 to 6 GHz, 7 fails here. The return
                // leaves DialogResult unset, so the dialog stays open.
                if (!Double.TryParse(freqText, out freq) || freq < this.freqMin || freq > this.freqMax)
                {
                    ShowRowError(row.Index, 0, "Enter a frequency from " + this.freqMin + " to " + this.freqMax + " GHz.");
                    return;
                }
                if (!Double.TryParse(offsetText, out offset) || offset < OFFSET_MIN || offset > OFFSET_MAX)
                {
                    ShowRowError(row.Index, 1, "Enter an offset from " + OFFSET_MIN + " to " + OFFSET_MAX + " dB.");
                    return;
                }
                rows.Add(new double[] { freq, offset });
            }

            if (rows.Count > MAX_ROWS)
            {
                MessageBox.Show(this, "The table holds at most " + MAX_ROWS + " rows.", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // After sorting, rows entered as 3, 1, 2 GHz become 1, 2, 3.
            rows.Sort(delegate (double[] a, double[] b) { return a[0].CompareTo(b[0]); });
            // Sorting puts equal frequencies next to each other, so comparing neighbours finds
            // every repeat; "1" and "1.0" parse to the same value and count as a repeat.
            for (int i = 1; i < rows.Count; i++)
            {
                if (rows[i][0] == rows[i - 1][0])
                {
                    MessageBox.Show(this, "The frequency " + rows[i][0] + " GHz is entered twice.", "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }

            // Reached only after every check has passed, so a rejected OK leaves the rows accepted
            // earlier.
            this.arrList.Clear();
            foreach (double[] row in rows)
            {
                // For example, 2.5 GHz and 1.256 dB become "2.5" + FILE_DELIMITER + "1.26".
                this.arrList.Add(row[0].ToString() + MainForm.FILE_DELIMITER + row[1].ToString("0.00"));
            }
            // btnOK has no DialogResult of its own, so the modal dialog closes only here, after
            // validation.
            this.DialogResult = DialogResult.OK;
        }

        private void ShowRowError(int rowIndex, int columnIndex, string message)
        {
            MessageBox.Show(this, "Row " + (rowIndex + 1) + ": " + message, "Field Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            // Moves the selection to the failing cell so it can be corrected at once.
            this.dgvTable.CurrentCell = this.dgvTable.Rows[rowIndex].Cells[columnIndex];
            this.dgvTable.Focus();
        }

        private void InitializeComponent()
        {
            this.dgvTable = new DataGridView();
            this.lblLimits = new Label();
            this.btnClear = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.dgvTable.AllowUserToResizeRows = false;
            this.dgvTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTable.Columns.Add("colFrequency", "Frequency (GHz)");
            this.dgvTable.Columns.Add("colOffset", "Offset (dB)");
            this.dgvTable.Location = new Point(10, 10);
            this.dgvTable.Name = "dgvTable";
            this.dgvTable.Size = new Size(300, 330);

            this.lblLimits.Location = new Point(10, 345);
            this.lblLimits.Name = "lblLimits";
            this.lblLimits.Size = new Size(300, 30);

            this.btnClear.Location = new Point(10, 380);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(75, 25);
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);

            this.btnOK.Location = new Point(154, 380);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(235, 380);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(320, 415);
            this.Controls.Add(this.dgvTable);
            this.Controls.Add(this.lblLimits);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OffsetTable";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Offset Table";
            this.ResumeLayout(false);
        }
    }
}
