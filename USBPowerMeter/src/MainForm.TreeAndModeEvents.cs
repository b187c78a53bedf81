/*
 * Lets the user pick a sensor in the tree, switch measurement modes, set the graph axes and export
 * the graph to CSV. A click on a tree node is mapped to its "thread<n>" node, and
 * GetSelectedSensorID then saves the settings of the previous serial number, loads the settings of
 * the new one and passes the ID and model name to every child control. Each mode menu handler
 * copies values from ActiveSensorSettings into the setup controls, changes which panels are shown
 * and marks the active menu item in DarkSeaGreen. The axis text boxes filter keystrokes and send
 * cmdParam commands through the m delegate. Saving the graph writes the file on a worker thread
 * while a modal progress form is shown, and the form is closed again on the UI thread.
 */
namespace USBPowerMeter
{




    using NationalInstruments.UI;
    using NationalInstruments.UI.WindowsForms;

    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data.Odbc;
    using System.Drawing;
    using System.IO;

    using System.Threading;
    using System.Windows.Forms;
    using System.Management;
    using System.Globalization;
    using System.Linq;
    using System.Collections.Concurrent;


    public partial class MainForm : Form
    {



        #region II_PRODUCTION
        /// <summary>
        /// Makes the selection the "thread&lt;n&gt;" node whether the user clicked that node or one
        /// of its children. The full sensor switch runs only when the numeric suffix differs from
        /// selectedNodeID. Any exception is swallowed, for example a root node whose name does not
        /// start with "thread". Such a node has a null Parent, so SelectedNode becomes null and the
        /// next dereference throws.
        /// </summary>
        private void falconTreeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // The length check stops Substring(0, 6) from throwing on names shorter than six
                // characters.
                if (e.Node.Name.Length >= 6 && e.Node.Name.Substring(0, 6) == "thread")
                {
                    falconTreeView1.SelectedNode = e.Node;
                }
                else
                {
                    // Child nodes sit one level below their thread node, so their parent is the
                    // node that owns the sensor.
                    falconTreeView1.SelectedNode = e.Node.Parent;
                }

                string szPattern = "thread";

                // This runs before the ID comparison, so the model array is refreshed even when
                // the same sensor is clicked again. Element 0 is the text before the first comma,
                // which later code treats as the model name.
                this.currentActiveSensorModel = this.falconTreeView1.SelectedNode.Text.Split(',');

