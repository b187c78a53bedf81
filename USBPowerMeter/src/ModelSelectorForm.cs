/*
 * Lets the user pick a sensor model name for a firmware upgrade and returns it through ModelName
 * after the form closes. The names offered depend on MainForm.IsRendalorDeviceConnected, read once
 * in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace USBPowerMeter
{
    //modelSelector screen. user will choose the sensor model for firmware upgrade
    public class ModelSelectorForm : Form
    {
        /// <summary>
        /// Stays "" if Done is pressed with nothing entered or the form is closed another way, so
        /// callers should test for an empty string.
        /// </summary>
        private string modelName = "";

        public ModelSelectorForm()
        {
            InitializeComponent();
            
            if (MainForm.IsRendalorDeviceConnected)
            {
                comboBoxModelSelector.Items.Add("MA24103A");
                comboBoxModelSelector.Items.Add("MA24104A");
                comboBoxModelSelector.Items.Add("MA24105A");
                comboBoxModelSelector.Items.Add("MA24106A");
                comboBoxModelSelector.Items.Add("MA24108A");
                comboBoxModelSelector.Items.Add("MA24118A");
                comboBoxModelSelector.Items.Add("MA24126A");
             
            }
            else
            {
                comboBoxModelSelector.Items.Add("NI USB-5680");
                comboBoxModelSelector.Items.Add("NI USB-5681");
            }
        }
        //done button will return the selected model name
        private void doneButton_Click(object sender, EventArgs e)
        {
            // Text is read rather than SelectedItem, so text typed into the combo box counts as a
            // choice too.
            if (comboBoxModelSelector.Text != "")
                modelName = comboBoxModelSelector.Text.ToString();

            Close();
        }

        public string ModelName
        {
            get
            {
                return modelName;
            }
        }

        private void comboBoxModelSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the chosen item into Text, which doneButton_Click reads.
            comboBoxModelSelector.Text = comboBoxModelSelector.SelectedItem.ToString();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxModelSelector;
        private System.Windows.Forms.Button doneButton;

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
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxModelSelector = new System.Windows.Forms.ComboBox();
            this.doneButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(31, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(237, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select sensor model to upgrade firmware";
            // 
            // comboBoxModelSelector
            // 
            this.comboBoxModelSelector.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxModelSelector.FormattingEnabled = true;
            this.comboBoxModelSelector.Location = new System.Drawing.Point(274, 34);
            this.comboBoxModelSelector.Name = "comboBoxModelSelector";
            this.comboBoxModelSelector.Size = new System.Drawing.Size(190, 28);
            this.comboBoxModelSelector.TabIndex = 1;
            this.comboBoxModelSelector.SelectedIndexChanged += new System.EventHandler(this.comboBoxModelSelector_SelectedIndexChanged);
            // 
            // doneButton
            // 
            this.doneButton.Location = new System.Drawing.Point(177, 100);
            this.doneButton.Name = "doneButton";
            this.doneButton.Size = new System.Drawing.Size(157, 29);
            this.doneButton.TabIndex = 2;
            this.doneButton.Text = "Done";
            this.doneButton.UseVisualStyleBackColor = true;
            this.doneButton.Click += new System.EventHandler(this.doneButton_Click);
            // 
            // ModelSelectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(497, 154);
            this.Controls.Add(this.doneButton);
            this.Controls.Add(this.comboBoxModelSelector);
            this.Controls.Add(this.label1);
            this.Name = "ModelSelectorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ModelSelector";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
