namespace DigitalDisplay.Windows.Forms 
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Timers;

    public class DigitalDisplay : System.Windows.Forms.UserControl
    {
        #region Constants

        private const int DISPLAY_DURATION = 5;

        #endregion //Constants

        #region Private Members
        private int timer1Counter = 0;
        private int timer2Counter = 0;
        private System.Windows.Forms.Timer t2;
        private System.ComponentModel.IContainer components;
        public Label lblMain;
        private System.Windows.Forms.Timer timer1;
        public Label lblWarnTop;
        public Label lblMsgLowRight;
        public Label lblZero;
        public Label lblLogging;
        public Label lblOffset;
        public Label lblComPort;
        public Label lblFrequency;
        public Label lblSensorModel;
        public Label lblAverages;
        public Label lblSerialNumber;
        public Label lblGate;
        public Label lblEnhMod;
        public Label lblStepDetect;
        #endregion //Private Members

        #region Construction and Destruction

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DigitalDisplay()
        {
            this.InitializeComponent();
            
            this.t2 = new System.Windows.Forms.Timer();
            this.t2.Tick += new EventHandler(t2_Tick);
            this.t2.Enabled = false;
            this.timer1.Enabled = false;
        }

        #endregion //Construction and Destruction

        #region Private Events
        private void lblMsgLowRight_TextChanged(object sender, EventArgs e)
        {
            if (this.lblMsgLowRight.Text != "")
            {
                this.timer1Counter = 0;
                this.timer1.Enabled = true;
            }
            else
            {
                this.timer1.Enabled = false;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;
            this.timer1Counter++;
            if (this.timer1Counter == DISPLAY_DURATION)
            {
                this.timer1Counter = 0;
                this.lblMsgLowRight.Text = "";
            }
            else
            {
                this.timer1.Enabled = true;
            }
        }

        private void t2_Tick(object sender, EventArgs e)
        {
            this.t2.Enabled = false;
            this.timer2Counter++;
            if (this.timer2Counter == DISPLAY_DURATION)
            {
                this.timer2Counter = 0;
                
            }
            else
            {
                this.t2.Enabled = true;
            }

        }
        #endregion //Private Events

        private void lblMain_Click(object sender, EventArgs e)
        {

        }

        private void lblSensorModel_Click(object sender, EventArgs e)
        {

        }

        private void lblSerialNumber_Click(object sender, EventArgs e)
        {

        }

        private void lblWarnTopCenter_Click(object sender, EventArgs e)
        {

        }

        private void lblMsgLowRight_Click(object sender, EventArgs e)
        {

        }

        private void lblAverages_Click(object sender, EventArgs e)
        {

        }

        private void lblFrequency_Click(object sender, EventArgs e)
        {

        }

        private void lblOffset_Click(object sender, EventArgs e)
        {

        }

        private void lblZero_Click(object sender, EventArgs e)
        {

        }

        private void lblZero_Click_1(object sender, EventArgs e)
        {

        }

        private void lblComPort_Click(object sender, EventArgs e)
        {

        }

        #region Klocwork

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblMain = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblWarnTop = new System.Windows.Forms.Label();
            this.lblMsgLowRight = new System.Windows.Forms.Label();
            this.lblZero = new System.Windows.Forms.Label();
            this.lblLogging = new System.Windows.Forms.Label();
            this.lblOffset = new System.Windows.Forms.Label();
            this.lblComPort = new System.Windows.Forms.Label();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.lblSensorModel = new System.Windows.Forms.Label();
            this.lblAverages = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblGate = new System.Windows.Forms.Label();
            this.lblEnhMod = new System.Windows.Forms.Label();
            this.lblStepDetect = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMain
            // 
            this.lblMain.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMain.Font = new System.Drawing.Font("Tahoma", 62.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMain.Location = new System.Drawing.Point(0, 0);
            this.lblMain.MinimumSize = new System.Drawing.Size(400, 80);
            this.lblMain.Name = "lblMain";
            this.lblMain.Size = new System.Drawing.Size(1046, 397);
            this.lblMain.TabIndex = 18;
            this.lblMain.Text = "No Sensor";
            this.lblMain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMain.UseMnemonic = false;
            this.lblMain.Click += new System.EventHandler(this.lblMain_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblWarnTop
            // 
            this.lblWarnTop.AllowDrop = true;
            this.lblWarnTop.AutoEllipsis = true;
            this.lblWarnTop.AutoSize = true;
            this.lblWarnTop.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblWarnTop.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarnTop.ForeColor = System.Drawing.Color.Red;
            this.lblWarnTop.Location = new System.Drawing.Point(3, 19);
            this.lblWarnTop.MinimumSize = new System.Drawing.Size(150, 13);
            this.lblWarnTop.Name = "lblWarnTop";
            this.lblWarnTop.Size = new System.Drawing.Size(150, 16);
            this.lblWarnTop.TabIndex = 29;
            this.lblWarnTop.UseCompatibleTextRendering = true;
            this.lblWarnTop.UseMnemonic = false;
            this.lblWarnTop.Click += new System.EventHandler(this.lblWarnTopCenter_Click);
            // 
            // lblMsgLowRight
            // 
            this.lblMsgLowRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblMsgLowRight.AutoEllipsis = true;
            this.lblMsgLowRight.AutoSize = true;
            this.lblMsgLowRight.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblMsgLowRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMsgLowRight.ForeColor = System.Drawing.Color.Green;
            this.lblMsgLowRight.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lblMsgLowRight.Location = new System.Drawing.Point(596, 379);
            this.lblMsgLowRight.Name = "lblMsgLowRight";
            this.lblMsgLowRight.Size = new System.Drawing.Size(0, 13);
            this.lblMsgLowRight.TabIndex = 27;
            this.lblMsgLowRight.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMsgLowRight.UseMnemonic = false;
            this.lblMsgLowRight.TextChanged += new System.EventHandler(this.lblMsgLowRight_TextChanged);
            this.lblMsgLowRight.Click += new System.EventHandler(this.lblMsgLowRight_Click);
            // 
            // lblZero
            // 
            this.lblZero.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
            | System.Windows.Forms.AnchorStyles.None)));
            this.lblZero.AutoSize = true;
            this.lblZero.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblZero.Location = new System.Drawing.Point(975, 379);
            this.lblZero.MaximumSize = new System.Drawing.Size(71, 20);
            this.lblZero.MinimumSize = new System.Drawing.Size(71, 17);
            this.lblZero.Name = "lblZero";
            this.lblZero.Size = new System.Drawing.Size(71, 15);
            this.lblZero.TabIndex = 30;
            this.lblZero.Text = "Not Zeroed";
            this.lblZero.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblZero.Click += new System.EventHandler(this.lblZero_Click_1);
            // 
            // lblLogging
            // 
            this.lblLogging.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.None)));
            this.lblLogging.AutoSize = true;
            this.lblLogging.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogging.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogging.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogging.Location = new System.Drawing.Point(1, 379);
            this.lblLogging.MaximumSize = new System.Drawing.Size(79, 20);
            this.lblLogging.MinimumSize = new System.Drawing.Size(79, 17);
            this.lblLogging.Name = "lblLogging";
            this.lblLogging.Size = new System.Drawing.Size(79, 15);
            this.lblLogging.TabIndex = 32;
            this.lblLogging.Text = "Log Data: OFF";
            this.lblLogging.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblOffset
            // 
            this.lblOffset.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblOffset.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOffset.Location = new System.Drawing.Point(976, 0);
            this.lblOffset.MaximumSize = new System.Drawing.Size(200, 17);
            this.lblOffset.MinimumSize = new System.Drawing.Size(50, 15);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(70, 15);
            this.lblOffset.TabIndex = 23;
            this.lblOffset.Text = "Offset";
            this.lblOffset.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblOffset.Click += new System.EventHandler(this.lblOffset_Click);
            // 
            // lblComPort
            // 
            this.lblComPort.AutoSize = true;
            this.lblComPort.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblComPort.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblComPort.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblComPort.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComPort.Location = new System.Drawing.Point(0, 0);
            this.lblComPort.MaximumSize = new System.Drawing.Size(200, 17);
            this.lblComPort.MinimumSize = new System.Drawing.Size(61, 15);
            this.lblComPort.Name = "lblComPort";
            this.lblComPort.Size = new System.Drawing.Size(61, 15);
            this.lblComPort.TabIndex = 21;
            this.lblComPort.Text = "Port Num";
            this.lblComPort.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblComPort.Click += new System.EventHandler(this.lblComPort_Click);
            // 
            // lblFrequency
            // 
            this.lblFrequency.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFrequency.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFrequency.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblFrequency.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFrequency.Location = new System.Drawing.Point(906, 0);
            this.lblFrequency.MaximumSize = new System.Drawing.Size(200, 17);
            this.lblFrequency.MinimumSize = new System.Drawing.Size(50, 15);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Size = new System.Drawing.Size(70, 15);
            this.lblFrequency.TabIndex = 22;
            this.lblFrequency.Text = "Cal Freq";
            this.lblFrequency.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFrequency.Click += new System.EventHandler(this.lblFrequency_Click);
            // 
            // lblSensorModel
            // 
            this.lblSensorModel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSensorModel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSensorModel.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblSensorModel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSensorModel.Location = new System.Drawing.Point(61, 0);
            this.lblSensorModel.MaximumSize = new System.Drawing.Size(200, 17);
            this.lblSensorModel.MinimumSize = new System.Drawing.Size(70, 15);
            this.lblSensorModel.Name = "lblSensorModel";
            this.lblSensorModel.Size = new System.Drawing.Size(70, 15);
            this.lblSensorModel.TabIndex = 19;
            this.lblSensorModel.Text = "Model";
            this.lblSensorModel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSensorModel.Click += new System.EventHandler(this.lblSensorModel_Click);
            // 
            // lblAverages
            // 
            this.lblAverages.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAverages.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAverages.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblAverages.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAverages.Location = new System.Drawing.Point(836, 0);
            this.lblAverages.MaximumSize = new System.Drawing.Size(200, 17);
            this.lblAverages.MinimumSize = new System.Drawing.Size(62, 15);
            this.lblAverages.Name = "lblAverages";
            this.lblAverages.Size = new System.Drawing.Size(70, 15);
            this.lblAverages.TabIndex = 24;
            this.lblAverages.Text = "Avgs";
            this.lblAverages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblAverages.Click += new System.EventHandler(this.lblAverages_Click);
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerialNumber.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblSerialNumber.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSerialNumber.Location = new System.Drawing.Point(131, 0);
            this.lblSerialNumber.MaximumSize = new System.Drawing.Size(200, 17);
            this.lblSerialNumber.MinimumSize = new System.Drawing.Size(58, 15);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(70, 15);
            this.lblSerialNumber.TabIndex = 20;
            this.lblSerialNumber.Text = "Serial Num";
            this.lblSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSerialNumber.Click += new System.EventHandler(this.lblSerialNumber_Click);
            // 
            // lblGate
            // 
            this.lblGate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblGate.AutoSize = true;
            this.lblGate.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGate.Location = new System.Drawing.Point(462, 0);
            this.lblGate.MaximumSize = new System.Drawing.Size(200, 15);
            this.lblGate.MinimumSize = new System.Drawing.Size(61, 15);
            this.lblGate.Name = "lblGate";
            this.lblGate.Size = new System.Drawing.Size(61, 15);
            this.lblGate.TabIndex = 33;
            this.lblGate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblEnhMod
            // 
            this.lblEnhMod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.None)));
            this.lblEnhMod.AutoSize = true;
            this.lblEnhMod.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblEnhMod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblEnhMod.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEnhMod.Location = new System.Drawing.Point(81, 379);
            this.lblEnhMod.MaximumSize = new System.Drawing.Size(79, 20);
            this.lblEnhMod.MinimumSize = new System.Drawing.Size(79, 17);
            this.lblEnhMod.Name = "lblEnhMod";
            this.lblEnhMod.Size = new System.Drawing.Size(79, 15);
            this.lblEnhMod.TabIndex = 34;
            this.lblEnhMod.Text = "Enh Mod: OFF";
            this.lblEnhMod.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblStepDetect
            // 
            this.lblStepDetect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.None)));
            this.lblStepDetect.AutoSize = true;
            this.lblStepDetect.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblStepDetect.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStepDetect.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStepDetect.Location = new System.Drawing.Point(160, 379);
            this.lblStepDetect.MaximumSize = new System.Drawing.Size(79, 20);
            this.lblStepDetect.MinimumSize = new System.Drawing.Size(79, 17);
            this.lblStepDetect.Name = "lblStepDetect";
            this.lblStepDetect.Size = new System.Drawing.Size(79, 15);
            this.lblStepDetect.TabIndex = 35;
            this.lblStepDetect.Text = "Step Det: OFF";
            this.lblStepDetect.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // DigitalDisplay
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.lblStepDetect);
            this.Controls.Add(this.lblEnhMod);
            this.Controls.Add(this.lblGate);
            this.Controls.Add(this.lblWarnTop);
            this.Controls.Add(this.lblMsgLowRight);
            this.Controls.Add(this.lblLogging);
            this.Controls.Add(this.lblZero);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.lblAverages);
            this.Controls.Add(this.lblSensorModel);
            this.Controls.Add(this.lblFrequency);
            this.Controls.Add(this.lblComPort);
            this.Controls.Add(this.lblOffset);
            this.Controls.Add(this.lblMain);
            this.Name = "DigitalDisplay";
            this.Size = new System.Drawing.Size(1046, 397);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion //Klocwork
    }
}
