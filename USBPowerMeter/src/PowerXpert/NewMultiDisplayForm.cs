/*
 * Shows readings from up to eight power sensors in one fixed tool window, one slot per sensor.
 * Each slot's panel holds a single-reading control and a forward/reverse control stacked in the
 * same place, and the Visible flags decide which one is seen. The Load handler builds two
 * eight-element arrays that map a slot ID to its pair of controls, clears every slot and sets the
 * starting layout. After that, the caller pushes each sensor's settings through
 * UpdateAppropriatePanel or UpdateAppropriatePanelArrow, and sends notification and error text
 * through separate calls. Every update method indexes those arrays, so it works only between Load
 * and Dispose. Closing the window clears a static reference held by MainForm.
 */
namespace PowerXpert
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ArrowDigitalDisplay.Windows.Forms;
    using USBPowerMeter;

    /// <summary>
    /// The owner can drive this window through the IMultiDisplayForm interface as well as through
    /// the class itself.
    /// </summary>
    public class NewMultiDisplayForm : Form, IMultiDisplayForm
    {
        /// <summary>
        /// This gives slot-indexed access to multidisplay1 to multidisplay8. It is null until the
        /// Load handler runs and is set back to null in Dispose.
        /// </summary>
        private NormalDigitalDisplayControl[] ctrlNormalArray;
        /// <summary>
        /// This holds the forward/reverse controls in the same slot order as ctrlNormalArray, so
        /// one ID picks the matching pair in both arrays.
        /// </summary>
        private ArrowDigitalDisplayControl[] ctrlArrowArray;
        /// <summary>
        /// Dispose disposes this container only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private NormalDigitalDisplayControl multidisplay5;
        /// <summary>
        /// Each panelN holds arrowDigitalDisplayN and multidisplayN. Their sizes and positions come
        /// from the form's resources.
        /// </summary>
        private Panel panel5;
        private Panel panel2;
        private NormalDigitalDisplayControl multidisplay1;
        private Panel panel1;
        private NormalDigitalDisplayControl multidisplay3;
        private Panel panel3;
        private NormalDigitalDisplayControl multidisplay4;
        private Panel panel4;
        private NormalDigitalDisplayControl multidisplay8;
        private Panel panel8;
        private NormalDigitalDisplayControl multidisplay7;
        private Panel panel7;
        private Panel panel6;
        private NormalDigitalDisplayControl multidisplay6;
        private ArrowDigitalDisplayControl arrowDigitalDisplay1;
        private NormalDigitalDisplayControl multidisplay2;
        private ArrowDigitalDisplayControl arrowDigitalDisplay5;
        private ArrowDigitalDisplayControl arrowDigitalDisplay2;
        private ArrowDigitalDisplayControl arrowDigitalDisplay3;
        private ArrowDigitalDisplayControl arrowDigitalDisplay4;
        private ArrowDigitalDisplayControl arrowDigitalDisplay8;
        private ArrowDigitalDisplayControl arrowDigitalDisplay7;
        private ArrowDigitalDisplayControl arrowDigitalDisplay6;

        public NewMultiDisplayForm()
        {
            // This creates the controls and wires the Load and FormClosed handlers. The slot
            // arrays are not built here but only when Load fires, which is when the form is first
            // shown.
            InitializeComponent();
        }

        /// <summary>
        /// The arrays must be built before ClearDisplay runs, because ClearDisplay and every Update
        /// method index through them. Calling them before Load throws NullReferenceException.
        /// </summary>
        private void NewMultiDisplayForm_Load(object sender, EventArgs e)
        {
            // Array order sets the slot number, so ID 0 is multidisplay1 and arrowDigitalDisplay1.
            ctrlNormalArray = new NormalDigitalDisplayControl[] { multidisplay1, multidisplay2, multidisplay3, multidisplay4, multidisplay5, multidisplay6, multidisplay7, multidisplay8 };
            ctrlArrowArray = new ArrowDigitalDisplayControl[] { arrowDigitalDisplay1, arrowDigitalDisplay2, arrowDigitalDisplay3, arrowDigitalDisplay4, arrowDigitalDisplay5, arrowDigitalDisplay6, arrowDigitalDisplay7, arrowDigitalDisplay8 };
            ClearDisplay();

            // Each slot starts in single-reading mode. The model-specific labels stay hidden until
            // an update finds a matching model.
            for (int count = 0; count < 8; count++)
            {
                // The bound 8 matches the length of both arrays. Changing the slot count means
                // changing every loop and both array initialisers together.
                ctrlNormalArray[count].Visible = true;
                ctrlArrowArray[count].Visible = false;
                ctrlArrowArray[count].lblEnhMod.Visible = false;
                ctrlNormalArray[count].lblEnhMod.Visible = false;
                ctrlArrowArray[count].lblStepDetect.Visible = false;
                ctrlNormalArray[count].lblStepDetect.Visible = false;
            }

            for (int count = 0; count < 8; count++)
            {
                // This collapses the nested second pane and splits every arrow panel in half between
                // forward and reverse, and it hides the VSWR checkbox.
                ctrlArrowArray[count].arrowSplitContainerNested.Panel2Collapsed = true;
                // The half-width is taken from the control's Width at load time. For example, a
                // width of 300 gives a splitter distance of 150. Later resizes are not recomputed
                // here.
                ctrlArrowArray[count].arrowSplitContainer.SplitterDistance = ctrlArrowArray[count].arrowSplitContainer.Width / 2;
                ctrlArrowArray[count].chkDisplayVSWR.Visible = false;
            }
        }

        /// <summary>
        /// This resets all eight slots to placeholder text and leaves only the single-reading panel
        /// visible.
        /// </summary>
        public void ClearDisplay()
        {
            // This needs both arrays, so it can run only after the Load handler has built them.
            for (int count = 0; count < 8; count++)
            {
                //Clear the Normal Display Styles
                ctrlNormalArray[count].lblMain.Text = "--";
                ctrlNormalArray[count].lblAverages.Text = "Avgs";
                ctrlNormalArray[count].lblComPort.Text = "Port Num";
                ctrlNormalArray[count].lblOffset.Text = "Offset";
                ctrlNormalArray[count].lblFrequency.Text = "Freq";
                ctrlNormalArray[count].lblSerialNumber.Text = "Serial";
                ctrlNormalArray[count].lblSensorModel.Text = "Model";
                ctrlNormalArray[count].lblLogData.Text = "Log Data: OFF";
                ctrlNormalArray[count].lblZero.Text = "Not Zeroed";
                ctrlNormalArray[count].lblGate.Text = "";
                ctrlNormalArray[count].lblNotification.Text = "";
                ctrlNormalArray[count].lblError.Text = "";
                ctrlNormalArray[count].Visible = true;
                ctrlNormalArray[count].lblEnhMod.Text = "Enh Mod: OFF";
                // The text is reset here, but visibility stays as the last update left it.
                ctrlNormalArray[count].lblStepDetect.Text = "Step Det: OFF";
                //Clear the Arrow Display Styles
                ctrlArrowArray[count].lblMain.Text = "--";
                ctrlArrowArray[count].lblMain2.Text = "--";
                ctrlArrowArray[count].lblAverages.Text = "Avgs";
                ctrlArrowArray[count].lblComPort.Text = "Port Num";
                ctrlArrowArray[count].lblOffset.Text = "Offset";
                ctrlArrowArray[count].lblFrequency.Text = "Freq";
                ctrlArrowArray[count].lblSerialNumber.Text = "Serial";
                ctrlArrowArray[count].lblSensorModel.Text = "Model";
                ctrlArrowArray[count].lblLogging.Text = "Log Data: OFF";
                ctrlArrowArray[count].lblZero.Text = "Not Zeroed";
                ctrlArrowArray[count].lblGate.Text = "";
                ctrlArrowArray[count].lblNotification.Text = "";
                ctrlArrowArray[count].lblError.Text = "";
                ctrlArrowArray[count].Visible = false;
                ctrlArrowArray[count].lblEnhMod.Text = "Enh Mod: OFF";
                ctrlArrowArray[count].lblStepDetect.Text = "Step Det: OFF";
            }
        }

        /// <summary>
        /// Shows the single-reading panel for slot ID and hides the arrow panel in the same slot.
        /// ID indexes the eight-slot arrays, so it must be 0 to 7 and the form must already have
        /// loaded. objSettings must be a USBPowerMeter.MainForm.settingsParam, or the cast throws.
        /// </summary>
        public void UpdateAppropriatePanel(int ID, object objSettings)
        {
            USBPowerMeter.MainForm.settingsParam sp = (USBPowerMeter.MainForm.settingsParam)objSettings;
            // The arrow control is hidden before the normal control is shown, so a slot that was
            // last in forward/reverse mode switches back to a single reading.
            ctrlArrowArray[ID].Visible = false;
            ctrlNormalArray[ID].Visible = true;

            // An empty power string leaves the previous reading on screen instead of blanking it.
            if (sp.power != "")
            {
                ctrlNormalArray[ID].lblMain.Text = sp.power;
            }


            // An averages value of 0 means automatic averaging. Any other count is shown with no
            // space, for example 16 shows as "16Avgs".
            if (sp.averages == 0)
            {
                ctrlNormalArray[ID].lblAverages.Text = "Auto Avgs";
            }
            else
            {
                ctrlNormalArray[ID].lblAverages.Text = sp.averages.ToString() + "Avgs";
            }
            // The port, serial and model strings are copied without change.
            ctrlNormalArray[ID].lblComPort.Text = sp.port;
            // Two decimals, so an offset of 3.456 shows as "3.46 dB".
            ctrlNormalArray[ID].lblOffset.Text = sp.offset.ToString("0.00") + " dB";
            // The frequency is also formatted to two decimals, so 2.4 shows as "2.40 GHz". Both
            // formats use the current culture, so the decimal separator follows the user's locale.
            ctrlNormalArray[ID].lblFrequency.Text = sp.freq.ToString("0.00") + " GHz";
            ctrlNormalArray[ID].lblSerialNumber.Text = sp.serial;
            ctrlNormalArray[ID].lblSensorModel.Text = sp.model;

            if (sp.zero == false)
            {
                ctrlNormalArray[ID].lblZero.Text = "Not Zeroed";
            }
            else
            {
                ctrlNormalArray[ID].lblZero.Text = "Zeroed";
            }

            // These texts have no space after the colon, unlike "Log Data: OFF" set in
            // ClearDisplay.
            if (sp.datalog == false)
            {
                ctrlNormalArray[ID].lblLogData.Text = "Log Data:OFF";
            }
            else
            {
                ctrlNormalArray[ID].lblLogData.Text = "Log Data:ON";
            }

            // Gate 0 blanks the label and 2 shows plain average. Every other value, including 1
            // and negatives, shows the gated text.
            if (sp.gate == 0)
            {
                ctrlNormalArray[ID].lblGate.Text = "";
            }
            else if (sp.gate == 2)
            {
                ctrlNormalArray[ID].lblGate.Text = "Average Power";
            }
            else
            {
                ctrlNormalArray[ID].lblGate.Text = "Gated Average Power";
            }


            // The text is set for every model, but the label is visible only for the models listed
            // below.
            if (sp.enhMod == 0)
            {
                ctrlNormalArray[ID].lblEnhMod.Text = "Enh Mod: OFF";
            }
            else
            {
                ctrlNormalArray[ID].lblEnhMod.Text = "Enh Mod: ON";
            }

            // Both the enhanced-modulation and step-detect labels are shown only for these exact
            // model strings. The comparison is case-sensitive.
            if (sp.model == "NI USB-5683" || sp.model == "NI USB-5684" || sp.model == "MA24218A" || sp.model == "MA24208A" || sp.model == "MA24330A" || sp.model == "MA24331A" || sp.model == "MA24340A" || sp.model == "MA24341A" || sp.model == "MA24350A" || sp.model == "MA24351A")
            {
                ctrlNormalArray[ID].lblEnhMod.Visible = true;
                ctrlNormalArray[ID].lblStepDetect.Visible = true;

                // The step-detect text is refreshed only for the listed models. For any other
                // model the label is hidden and keeps whatever text it last had.
                if (sp.stepDetect == 0)
                {
                    ctrlNormalArray[ID].lblStepDetect.Text = "Step Det: OFF";
                }
                else
                {
                    ctrlNormalArray[ID].lblStepDetect.Text = "Step Det: ON";
                }

            }
            else
            {
                ctrlNormalArray[ID].lblEnhMod.Visible = false;
                ctrlNormalArray[ID].lblStepDetect.Visible = false;
            }
        }


        /// <summary>
        /// This writes only to the single-reading control. The caller must choose this method or
        /// the Arrow variant to match the slot's current mode, because the hidden control still
        /// accepts the text.
        /// </summary>
        public void UpdateAppropriateNotifications(int ID, string msg)
        {
            ctrlNormalArray[ID].lblNotification.Text = msg;
        }

        public void UpdateAppropriateNotificationsArrow(int ID, string msg)
        {
            ctrlArrowArray[ID].lblNotification.Text = msg;
        }

        /// <summary>
        /// A non-empty error shifts the main reading to the right. An empty message restores the
        /// centred reading.
        /// </summary>
        public void UpdateAppropriateErrors(int ID, string msg)
        {
            // The message is stored before the alignment is chosen. The alignment check below
            // compares against the empty string only.
            ctrlNormalArray[ID].lblError.Text = msg;

            // A message made only of spaces counts as non-empty and still shifts the reading
            // right.
            if (msg == "")
            {
                ctrlNormalArray[ID].lblMain.TextAlign = ContentAlignment.MiddleCenter;
            }
            else
            {
                ctrlNormalArray[ID].lblMain.TextAlign = ContentAlignment.MiddleRight;
            }
        }

        /// <summary>
        /// Unlike the normal panel, this leaves the main reading's alignment unchanged.
        /// </summary>
        public void UpdateAppropriateErrorsArrow(int ID, string msg)
        {
            // The lblMain and lblMain2 alignment on the forward/reverse control is not touched by
            // any error call.
            ctrlArrowArray[ID].lblError.Text = msg;
        }


        private void btnHide_Click(object sender, EventArgs e)
        {
            // Close raises FormClosed, which runs AfterClose, so hiding the window this way also
            // clears the owner's reference.
            Close();
        }

        //update all labels on the MultiDisplay form including third FORWARD and fourth REVERSE power options
        public void UpdateAppropriatePanelArrow(int ID, object objSettings)
        {
            // The cast has the same requirement as in UpdateAppropriatePanel. A different object
            // type throws InvalidCastException before any label changes.
            USBPowerMeter.MainForm.settingsParam sp = (USBPowerMeter.MainForm.settingsParam)objSettings;
            ctrlNormalArray[ID].Visible = false;
            // This is the mirror of UpdateAppropriatePanel: the normal control is hidden and the
            // arrow control is shown for this slot.
            ctrlArrowArray[ID].Visible = true;

            // An empty power string keeps both previous readings on screen.
            if (sp.power != "")
            {
                // Power arrives as "forward,reverse". Without a comma, pwrParams has one element
                // and reading index 1 throws IndexOutOfRangeException.
                string[] pwrParams = sp.power.Split(',');
                // For example, "-10.5,-20.3" splits into "-10.5" and "-20.3". Any fields after the
                // second are ignored, so "1,2,3" shows 1 and 2. Each part goes through this slot's
                // ReplaceDecimalSeparator before it is displayed.
                string strPwr = ctrlArrowArray[ID].ReplaceDecimalSeparator(pwrParams[0]);
                string strPwr2 = ctrlArrowArray[ID].ReplaceDecimalSeparator(pwrParams[1]);

                ctrlArrowArray[ID].lblMain.Text = strPwr;
                ctrlArrowArray[ID].lblMain2.Text = strPwr2;
            }

            // The averages rule is the same as on the single-reading panel: 0 shows "Auto Avgs"
            // and 8 shows "8Avgs".
            if (sp.averages == 0)
            {
                ctrlArrowArray[ID].lblAverages.Text = "Auto Avgs";
            }
            else
            {
                ctrlArrowArray[ID].lblAverages.Text = sp.averages.ToString() + "Avgs";
            }
            ctrlArrowArray[ID].lblComPort.Text = sp.port;
            // The offset and frequency use the same two-decimal, culture-dependent formatting as
            // the single-reading panel.
            ctrlArrowArray[ID].lblOffset.Text = sp.offset.ToString("0.00") + " dB";
            ctrlArrowArray[ID].lblFrequency.Text = sp.freq.ToString("0.00") + " GHz";
            ctrlArrowArray[ID].lblSerialNumber.Text = sp.serial;
            ctrlArrowArray[ID].lblSensorModel.Text = sp.model;

            if (sp.zero == false)
            {
                ctrlArrowArray[ID].lblZero.Text = "Not Zeroed";
            }
            else
            {
                ctrlArrowArray[ID].lblZero.Text = "Zeroed";
            }

            if (sp.datalog == false)
            {
                // The arrow control names its logging label lblLogging, not lblLogData, so edits
                // to one panel's labels must be mirrored by name.
                ctrlArrowArray[ID].lblLogging.Text = "Log Data:OFF";
            }
            else
            {
                ctrlArrowArray[ID].lblLogging.Text = "Log Data:ON";
            }

            // The forward code picks the caption for the first reading. The reverse code picks the
            // caption for the second reading.
            int forwardParam = sp.iFPower;

            // A code outside 1 to 6 matches no case and leaves the previous label text in place.
            switch (forwardParam)
            {
                case 1:
                    ctrlArrowArray[ID].lblFPower.Text = "Forward Average";
                    break;
                case 2:
                    ctrlArrowArray[ID].lblFPower.Text = "Crest Factor";
                    break;
                case 3:
                    ctrlArrowArray[ID].lblFPower.Text = "Burst Average Manual";
                    break;
                case 4:
                    ctrlArrowArray[ID].lblFPower.Text = "Peak Envelope Power";
                    break;
                case 5:
                    ctrlArrowArray[ID].lblFPower.Text = "Burst Average Auto";
                    break;
                case 6:
                    ctrlArrowArray[ID].lblFPower.Text = "CCDF";
                    break;
            }

            // A code outside 1 to 4 matches no case and leaves the previous label text in place.
            switch (sp.iRPower) 
            {
                case 1:
                    ctrlArrowArray[ID].lblRPower.Text = "Reverse Average";
                    break;
                case 2:
                    ctrlArrowArray[ID].lblRPower.Text = "Reflection Coefficient";
                    break;
                case 3:
                    ctrlArrowArray[ID].lblRPower.Text = "Return Loss";
                    break;
                case 4:
                    ctrlArrowArray[ID].lblRPower.Text = "VSWR";
                    break;
            }

            // Enhanced modulation on the arrow panel uses a shorter model list than step detect
            // below. The ten-model list gets the step-detect label, but only the first four also
            // get the enhanced-modulation label.
            if (sp.model == "NI USB-5683" || sp.model == "NI USB-5684" || sp.model == "MA24218A" || sp.model == "MA24208A")
            {
                ctrlArrowArray[ID].lblEnhMod.Visible = true;

                // Unlike the single-reading panel, the enhanced-modulation text here is refreshed
                // only for the listed models. Otherwise the label is hidden and keeps its old
                // text.
                if (sp.enhMod == 0)
                {
                    ctrlArrowArray[ID].lblEnhMod.Text = "Enh Mod: OFF";
                }
                else
                {
                    ctrlArrowArray[ID].lblEnhMod.Text = "Enh Mod: ON";
                }

            }
            else
            {
                ctrlArrowArray[ID].lblEnhMod.Visible = false;
            }

            if (sp.model == "NI USB-5683" || sp.model == "NI USB-5684" || sp.model == "MA24218A" || sp.model == "MA24208A" || sp.model == "MA24330A" || sp.model == "MA24331A" || sp.model == "MA24340A" || sp.model == "MA24341A" || sp.model == "MA24350A" || sp.model == "MA24351A")
            {
                ctrlArrowArray[ID].lblStepDetect.Visible = true;

                // The step-detect values follow the same 0 for OFF, any other value for ON rule as
                // on the single-reading panel.
                if (sp.stepDetect == 0)
                {
                    ctrlArrowArray[ID].lblStepDetect.Text = "Step Det: OFF";
                }
                else
                {
                    ctrlArrowArray[ID].lblStepDetect.Text = "Step Det: ON";
                }

            }
            else
            {
                ctrlArrowArray[ID].lblStepDetect.Visible = false;
            }
        }

        /// <summary>
        /// Clears the owner's static reference so it can tell that this window is closed.
        /// </summary>
        private void AfterClose(object sender, FormClosedEventArgs e)
        {
            // This runs on every close path, including btnHide and the title-bar close button, so
            // the owner sees null whichever way the window was closed.
            USBPowerMeter.MainForm.frmMultiDisplay = null;
        }

        protected override void Dispose(bool disposing)
        {
            // When disposing is false, the components container is skipped and only the array
            // fields and the base class are handled.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // Dropping the array references lets the controls be collected along with the form.
            if (ctrlArrowArray != null)
                ctrlArrowArray = null;
            if (ctrlNormalArray != null)
                ctrlNormalArray = null;
            // The base Form disposal also disposes the child panels and, through them, the sixteen
            // display controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// This builds the eight panel, arrow and normal control groups. Each control gets its size
        /// and position from the resource file through ApplyResources, and each arrow control gets
        /// a WhiteSmoke background. The panels are added to the form in the order 6, 5, 7, 8, 4, 3,
        /// 2, 1, which sets their z-order. The form is a fixed tool window with no minimise or
        /// maximise box. Layout stays suspended until every control is placed, and the Load and
        /// FormClosed handlers that the slot logic depends on are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewMultiDisplayForm));
            this.panel5 = new System.Windows.Forms.Panel();
            this.arrowDigitalDisplay5 = new ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl();
            this.multidisplay5 = new USBPowerMeter.NormalDigitalDisplayControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.arrowDigitalDisplay2 = new ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl();
            this.multidisplay2 = new USBPowerMeter.NormalDigitalDisplayControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.arrowDigitalDisplay1 = new ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl();
            this.multidisplay1 = new USBPowerMeter.NormalDigitalDisplayControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.arrowDigitalDisplay3 = new ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl();
            this.multidisplay3 = new USBPowerMeter.NormalDigitalDisplayControl();
            this.panel4 = new System.Windows.Forms.Panel();
            this.arrowDigitalDisplay4 = new ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl();
            this.multidisplay4 = new USBPowerMeter.NormalDigitalDisplayControl();
            this.panel8 = new System.Windows.Forms.Panel();
            this.arrowDigitalDisplay8 = new ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl();
            this.multidisplay8 = new USBPowerMeter.NormalDigitalDisplayControl();
            this.panel7 = new System.Windows.Forms.Panel();
            this.arrowDigitalDisplay7 = new ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl();
            this.multidisplay7 = new USBPowerMeter.NormalDigitalDisplayControl();
            this.panel6 = new System.Windows.Forms.Panel();
            this.arrowDigitalDisplay6 = new ArrowDigitalDisplay.Windows.Forms.ArrowDigitalDisplayControl();
            this.multidisplay6 = new USBPowerMeter.NormalDigitalDisplayControl();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.arrowDigitalDisplay5);
            this.panel5.Controls.Add(this.multidisplay5);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // arrowDigitalDisplay5
            // 
            this.arrowDigitalDisplay5.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.arrowDigitalDisplay5, "arrowDigitalDisplay5");
            this.arrowDigitalDisplay5.Name = "arrowDigitalDisplay5";
            // 
            // multidisplay5
            // 
            resources.ApplyResources(this.multidisplay5, "multidisplay5");
            this.multidisplay5.Name = "multidisplay5";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.arrowDigitalDisplay2);
            this.panel2.Controls.Add(this.multidisplay2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // arrowDigitalDisplay2
            // 
            this.arrowDigitalDisplay2.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.arrowDigitalDisplay2, "arrowDigitalDisplay2");
            this.arrowDigitalDisplay2.Name = "arrowDigitalDisplay2";
            // 
            // multidisplay2
            // 
            resources.ApplyResources(this.multidisplay2, "multidisplay2");
            this.multidisplay2.Name = "multidisplay2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.arrowDigitalDisplay1);
            this.panel1.Controls.Add(this.multidisplay1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // arrowDigitalDisplay1
            // 
            this.arrowDigitalDisplay1.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.arrowDigitalDisplay1, "arrowDigitalDisplay1");
            this.arrowDigitalDisplay1.Name = "arrowDigitalDisplay1";
            // 
            // multidisplay1
            // 
            resources.ApplyResources(this.multidisplay1, "multidisplay1");
            this.multidisplay1.Name = "multidisplay1";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.arrowDigitalDisplay3);
            this.panel3.Controls.Add(this.multidisplay3);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // arrowDigitalDisplay3
            // 
            this.arrowDigitalDisplay3.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.arrowDigitalDisplay3, "arrowDigitalDisplay3");
            this.arrowDigitalDisplay3.Name = "arrowDigitalDisplay3";
            // 
            // multidisplay3
            // 
            resources.ApplyResources(this.multidisplay3, "multidisplay3");
            this.multidisplay3.Name = "multidisplay3";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.arrowDigitalDisplay4);
            this.panel4.Controls.Add(this.multidisplay4);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // arrowDigitalDisplay4
            // 
            this.arrowDigitalDisplay4.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.arrowDigitalDisplay4, "arrowDigitalDisplay4");
            this.arrowDigitalDisplay4.Name = "arrowDigitalDisplay4";
            // 
            // multidisplay4
            // 
            resources.ApplyResources(this.multidisplay4, "multidisplay4");
            this.multidisplay4.Name = "multidisplay4";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.arrowDigitalDisplay8);
            this.panel8.Controls.Add(this.multidisplay8);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // arrowDigitalDisplay8
            // 
            this.arrowDigitalDisplay8.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.arrowDigitalDisplay8, "arrowDigitalDisplay8");
            this.arrowDigitalDisplay8.Name = "arrowDigitalDisplay8";
            // 
            // multidisplay8
            // 
            resources.ApplyResources(this.multidisplay8, "multidisplay8");
            this.multidisplay8.Name = "multidisplay8";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.arrowDigitalDisplay7);
            this.panel7.Controls.Add(this.multidisplay7);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // arrowDigitalDisplay7
            // 
            this.arrowDigitalDisplay7.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.arrowDigitalDisplay7, "arrowDigitalDisplay7");
            this.arrowDigitalDisplay7.Name = "arrowDigitalDisplay7";
            // 
            // multidisplay7
            // 
            resources.ApplyResources(this.multidisplay7, "multidisplay7");
            this.multidisplay7.Name = "multidisplay7";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.arrowDigitalDisplay6);
            this.panel6.Controls.Add(this.multidisplay6);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // arrowDigitalDisplay6
            // 
            this.arrowDigitalDisplay6.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.arrowDigitalDisplay6, "arrowDigitalDisplay6");
            this.arrowDigitalDisplay6.Name = "arrowDigitalDisplay6";
            // 
            // multidisplay6
            // 
            resources.ApplyResources(this.multidisplay6, "multidisplay6");
            this.multidisplay6.Name = "multidisplay6";
            // 
            // NewMultiDisplayForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewMultiDisplayForm";
            this.Load += new System.EventHandler(this.NewMultiDisplayForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AfterClose);
            this.panel5.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);

        }


    }

}
