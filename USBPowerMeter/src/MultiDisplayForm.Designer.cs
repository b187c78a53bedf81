namespace USBPowerMeter
{
    partial class MultiDisplayForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiDisplayForm));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.timer4 = new System.Windows.Forms.Timer(this.components);
            this.timer5 = new System.Windows.Forms.Timer(this.components);
            this.timer6 = new System.Windows.Forms.Timer(this.components);
            this.timer7 = new System.Windows.Forms.Timer(this.components);
            this.timer8 = new System.Windows.Forms.Timer(this.components);
            this.lblError1 = new System.Windows.Forms.Label();
            this.lblError4 = new System.Windows.Forms.Label();
            this.lblError3 = new System.Windows.Forms.Label();
            this.lblError2 = new System.Windows.Forms.Label();
            this.lblError8 = new System.Windows.Forms.Label();
            this.lblError7 = new System.Windows.Forms.Label();
            this.lblError5 = new System.Windows.Forms.Label();
            this.lblError6 = new System.Windows.Forms.Label();
            this.lblNotification8 = new System.Windows.Forms.Label();
            this.lblNotification3 = new System.Windows.Forms.Label();
            this.lblNotification2 = new System.Windows.Forms.Label();
            this.lblNotification4 = new System.Windows.Forms.Label();
            this.lblNotification5 = new System.Windows.Forms.Label();
            this.lblNotification6 = new System.Windows.Forms.Label();
            this.lblNotification7 = new System.Windows.Forms.Label();
            this.lblNotification1 = new System.Windows.Forms.Label();
            this.lblGate8 = new System.Windows.Forms.Label();
            this.lblGate2 = new System.Windows.Forms.Label();
            this.lblGate3 = new System.Windows.Forms.Label();
            this.lblGate4 = new System.Windows.Forms.Label();
            this.lblGate7 = new System.Windows.Forms.Label();
            this.lblGate6 = new System.Windows.Forms.Label();
            this.lblGate5 = new System.Windows.Forms.Label();
            this.lblGate1 = new System.Windows.Forms.Label();
            this.lblZero8 = new System.Windows.Forms.Label();
            this.lblZero4 = new System.Windows.Forms.Label();
            this.lblZero7 = new System.Windows.Forms.Label();
            this.lblZero3 = new System.Windows.Forms.Label();
            this.lblZero6 = new System.Windows.Forms.Label();
            this.lblZero2 = new System.Windows.Forms.Label();
            this.lblZero5 = new System.Windows.Forms.Label();
            this.lblZero1 = new System.Windows.Forms.Label();
            this.lblLogData2 = new System.Windows.Forms.Label();
            this.lblLogData8 = new System.Windows.Forms.Label();
            this.lblLogData7 = new System.Windows.Forms.Label();
            this.lblLogData6 = new System.Windows.Forms.Label();
            this.lblLogData4 = new System.Windows.Forms.Label();
            this.lblLogData3 = new System.Windows.Forms.Label();
            this.lblLogData5 = new System.Windows.Forms.Label();
            this.lblLogData1 = new System.Windows.Forms.Label();
            this.lblOffset3 = new System.Windows.Forms.Label();
            this.lblFreq7 = new System.Windows.Forms.Label();
            this.lblOffset7 = new System.Windows.Forms.Label();
            this.lblFreq6 = new System.Windows.Forms.Label();
            this.lblOffset6 = new System.Windows.Forms.Label();
            this.lblFreq5 = new System.Windows.Forms.Label();
            this.lblOffset5 = new System.Windows.Forms.Label();
            this.lblFreq2 = new System.Windows.Forms.Label();
            this.lblOffset2 = new System.Windows.Forms.Label();
            this.lblFreq3 = new System.Windows.Forms.Label();
            this.lblFreq8 = new System.Windows.Forms.Label();
            this.lblFreq4 = new System.Windows.Forms.Label();
            this.lblOffset4 = new System.Windows.Forms.Label();
            this.lblOffset8 = new System.Windows.Forms.Label();
            this.lblOffset1 = new System.Windows.Forms.Label();
            this.lblFreq1 = new System.Windows.Forms.Label();
            this.lblAvgs5 = new System.Windows.Forms.Label();
            this.lblAvgs8 = new System.Windows.Forms.Label();
            this.lblAvgs2 = new System.Windows.Forms.Label();
            this.lblAvgs3 = new System.Windows.Forms.Label();
            this.lblAvgs4 = new System.Windows.Forms.Label();
            this.lblAvgs7 = new System.Windows.Forms.Label();
            this.lblAvgs6 = new System.Windows.Forms.Label();
            this.lblAvgs1 = new System.Windows.Forms.Label();
            this.lblSerial2 = new System.Windows.Forms.Label();
            this.lblSerial3 = new System.Windows.Forms.Label();
            this.lblSerial4 = new System.Windows.Forms.Label();
            this.lblSerial5 = new System.Windows.Forms.Label();
            this.lblSerial6 = new System.Windows.Forms.Label();
            this.lblSerial7 = new System.Windows.Forms.Label();
            this.lblSerial8 = new System.Windows.Forms.Label();
            this.lblSerial1 = new System.Windows.Forms.Label();
            this.lblModel2 = new System.Windows.Forms.Label();
            this.lblModel8 = new System.Windows.Forms.Label();
            this.lblModel7 = new System.Windows.Forms.Label();
            this.lblModel6 = new System.Windows.Forms.Label();
            this.lblModel5 = new System.Windows.Forms.Label();
            this.lblModel4 = new System.Windows.Forms.Label();
            this.lblModel3 = new System.Windows.Forms.Label();
            this.lblModel1 = new System.Windows.Forms.Label();
            this.lblCom2 = new System.Windows.Forms.Label();
            this.lblCom8 = new System.Windows.Forms.Label();
            this.lblCom7 = new System.Windows.Forms.Label();
            this.lblCom6 = new System.Windows.Forms.Label();
            this.lblCom5 = new System.Windows.Forms.Label();
            this.lblCom4 = new System.Windows.Forms.Label();
            this.lblCom3 = new System.Windows.Forms.Label();
            this.lblCom1 = new System.Windows.Forms.Label();
            this.lbl8 = new System.Windows.Forms.Label();
            this.lbl7 = new System.Windows.Forms.Label();
            this.lbl6 = new System.Windows.Forms.Label();
            this.lbl5 = new System.Windows.Forms.Label();
            this.lbl4 = new System.Windows.Forms.Label();
            this.lbl3 = new System.Windows.Forms.Label();
            this.lbl2 = new System.Windows.Forms.Label();
            this.lbl1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // timer3
            // 
            this.timer3.Interval = 1000;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // timer4
            // 
            this.timer4.Interval = 1000;
            this.timer4.Tick += new System.EventHandler(this.timer4_Tick);
            // 
            // timer5
            // 
            this.timer5.Interval = 1000;
            this.timer5.Tick += new System.EventHandler(this.timer5_Tick);
            // 
            // timer6
            // 
            this.timer6.Interval = 1000;
            this.timer6.Tick += new System.EventHandler(this.timer6_Tick);
            // 
            // timer7
            // 
            this.timer7.Interval = 1000;
            this.timer7.Tick += new System.EventHandler(this.timer7_Tick);
            // 
            // timer8
            // 
            this.timer8.Interval = 1000;
            this.timer8.Tick += new System.EventHandler(this.timer8_Tick);
            // 
            // lblError1
            // 
            resources.ApplyResources(this.lblError1, "lblError1");
            this.lblError1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblError1.ForeColor = System.Drawing.Color.Red;
            this.lblError1.Name = "lblError1";
            this.lblError1.Click += new System.EventHandler(this.lblError1_Click);
            // 
            // lblError4
            // 
            resources.ApplyResources(this.lblError4, "lblError4");
            this.lblError4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblError4.ForeColor = System.Drawing.Color.Red;
            this.lblError4.Name = "lblError4";
            // 
            // lblError3
            // 
            resources.ApplyResources(this.lblError3, "lblError3");
            this.lblError3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblError3.ForeColor = System.Drawing.Color.Red;
            this.lblError3.Name = "lblError3";
            // 
            // lblError2
            // 
            resources.ApplyResources(this.lblError2, "lblError2");
            this.lblError2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblError2.ForeColor = System.Drawing.Color.Red;
            this.lblError2.Name = "lblError2";
            // 
            // lblError8
            // 
            resources.ApplyResources(this.lblError8, "lblError8");
            this.lblError8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblError8.ForeColor = System.Drawing.Color.Red;
            this.lblError8.Name = "lblError8";
            // 
            // lblError7
            // 
            resources.ApplyResources(this.lblError7, "lblError7");
            this.lblError7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblError7.ForeColor = System.Drawing.Color.Red;
            this.lblError7.Name = "lblError7";
            // 
            // lblError5
            // 
            resources.ApplyResources(this.lblError5, "lblError5");
            this.lblError5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblError5.ForeColor = System.Drawing.Color.Red;
            this.lblError5.Name = "lblError5";
            // 
            // lblError6
            // 
            resources.ApplyResources(this.lblError6, "lblError6");
            this.lblError6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblError6.ForeColor = System.Drawing.Color.Red;
            this.lblError6.Name = "lblError6";
            // 
            // lblNotification8
            // 
            resources.ApplyResources(this.lblNotification8, "lblNotification8");
            this.lblNotification8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblNotification8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNotification8.Name = "lblNotification8";
            this.lblNotification8.TextChanged += new System.EventHandler(this.lblNotification8_TextChanged);
            // 
            // lblNotification3
            // 
            resources.ApplyResources(this.lblNotification3, "lblNotification3");
            this.lblNotification3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblNotification3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNotification3.Name = "lblNotification3";
            this.lblNotification3.TextChanged += new System.EventHandler(this.lblNotification3_TextChanged);
            // 
            // lblNotification2
            // 
            resources.ApplyResources(this.lblNotification2, "lblNotification2");
            this.lblNotification2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblNotification2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNotification2.Name = "lblNotification2";
            this.lblNotification2.TextChanged += new System.EventHandler(this.lblNotification2_TextChanged);
            // 
            // lblNotification4
            // 
            resources.ApplyResources(this.lblNotification4, "lblNotification4");
            this.lblNotification4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblNotification4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNotification4.Name = "lblNotification4";
            this.lblNotification4.TextChanged += new System.EventHandler(this.lblNotification4_TextChanged);
            // 
            // lblNotification5
            // 
            resources.ApplyResources(this.lblNotification5, "lblNotification5");
            this.lblNotification5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblNotification5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNotification5.Name = "lblNotification5";
            this.lblNotification5.TextChanged += new System.EventHandler(this.lblNotification5_TextChanged);
            // 
            // lblNotification6
            // 
            resources.ApplyResources(this.lblNotification6, "lblNotification6");
            this.lblNotification6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblNotification6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNotification6.Name = "lblNotification6";
            this.lblNotification6.TextChanged += new System.EventHandler(this.lblNotification6_TextChanged);
            // 
            // lblNotification7
            // 
            resources.ApplyResources(this.lblNotification7, "lblNotification7");
            this.lblNotification7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblNotification7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNotification7.Name = "lblNotification7";
            this.lblNotification7.TextChanged += new System.EventHandler(this.lblNotification7_TextChanged);
            // 
            // lblNotification1
            // 
            resources.ApplyResources(this.lblNotification1, "lblNotification1");
            this.lblNotification1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblNotification1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNotification1.Name = "lblNotification1";
            this.lblNotification1.TextChanged += new System.EventHandler(this.lblNotification1_TextChanged);
            // 
            // lblGate8
            // 
            resources.ApplyResources(this.lblGate8, "lblGate8");
            this.lblGate8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate8.Name = "lblGate8";
            // 
            // lblGate2
            // 
            resources.ApplyResources(this.lblGate2, "lblGate2");
            this.lblGate2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate2.Name = "lblGate2";
            // 
            // lblGate3
            // 
            resources.ApplyResources(this.lblGate3, "lblGate3");
            this.lblGate3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate3.Name = "lblGate3";
            // 
            // lblGate4
            // 
            resources.ApplyResources(this.lblGate4, "lblGate4");
            this.lblGate4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate4.Name = "lblGate4";
            // 
            // lblGate7
            // 
            resources.ApplyResources(this.lblGate7, "lblGate7");
            this.lblGate7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate7.Name = "lblGate7";
            // 
            // lblGate6
            // 
            resources.ApplyResources(this.lblGate6, "lblGate6");
            this.lblGate6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate6.Name = "lblGate6";
            // 
            // lblGate5
            // 
            resources.ApplyResources(this.lblGate5, "lblGate5");
            this.lblGate5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate5.Name = "lblGate5";
            // 
            // lblGate1
            // 
            resources.ApplyResources(this.lblGate1, "lblGate1");
            this.lblGate1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate1.Name = "lblGate1";
            // 
            // lblZero8
            // 
            resources.ApplyResources(this.lblZero8, "lblZero8");
            this.lblZero8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero8.Name = "lblZero8";
            // 
            // lblZero4
            // 
            resources.ApplyResources(this.lblZero4, "lblZero4");
            this.lblZero4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero4.Name = "lblZero4";
            // 
            // lblZero7
            // 
            resources.ApplyResources(this.lblZero7, "lblZero7");
            this.lblZero7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero7.Name = "lblZero7";
            // 
            // lblZero3
            // 
            resources.ApplyResources(this.lblZero3, "lblZero3");
            this.lblZero3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero3.Name = "lblZero3";
            // 
            // lblZero6
            // 
            resources.ApplyResources(this.lblZero6, "lblZero6");
            this.lblZero6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero6.Name = "lblZero6";
            // 
            // lblZero2
            // 
            resources.ApplyResources(this.lblZero2, "lblZero2");
            this.lblZero2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero2.Name = "lblZero2";
            // 
            // lblZero5
            // 
            resources.ApplyResources(this.lblZero5, "lblZero5");
            this.lblZero5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero5.Name = "lblZero5";
            // 
            // lblZero1
            // 
            resources.ApplyResources(this.lblZero1, "lblZero1");
            this.lblZero1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero1.Name = "lblZero1";
            // 
            // lblLogData2
            // 
            resources.ApplyResources(this.lblLogData2, "lblLogData2");
            this.lblLogData2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogData2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogData2.Name = "lblLogData2";
            // 
            // lblLogData8
            // 
            resources.ApplyResources(this.lblLogData8, "lblLogData8");
            this.lblLogData8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogData8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogData8.Name = "lblLogData8";
            // 
            // lblLogData7
            // 
            resources.ApplyResources(this.lblLogData7, "lblLogData7");
            this.lblLogData7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogData7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogData7.Name = "lblLogData7";
            // 
            // lblLogData6
            // 
            resources.ApplyResources(this.lblLogData6, "lblLogData6");
            this.lblLogData6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogData6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogData6.Name = "lblLogData6";
            // 
            // lblLogData4
            // 
            resources.ApplyResources(this.lblLogData4, "lblLogData4");
            this.lblLogData4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogData4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogData4.Name = "lblLogData4";
            // 
            // lblLogData3
            // 
            resources.ApplyResources(this.lblLogData3, "lblLogData3");
            this.lblLogData3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogData3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogData3.Name = "lblLogData3";
            // 
            // lblLogData5
            // 
            resources.ApplyResources(this.lblLogData5, "lblLogData5");
            this.lblLogData5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogData5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogData5.Name = "lblLogData5";
            // 
            // lblLogData1
            // 
            resources.ApplyResources(this.lblLogData1, "lblLogData1");
            this.lblLogData1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogData1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogData1.Name = "lblLogData1";
            // 
            // lblOffset3
            // 
            resources.ApplyResources(this.lblOffset3, "lblOffset3");
            this.lblOffset3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset3.Name = "lblOffset3";
            // 
            // lblFreq7
            // 
            resources.ApplyResources(this.lblFreq7, "lblFreq7");
            this.lblFreq7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFreq7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFreq7.Name = "lblFreq7";
            // 
            // lblOffset7
            // 
            resources.ApplyResources(this.lblOffset7, "lblOffset7");
            this.lblOffset7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset7.Name = "lblOffset7";
            // 
            // lblFreq6
            // 
            resources.ApplyResources(this.lblFreq6, "lblFreq6");
            this.lblFreq6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFreq6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFreq6.Name = "lblFreq6";
            // 
            // lblOffset6
            // 
            resources.ApplyResources(this.lblOffset6, "lblOffset6");
            this.lblOffset6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset6.Name = "lblOffset6";
            // 
            // lblFreq5
            // 
            resources.ApplyResources(this.lblFreq5, "lblFreq5");
            this.lblFreq5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFreq5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFreq5.Name = "lblFreq5";
            // 
            // lblOffset5
            // 
            resources.ApplyResources(this.lblOffset5, "lblOffset5");
            this.lblOffset5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset5.Name = "lblOffset5";
            // 
            // lblFreq2
            // 
            resources.ApplyResources(this.lblFreq2, "lblFreq2");
            this.lblFreq2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFreq2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFreq2.Name = "lblFreq2";
            // 
            // lblOffset2
            // 
            resources.ApplyResources(this.lblOffset2, "lblOffset2");
            this.lblOffset2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset2.Name = "lblOffset2";
            // 
            // lblFreq3
            // 
            resources.ApplyResources(this.lblFreq3, "lblFreq3");
            this.lblFreq3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFreq3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFreq3.Name = "lblFreq3";
            // 
            // lblFreq8
            // 
            resources.ApplyResources(this.lblFreq8, "lblFreq8");
            this.lblFreq8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFreq8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFreq8.Name = "lblFreq8";
            // 
            // lblFreq4
            // 
            resources.ApplyResources(this.lblFreq4, "lblFreq4");
            this.lblFreq4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFreq4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFreq4.Name = "lblFreq4";
            // 
            // lblOffset4
            // 
            resources.ApplyResources(this.lblOffset4, "lblOffset4");
            this.lblOffset4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset4.Name = "lblOffset4";
            // 
            // lblOffset8
            // 
            resources.ApplyResources(this.lblOffset8, "lblOffset8");
            this.lblOffset8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset8.Name = "lblOffset8";
            // 
            // lblOffset1
            // 
            resources.ApplyResources(this.lblOffset1, "lblOffset1");
            this.lblOffset1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset1.Name = "lblOffset1";
            // 
            // lblFreq1
            // 
            resources.ApplyResources(this.lblFreq1, "lblFreq1");
            this.lblFreq1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFreq1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFreq1.Name = "lblFreq1";
            // 
            // lblAvgs5
            // 
            resources.ApplyResources(this.lblAvgs5, "lblAvgs5");
            this.lblAvgs5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAvgs5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAvgs5.Name = "lblAvgs5";
            // 
            // lblAvgs8
            // 
            resources.ApplyResources(this.lblAvgs8, "lblAvgs8");
            this.lblAvgs8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAvgs8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAvgs8.Name = "lblAvgs8";
            // 
            // lblAvgs2
            // 
            resources.ApplyResources(this.lblAvgs2, "lblAvgs2");
            this.lblAvgs2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAvgs2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAvgs2.Name = "lblAvgs2";
            // 
            // lblAvgs3
            // 
            resources.ApplyResources(this.lblAvgs3, "lblAvgs3");
            this.lblAvgs3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAvgs3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAvgs3.Name = "lblAvgs3";
            // 
            // lblAvgs4
            // 
            resources.ApplyResources(this.lblAvgs4, "lblAvgs4");
            this.lblAvgs4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAvgs4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAvgs4.Name = "lblAvgs4";
            // 
            // lblAvgs7
            // 
            resources.ApplyResources(this.lblAvgs7, "lblAvgs7");
            this.lblAvgs7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAvgs7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAvgs7.Name = "lblAvgs7";
            // 
            // lblAvgs6
            // 
            resources.ApplyResources(this.lblAvgs6, "lblAvgs6");
            this.lblAvgs6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAvgs6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAvgs6.Name = "lblAvgs6";
            // 
            // lblAvgs1
            // 
            resources.ApplyResources(this.lblAvgs1, "lblAvgs1");
            this.lblAvgs1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAvgs1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAvgs1.Name = "lblAvgs1";
            // 
            // lblSerial2
            // 
            resources.ApplyResources(this.lblSerial2, "lblSerial2");
            this.lblSerial2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerial2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerial2.Name = "lblSerial2";
            // 
            // lblSerial3
            // 
            resources.ApplyResources(this.lblSerial3, "lblSerial3");
            this.lblSerial3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerial3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerial3.Name = "lblSerial3";
            // 
            // lblSerial4
            // 
            resources.ApplyResources(this.lblSerial4, "lblSerial4");
            this.lblSerial4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerial4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerial4.Name = "lblSerial4";
            // 
            // lblSerial5
            // 
            resources.ApplyResources(this.lblSerial5, "lblSerial5");
            this.lblSerial5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerial5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerial5.Name = "lblSerial5";
            // 
            // lblSerial6
            // 
            resources.ApplyResources(this.lblSerial6, "lblSerial6");
            this.lblSerial6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerial6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerial6.Name = "lblSerial6";
            // 
            // lblSerial7
            // 
            resources.ApplyResources(this.lblSerial7, "lblSerial7");
            this.lblSerial7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerial7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerial7.Name = "lblSerial7";
            // 
            // lblSerial8
            // 
            resources.ApplyResources(this.lblSerial8, "lblSerial8");
            this.lblSerial8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerial8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerial8.Name = "lblSerial8";
            // 
            // lblSerial1
            // 
            resources.ApplyResources(this.lblSerial1, "lblSerial1");
            this.lblSerial1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerial1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerial1.Name = "lblSerial1";
            // 
            // lblModel2
            // 
            resources.ApplyResources(this.lblModel2, "lblModel2");
            this.lblModel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblModel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblModel2.Name = "lblModel2";
            // 
            // lblModel8
            // 
            resources.ApplyResources(this.lblModel8, "lblModel8");
            this.lblModel8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblModel8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblModel8.Name = "lblModel8";
            // 
            // lblModel7
            // 
            resources.ApplyResources(this.lblModel7, "lblModel7");
            this.lblModel7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblModel7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblModel7.Name = "lblModel7";
            // 
            // lblModel6
            // 
            resources.ApplyResources(this.lblModel6, "lblModel6");
            this.lblModel6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblModel6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblModel6.Name = "lblModel6";
            // 
            // lblModel5
            // 
            resources.ApplyResources(this.lblModel5, "lblModel5");
            this.lblModel5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblModel5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblModel5.Name = "lblModel5";
            // 
            // lblModel4
            // 
            resources.ApplyResources(this.lblModel4, "lblModel4");
            this.lblModel4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblModel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblModel4.Name = "lblModel4";
            // 
            // lblModel3
            // 
            resources.ApplyResources(this.lblModel3, "lblModel3");
            this.lblModel3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblModel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblModel3.Name = "lblModel3";
            // 
            // lblModel1
            // 
            resources.ApplyResources(this.lblModel1, "lblModel1");
            this.lblModel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblModel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblModel1.Name = "lblModel1";
            // 
            // lblCom2
            // 
            resources.ApplyResources(this.lblCom2, "lblCom2");
            this.lblCom2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCom2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCom2.Name = "lblCom2";
            // 
            // lblCom8
            // 
            resources.ApplyResources(this.lblCom8, "lblCom8");
            this.lblCom8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCom8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCom8.Name = "lblCom8";
            // 
            // lblCom7
            // 
            resources.ApplyResources(this.lblCom7, "lblCom7");
            this.lblCom7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCom7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCom7.Name = "lblCom7";
            // 
            // lblCom6
            // 
            resources.ApplyResources(this.lblCom6, "lblCom6");
            this.lblCom6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCom6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCom6.Name = "lblCom6";
            // 
            // lblCom5
            // 
            resources.ApplyResources(this.lblCom5, "lblCom5");
            this.lblCom5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCom5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCom5.Name = "lblCom5";
            // 
            // lblCom4
            // 
            resources.ApplyResources(this.lblCom4, "lblCom4");
            this.lblCom4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCom4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCom4.Name = "lblCom4";
            // 
            // lblCom3
            // 
            resources.ApplyResources(this.lblCom3, "lblCom3");
            this.lblCom3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCom3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCom3.Name = "lblCom3";
            // 
            // lblCom1
            // 
            resources.ApplyResources(this.lblCom1, "lblCom1");
            this.lblCom1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCom1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCom1.Name = "lblCom1";
            // 
            // lbl8
            // 
            resources.ApplyResources(this.lbl8, "lbl8");
            this.lbl8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbl8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl8.Name = "lbl8";
            // 
            // lbl7
            // 
            resources.ApplyResources(this.lbl7, "lbl7");
            this.lbl7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbl7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl7.Name = "lbl7";
            // 
            // lbl6
            // 
            resources.ApplyResources(this.lbl6, "lbl6");
            this.lbl6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbl6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl6.Name = "lbl6";
            // 
            // lbl5
            // 
            resources.ApplyResources(this.lbl5, "lbl5");
            this.lbl5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbl5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl5.Name = "lbl5";
            this.lbl5.Click += new System.EventHandler(this.lbl5_Click);
            // 
            // lbl4
            // 
            resources.ApplyResources(this.lbl4, "lbl4");
            this.lbl4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbl4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl4.Name = "lbl4";
            // 
            // lbl3
            // 
            resources.ApplyResources(this.lbl3, "lbl3");
            this.lbl3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbl3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl3.Name = "lbl3";
            // 
            // lbl2
            // 
            resources.ApplyResources(this.lbl2, "lbl2");
            this.lbl2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbl2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl2.Name = "lbl2";
            // 
            // lbl1
            // 
            resources.ApplyResources(this.lbl1, "lbl1");
            this.lbl1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbl1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl1.Name = "lbl1";
            // 
            // MultiDisplayForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblNotification1);
            this.Controls.Add(this.lblNotification8);
            this.Controls.Add(this.lblNotification3);
            this.Controls.Add(this.lblNotification2);
            this.Controls.Add(this.lblNotification4);
            this.Controls.Add(this.lblNotification5);
            this.Controls.Add(this.lblNotification6);
            this.Controls.Add(this.lblNotification7);
            this.Controls.Add(this.lblGate8);
            this.Controls.Add(this.lblGate7);
            this.Controls.Add(this.lblGate6);
            this.Controls.Add(this.lblGate5);
            this.Controls.Add(this.lblGate1);
            this.Controls.Add(this.lblGate2);
            this.Controls.Add(this.lblGate3);
            this.Controls.Add(this.lblGate4);
            this.Controls.Add(this.lblError4);
            this.Controls.Add(this.lblError3);
            this.Controls.Add(this.lblError2);
            this.Controls.Add(this.lblError1);
            this.Controls.Add(this.lblError8);
            this.Controls.Add(this.lblError7);
            this.Controls.Add(this.lblError6);
            this.Controls.Add(this.lblError5);
            this.Controls.Add(this.lblOffset2);
            this.Controls.Add(this.lblOffset4);
            this.Controls.Add(this.lblLogData8);
            this.Controls.Add(this.lblLogData7);
            this.Controls.Add(this.lblLogData6);
            this.Controls.Add(this.lblLogData5);
            this.Controls.Add(this.lblLogData4);
            this.Controls.Add(this.lblLogData3);
            this.Controls.Add(this.lblLogData2);
            this.Controls.Add(this.lblLogData1);
            this.Controls.Add(this.lblZero8);
            this.Controls.Add(this.lblZero7);
            this.Controls.Add(this.lblZero6);
            this.Controls.Add(this.lblZero5);
            this.Controls.Add(this.lblZero4);
            this.Controls.Add(this.lblZero3);
            this.Controls.Add(this.lblZero2);
            this.Controls.Add(this.lblZero1);
            this.Controls.Add(this.lblOffset3);
            this.Controls.Add(this.lblFreq7);
            this.Controls.Add(this.lblOffset7);
            this.Controls.Add(this.lblFreq6);
            this.Controls.Add(this.lblOffset6);
            this.Controls.Add(this.lblFreq5);
            this.Controls.Add(this.lblOffset5);
            this.Controls.Add(this.lblFreq2);
            this.Controls.Add(this.lblFreq3);
            this.Controls.Add(this.lblFreq8);
            this.Controls.Add(this.lblFreq4);
            this.Controls.Add(this.lblOffset8);
            this.Controls.Add(this.lblOffset1);
            this.Controls.Add(this.lblFreq1);
            this.Controls.Add(this.lblAvgs5);
            this.Controls.Add(this.lblAvgs8);
            this.Controls.Add(this.lblAvgs2);
            this.Controls.Add(this.lblAvgs3);
            this.Controls.Add(this.lblAvgs4);
            this.Controls.Add(this.lblAvgs7);
            this.Controls.Add(this.lblAvgs6);
            this.Controls.Add(this.lblAvgs1);
            this.Controls.Add(this.lblSerial2);
            this.Controls.Add(this.lblSerial3);
            this.Controls.Add(this.lblSerial4);
            this.Controls.Add(this.lblSerial5);
            this.Controls.Add(this.lblSerial6);
            this.Controls.Add(this.lblSerial7);
            this.Controls.Add(this.lblSerial8);
            this.Controls.Add(this.lblSerial1);
            this.Controls.Add(this.lblModel2);
            this.Controls.Add(this.lblModel8);
            this.Controls.Add(this.lblModel7);
            this.Controls.Add(this.lblModel6);
            this.Controls.Add(this.lblModel5);
            this.Controls.Add(this.lblModel4);
            this.Controls.Add(this.lblModel3);
            this.Controls.Add(this.lblModel1);
            this.Controls.Add(this.lblCom2);
            this.Controls.Add(this.lblCom8);
            this.Controls.Add(this.lblCom7);
            this.Controls.Add(this.lblCom6);
            this.Controls.Add(this.lblCom5);
            this.Controls.Add(this.lblCom4);
            this.Controls.Add(this.lblCom3);
            this.Controls.Add(this.lblCom1);
            this.Controls.Add(this.lbl8);
            this.Controls.Add(this.lbl7);
            this.Controls.Add(this.lbl6);
            this.Controls.Add(this.lbl5);
            this.Controls.Add(this.lbl4);
            this.Controls.Add(this.lbl3);
            this.Controls.Add(this.lbl2);
            this.Controls.Add(this.lbl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultiDisplayForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AfterClose);
            this.Load += new System.EventHandler(this.MultiDisplayForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Variable Decalations
        public System.Windows.Forms.Label lbl5;
        public System.Windows.Forms.Label lbl7;
        public System.Windows.Forms.Label lbl3;
        public System.Windows.Forms.Label lbl1;
        public System.Windows.Forms.Label lbl8;
        public System.Windows.Forms.Label lbl6;
        public System.Windows.Forms.Label lbl4;
        public System.Windows.Forms.Label lbl2;
        private System.Windows.Forms.Label lblCom5;
        private System.Windows.Forms.Label lblCom7;
        private System.Windows.Forms.Label lblCom3;
        private System.Windows.Forms.Label lblCom1;
        private System.Windows.Forms.Label lblCom8;
        private System.Windows.Forms.Label lblCom6;
        private System.Windows.Forms.Label lblCom4;
        private System.Windows.Forms.Label lblCom2;
        private System.Windows.Forms.Label lblModel5;
        private System.Windows.Forms.Label lblModel7;
        private System.Windows.Forms.Label lblModel3;
        private System.Windows.Forms.Label lblModel1;
        private System.Windows.Forms.Label lblModel2;
        private System.Windows.Forms.Label lblModel8;
        private System.Windows.Forms.Label lblModel6;
        private System.Windows.Forms.Label lblModel4;
        private System.Windows.Forms.Label lblSerial5;
        private System.Windows.Forms.Label lblSerial7;
        private System.Windows.Forms.Label lblSerial3;
        private System.Windows.Forms.Label lblSerial1;
        private System.Windows.Forms.Label lblSerial2;
        private System.Windows.Forms.Label lblSerial8;
        private System.Windows.Forms.Label lblSerial6;
        private System.Windows.Forms.Label lblSerial4;
        private System.Windows.Forms.Label lblAvgs5;
        private System.Windows.Forms.Label lblAvgs7;
        private System.Windows.Forms.Label lblAvgs3;
        private System.Windows.Forms.Label lblAvgs1;
        private System.Windows.Forms.Label lblAvgs2;
        private System.Windows.Forms.Label lblAvgs8;
        private System.Windows.Forms.Label lblAvgs6;
        private System.Windows.Forms.Label lblAvgs4;
        private System.Windows.Forms.Label lblFreq5;
        private System.Windows.Forms.Label lblFreq7;
        private System.Windows.Forms.Label lblFreq3;
        private System.Windows.Forms.Label lblFreq1;
        private System.Windows.Forms.Label lblFreq2;
        private System.Windows.Forms.Label lblFreq8;
        private System.Windows.Forms.Label lblFreq6;
        private System.Windows.Forms.Label lblFreq4;
        private System.Windows.Forms.Label lblZero5;
        private System.Windows.Forms.Label lblZero7;
        private System.Windows.Forms.Label lblZero3;
        private System.Windows.Forms.Label lblZero1;
        private System.Windows.Forms.Label lblZero2;
        private System.Windows.Forms.Label lblZero8;
        private System.Windows.Forms.Label lblZero6;
        private System.Windows.Forms.Label lblZero4;
        private System.Windows.Forms.Label lblLogData5;
        private System.Windows.Forms.Label lblLogData7;
        private System.Windows.Forms.Label lblLogData3;
        private System.Windows.Forms.Label lblLogData1;
        private System.Windows.Forms.Label lblLogData2;
        private System.Windows.Forms.Label lblLogData8;
        private System.Windows.Forms.Label lblLogData6;
        private System.Windows.Forms.Label lblLogData4;
        private System.Windows.Forms.Label lblOffset5;
        private System.Windows.Forms.Label lblOffset7;
        private System.Windows.Forms.Label lblOffset3;
        private System.Windows.Forms.Label lblOffset1;
        private System.Windows.Forms.Label lblOffset2;
        private System.Windows.Forms.Label lblOffset8;
        private System.Windows.Forms.Label lblOffset6;
        private System.Windows.Forms.Label lblOffset4;

        private System.Windows.Forms.Label lblGate5;
        private System.Windows.Forms.Label lblGate7;
        private System.Windows.Forms.Label lblGate3;
        private System.Windows.Forms.Label lblGate1;
        private System.Windows.Forms.Label lblGate2;
        private System.Windows.Forms.Label lblGate8;
        private System.Windows.Forms.Label lblGate6;
        private System.Windows.Forms.Label lblGate4;

        private System.Windows.Forms.Label lblNotification5;
        private System.Windows.Forms.Label lblNotification7;
        private System.Windows.Forms.Label lblNotification3;
        private System.Windows.Forms.Label lblNotification1;
        private System.Windows.Forms.Label lblNotification2;
        private System.Windows.Forms.Label lblNotification8;
        private System.Windows.Forms.Label lblNotification6;
        private System.Windows.Forms.Label lblNotification4;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Label lblError5;
        private System.Windows.Forms.Label lblError7;
        private System.Windows.Forms.Label lblError3;
        private System.Windows.Forms.Timer timer3;
        private System.Windows.Forms.Timer timer4;
        private System.Windows.Forms.Timer timer5;
        private System.Windows.Forms.Timer timer6;
        private System.Windows.Forms.Timer timer7;
        private System.Windows.Forms.Timer timer8;
        private System.Windows.Forms.Label lblError1;
        private System.Windows.Forms.Label lblError2;
        private System.Windows.Forms.Label lblError4;
        private System.Windows.Forms.Label lblError6;
        private System.Windows.Forms.Label lblError8;
        #endregion
    }
}
