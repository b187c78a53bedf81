using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace USBPowerMeter
{
    partial class NormalDigitalDisplayControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblStepDetect = new System.Windows.Forms.Label();
            this.lblEnhMod = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.lblNotification = new System.Windows.Forms.Label();
            this.lblGate = new System.Windows.Forms.Label();
            this.lblZero = new System.Windows.Forms.Label();
            this.lblLogData = new System.Windows.Forms.Label();
            this.lblOffset = new System.Windows.Forms.Label();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.lblAverages = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblSensorModel = new System.Windows.Forms.Label();
            this.lblComPort = new System.Windows.Forms.Label();
            this.lblMain = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblStepDetect);
            this.panel1.Controls.Add(this.lblEnhMod);
            this.panel1.Controls.Add(this.lblError);
            this.panel1.Controls.Add(this.lblNotification);
            this.panel1.Controls.Add(this.lblGate);
            this.panel1.Controls.Add(this.lblZero);
            this.panel1.Controls.Add(this.lblLogData);
            this.panel1.Controls.Add(this.lblOffset);
            this.panel1.Controls.Add(this.lblFrequency);
            this.panel1.Controls.Add(this.lblAverages);
            this.panel1.Controls.Add(this.lblSerialNumber);
            this.panel1.Controls.Add(this.lblSensorModel);
            this.panel1.Controls.Add(this.lblComPort);
            this.panel1.Controls.Add(this.lblMain);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(368, 110);
            this.panel1.TabIndex = 0;
            // 
            // lblStepDetect
            // 
            this.lblStepDetect.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblStepDetect.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStepDetect.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblStepDetect.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStepDetect.Location = new System.Drawing.Point(146, 95);
            this.lblStepDetect.Name = "lblStepDetect";
            this.lblStepDetect.Size = new System.Drawing.Size(77, 15);
            this.lblStepDetect.TabIndex = 207;
            this.lblStepDetect.Text = "Step Det OFF";
            this.lblStepDetect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblEnhMod
            // 
            this.lblEnhMod.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblEnhMod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblEnhMod.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblEnhMod.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEnhMod.Location = new System.Drawing.Point(75, 95);
            this.lblEnhMod.Name = "lblEnhMod";
            this.lblEnhMod.Size = new System.Drawing.Size(77, 15);
            this.lblEnhMod.TabIndex = 206;
            this.lblEnhMod.Text = "Enh Mod OFF";
            this.lblEnhMod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblError.Location = new System.Drawing.Point(9, 19);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(0, 13);
            this.lblError.TabIndex = 194;
            // 
            // lblNotification
            // 
            this.lblNotification.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblNotification.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNotification.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNotification.Location = new System.Drawing.Point(152, 95);
            this.lblNotification.Name = "lblNotification";
            this.lblNotification.Size = new System.Drawing.Size(143, 15);
            this.lblNotification.TabIndex = 205;
            this.lblNotification.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNotification.TextChanged += new System.EventHandler(this.lblNotification_TextChanged);
            // 
            // lblGate
            // 
            this.lblGate.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblGate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblGate.Location = new System.Drawing.Point(106, 19);
            this.lblGate.Name = "lblGate";
            this.lblGate.Size = new System.Drawing.Size(148, 14);
            this.lblGate.TabIndex = 204;
            this.lblGate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblZero
            // 
            this.lblZero.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblZero.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblZero.Location = new System.Drawing.Point(297, 95);
            this.lblZero.Name = "lblZero";
            this.lblZero.Size = new System.Drawing.Size(71, 15);
            this.lblZero.TabIndex = 203;
            this.lblZero.Text = "Not Zeroed";
            this.lblZero.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblLogData
            // 
            this.lblLogData.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogData.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogData.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblLogData.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLogData.Location = new System.Drawing.Point(0, 95);
            this.lblLogData.Name = "lblLogData";
            this.lblLogData.Size = new System.Drawing.Size(77, 15);
            this.lblLogData.TabIndex = 202;
            this.lblLogData.Text = "Log Data OFF";
            this.lblLogData.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOffset
            // 
            this.lblOffset.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblOffset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOffset.Location = new System.Drawing.Point(306, 0);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(60, 15);
            this.lblOffset.TabIndex = 201;
            this.lblOffset.Text = "Offset";
            this.lblOffset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFrequency
            // 
            this.lblFrequency.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFrequency.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFrequency.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblFrequency.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblFrequency.Location = new System.Drawing.Point(250, 0);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Size = new System.Drawing.Size(55, 15);
            this.lblFrequency.TabIndex = 200;
            this.lblFrequency.Text = "Cal Freq";
            this.lblFrequency.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAverages
            // 
            this.lblAverages.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAverages.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAverages.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblAverages.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAverages.Location = new System.Drawing.Point(179, 0);
            this.lblAverages.Name = "lblAverages";
            this.lblAverages.Size = new System.Drawing.Size(71, 15);
            this.lblAverages.TabIndex = 199;
            this.lblAverages.Text = "Avgs";
            this.lblAverages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerialNumber.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblSerialNumber.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSerialNumber.Location = new System.Drawing.Point(128, 0);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(51, 15);
            this.lblSerialNumber.TabIndex = 198;
            this.lblSerialNumber.Text = "Serial";
            this.lblSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSensorModel
            // 
            this.lblSensorModel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSensorModel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSensorModel.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblSensorModel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSensorModel.Location = new System.Drawing.Point(54, 0);
            this.lblSensorModel.Name = "lblSensorModel";
            this.lblSensorModel.Size = new System.Drawing.Size(74, 15);
            this.lblSensorModel.TabIndex = 197;
            this.lblSensorModel.Text = "Sensor";
            this.lblSensorModel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblComPort
            // 
            this.lblComPort.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblComPort.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblComPort.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblComPort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblComPort.Location = new System.Drawing.Point(0, 0);
            this.lblComPort.Name = "lblComPort";
            this.lblComPort.Size = new System.Drawing.Size(54, 15);
            this.lblComPort.TabIndex = 196;
            this.lblComPort.Text = "Port Num";
            this.lblComPort.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMain
            // 
            this.lblMain.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMain.Font = new System.Drawing.Font("Arial", 32.25F);
            this.lblMain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMain.Location = new System.Drawing.Point(0, 0);
            this.lblMain.Name = "lblMain";
            this.lblMain.Size = new System.Drawing.Size(368, 110);
            this.lblMain.TabIndex = 195;
            this.lblMain.Text = "--";
            this.lblMain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // NormalDigitalDisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "NormalDigitalDisplayControl";
            this.Size = new System.Drawing.Size(368, 110);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public Panel panel1;
        public System.Windows.Forms.Label lblMain;
        public Label lblError;
        public Label lblNotification;
        public Label lblGate;
        public Label lblZero;
        public Label lblLogData;
        public Label lblOffset;
        public Label lblFrequency;
        public Label lblAverages;
        public Label lblSerialNumber;
        public Label lblSensorModel;
        public Label lblComPort;
        public Timer timer;
        public Label lblEnhMod;
        public Label lblStepDetect;
    }
}
