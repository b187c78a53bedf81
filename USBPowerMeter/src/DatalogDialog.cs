/*
 * Runs a dialog that starts or stops data logging for one sensor. The caller sets the sensor with
 * UpdateSensorID before showing it. On load, the dialog looks the sensor up in OpenDataLogList: if
 * it is already logging, only Stop is enabled and its stored interval is shown; otherwise only
 * Apply is enabled. Apply checks the interval, proposes a time-stamped CSV name and opens the save
 * dialog. Its FileOk handler then creates the file, queues the start command with the file path,
 * and records the sensor. Stop queues the same command code with zero parameters and removes the
 * entry.
 */
namespace USBPowerMeter
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.IO;

    /// <summary>
    /// This class defines the DataLogging Dialog box.
    /// </summary>
    public class DatalogDialog : Form
    {
        public DatalogDialog()
        {
            InitializeComponent();
        }

        #region members

        /// <summary>
        /// Stores the current sensor ID.
        /// </summary>
        private int currentSensorID = -1;
        
        /// <summary>
        /// Stores the current sensor command.
        /// </summary>
        private MainForm.cmdParam dataLogParam;
        
        /// <summary>
         /// Stores the time at which data logging button is clicked in the main form.
         /// </summary>
        private DateTime d1;

        /// <summary>
        /// Sorted list of open data loggers for all the connected sensors.
        /// </summary>
        public SortedList<int, int> OpenDataLogList = new SortedList<int, int>();

        #endregion
        
        /// <summary>
        /// Updates the current sensor ID.
        /// </summary>
        public void UpdateSensorID(int id)
        {
            currentSensorID = id;
        }

        /// <summary>
        /// Disables/Enables setting the data logging frequency.
        /// </summary>
        private void chkbxFullSpeedLogging_CheckedChanged(object sender, EventArgs e)
        {
            // Full-speed logging is stored and sent as interval 0, so the interval box has no
            // meaning while the box is checked.
            if (chkbxFullSpeedLogging.Checked == true)
            {
                tbxLogInterval.Enabled = false;
            }
            else
            {
                tbxLogInterval.Enabled = true;
            }
        }

        /// <summary>
        /// Performs actions when the dialog box loads
        /// </summary>
        public void DatalogDialog1_Load(object sender, EventArgs e)
        {
            int out_value;

            // The break on a match means a later key never resets the buttons for the current
            // sensor. If the sensor is not in a non-empty list, the else branch leaves the dialog
            // in start mode.
            foreach (int item in this.OpenDataLogList.Keys)
            {
                if (item == this.currentSensorID)
                {
                    this.gbxIntervalSetup.Enabled = false;
                    this.btnApply.Enabled = false;
                    this.btnStop.Enabled = true;

                    out_value = 10;
                    // The key was just found by enumerating the list, so TryGetValue replaces the
                    // preset 10 with the stored interval.
                    this.OpenDataLogList.TryGetValue(
                        currentSensorID, 
                        out out_value);

                    this.tbxLogInterval.Text = out_value.ToString();
                    // A stored 0 means full speed: for example 0 shows an empty box with the
                    // checkbox ticked, while 5 shows "5" with it cleared.
                    if (out_value == 0)
                    {
                        this.tbxLogInterval.Text = "";
                        this.chkbxFullSpeedLogging.Checked = true;
                    }
                    else
                    {
                        this.tbxLogInterval.Text = out_value.ToString();
                        this.chkbxFullSpeedLogging.Checked = false;
                    }
                    break;
                }
                else
                {
                    this.gbxIntervalSetup.Enabled = true;
                    this.btnApply.Enabled = true;
                    this.btnStop.Enabled = false;
                }
            }
            
            // An empty list gives the loop nothing to visit, so start mode has to be set here as
            // well.
            if (this.OpenDataLogList.Count == 0)
            {
                this.gbxIntervalSetup.Enabled = true;
                this.btnApply.Enabled = true;
                this.btnStop.Enabled = false;
            }
        }

        /// <summary>
        /// Performs actions when the BuAPPLY button is pressed
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // -1 is the field's initial value and stays until UpdateSensorID is called with a real
            // sensor.
            if (this.currentSensorID == -1)
            {
                System.Windows.Forms.MessageBox.Show(
                    "No sensor connected! Data logging cannot start.");

                this.DialogResult = DialogResult.Cancel;
                return;
            }

            // The time is captured once, so every part of the proposed file name comes from the
            // same instant.
            d1 = DateTime.Now;
           
            try
            {
                try
                {
                    if (chkbxFullSpeedLogging.Checked == true)
                    {
                        dataLogParam.integerParam = 0;
                    }
                    else
                    {
                        // short.Parse throws on empty, non-numeric or out-of-range text such as
                        // "40000". The catch below shows the message, resets the box to "0" and
                        // cancels.
                        dataLogParam.integerParam = short.Parse(tbxLogInterval.Text);
                    }
                }
                catch
                {
                    MessageBox.Show("Enter an integer between 0 to 300 secs");
                    tbxLogInterval.Text = "0";
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
            
                // With the checkbox cleared, only 1 to 300 passes: "0" and "301" are rejected and
                // "300" is accepted. When full speed is set, 0 is expected and passes.
                if (dataLogParam.integerParam <= 0 || dataLogParam.integerParam > 300)
                {
                    if (chkbxFullSpeedLogging.Checked == false)
                    {
                        MessageBox.Show("Enter an integer between 0 to 300 secs");
                        tbxLogInterval.Text = "0";
                        this.DialogResult = DialogResult.Cancel;
                        return;
                    }
                }

                // Start uses code 45 with doubleParam 1. btnStop_Click sends the same code with
                // doubleParam 0.
                dataLogParam.cmdCode = 45;
                dataLogParam.doubleParam = 1;
             
                if (chkbxFullSpeedLogging.Checked == true)
                {
                    dataLogParam.integerParam = 0;
                }
                else
                {
                    dataLogParam.integerParam = short.Parse(tbxLogInterval.Text);
                }
               
                // Month, day and hour are not padded, while minute and second get two digits. For
                // example, hour 9, minute 5, second 7 give "90507" and hour 14 gives "140507".
                saveFileDialog1.FileName = "Test_"+ d1.Year + "_" + d1.Month + "_" +
                    d1.Day + "_" + d1.Hour + d1.Minute.ToString("#00") + 
                    d1.Second.ToString("#00") + ".csv";
                
                saveFileDialog1.InitialDirectory = @"C:\My Documents\";
                saveFileDialog1.RestoreDirectory = true;
                //Set the Filter property (don't localise)
                saveFileDialog1.Filter = "Comma separated values(*.csv)|*.csv";
                
                //Show the Save File dialog box
                saveFileDialog1.ShowDialog();

                // ShowDialog blocks, and saveFileDialog1_FileOk runs before it returns when the
                // user confirms. The dialog closes with Cancel whether or not logging started.
                this.DialogResult = DialogResult.Cancel;
            }
            catch
            {
                // Any other exception is only recorded in the LogForm buffer.
                LogForm.LogStatement("Data Logging Failed");
            }
        }

        /// <summary>
        /// Sends the required commands and starts data logging
        /// </summary>
        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The chosen path travels to the sensor in stringParam.
            dataLogParam.stringParam = saveFileDialog1.FileName;

            StreamWriter streamWriterLog;

            try
            {
                // File.CreateText creates the file or empties an existing one. It is opened here
                // only to prove it can be written, then closed at once.
                streamWriterLog = File.CreateText(dataLogParam.stringParam);
            }
            catch
            {
                // The save dialog's CancelEventArgs is left alone, so it still closes. No command
                // is sent and nothing is added to the list.
                MessageBox.Show("Unable to access the file! Make sure you close all the programs using the file.");
                this.Hide();
                return;
            }

            streamWriterLog.Close();

            Qcontroller.EnqueueToSensor(this.currentSensorID, dataLogParam);
            LogForm.LogStatement("Data Logging started");

            if (chkbxFullSpeedLogging.Checked == true)
            {
                // The interval is stored so that DatalogDialog1_Load can restore it, with 0
                // marking full speed. SortedList.Add throws on an existing key, and Load keeps
                // Apply disabled while the current sensor is listed.
                OpenDataLogList.Add(this.currentSensorID, 0);
            }
            else
            {
                OpenDataLogList.Add(this.currentSensorID, short.Parse(tbxLogInterval.Text));
            }
        }

        /// <summary>
        /// Stops data gogging to the file.
        /// </summary>
        public void btnStop_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it after this handler returns, so the
            // commands below are still queued.
            this.DialogResult = DialogResult.Cancel;
            dataLogParam.cmdCode = 45;
            dataLogParam.integerParam = 0;
            dataLogParam.doubleParam = 0;
            Qcontroller.EnqueueToSensor(this.currentSensorID, dataLogParam);
            LogForm.LogStatement("Data Logging stopped");

            try
            {
                // Once the entry is gone, the next Load offers start mode for this sensor again.
                OpenDataLogList.Remove(this.currentSensorID);
            }
            catch
            {
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbxIntervalSetup;
        private System.Windows.Forms.TextBox tbxLogInterval;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkbxFullSpeedLogging;
        private Infragistics.Win.Misc.UltraButton btnApply;
        private Infragistics.Win.Misc.UltraButton btnStop;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The checkbox starts checked, so full-speed logging is the default. The Click handlers
        /// and FileOk are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatalogDialog));
            this.gbxIntervalSetup = new System.Windows.Forms.GroupBox();
            this.tbxLogInterval = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkbxFullSpeedLogging = new System.Windows.Forms.CheckBox();
            this.btnApply = new Infragistics.Win.Misc.UltraButton();
            this.btnStop = new Infragistics.Win.Misc.UltraButton();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.gbxIntervalSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxIntervalSetup
            // 
            this.gbxIntervalSetup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.gbxIntervalSetup.Controls.Add(this.tbxLogInterval);
            this.gbxIntervalSetup.Controls.Add(this.label1);
            this.gbxIntervalSetup.Controls.Add(this.chkbxFullSpeedLogging);
            this.gbxIntervalSetup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbxIntervalSetup, "gbxIntervalSetup");
            this.gbxIntervalSetup.Name = "gbxIntervalSetup";
            this.gbxIntervalSetup.TabStop = false;
            // 
            // tbxLogInterval
            // 
            resources.ApplyResources(this.tbxLogInterval, "tbxLogInterval");
            this.tbxLogInterval.Name = "tbxLogInterval";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkbxFullSpeedLogging
            // 
            resources.ApplyResources(this.chkbxFullSpeedLogging, "chkbxFullSpeedLogging");
            this.chkbxFullSpeedLogging.Checked = true;
            this.chkbxFullSpeedLogging.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkbxFullSpeedLogging.Name = "chkbxFullSpeedLogging";
            this.chkbxFullSpeedLogging.UseVisualStyleBackColor = true;
            this.chkbxFullSpeedLogging.CheckedChanged += new System.EventHandler(this.chkbxFullSpeedLogging_CheckedChanged);
            // 
            // btnApply
            // 
            this.btnApply.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.ShowFocusRect = false;
            this.btnApply.ShowOutline = false;
            this.btnApply.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnStop
            // 
            this.btnStop.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVistaButton;
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.ShowFocusRect = false;
            this.btnStop.ShowOutline = false;
            this.btnStop.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "csv";
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // DatalogDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.gbxIntervalSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatalogDialog";
            this.ShowIcon = false;
            this.gbxIntervalSetup.ResumeLayout(false);
            this.gbxIntervalSetup.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