                // The name "thread12" gives Substring(6) = "12", so ID is 12. A name with no
                // numeric suffix makes int.Parse throw, and the catch below absorbs it.
                int ID = int.Parse(falconTreeView1.SelectedNode.Name.Substring(szPattern.Length));
                if (ID == selectedNodeID)
                {
                    return;
                }
                else
                {
                    // GetSelectedSensorID assigns selectedNodeID itself and returns it. It also
                    // saves and loads settings and updates the child controls.
                    selectedNodeID = GetSelectedSensorID();
                }
            }
            catch
            {

            }
        }
        
        /// <summary>
        /// Performs the full switch to the sensor under the current tree selection and returns its
        /// ID. The steps run in this order: persist the old serial's settings, find the thread
        /// node, read the serial from that node's first child, update and load the new settings,
        /// then push the ID and model into the controls. Exceptions from parsing or indexing are
        /// not caught here, so they reach the caller.
        /// </summary>
        private int GetSelectedSensorID()
        {
            // Later filled from the comma-split text of the selected node. Element 0 is compared
            // against the model names.
            String[] machineNumberLines;
            // This array is replaced by the Split result before use, so its initial size of 2 has
            // no effect.
            String[] line = new String[2];

            String szPattern = "thread";
            String newID = String.Empty;

            // Save Current Active Sensors Preferences
            if (this.selectedSerialNo != null)
                SettingsStorage.Save(this.selectedSerialNo);

            // Find Identity
            if (falconTreeView1.SelectedNode.Parent == null) {
                // A root node is itself the thread node.
                newID = falconTreeView1.SelectedNode.Name;
                // TreeNode.ToString returns "TreeNode: " followed by the node text. A child text
                // of "S/N: 1234" therefore splits into "TreeNode", " S/N" and " 1234", and element
                // 2 trimmed is "1234". The child text must contain a colon, or line[2] is out of
                // range.
                line = falconTreeView1.SelectedNode.Nodes[0].ToString().Split(':');
            }
            else {
                // With a child selected, the parent supplies both the name and the serial child.
                newID = falconTreeView1.SelectedNode.Parent.Name;
                line = falconTreeView1.SelectedNode.Parent.Nodes[0].ToString().Split(':');
            }

            // Save new Active Sensors Preferences
            line[2] = line[2].Trim();
            // The previous serial was saved above, before this field is overwritten. That order
            // keeps the old sensor's preferences from being written under the new identity.
            selectedSerialNo = line[2];
            // The identity is updated before Load, so the loaded values belong to the new serial.
            SettingsStorage.UpdateIdentity(selectedSerialNo);
            SettingsStorage.Load(selectedSerialNo);
        
            // Get ID
            int ID = int.Parse(newID.Substring(szPattern.Length));
            // This early return happens after the settings were already saved and reloaded. The
            // child controls are left untouched in that case.
            if (ID == selectedNodeID)
                return selectedNodeID;

            // Only the plain assignment sits inside this try. Any message goes to the log form.
            try
            {
                // Update ID
                selectedNodeID = ID;
            }
            catch (Exception e)
            {
                // Logged with a "Tree view" prefix so the source is visible in the log.
                LogForm.LogStatement("Tree view :\n" + e.Message);
            }

            // Update Model
            machineNumberLines = falconTreeView1.SelectedNode.Text.Split(',');
            // Only these two model names get the ID and name in the gs setup control and the gs
            // grid view. All models get the remaining updates below.
            if (machineNumberLines[0].Equals("MA24507A") || machineNumberLines[0].Equals("MA24510A"))
            {
                // Blocks the calling thread for one second before the gs controls are updated.
                // From the tree and menu handlers, that thread is the UI thread.
                System.Threading.Thread.Sleep(1000);
                gsSetupControl.UpdateSensorID(this.selectedNodeID);
                gsSetupControl.UpdateSensorName(machineNumberLines[0]);
                grdGSGridView.UpdateSensorID(this.selectedNodeID);
                grdGSGridView.UpdateSensorName(machineNumberLines[0]);
            }

            // The setup and trigger menus get the model name and the sensor ID for every model.
            ctrlSetupMenu.UpdateSensorName(machineNumberLines[0]);
            ctrlSetupMenu.UpdateSensorID(selectedNodeID);

            ctrlTriggerMenu.UpdateSensorName(machineNumberLines[0]);
            ctrlTriggerMenu.UpdateSensorID(selectedNodeID);

           
            // The data log dialog receives only the ID, not the model name.
            DatalogDialog1.UpdateSensorID(selectedNodeID);
            
              
            // Called after every control has the new ID. Then active settings are applied, and
            // finally displays and graph are reassigned.
            CustomizeGUIMainForm(machineNumberLines[0]);

            this.UpdateActiveSettings(this.selectedNodeID);

            this.assignDisplayAndGraph();

            // Records each real selection change. The early return above skips this line when the
            // ID is unchanged.
            LogForm.LogStatement("Selection ID changed: " + selectedNodeID.ToString());


            // The same value now held in selectedNodeID.
            return selectedNodeID;
        }


        /// <summary>
        /// Requests display 1 for the selected sensor. BitVector32.CreateMask() returns 1, so the
        /// request word has bit 0 set and a value of 1. This handler runs the full
        /// GetSelectedSensorID switch, with its settings save and load, before issuing the request.
        /// An exception from that switch is not caught here.
        /// </summary>
        private void display1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BitVector32 dispOwnershipRequest = new BitVector32(0);
            int requestVal = BitVector32.CreateMask();
            dispOwnershipRequest[requestVal] = true;
            BitVector32.CreateMask(requestVal);

            // The returned ID is also stored in OldID before the request is issued.
            int NewID = this.GetSelectedSensorID();
            OldID = NewID;

            Display.IssueDisplayOwnershipSwitchRequest(NewID, dispOwnershipRequest);
        }

        /// <summary>
        /// Requests display 2. CreateMask(1) returns 2, so only bit 1 is set and the request value
        /// is 2. Unlike display 1, this handler reads the ID straight from the node name and does
        /// not reload settings. The selected node must be named "thread&lt;n&gt;", or int.Parse
        /// throws out of the handler.
        /// </summary>
        private void display2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BitVector32 dispOwnershipRequest = new BitVector32(0);
            int requestVal = BitVector32.CreateMask();
            int requestVal1 = BitVector32.CreateMask(requestVal);
            dispOwnershipRequest[requestVal1] = true;

            string szPattern = "thread";

            TreeNode selectedNode = falconTreeView1.SelectedNode;
            // With nothing selected, no request is sent.
            if (selectedNode == null)
                return;

            string nodeName = selectedNode.Name;

            // The name "thread3" gives ID 3.
            int newID = int.Parse(nodeName.Substring(szPattern.Length));
            OldID = newID;

            // Same request call as display 1, with a different bit set.
            Display.IssueDisplayOwnershipSwitchRequest(newID, dispOwnershipRequest);
        }

        /// <summary>
        /// Adds the sensor to the graph. The masks chain 1, 2 and 4, so only bit 2 is set and the
        /// request value is 4. OldID is not changed here.
        /// </summary>
        private void addToGraphToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BitVector32 dispOwnershipRequest = new BitVector32(0);
            int requestVal = BitVector32.CreateMask();
            int requestVal1 = BitVector32.CreateMask(requestVal);
            int requestVal2 = BitVector32.CreateMask(requestVal1);
            dispOwnershipRequest[requestVal2] = true;

            string szPattern = "thread";

            TreeNode selectedNode = falconTreeView1.SelectedNode;
            if (selectedNode == null)
                return;

            string nodeName = selectedNode.Name;

            int newID = int.Parse(nodeName.Substring(szPattern.Length));

            // Uses the same ownership-switch call as the display items, so the bit position alone
            // selects the action.
            Display.IssueDisplayOwnershipSwitchRequest(newID, dispOwnershipRequest);
        }
        
        private void btnHoldRun_Click(object sender, EventArgs e)
        {
            
        }

        private void tabGraph_Click(object sender, EventArgs e)
        {

        }
        #endregion





        /// <summary>
        /// Only shows the setup menu. Other panels are left as they are.
        /// </summary>
        private void btnSetupMenu_Click(object sender, EventArgs e)
        {
            this.ctrlSetupMenu.Visible = true;
        }

        private void btnTriggerMenu_Click(object sender, EventArgs e)
        {
            // Only shows the trigger menu, in the same way as the setup button.
            this.ctrlTriggerMenu.Visible = true;
        }

        private void btnGraphMenu_Click(object sender, EventArgs e)
        {
            
        }

        private void btnDataLoggingMenu_Click(object sender, EventArgs e)
        {

        }

        /*
         *  Strip menu items:
         *      Continuous
         *      Time Slot
         *      Scope
         *      List
         * */
        private void continuousToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An empty tree means no sensors are connected, so the mode change is refused.
            if (this.falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            // Continuous mode treats its own DarkSeaGreen highlight as the "already active"
            // marker. The other modes check ActiveSensorSettings.mode instead.
            if (continuousToolStripMenuItem.BackColor.Equals(Color.DarkSeaGreen))
                return;

                // The instrument strip is shown before the branch, so both sensor types get it.
                this.instrCtrlStrip.Visible = true;  
            bool isPowerSensor = false;

            // The model comes from the root node text, or from the parent's text when a child is
            // selected. With no selection, the previous currentActiveSensorModel is kept.
            TreeNode selectedNode = this.falconTreeView1.SelectedNode;
            if (selectedNode != null)
            {
                if (selectedNode.Parent == null)
                    this.currentActiveSensorModel = selectedNode.Text.Split(',');
                else
                    this.currentActiveSensorModel = selectedNode.Parent.Text.Split(',');
            }

            // currentActiveSensorModel must already be set before this point. If it is null,
            // indexing it throws.
            if (this.currentActiveSensorModel[0] != null)
            {
                // These are the same two models that get the gs controls in GetSelectedSensorID.
                if (this.currentActiveSensorModel[0] == "MA24507A" || this.currentActiveSensorModel[0] == "MA24510A")
                {
                    isPowerSensor = true;
                }
            }

            // The power-sensor branch shows the gs setup control instead of the setup and trigger
            // menus.
            if (isPowerSensor)
            {
                this.ctrlTriggerMenu.Visible = false;
                this.ctrlTriggerMenu.Enabled = false;

                this.gsSetupControl.Visible = true;
                this.gsSetupControl.BringToFront();

                this.ctrlSetupMenu.Visible = false;
                this.grdGSGridView.Visible = false;

                this.logDataToolStripMenuItem.Enabled = true;

                // Mode and all the stored values are set before setContinuousMode, so that call
                // sees the loaded settings.
                this.gsSetupControl.Mode = 0;

                this.gsSetupControl.PowerMode = ActiveSensorSettings.powerMode;
                this.gsSetupControl.CenterFreq = ActiveSensorSettings.frequency;
                this.gsSetupControl.CenterFreqUnits = ActiveSensorSettings.freqUnits;
                this.gsSetupControl.SpanUnits = ActiveSensorSettings.spanUnits;
                this.gsSetupControl.Span = ActiveSensorSettings.span;
                this.gsSetupControl.Relative = ActiveSensorSettings.relative;
                // The stored resolution is cast to int because the control's property is an int.
                this.gsSetupControl.Resolution = (int)ActiveSensorSettings.resolution;
                this.gsSetupControl.Hold = ActiveSensorSettings.hold;
                this.gsSetupControl.Amplification = ActiveSensorSettings.amplification;
                this.gsSetupControl.Averages = ActiveSensorSettings.averages;
                this.gsSetupControl.Offset = ActiveSensorSettings.offset;
                this.gsSetupControl.PowerUnits = ActiveSensorSettings.powerUnit;

                // Called after every property has been assigned.
                this.gsSetupControl.setContinuousMode();

                // Only three menu items are recolored in this branch. The time slot, scope and
                // list items keep their current colors.
                continuousToolStripMenuItem.BackColor = Color.DarkSeaGreen;
                powerHunterStripMenuItem.BackColor = Color.Gainsboro;
                channelMonitorStripMenuItem.BackColor = Color.Gainsboro;

                // Shows "WAIT" on the main form unless hold is on.
                if (!ActiveSensorSettings.hold)
                {
                    this.UpdateMainForm("WAIT", "");
                }                
            }
            else
            {
                // The other branch fills the generic setup menu with aperture, duty cycle, unit
                // and relative from the stored settings.
                this.ctrlSetupMenu.Chapert = ActiveSensorSettings.aperture;
                this.ctrlSetupMenu.DutyCycle = ActiveSensorSettings.cwduty;
                this.ctrlSetupMenu.Unit = ActiveSensorSettings.unit;
                this.ctrlSetupMenu.Relative = ActiveSensorSettings.relative;

                // Clears the old trace so data from the previous mode is not mixed in.
                this.waveForm.ClearData();

                this.logDataToolStripMenuItem.Enabled = true;
        
                this.waveForm.Visible = true;
                this.instrCtrlStrip.Visible = true;

                this.lblSerialNo.Visible = true;

                this.tblListData.Visible = false;
                this.grdGSGridView.Visible = false;
                this.txtXAxis.Enabled = true;
                this.ctrlSetupMenu.Visible = true;
                this.ctrlTriggerMenu.Visible = true;
                // The trigger menu is shown but disabled in continuous mode.
                this.ctrlTriggerMenu.Enabled = false;

                // Panel2 is uncovered first. The mode 100 case below collapses it again.
                this.spltCntrMenues.Panel2Collapsed = false;

                // A stored mode of 100 selects the setup menu's arrow mode instead of plain
                // continuous mode.
                if (ActiveSensorSettings.mode == 100)
                {
                    this.ctrlSetupMenu.setupArrowMode();
                    this.spltCntrMenues.Panel2Collapsed = true;
                }
                else
                    this.ctrlSetupMenu.setContinuousMode();
                // In continuous mode the X box holds a time span, so it is relabeled and enabled.
                lblXaxis.Text = "Time span (min)";
                lblXaxis.Enabled = true;
                    
                // This branch recolors all six mode items.
                continuousToolStripMenuItem.BackColor = Color.DarkSeaGreen;
                powerHunterStripMenuItem.BackColor = Color.Gainsboro;
                channelMonitorStripMenuItem.BackColor = Color.Gainsboro;
                timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
                scopeToolStripMenuItem.BackColor = Color.Gainsboro;
                listToolStripMenuItem.BackColor = Color.Gainsboro;
            }
        }

        /// <summary>
        /// Switches to time slot mode. Nothing changes when there are no sensors or the stored mode
        /// is already 1.
        /// </summary>
        private void timeSlotToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            if (ActiveSensorSettings.mode == 1)
                return;

            // The slot count, slot width and exclusion window are loaded into the setup menu
            // before setSlotMode applies them.
            this.ctrlSetupMenu.TslotNumSlots = ActiveSensorSettings.tsltnum;
            this.ctrlSetupMenu.TslotWidth = ActiveSensorSettings.tsltwdth;
            this.ctrlSetupMenu.TslotExclusionStart = ActiveSensorSettings.tsltexs;
            this.ctrlSetupMenu.TslotExclusionEnd = ActiveSensorSettings.tsltexe;

            this.waveForm.ClearData();

            // Calls the data log dialog's stop handler with placeholder arguments, so any running
            // log stops. Logging stays disabled while in this mode.
            DatalogDialog1.btnStop_Click(new object(), new EventArgs());
            logDataToolStripMenuItem.Enabled = false;

            this.waveForm.Visible = true;
            this.instrCtrlStrip.Visible = true;

            this.lblSerialNo.Visible = true;

            this.tblListData.Visible = false;
            // The X span box and its label are disabled in this mode.
            this.txtXAxis.Enabled = false;
            this.lblXaxis.Enabled = false;

            this.ctrlTriggerMenu.Visible = true;
            // Slot mode uses the trigger menu, so it is both shown and enabled.
            this.ctrlTriggerMenu.Enabled = true;

            this.ctrlSetupMenu.Visible = true;
            this.grdGSGridView.Visible = false;

            this.spltCntrMenues.Panel2Collapsed = false;

            // Called after panels and values are in place. The X label is then set to the slot
            // count.
            this.ctrlSetupMenu.setSlotMode();
            lblXaxis.Text = "Number of slots";

            // Only the four measurement modes are recolored. The power hunter and channel monitor
            // items keep their colors.
            continuousToolStripMenuItem.BackColor = Color.Gainsboro;
            timeSlotToolStripMenuItem.BackColor = Color.DarkSeaGreen;
            scopeToolStripMenuItem.BackColor = Color.Gainsboro;
            listToolStripMenuItem.BackColor = Color.Gainsboro;
        }

        /// <summary>
        /// Switches to scope mode. Nothing changes when there are no sensors or the stored mode is
        /// already 2.
        /// </summary>
        private void scopeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            if (ActiveSensorSettings.mode == 2)
                return;

            // Period, point count, gate and fence limits, and the gate enable flag come from the
            // stored settings before setScopeMode.
            this.ctrlSetupMenu.ScopePeriod = ActiveSensorSettings.period;
            this.ctrlSetupMenu.ScopeNumPoints = ActiveSensorSettings.numScopePoints;
            this.ctrlSetupMenu.GateStart = ActiveSensorSettings.gatestart;
            this.ctrlSetupMenu.GateEnd = ActiveSensorSettings.gateend;
            this.ctrlSetupMenu.FenceStart = ActiveSensorSettings.fencestart;
            this.ctrlSetupMenu.FenceEnd = ActiveSensorSettings.fenceend;
            this.ctrlSetupMenu.GateEnable = ActiveSensorSettings.gateEnable;

            this.waveForm.ClearData();

            logDataToolStripMenuItem.Enabled = false;
            grdGSGridView.Visible = false;

            this.waveForm.Visible = true;
            this.instrCtrlStrip.Visible = true;

            this.lblSerialNo.Visible = true;

            this.tblListData.Visible = false;
            this.txtXAxis.Enabled = false;
            this.lblXaxis.Enabled = false;
            this.ctrlSetupMenu.Visible = true;
            this.ctrlTriggerMenu.Visible = true;
            this.ctrlTriggerMenu.Enabled = true;

            this.spltCntrMenues.Panel2Collapsed = false;

            // Stops any data log run, the same way as time slot mode.
            DatalogDialog1.btnStop_Click(new object(), new EventArgs());

            this.ctrlSetupMenu.setScopeMode();
            // Relabels the X box, which stays disabled in scope mode.
            lblXaxis.Text = "Capture time (ms)";

            continuousToolStripMenuItem.BackColor = Color.Gainsboro;
            timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
            scopeToolStripMenuItem.BackColor = Color.DarkSeaGreen;
            listToolStripMenuItem.BackColor = Color.Gainsboro;
        }

        /// <summary>
        /// Switches to list mode. The waveform view and its strip are replaced by the list table.
        /// </summary>
        private void listToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            // The list mode value comes from the setup menu's LIST_MODE member, not from a literal
            // in this file.
            if (ActiveSensorSettings.mode == this.ctrlSetupMenu.LIST_MODE)
                return;

            logDataToolStripMenuItem.Enabled = false;

            this.txtXAxis.Enabled = false;
            this.lblXaxis.Enabled = false;

            this.ctrlSetupMenu.Visible = true;
            // List mode hides and disables the trigger menu.
            this.ctrlTriggerMenu.Visible = false;
            this.ctrlTriggerMenu.Enabled = false;

            this.spltCntrMenues.Panel2Collapsed = false;

            // Stops any data log run before the view changes.
            DatalogDialog1.btnStop_Click(new object(), new EventArgs());
            this.grdGSGridView.Visible = false;

            this.waveForm.Visible = false;
            this.instrCtrlStrip.Visible = false;

            this.lblSerialNo.Visible = false;

            // The list table is the only data view left visible.
            this.tblListData.Visible = true;

            this.ctrlSetupMenu.setListMode();
            lblXaxis.Text = "Time span (min)";

            continuousToolStripMenuItem.BackColor = Color.Gainsboro;
            timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
            scopeToolStripMenuItem.BackColor = Color.Gainsboro;
            listToolStripMenuItem.BackColor = Color.DarkSeaGreen;
        }

        private void spltcntrMain_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void ctrlSetupMenu_Load(object sender, EventArgs e)
        {

        }

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void spltcntrOutput_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void splitContMainDisplay_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void splitContDisplays_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void toolStripStatusLabel1_Click(object sender, EventArgs e)
        {

        }

        private void toolStripLabel1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Filters key presses in the minimum Y box. Only control characters, digits, the culture's
        /// decimal separator and its negative sign get through. Convert.ToChar needs each of those
        /// culture strings to be exactly one character.
        /// </summary>
        private void txtMinYAxis_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) &&
                (e.KeyChar != Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) &&
                e.KeyChar != Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NegativeSign))
            {
                // Handled = true discards the character, so the box never receives it.
                e.Handled = true;
                return;
            }

            // Enter ('\r') is a control character, so it passes the filter. Only Enter applies the
            // value, and any other allowed key just edits the text.
            if (e.KeyChar != '\r')
                return;

            try
            {
                // If the minimum is above the maximum, the code throws on purpose. The catch then
                // puts focus back and selects the text, and the axis is left unchanged.
                if (double.Parse(txtMinYAxis.Text) > double.Parse(txtMaxYaxis.Text))
                    throw new Exception();

                this.internalYAxis.Range = new Range(double.Parse(txtMinYAxis.Text), double.Parse(txtMaxYaxis.Text));
                // Divides the range into 10 major divisions. For min -50 and max 10, the interval
                // is 6.
                this.internalYAxis.MajorDivisions.Interval = (double.Parse(txtMaxYaxis.Text) - double.Parse(txtMinYAxis.Text)) / 10;

                // The Y trigger line moves to the top of the new range.
                this.YTrigger.YPosition = this.internalYAxis.Range.Maximum;
            }
            catch
            {
                txtMinYAxis.Focus();
                if (!string.IsNullOrEmpty(txtMinYAxis.Text))
                {
                    txtMinYAxis.SelectionStart = 0;
                    txtMinYAxis.SelectionLength = txtMinYAxis.Text.Length;
                }
            }
        }

        /// <summary>
        /// Same filter and Enter handling as the minimum box. This handler also makes the Y trigger
        /// visible only when the stored trigger delay is negative. Neither Y key handler sends a
        /// command through m. They only change the local axis.
        /// </summary>
        private void txtMaxYaxis_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) &&
                (e.KeyChar != Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) &&
                e.KeyChar != Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NegativeSign))
            {
                e.Handled = true;
                return;
            }

            if (e.KeyChar != '\r')
                return;

            try
            {
                // A maximum below the minimum throws, so the catch selects the text for
                // correction.
                if (double.Parse(txtMaxYaxis.Text) < double.Parse(txtMinYAxis.Text))
                    throw new Exception();

                this.internalYAxis.Range = new Range(double.Parse(txtMinYAxis.Text), double.Parse(txtMaxYaxis.Text));
                this.internalYAxis.MajorDivisions.Interval = (double.Parse(txtMaxYaxis.Text) - double.Parse(txtMinYAxis.Text)) / 10;

                if (ActiveSensorSettings.trgdly < 0)
                {
                    YTrigger.Visible = true;
                }
                else
                {
                    YTrigger.Visible = false;
                }
                // The trigger line is set to the typed maximum, which equals the new range
                // maximum.
                this.YTrigger.YPosition = double.Parse(txtMaxYaxis.Text);
            }
            catch
            {
                txtMaxYaxis.Focus();
                if (!string.IsNullOrEmpty(txtMaxYaxis.Text))
                {
                    txtMaxYaxis.SelectionStart = 0;
                    txtMaxYaxis.SelectionLength = txtMaxYaxis.Text.Length;
                }
            }
        }

        /// <summary>
        /// Filters keys in the X span box and applies the value on Enter. The whole body, the
        /// filter included, sits inside the try, so a parse failure only puts focus back.
        /// </summary>
        private void txtXAxis_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && (e.KeyChar != Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) && e.KeyChar != Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NegativeSign))
                {
                    e.Handled = true;
                    return;
                }

                if (e.KeyChar != '\r')
                    return;

                // The current span is rounded to 2 decimals before it is compared with the typed
                // value. An unchanged span sends no command.
                if (Math.Round(this.internalXAxis.Range.Maximum - this.internalXAxis.Range.Minimum, 2) == double.Parse(txtXAxis.Text))
                    return;

                // The span is clamped into [0.1, 1440]. Typing 0.05 rewrites the box to "0.1", and
                // 2000 rewrites it to "1440". The clamp runs after the equality check, so the
                // comparison uses the unclamped text.
                double minVal = 0.1;
                double maxVal = 1440;
                if (double.Parse(txtXAxis.Text) < minVal)
                {
                    txtXAxis.Text = minVal.ToString();
                }
                if (double.Parse(txtXAxis.Text) > maxVal)
                {
                    txtXAxis.Text = maxVal.ToString();
                }

                // cmdCode 2 carries the new span in doubleParam. With no m subscriber, only the
                // text is clamped.
                if (m != null)
                {
                    cmdParam param = new cmdParam();
                    param.cmdCode = 2;
                    param.doubleParam = double.Parse(txtXAxis.Text);
                    param.integerParam = 0;
                    param.stringParam = "";
                    m(param, e);
                }
            }
            catch
            {
                txtXAxis.Focus();
            }


        }

        /// <summary>
        /// Runs the same span check, clamp and command as Enter in txtXAxis_KeyPress, but on a
        /// mouse click and without the key filter.
        /// </summary>
        private void txtXAxis_Click(object sender, EventArgs e)
        {
            try
            {
                if (Math.Round(this.internalXAxis.Range.Maximum - this.internalXAxis.Range.Minimum, 2) == double.Parse(txtXAxis.Text))
                    return;

                double minVal = 0.1;
                double maxVal = 1440;
                if (double.Parse(txtXAxis.Text) < minVal)
                {
                    txtXAxis.Text = minVal.ToString();
                }
                if (double.Parse(txtXAxis.Text) > maxVal)
                {
                    txtXAxis.Text = maxVal.ToString();
                }

                if (m != null)
                {
                    cmdParam param = new cmdParam();
                    param.cmdCode = 2;
                    param.doubleParam = double.Parse(txtXAxis.Text);
                    param.integerParam = 0;
                    param.stringParam = "";
                    m(param, e);
                }
            }
            catch
            {
                txtXAxis.Focus();
            }
        }

        /// <summary>
        /// On click, checks that the maximum is not below the minimum. It then sends cmdCode 1 with
        /// integerParam 1 and the maximum value. The trigger position and visibility change only
        /// when m has a subscriber.
        /// </summary>
        private void txtMaxYaxis_Click(object sender, EventArgs e)
        {
            try
            {
                if (double.Parse(txtMaxYaxis.Text) < double.Parse(txtMinYAxis.Text))
                    throw new Exception();

                if (m != null)
                {
                    this.YTrigger.YPosition = double.Parse(txtMaxYaxis.Text);
                    if (ActiveSensorSettings.trgdly < 0)
                    {
                        YTrigger.Visible = true;
                    }
                    else
                    {
                        YTrigger.Visible = false;
                    }

                    // stringParam is not set here, so it keeps cmdParam's default.
                    cmdParam param = new cmdParam();
                    param.cmdCode = 1;
                    param.doubleParam = double.Parse(txtMaxYaxis.Text);
                    param.integerParam = 1;
                    m(param, e);
                }
            }
            catch
            {
                txtMaxYaxis.Focus();
                if (!string.IsNullOrEmpty(txtMaxYaxis.Text))
                {
                    txtMaxYaxis.SelectionStart = 0;
                    txtMaxYaxis.SelectionLength = txtMaxYaxis.Text.Length;
                }
            }
        }

        /// <summary>
        /// Mirror of the maximum click. cmdCode 1 with integerParam 0 carries the minimum value.
        /// </summary>
        private void txtMinYAxis_Click(object sender, EventArgs e)
        {
            try
            {
                if (double.Parse(txtMinYAxis.Text) > double.Parse(txtMaxYaxis.Text))
                    throw new Exception();

                if (m != null)
                {
                    cmdParam param = new cmdParam();
                    param.cmdCode = 1;
                    param.doubleParam = double.Parse(txtMinYAxis.Text);
                    param.integerParam = 0;
                    m(param, e);
                }
            }
            catch
            {
                txtMinYAxis.Focus();
                if (!string.IsNullOrEmpty(txtMinYAxis.Text))
                {
                    txtMinYAxis.SelectionStart = 0;
                    txtMinYAxis.SelectionLength = txtMinYAxis.Text.Length;
                }
            }
        }


        /// <summary>
        /// Parses the X box text on every read. Text that is not a number, such as "Auto", makes
        /// the getter throw.
        /// </summary>
        private double XAxis
        {
            get
            {
                return (double.Parse(txtXAxis.Text));
            }
            set
            {
                txtXAxis.Text = value.ToString();
            }
        }

        /// <summary>
        /// The setter formats with two decimals, so -12.3 is shown as "-12.30". The getter throws
        /// while the box holds "Auto".
        /// </summary>
        private double MinYAxis
        {
            get
            {
                return (double.Parse(txtMinYAxis.Text));
            }
            set
            {
                txtMinYAxis.Text = value.ToString("0.00");
            }
        }

        /// <summary>
        /// Works the same way as MinYAxis, for the maximum box.
        /// </summary>
        private double MaxYAxis
        {
            get
            {
                return (double.Parse(txtMaxYaxis.Text));
            }
            set
            {
                txtMaxYaxis.Text = value.ToString("0.00");
            }
        }




        /// <summary>
        /// Switches Y scaling between Auto and Manual with cmdCode 0. Auto writes "Auto" into both
        /// Y boxes and disables them. It sends the X span times 60, so 5 becomes 300. Manual
        /// enables the boxes and sends doubleParam 0 with integerParam 1. Any other combo text
        /// sends nothing.
        /// </summary>
        private void cmbScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmdParam param = new cmdParam();
            if (cmbScale.Text == "Auto")
            {
                txtMinYAxis.Enabled = false;
                txtMaxYaxis.Enabled = false;
                txtMinYAxis.Text = "Auto";
                txtMaxYaxis.Text = "Auto";

                if (m != null)
                {
                    param.cmdCode = 0;
                    // Parsing the X box throws if it is not numeric, and nothing here catches
                    // that.
                    param.doubleParam = double.Parse(txtXAxis.Text) * 60;
                    param.integerParam = 0;
                    param.stringParam = "";
                    m(param, e);
                }
            }
            else if (cmbScale.Text == "Manual")
            {
                txtMinYAxis.Enabled = true;
                txtMaxYaxis.Enabled = true;
                if (m != null)
                {
                    param.cmdCode = 0; 
                    param.doubleParam = 0;
                    param.integerParam = 1;
                    param.stringParam = "";
                    m(param, e);
                }
            }
        }

        #region GRAPH
        private void toolStripZoomIn_Click(object sender, EventArgs e)
        {
            // Collapsing Panel1 leaves the second panel with the whole split container. Zoom out
            // restores the panel.
            this.splitContMainDisplay.Panel1Collapsed = true;
        }

        private void toolStripZoomOut_Click(object sender, EventArgs e)
        {
            this.splitContMainDisplay.Panel1Collapsed = false;
        }


        /// <summary>
        /// Saves the part of the trace that covers the current X span. GetStartIndexFromArray finds
        /// where that tail starts, and the tail of both arrays is copied. The file is then written
        /// on a worker thread while the progress form is shown modally. All exceptions here are
        /// swallowed without a message.
        /// </summary>
        private void toolStripSaveGraph_Click(object sender, EventArgs e)
        {
            try
            {
                double[] PowerData = YCord;
                double[] TimeData = XCord;
                double spanVal = double.Parse(this.txtXAxis.Text);
                // For TimeData [0,1,2,3,4] and span 2, the backward sum reaches 2 at i = 3. That
                // gives index 3, length 2, and the copied times [3,4].
                int index = GetStartIndexFromArray(TimeData, spanVal);
                int length = TimeData.Length - index;

                double[] PowerDataPoints = new double[length];
                double[] TimeDataPoints = new double[length];
                Array.Copy(TimeData, index, TimeDataPoints, 0, length);
                // Uses the same start and length for the power array, so YCord needs at least as
                // many points as XCord.
                Array.Copy(PowerData, index, PowerDataPoints, 0, length);

                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "CSV Files (*.csv)|*.csv";
                sfd.DefaultExt = "csv";
                DialogResult result = sfd.ShowDialog();
                if (result == DialogResult.OK)
                {
                    try
                    {
                        csvFilePath = sfd.FileName;
                        // A name without ".csv" gets it appended, so "log" becomes "log.csv" and
                        // "log.txt" becomes "log.txt.csv".
                        if (!Path.GetExtension(csvFilePath).Equals(".csv", StringComparison.OrdinalIgnoreCase))
                        {
                            // Add .csv extension at the end
                            csvFilePath += ".csv";
                        }
                        // isWriting is set before the thread starts, so a second save while one is
                        // running does nothing. WriteXYData clears the flag in its finally block.
                        if (isWriting == false)
                        {
                            isWriting = true;
                            var threadStart = new System.Threading.ThreadStart(() => { WriteXYData(PowerDataPoints, TimeDataPoints); });
                            var t = new System.Threading.Thread(threadStart);
                            t.Start();
                            frmProgressBar.StartPosition = FormStartPosition.CenterScreen;
                            // ShowDialog blocks this handler until CloseForm is posted back from
                            // the worker thread.
                            frmProgressBar.ShowDialog();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Runs on the worker thread. It writes five header lines, then one "x,y" row per point, to
        /// csvFilePath while holding locker. The loop runs to the Y array's length and indexes X
        /// with the same i, so both arrays must be the same length, as the save handler ensures.
        /// </summary>
        public void WriteXYData(Object Y, Object X)
        {
            bool failed = false;
            try
            {
                lock (locker)
                {
                    double[] yarray = (double[])Y;
                    double[] xarray = (double[])X;
                    // Append is false, so any existing content is replaced, header rows included.
                    using (StreamWriter file = new StreamWriter(csvFilePath, false))
                    {
                        // The model, serial number, frequency and offset values are read when the
                        // thread runs, not when the save was requested.
                        file.WriteLine(String.Format("{0},{1}", "Model", SensorFamily));
                        file.WriteLine(String.Format("{0},{1}", "Serial Number", SerialNumber));
                        file.WriteLine(String.Format("{0},{1}", "Frequency (GHz)", ActiveSensorSettings.frequency.ToString()));
                        file.WriteLine(String.Format("{0},{1}", "Offset (db)", ActiveSensorSettings.offset.ToString()));
                        file.WriteLine(String.Format("{0},{1}", "Time", "Power"));

                        for (int i = 0; i < yarray.Length; i++)
                        {
                            // The values are formatted with the current culture's ToString. A
                            // culture whose decimal separator is a comma would therefore add extra
                            // fields to a row.
                            string y = String.Format("{0},{1}", xarray[i].ToString(), yarray[i].ToString());
                            file.WriteLine(y);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogForm.LogStatement(ex.Message);
                failed = true;
            }
            finally
            {
                // Cleared even after a failure, so a later save can start.
                isWriting = false;
            }
            // The form is closed through BeginInvoke because this code runs off the UI thread.
            // CloseForm returns early when called from any other thread.
            this.BeginInvoke(new Action(CloseForm));
            // A failed write is reported once the progress form is closed.
            if (failed)
                this.BeginInvoke(new Action(() => MessageBox.Show(this, "Unable to access the file! Make sure you close all the programs using the file.")));
        }

        // Return the index from the end of the array
        // such that adding the difference b/w that value and the last value goes beyond the current span value.
        private int GetStartIndexFromArray(double[] points, double spanVal)
        {
            // Walks back from the last point, adding successive gaps until they reach spanVal. It
            // returns 0 when the total never reaches the span or the array has fewer than two
            // points, and in that case the whole array is saved.
            try
            {
                double diff = 0;
                for (int i = points.Length - 1; i > 0; i--)
                {
                    double dx = points[i] - points[i - 1];
                    diff = diff + dx;
                    if (diff >= spanVal)
                    {
                        return i;
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return 0;
        }
        #region Invoke
        /// <summary>
        /// Closes the progress form only when called on the UI thread. The worker thread therefore
        /// has to reach it through BeginInvoke.
        /// </summary>
        private void CloseForm()
        {
            if (InvokeRequired) return;
            frmProgressBar.Close();
        }
        #endregion Invoke

        #endregion GRAPH

        private void firmwareUpgradeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Starts the firmware upgrade wizard from the menu.
            this.StartUpgradeWizard();
        }

        /// <summary>
        /// Scans the COM ports for a description containing any of three fixed substrings. The ref
        /// arguments are written only on a match, so the caller's values are kept when none match.
        /// With several matches, the last port listed wins.
        /// </summary>
        private void FindSensorsInUpgradeMode(ref string comPortName, ref string comPortDescription)
        {
            // The flag is reset first, so it ends up true only if a port matches in this scan.
            this.isSensorInUpgradeMode = false;

            try
            {
                var ports = COMPortInfo.GetCOMPortsInfo();
                foreach (COMPortInfo comPort in ports)
                {
                    if (comPort.Description.Contains("Rendalor Sensor Upgrade Driver") || comPort.Description.Contains("NI5680 In Firmware Upgrade Mode") || comPort.Description.Contains("NI5681 In Firmware Upgrade Mode"))
                    {
                        //found sensor in upgrade mode
                        isSensorInUpgradeMode = true;
                        comPortName = comPort.Name;
                        comPortDescription = comPort.Description;

                        // update UI if upgrade is not in progress
                        if (!this.firmwareLoadInProgress)
                        {
                            // The button is shown but never hidden here, and it stays as it is
                            // while a firmware load is in progress.
                            foundSensorInUpgradeModeButton.Visible = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }


        private void instrCtrlStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void toolStripCenterMarker_Click(object sender, EventArgs e)
        {
            // Places the cursor halfway across the current X range. For a range of 0 to 10 it
            // lands at 5.
            xyCursor1.XPosition = internalXAxis.Range.Minimum + ((internalXAxis.Range.Maximum - internalXAxis.Range.Minimum) / 2);

        }

        private void ExittoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closes the main form like any other form close.
            this.Close();
        }

        private void ctrlSetupMenu_Load_1(object sender, EventArgs e)
        {

        }

    }
}
