namespace USBPowerMeter
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Threading;


    public class LogForm : Form
    {
        /// <summary>
        /// Messages from any thread collect in this static buffer, and only the UI timer moves them
        /// into the text box, since controls must be touched on their own thread.
        /// </summary>
        private static string inputString;
        private static readonly object inputQueue = new object();

        public LogForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends \r\n after every statment for a new line.
        /// </summary>
        /// <param name="incoming">The Incoming String to log.</param>
        public static void LogStatement(string incoming)
        {
            // Lock message queue so new message is added safely 
            lock(inputQueue)
            {
                //Adds timestamp before appending original text.
                inputString = inputString + DateTime.Now.ToString() + ":  " + incoming + "\r\n";
            }
        }

        /// <summary>
        /// Triggers when Hide button is pressed.
        /// </summary>
        /// <param name="sender">The Object that triggered the event.</param>
        /// <param name="e">The Current Event arguments.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Triggers when Clear button is pressed.
        /// </summary>
        /// <param name="sender">The Object that triggered the event.</param>
        /// <param name="e">The Current Event arguments.</param>
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Clearing the box does not touch the pending buffer, so messages not yet flushed
            // still appear on the next tick.
            this.txtBoxLog.Clear();
        }
                
        /// <summary>
        /// Timer to checks queue for log messages. If new messages exist, it moves them into the textbox and clears the queue.
        /// </summary>
        /// <param name="sender">The Object sending this message.</param>
        /// <param name="e">The Event arguments.</param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is paused during the flush so a slow append cannot let ticks pile up.
            timer1.Enabled = false;

            // Lock message queue so new message is added safely 
            lock(inputQueue)
            {
                // The buffer starts as null; IsNullOrEmpty covers both the null start and the
                // empty string left after each flush.
                if(!string.IsNullOrEmpty(inputString))
                {
                    txtBoxLog.AppendText(inputString);
                    inputString = "";
                }
            }
            timer1.Enabled = true;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnHide;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.TextBox txtBoxLog;
        private System.Windows.Forms.Timer timer1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.txtBoxLog = new System.Windows.Forms.TextBox();
            this.btnHide = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.txtBoxLog);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnHide);
            this.splitContainer1.Panel2.Controls.Add(this.btnClear);
            // 
            // txtBoxLog
            // 
            resources.ApplyResources(this.txtBoxLog, "txtBoxLog");
            this.txtBoxLog.Name = "txtBoxLog";
            // 
            // btnHide
            // 
            this.btnHide.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnHide, "btnHide");
            this.btnHide.Name = "btnHide";
            this.btnHide.UseVisualStyleBackColor = true;
            this.btnHide.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnClear
            // 
            this.btnClear.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // LogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnHide;
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.Name = "LogForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
