using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerXpert
{
    /// <summary>
    /// Lists the summary readings of the connected sensors, one row per sensor. MainForm passes
    /// each sensor's PWRALL reply (eight comma-separated values) with the sensor's position in
    /// the sensor tree, and the row at that position is filled from it.
    /// </summary>
    public class SummaryForm : Form
    {
        // The order of the values in a PWRALL reply, as PowerSensor4 reads them.
        private static readonly string[] VALUE_NAMES = new string[]
        {
            "Forward Average", "Crest Factor", "Burst Average", "Peak Envelope Power",
            "Reverse Average", "Reflection Coefficient", "Return Loss", "VSWR"
        };

        private ListView lvSummary;
        private Button btnClose;

        public SummaryForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows one sensor's reply in row <paramref name="index"/> (its position in the sensor
        /// tree), adding rows up to it as needed. A negative index (sensor not in the tree) is
        /// ignored. A reply that is not eight values, for example an error, is shown whole in the
        /// first value column.
        /// </summary>
        public void UpdateSummaryDisplay(int index, object obj)
        {
            if (index < 0 || obj == null)
            {
                return;
            }

            while (this.lvSummary.Items.Count <= index)
            {
                ListViewItem row = new ListViewItem("Sensor " + (this.lvSummary.Items.Count + 1));
                for (int i = 0; i < VALUE_NAMES.Length; i++)
                {
                    row.SubItems.Add("");
                }
                this.lvSummary.Items.Add(row);
            }

            string reply = obj.ToString().Trim();
            string[] values = reply.Split(',');
            if (values.Length != VALUE_NAMES.Length)
            {
                values = new string[] { reply };
            }

            ListViewItem item = this.lvSummary.Items[index];
            for (int i = 0; i < VALUE_NAMES.Length; i++)
            {
                item.SubItems[i + 1].Text = i < values.Length ? values[i].Trim() : "";
            }
        }

        /// <summary>
        /// Removes every row; rows come back with the next readings.
        /// </summary>
        public void ClearDisplay()
        {
            this.lvSummary.Items.Clear();
        }

        private void InitializeComponent()
        {
            this.lvSummary = new ListView();
            this.btnClose = new Button();
            this.SuspendLayout();

            this.lvSummary.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvSummary.FullRowSelect = true;
            this.lvSummary.GridLines = true;
            this.lvSummary.Location = new Point(10, 10);
            this.lvSummary.Name = "lvSummary";
            this.lvSummary.Size = new Size(860, 200);
            this.lvSummary.View = View.Details;
            this.lvSummary.Columns.Add("Sensor", 70);
            foreach (string name in VALUE_NAMES)
            {
                this.lvSummary.Columns.Add(name, 98);
            }

            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(795, 220);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;

            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(880, 255);
            this.Controls.Add(this.lvSummary);
            this.Controls.Add(this.btnClose);
            this.MinimizeBox = false;
            this.Name = "SummaryForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Summary";
            this.ResumeLayout(false);
        }
    }
}
