/*
 * Saves the current sensor settings to one of ten memory slots, or recalls them from one. The
 * caller sets the sensor with UpdateSensorID first. The radio buttons change Apply's caption, and
 * Apply branches on that caption. Each path queues two commands in order: code 20 with integer 3,
 * then 39 for save or 40 for recall with the slot number. Both paths close the dialog with Cancel.
 */
namespace USBPowerMeter
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public class SaveRecallDialog : Form
    {
        public SaveRecallDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reused for every command, which is why each send resets all four members.
        /// </summary>
        private MainForm.cmdParam issueCmd;
        private int currentSensorID;
        private EventArgs e = new EventArgs();

        public void UpdateSensorID(int id)
        {
            currentSensorID = id;
        }

        ////Apply button either saves the current settings into a memory location
        ////or recalls settings available in the specified memory location
        ////The user has to select Save/Recall option and the memory location option
        ////(1-10), after which he has to click on the Save/Recall button
        private void btnApply_Click(object sender, EventArgs e)
        {
            // For a modal dialog this closes the form only after the handler returns, so both
            // commands are still queued.
            this.DialogResult = DialogResult.Cancel;
            // Any caption other than exactly "Save" takes the recall path.
            if (this.btnApply.Text == "Save")
            {
                issueCmd.cmdCode = 20;
                issueCmd.integerParam = 3;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(this.currentSensorID, issueCmd);

                issueCmd.cmdCode = 39;
                // SelectedIndex is zero-based, so the slots sent are 1 to 10: for example, the
                // third entry (index 2) sends 3.
                issueCmd.integerParam = cmbSaveRecall.SelectedIndex + 1;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(this.currentSensorID, issueCmd);
            }
            else
            {
                issueCmd.cmdCode = 20;
                issueCmd.integerParam = 3;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(this.currentSensorID, issueCmd);

                // This matches the save path except for code 40 in place of 39.
                issueCmd.cmdCode = 40;
                issueCmd.integerParam = cmbSaveRecall.SelectedIndex + 1;
                issueCmd.doubleParam = 0;
                issueCmd.stringParam = "";
                Qcontroller.EnqueueToSensor(this.currentSensorID, issueCmd);

            }
        }

        //Sets text attribute for the button as Recall/Save based on the radio
        //button selection
        private void btnRecall_CheckedChanged(object sender, EventArgs e)
        {
            // Only Recall's event is wired. The two radio buttons share a container and clear each
            // other, so checking Save also fires this handler with Recall cleared.
            if (btnRecall.Checked == true)
            {
                this.btnApply.Text = "Recall";
            }
            else
            {
                this.btnApply.Text = "Save";
            }
        }

        private void SaveRecallDialog_Load(object sender, EventArgs e)
        {
            // Slot 1 is the default. The combo box is a DropDownList, so it always holds one of
            // the ten entries.
            cmbSaveRecall.SelectedIndex = 0;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton btnRecall;
        private System.Windows.Forms.RadioButton btnSave;
        private System.Windows.Forms.ComboBox cmbSaveRecall;
        private Infragistics.Win.Misc.UltraButton btnApply;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveRecallDialog));
            this.btnRecall = new System.Windows.Forms.RadioButton();
            this.btnSave = new System.Windows.Forms.RadioButton();
            this.cmbSaveRecall = new System.Windows.Forms.ComboBox();
            this.btnApply = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // btnRecall
            // 
            resources.ApplyResources(this.btnRecall, "btnRecall");
            this.btnRecall.Name = "btnRecall";
            this.btnRecall.UseVisualStyleBackColor = true;
            this.btnRecall.CheckedChanged += new System.EventHandler(this.btnRecall_CheckedChanged);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Checked = true;
            this.btnSave.Name = "btnSave";
            this.btnSave.TabStop = true;
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // cmbSaveRecall
            // 
            this.cmbSaveRecall.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbSaveRecall, "cmbSaveRecall");
            this.cmbSaveRecall.FormattingEnabled = true;
            this.cmbSaveRecall.Items.AddRange(new object[] {
            resources.GetString("cmbSaveRecall.Items"),
            resources.GetString("cmbSaveRecall.Items1"),
            resources.GetString("cmbSaveRecall.Items2"),
            resources.GetString("cmbSaveRecall.Items3"),
            resources.GetString("cmbSaveRecall.Items4"),
            resources.GetString("cmbSaveRecall.Items5"),
            resources.GetString("cmbSaveRecall.Items6"),
            resources.GetString("cmbSaveRecall.Items7"),
            resources.GetString("cmbSaveRecall.Items8"),
            resources.GetString("cmbSaveRecall.Items9")});
            this.cmbSaveRecall.Name = "cmbSaveRecall";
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
            // SaveRecallDialog
            // 
            this.AcceptButton = this.btnApply;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnRecall);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.cmbSaveRecall);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveRecallDialog";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SaveRecallDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
