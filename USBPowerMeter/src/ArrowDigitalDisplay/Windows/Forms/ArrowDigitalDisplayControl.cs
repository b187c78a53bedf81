/*
 * A WinForms user control shows a power readout. It has a top strip of status labels and two large
 * value panes for the forward and reverse averages. A third VSWR pane can be shown, and a bottom
 * strip holds mode labels and a notification line. Ticking the VSWR checkbox re-splits the panes
 * into thirds or halves and raises VSWRDisplayChanged. Any non-empty notification text starts a
 * one-second timer that clears the text after five ticks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ArrowDigitalDisplay.Windows.Forms
{
    public class ArrowDigitalDisplayControl : UserControl
    {
        /// <summary>
        /// Number of timer ticks a notification stays up; with the 1000 ms interval this is about
        /// five seconds.
        /// </summary>
        private const int DISPLAY_DURATION = 5;

        /// <summary>
        /// Ticks counted since the notification text last changed; reset to 0 on new text and on
        /// reaching DISPLAY_DURATION.
        /// </summary>
        private int timer1Counter;

        private IContainer components;
        private SplitContainer splitContainer2;
        public Label lblError;
        public SplitContainer arrowSplitContainer;
        public SplitContainer arrowSplitContainerNested;
        public CheckBox chkDisplayVSWR;
        public Label lblVSWRMain;
        public Label lblMain;
        public Label lblZero;
        public Label lblLogging;
        private SplitContainer splitContainerOuter;
        public Label lblGate;
        private Timer timer1;
        public Label lblNotification;
        public Label lblOffset;
        public Label lblFrequency;
        public Label lblAverages;
        public Label lblSerialNumber;
        public Label lblSensorModel;
        public Label lblComPort;
        public Label lblMain2;
        public Label lblFPower;
        public Label lblRPower;
        public Label lblVSWR;
        public Label lblEnhMod;
        public Label lblStepDetect;

        public delegate void VSWRDisplayChangedEventHandler(bool isDisplay);

        public event VSWRDisplayChangedEventHandler VSWRDisplayChanged;

        public ArrowDigitalDisplayControl()
        {
            InitializeComponent();
            timer1.Enabled = false;
            // Checked is already false after InitializeComponent, so no CheckedChanged fires and
            // the VSWR pane stays collapsed.
            chkDisplayVSWR.Checked = false;
        }

        private void chkDisplayVSWR_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDisplayVSWR.Checked)
            {
                arrowSplitContainerNested.Panel2Collapsed = false;
                // For a 1046-pixel-wide control, Width / 3 gives 348 here and in the nested
                // splitter; the unchecked branch gives 523.
                arrowSplitContainer.SplitterDistance = arrowSplitContainer.Width / 3;
                arrowSplitContainerNested.SplitterDistance = arrowSplitContainer.Width / 3;
                lblVSWRMain.Visible = true;
                lblVSWR.Visible = true;
            }
            else
            {
                arrowSplitContainerNested.Panel2Collapsed = true;
                arrowSplitContainer.SplitterDistance = arrowSplitContainer.Width / 2;
                arrowSplitContainerNested.SplitterDistance = arrowSplitContainer.Width / 2;
                lblVSWRMain.Visible = false;
                lblVSWR.Visible = false;
            }
            // Exceptions from subscribers are swallowed, so the layout change above stands even if
            // a handler fails.
            try
            {
                VSWRDisplayChangedEventHandler handler = VSWRDisplayChanged;
                if (handler != null)
                {
                    handler(chkDisplayVSWR.Checked);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// New non-empty text restarts the count, so each message gets the full duration; empty
        /// text, including the timer's own clearing, stops the timer.
        /// </summary>
        private void lblMsgLowRight_TextChanged(object sender, EventArgs e)
        {
            if (lblNotification.Text != "")
            {
                timer1Counter = 0;
                timer1.Enabled = true;
                return;
            }
            timer1.Enabled = false;
        }

        /// <summary>
        /// Swaps '.' for ',' only when the current culture's currency decimal separator is a comma,
        /// e.g. "12.5" becomes "12,5"; otherwise input is returned unchanged.
        /// </summary>
        public string ReplaceDecimalSeparator(string input)
        {
            string separator = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            if (separator == ",")
            {
                return input.Replace('.', ',');
            }
            return input;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is paused while the tick is handled. On the fifth tick, clearing the text
            // also fires TextChanged, which keeps it off.
            timer1.Enabled = false;
            timer1Counter++;
            if (timer1Counter == DISPLAY_DURATION)
            {
                timer1Counter = 0;
                lblNotification.Text = "";
                return;
            }
            timer1.Enabled = true;
        }

        /// <summary>
        /// components owns timer1, so disposing it also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.arrowSplitContainer = new System.Windows.Forms.SplitContainer();
            this.lblError = new System.Windows.Forms.Label();
            this.lblFPower = new System.Windows.Forms.Label();
            this.lblMain = new System.Windows.Forms.Label();
            this.arrowSplitContainerNested = new System.Windows.Forms.SplitContainer();
            this.lblRPower = new System.Windows.Forms.Label();
            this.lblMain2 = new System.Windows.Forms.Label();
            this.lblVSWR = new System.Windows.Forms.Label();
            this.lblVSWRMain = new System.Windows.Forms.Label();
            this.lblStepDetect = new System.Windows.Forms.Label();
            this.lblEnhMod = new System.Windows.Forms.Label();
            this.chkDisplayVSWR = new System.Windows.Forms.CheckBox();
            this.lblZero = new System.Windows.Forms.Label();
            this.lblLogging = new System.Windows.Forms.Label();
            this.lblNotification = new System.Windows.Forms.Label();
            this.splitContainerOuter = new System.Windows.Forms.SplitContainer();
            this.lblAverages = new System.Windows.Forms.Label();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.lblOffset = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblSensorModel = new System.Windows.Forms.Label();
            this.lblComPort = new System.Windows.Forms.Label();
            this.lblGate = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arrowSplitContainer)).BeginInit();
            this.arrowSplitContainer.Panel1.SuspendLayout();
            this.arrowSplitContainer.Panel2.SuspendLayout();
            this.arrowSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arrowSplitContainerNested)).BeginInit();
            this.arrowSplitContainerNested.Panel1.SuspendLayout();
            this.arrowSplitContainerNested.Panel2.SuspendLayout();
            this.arrowSplitContainerNested.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerOuter)).BeginInit();
            this.splitContainerOuter.Panel1.SuspendLayout();
            this.splitContainerOuter.Panel2.SuspendLayout();
            this.splitContainerOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.arrowSplitContainer);
            this.splitContainer2.Panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.splitContainer2.Panel2.Controls.Add(this.lblStepDetect);
            this.splitContainer2.Panel2.Controls.Add(this.lblEnhMod);
            this.splitContainer2.Panel2.Controls.Add(this.chkDisplayVSWR);
            this.splitContainer2.Panel2.Controls.Add(this.lblZero);
            this.splitContainer2.Panel2.Controls.Add(this.lblLogging);
            this.splitContainer2.Panel2.Controls.Add(this.lblNotification);
            this.splitContainer2.Panel2MinSize = 15;
            this.splitContainer2.Size = new System.Drawing.Size(1046, 372);
            this.splitContainer2.SplitterDistance = 343;
            this.splitContainer2.SplitterWidth = 1;
            this.splitContainer2.TabIndex = 0;
            // 
            // arrowSplitContainer
            // 
            this.arrowSplitContainer.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.arrowSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.arrowSplitContainer.IsSplitterFixed = true;
            this.arrowSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.arrowSplitContainer.Name = "arrowSplitContainer";
            this.arrowSplitContainer.Panel1.Controls.Add(this.lblError);
            this.arrowSplitContainer.Panel1.Controls.Add(this.lblFPower);
            this.arrowSplitContainer.Panel1.Controls.Add(this.lblMain);
            this.arrowSplitContainer.Panel2.Controls.Add(this.arrowSplitContainerNested);
            this.arrowSplitContainer.Size = new System.Drawing.Size(1046, 343);
            this.arrowSplitContainer.SplitterDistance = 523;
            this.arrowSplitContainer.SplitterWidth = 1;
            this.arrowSplitContainer.TabIndex = 39;
            this.arrowSplitContainer.TabStop = false;
            // 
            // lblError
            // 
            this.lblError.AllowDrop = true;
            this.lblError.AutoEllipsis = true;
            this.lblError.AutoSize = true;
            this.lblError.BackColor = System.Drawing.Color.Transparent;
            this.lblError.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(7, 22);
            this.lblError.MinimumSize = new System.Drawing.Size(10, 11);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(10, 16);
            this.lblError.TabIndex = 29;
            this.lblError.UseCompatibleTextRendering = true;
            this.lblError.UseMnemonic = false;
            // 
            // lblFPower
            // 
            this.lblFPower.AutoSize = true;
            this.lblFPower.BackColor = System.Drawing.Color.Transparent;
            this.lblFPower.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFPower.Location = new System.Drawing.Point(3, 2);
            this.lblFPower.Name = "lblFPower";
            this.lblFPower.Size = new System.Drawing.Size(130, 19);
            this.lblFPower.TabIndex = 40;
            this.lblFPower.Text = "Forward Average";
            // 
            // lblMain
            // 
            this.lblMain.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMain.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMain.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMain.Location = new System.Drawing.Point(0, 0);
            this.lblMain.Name = "lblMain";
            this.lblMain.Size = new System.Drawing.Size(523, 343);
            this.lblMain.TabIndex = 34;
            this.lblMain.Text = "--";
            this.lblMain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // arrowSplitContainerNested
            // 
            this.arrowSplitContainerNested.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.arrowSplitContainerNested.Dock = System.Windows.Forms.DockStyle.Fill;
            this.arrowSplitContainerNested.IsSplitterFixed = true;
            this.arrowSplitContainerNested.Location = new System.Drawing.Point(0, 0);
            this.arrowSplitContainerNested.Name = "arrowSplitContainerNested";
            this.arrowSplitContainerNested.Panel1.Controls.Add(this.lblRPower);
            this.arrowSplitContainerNested.Panel1.Controls.Add(this.lblMain2);
            this.arrowSplitContainerNested.Panel2.Controls.Add(this.lblVSWR);
            this.arrowSplitContainerNested.Panel2.Controls.Add(this.lblVSWRMain);
            this.arrowSplitContainerNested.Panel2Collapsed = true;
            this.arrowSplitContainerNested.Size = new System.Drawing.Size(522, 343);
            this.arrowSplitContainerNested.SplitterDistance = 348;
            this.arrowSplitContainerNested.SplitterWidth = 1;
            this.arrowSplitContainerNested.TabIndex = 0;
            // 
            // lblRPower
            // 
            this.lblRPower.AutoSize = true;
            this.lblRPower.BackColor = System.Drawing.Color.Transparent;
            this.lblRPower.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRPower.Location = new System.Drawing.Point(3, 2);
            this.lblRPower.Name = "lblRPower";
            this.lblRPower.Size = new System.Drawing.Size(127, 19);
            this.lblRPower.TabIndex = 39;
            this.lblRPower.Text = "Reverse Average";
            // 
            // lblMain2
            // 
            this.lblMain2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblMain2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMain2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMain2.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMain2.Location = new System.Drawing.Point(0, 0);
            this.lblMain2.Name = "lblMain2";
            this.lblMain2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMain2.Size = new System.Drawing.Size(522, 343);
            this.lblMain2.TabIndex = 38;
            this.lblMain2.Text = "--";
            this.lblMain2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVSWR
            // 
            this.lblVSWR.AutoSize = true;
            this.lblVSWR.BackColor = System.Drawing.Color.Transparent;
            this.lblVSWR.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVSWR.Location = new System.Drawing.Point(3, 2);
            this.lblVSWR.Name = "lblVSWR";
            this.lblVSWR.Size = new System.Drawing.Size(52, 19);
            this.lblVSWR.TabIndex = 39;
            this.lblVSWR.Text = "VSWR";
            // 
            // lblVSWRMain
            // 
            this.lblVSWRMain.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblVSWRMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblVSWRMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblVSWRMain.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVSWRMain.Location = new System.Drawing.Point(0, 0);
            this.lblVSWRMain.Name = "lblVSWRMain";
            this.lblVSWRMain.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblVSWRMain.Size = new System.Drawing.Size(96, 100);
            this.lblVSWRMain.TabIndex = 38;
            this.lblVSWRMain.Text = "--";
            this.lblVSWRMain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStepDetect
            // 
            this.lblStepDetect.AutoSize = true;
            this.lblStepDetect.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblStepDetect.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStepDetect.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblStepDetect.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStepDetect.Location = new System.Drawing.Point(158, 0);
            this.lblStepDetect.MaximumSize = new System.Drawing.Size(79, 20);
            this.lblStepDetect.MinimumSize = new System.Drawing.Size(79, 13);
            this.lblStepDetect.Name = "lblStepDetect";
            this.lblStepDetect.Size = new System.Drawing.Size(79, 15);
            this.lblStepDetect.TabIndex = 36;
            this.lblStepDetect.Text = "Step Det: OFF";
            this.lblStepDetect.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblEnhMod
            // 
            this.lblEnhMod.AutoSize = true;
            this.lblEnhMod.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblEnhMod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblEnhMod.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblEnhMod.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEnhMod.Location = new System.Drawing.Point(79, 0);
            this.lblEnhMod.MaximumSize = new System.Drawing.Size(79, 20);
            this.lblEnhMod.MinimumSize = new System.Drawing.Size(79, 13);
            this.lblEnhMod.Name = "lblEnhMod";
            this.lblEnhMod.Size = new System.Drawing.Size(79, 15);
            this.lblEnhMod.TabIndex = 35;
            this.lblEnhMod.Text = "Enh Mod: OFF";
            this.lblEnhMod.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // chkDisplayVSWR
            // 
            this.chkDisplayVSWR.AutoSize = true;
            this.chkDisplayVSWR.BackColor = System.Drawing.Color.WhiteSmoke;
            this.chkDisplayVSWR.Dock = System.Windows.Forms.DockStyle.Right;
            this.chkDisplayVSWR.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDisplayVSWR.Location = new System.Drawing.Point(920, 0);
            this.chkDisplayVSWR.Name = "chkDisplayVSWR";
            this.chkDisplayVSWR.Size = new System.Drawing.Size(55, 28);
            this.chkDisplayVSWR.TabIndex = 37;
            this.chkDisplayVSWR.Text = "Show VSWR";
            this.chkDisplayVSWR.UseVisualStyleBackColor = true;
            this.chkDisplayVSWR.CheckedChanged += new System.EventHandler(this.chkDisplayVSWR_CheckedChanged);
            // 
            // lblZero
            // 
            this.lblZero.AutoSize = true;
            this.lblZero.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblZero.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblZero.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblZero.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblZero.Location = new System.Drawing.Point(975, 0);
            this.lblZero.MaximumSize = new System.Drawing.Size(71, 20);
            this.lblZero.MinimumSize = new System.Drawing.Size(71, 13);
            this.lblZero.Name = "lblZero";
            this.lblZero.Size = new System.Drawing.Size(71, 15);
            this.lblZero.TabIndex = 34;
            this.lblZero.Text = "Not Zeroed";
            this.lblZero.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblLogging
            // 
            this.lblLogging.AutoSize = true;
            this.lblLogging.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblLogging.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogging.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblLogging.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogging.Location = new System.Drawing.Point(0, 0);
            this.lblLogging.MaximumSize = new System.Drawing.Size(79, 20);
            this.lblLogging.MinimumSize = new System.Drawing.Size(79, 13);
            this.lblLogging.Name = "lblLogging";
            this.lblLogging.Size = new System.Drawing.Size(79, 15);
            this.lblLogging.TabIndex = 33;
            this.lblLogging.Text = "Log Data: OFF";
            this.lblLogging.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblNotification
            // 
            this.lblNotification.AutoEllipsis = true;
            this.lblNotification.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblNotification.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNotification.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNotification.ForeColor = System.Drawing.Color.Green;
            this.lblNotification.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lblNotification.Location = new System.Drawing.Point(0, 0);
            this.lblNotification.Name = "lblNotification";
            this.lblNotification.Size = new System.Drawing.Size(1046, 28);
            this.lblNotification.TabIndex = 27;
            this.lblNotification.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblNotification.UseMnemonic = false;
            this.lblNotification.TextChanged += new System.EventHandler(this.lblMsgLowRight_TextChanged);
            // 
            // splitContainerOuter
            // 
            this.splitContainerOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerOuter.IsSplitterFixed = true;
            this.splitContainerOuter.Location = new System.Drawing.Point(0, 0);
            this.splitContainerOuter.Name = "splitContainerOuter";
            this.splitContainerOuter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerOuter.Panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.splitContainerOuter.Panel1.Controls.Add(this.lblAverages);
            this.splitContainerOuter.Panel1.Controls.Add(this.lblFrequency);
            this.splitContainerOuter.Panel1.Controls.Add(this.lblOffset);
            this.splitContainerOuter.Panel1.Controls.Add(this.lblSerialNumber);
            this.splitContainerOuter.Panel1.Controls.Add(this.lblSensorModel);
            this.splitContainerOuter.Panel1.Controls.Add(this.lblComPort);
            this.splitContainerOuter.Panel1MinSize = 18;
            this.splitContainerOuter.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainerOuter.Size = new System.Drawing.Size(1046, 398);
            this.splitContainerOuter.SplitterDistance = 25;
            this.splitContainerOuter.SplitterWidth = 1;
            this.splitContainerOuter.TabIndex = 40;
            // 
            // lblAverages
            // 
            this.lblAverages.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblAverages.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblAverages.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblAverages.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblAverages.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAverages.Location = new System.Drawing.Point(838, 0);
            this.lblAverages.Name = "lblAverages";
            this.lblAverages.Size = new System.Drawing.Size(71, 25);
            this.lblAverages.TabIndex = 205;
            this.lblAverages.Text = "Avgs";
            this.lblAverages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFrequency
            // 
            this.lblFrequency.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblFrequency.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFrequency.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblFrequency.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblFrequency.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblFrequency.Location = new System.Drawing.Point(909, 0);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Size = new System.Drawing.Size(66, 25);
            this.lblFrequency.TabIndex = 206;
            this.lblFrequency.Text = "Cal Freq";
            this.lblFrequency.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblOffset
            // 
            this.lblOffset.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblOffset.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOffset.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblOffset.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblOffset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOffset.Location = new System.Drawing.Point(975, 0);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(71, 25);
            this.lblOffset.TabIndex = 207;
            this.lblOffset.Text = "Offset";
            this.lblOffset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSerialNumber.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblSerialNumber.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblSerialNumber.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSerialNumber.Location = new System.Drawing.Point(128, 0);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(65, 25);
            this.lblSerialNumber.TabIndex = 204;
            this.lblSerialNumber.Text = "Serial";
            this.lblSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSensorModel
            // 
            this.lblSensorModel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSensorModel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSensorModel.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblSensorModel.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblSensorModel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSensorModel.Location = new System.Drawing.Point(54, 0);
            this.lblSensorModel.Name = "lblSensorModel";
            this.lblSensorModel.Size = new System.Drawing.Size(74, 25);
            this.lblSensorModel.TabIndex = 203;
            this.lblSensorModel.Text = "Model";
            this.lblSensorModel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblComPort
            // 
            this.lblComPort.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblComPort.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblComPort.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblComPort.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblComPort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblComPort.Location = new System.Drawing.Point(0, 0);
            this.lblComPort.Name = "lblComPort";
            this.lblComPort.Size = new System.Drawing.Size(54, 25);
            this.lblComPort.TabIndex = 202;
            this.lblComPort.Text = "Port Num";
            this.lblComPort.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblGate
            // 
            this.lblGate.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblGate.AutoSize = true;
            this.lblGate.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblGate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGate.Location = new System.Drawing.Point(497, 1);
            this.lblGate.MaximumSize = new System.Drawing.Size(200, 15);
            this.lblGate.MinimumSize = new System.Drawing.Size(61, 15);
            this.lblGate.Name = "lblGate";
            this.lblGate.Size = new System.Drawing.Size(61, 15);
            this.lblGate.TabIndex = 38;
            this.lblGate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ArrowDigitalDisplayControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.splitContainerOuter);
            this.Controls.Add(this.lblGate);
            this.Name = "ArrowDigitalDisplayControl";
            this.Size = new System.Drawing.Size(1046, 398);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.arrowSplitContainer.Panel1.ResumeLayout(false);
            this.arrowSplitContainer.Panel1.PerformLayout();
            this.arrowSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.arrowSplitContainer)).EndInit();
            this.arrowSplitContainer.ResumeLayout(false);
            this.arrowSplitContainerNested.Panel1.ResumeLayout(false);
            this.arrowSplitContainerNested.Panel1.PerformLayout();
            this.arrowSplitContainerNested.Panel2.ResumeLayout(false);
            this.arrowSplitContainerNested.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arrowSplitContainerNested)).EndInit();
            this.arrowSplitContainerNested.ResumeLayout(false);
            this.splitContainerOuter.Panel1.ResumeLayout(false);
            this.splitContainerOuter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerOuter)).EndInit();
            this.splitContainerOuter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
