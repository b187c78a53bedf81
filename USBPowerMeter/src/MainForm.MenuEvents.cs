using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Threading;
using System.IO;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Diagnostics;

using Microsoft.Win32;

using NationalInstruments;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;

using Falcon.Windows.Forms;

using Microsoft.Win32.SafeHandles;

using BBFirmwareUpdater;

namespace USBPowerMeter
{
    public partial class MainForm : Form
    {
        private void setSensorTimeOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Commands go to selectedNodeID, so at least one sensor node must exist before one is
            // built.
            if (falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            TimeOut timeControl = new TimeOut();

            cmdParam cmdWork = new cmdParam();
            cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_SetSensorTimeout;

            timeControl.MyParentForm = this;
            timeControl.SensorTimeOut = ctrlTriggerMenu.timeout;

            timeControl.ShowDialog();
            // Retry means the dialog rejected the entry. It is shown again until the user confirms
            // or cancels, and the command goes out only on OK.
            while (timeControl.DialogResult == DialogResult.Retry)
            {
                //dialog retry in response to error   
                timeControl.ShowDialog();
            }

            if (timeControl.DialogResult == DialogResult.OK)
            {
                // The menu's copy of the timeout is updated together with the command, so the next
                // dialog opens with the value just sent.
                ctrlTriggerMenu.timeout = timeControl.SensorTimeOut;
                cmdWork.integerParam = timeControl.SensorTimeOut;
                Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);
            }
            else
            {
                timeControl.SensorTimeOut = TimeOut;
            }
        }

        //resets sensor to factory settings (ie deletes saved setups and sets sensor back to defaults)
        private void resetToFactorySettingsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            //don't proceed further to prevent crashing if no sensors are connected
            if (falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            cmdParam cmdWork = new cmdParam();

            //resets sensor back to default setttings
            cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_SetACTIVE_SETTING_ID; // set active setting id from sensor
            // Arm type 3 (standby) is queued ahead of the reset, as the save/recall dialog does
            // ahead of its recall.
            cmdWork.integerParam = 3; //3=recallsetup id = default
            cmdWork.doubleParam = 0;
            cmdWork.stringParam = "";

            Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);

            //enqueue to restart the sensor
            cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_RestartSensor;
            cmdWork.integerParam = 0;
            cmdWork.doubleParam = 0;
            cmdWork.stringParam = "";

            Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);
            // The local mirror of the active settings is set to the same defaults right away
            // instead of waiting for the sensor to report them after the restart.
            ActiveSensorSettings.startFreq = 34;
            ActiveSensorSettings.stopFreq = 36;
            ActiveSensorSettings.startFreqUnits = FREQ_UNITS.GHz;
            ActiveSensorSettings.stopFreqUnits = FREQ_UNITS.GHz;
            ActiveSensorSettings.powerUnit = 0;
            ActiveSensorSettings.resolution = RESOLUTION.LOW;
        }

        private void saveRecallSetupToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            //don't proceed further to prevent crashing if no sensors are connected
            if (falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }
            SaveRecallDialog1.UpdateSensorID(selectedNodeID);
            SaveRecallDialog1.ShowDialog();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A fresh About form is built on every click, so no state carries over from the last
            // time it was shown.
            if (frmAbout != null)
            {
                frmAbout = null;
            }
            frmAbout = new AboutForm();

            frmAbout.StartPosition = FormStartPosition.CenterParent;
            frmAbout.TopMost = false;
            frmAbout.ShowDialog(this);
        }
        //show log data form
        private void logDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //don't proceed further to prevent crashing if no sensors are connected
            if (falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }
            DatalogDialog1.ShowDialog();
        }

        //tell DLL that the user wants the incoming data from the sensor to be displayed in the
        //top display area; the new super display control will take the request and start the
        //process of switching the display owners from the bottom display to the top display
        private void assignToTopDisplayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CreateMask() gives 1 (graph bit) and CreateMask(1) gives 2 (list bit), so this
            // request carries only the graph bit: value 1.
            BitVector32 ownershipVec = new BitVector32(0);
            int PowerXpertGraphID = BitVector32.CreateMask();
            ownershipVec[PowerXpertGraphID] = true;
            // The list mask is created here, but this handler never sets the list bit.
            int PowerXpertListID = BitVector32.CreateMask(PowerXpertGraphID);

            TreeNode nd = falconTreeView1.SelectedNode;
            if (nd == null)
            {
                return;
            }
            int selectedSensorID = GetSelectedSensorID();

            Display.IssueDisplayOwnershipSwitchRequest(selectedSensorID, ownershipVec);
        }

        //assign selected sensor data to displsay in the graph (on the bottom display area)
        private void assignDisplayAndGraph()
        {
            BitVector32 ownershipVec = new BitVector32(0);
            int PowerXpertGraphID = BitVector32.CreateMask();
            ownershipVec[PowerXpertGraphID] = true;

            //get id of selected sensor 
            TreeNode nd = falconTreeView1.SelectedNode;
            if (nd == null)
            {
                return;
            }
            int selectedSensorID = GetSelectedSensorID();

            // update the gate nad fence cursors
            UpdateGraphCursor(cursorGateStart, ActiveSensorSettings.gatestart);
            UpdateGraphCursor(cursorFenceStart, ActiveSensorSettings.fencestart);
            UpdateGraphCursor(cursorGateEnd, ActiveSensorSettings.gateend);
            UpdateGraphCursor(cursorFenceEnd, ActiveSensorSettings.fenceend);

            isNewSensor = true;
            
            // The trigger level line is drawn with the power offset added, so a level of -10 with
            // an offset of 3 sits at -7 on the graph.
            XTrigger.YPosition = ActiveSensorSettings.trglvl + ActiveSensorSettings.offset;
            // A negative trigger delay is drawn at its magnitude on the time axis. A delay of -5
            // puts the vertical trigger cursor at 5; a delay of 0 or more puts it at 0 and hides
            // it.
            YTrigger.XPosition = (ActiveSensorSettings.trgdly < 0) ? (ActiveSensorSettings.trgdly * -1) : 0;
            YTrigger.YPosition = internalYAxis.Range.Maximum;

            if (ActiveSensorSettings.trgdly < 0)
            {
                YTrigger.Visible = true;
            }
            else
            {
                YTrigger.Visible = false;
            }

            // The horizontal trigger level line is hidden for trigger sources 0 and 2 and shown
            // for every other source value.
            if ((ActiveSensorSettings.trgsrc != 0) && (ActiveSensorSettings.trgsrc != 2))
            {
                XTrigger.Visible = true;
            }
            else
            {
                XTrigger.Visible = false;
            }

            if (ActiveSensorSettings.gateEnable)
            {
                cursorGateStart.Visible = true;
                // A fence with both ends at 0 counts as no fence, so its cursors stay hidden even
                // while gating is on.
                if (cursorFenceStart.XPosition == 0 && cursorFenceEnd.XPosition == 0)
                {
                    cursorFenceEnd.Visible = false;
                    cursorFenceStart.Visible = false;
                }
                else
                {
                    cursorFenceEnd.Visible = true;
                    cursorFenceStart.Visible = true;
                }
                cursorGateEnd.Visible = true;
            }
            else
            {
                cursorGateStart.Visible = false;
                cursorFenceEnd.Visible = false;
                cursorFenceStart.Visible = false;
                cursorGateEnd.Visible = false;
            }

            // The graph mode starts as the sensor mode. Hybrid and arrow modes are then graphed as
            // mode 0 (power against time).
            internalGraphMode = ActiveSensorSettings.mode;

            //remap these modes for graphing purposes
            if (ActiveSensorSettings.mode == ctrlSetupMenu.HYBRID_MODE || ActiveSensorSettings.mode == ctrlSetupMenu.ARROW_MODE)
            {
                internalGraphMode = 0;
            }

            // Hybrid and arrow modes share the continuous-average axis: a user-editable time span
            // with XAxis reset to 1.0.
            if (ActiveSensorSettings.mode == ctrlSetupMenu.CONTINUOUS_AVG_MODE || ActiveSensorSettings.mode == ctrlSetupMenu.ARROW_MODE || ActiveSensorSettings.mode == ctrlSetupMenu.HYBRID_MODE) // continuous Average IPC
            {
                lblXaxis.Text = "Time span (min)";
                lblXaxis.Enabled = true;
                txtXAxis.Enabled = true;
                XAxis = 1.0; //this number is needed now because of the changes
            }
            else if (ActiveSensorSettings.mode == ctrlSetupMenu.TIME_SLOT_MODE) // timeslot averageing
            {
                txtXAxis.Enabled = false;
                lblXaxis.Enabled = false;
                lblXaxis.Text = "Number of slots";
                // In time slot and scope modes the axis comes from the setup menu, so the text box
                // is disabled.
                XAxis = ctrlSetupMenu.TslotNumSlots;
            }
            else if (ActiveSensorSettings.mode == ctrlSetupMenu.SCOPE_MODE) // scope
            {
                txtXAxis.Enabled = false;
                lblXaxis.Enabled = false;
                lblXaxis.Text = "Capture time (ms)";
                XAxis = ctrlSetupMenu.ScopePeriod;
            }
            else if (ActiveSensorSettings.mode == ctrlSetupMenu.LIST_MODE)
            {
                lblXaxis.Text = "Time span (min)";
                lblXaxis.Enabled = true;
                txtXAxis.Enabled = true;
                XAxis = 1.0; //this number is needed now because of the changes
            }
            // SetupWaveForm runs after XAxis and internalGraphMode are set, so it sees the values
            // for the current mode.
            SetupWaveForm();

            // The scope bit is added only when the graph moves to a different sensor. The masks
            // are 1, 2 and 4, so a new sensor sends 1|4 = 5, and the same sensor again sends 1.
            if (selectedSensorID != graphassignedID)
            {
                int PowerXpertListID = BitVector32.CreateMask(PowerXpertGraphID);
                int PowerXpertScopeID = BitVector32.CreateMask(PowerXpertListID);
                ownershipVec[PowerXpertScopeID] = true;
                graphassignedID = selectedSensorID;
            }

            Display.IssueDisplayOwnershipSwitchRequest(selectedSensorID, ownershipVec);

            this.lblSerialNo.Text = "Graph assigned to: " + selectedSerialNo;


        }

        //telll DLL that the user wants the incoming data from the sensor to be displayed in the
        // bottom display area; the new super display control will take the request and start the
        // process of switching the display owners from the top display to the bottom display
        private void assignToBottomDisplayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The graph mask is 1 and the list mask is 2. Only the list bit is set, so the request
            // value is 2.
            BitVector32 ownershipVec = new BitVector32(0);
            int PowerXpertGraphID = BitVector32.CreateMask();
            int PowerXpertListID = BitVector32.CreateMask(PowerXpertGraphID);
            ownershipVec[PowerXpertListID] = true;

            string prefix = "thread";
            TreeNode nd = falconTreeView1.SelectedNode;
            if (nd == null)
            {
                return; 
            }
            string nodeKey = nd.Name;
            // The node name is expected to be "thread" followed by the sensor id, so "thread7"
            // gives 7. int.Parse throws if the rest of the name is not a whole number.
            int selectedSensorID = int.Parse(nodeKey.Substring(prefix.Length));

            // The bottom display's panel starts collapsed (InitializeComponent).
            splitContPowerDisplay.Panel2Collapsed = false;
            Display.IssueDisplayOwnershipSwitchRequest(selectedSensorID, ownershipVec);
        }

        //displat graph to show avg power vs time chart
        private void displayInGraphToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //update the gate and fence cursors
            UpdateGraphCursor(cursorGateStart, ActiveSensorSettings.gatestart);
            UpdateGraphCursor(cursorFenceStart, ActiveSensorSettings.fencestart);
            UpdateGraphCursor(cursorGateEnd, ActiveSensorSettings.gateend);
            UpdateGraphCursor(cursorFenceEnd, ActiveSensorSettings.fenceend);

            //update the trigger and offset cursor
            XTrigger.YPosition = ActiveSensorSettings.trglvl + ActiveSensorSettings.offset;
            // This uses the same mapping as assignDisplayAndGraph: a delay of -5 is drawn at x =
            // 5, and a delay of zero or more parks the cursor at 0.
            YTrigger.XPosition = (ActiveSensorSettings.trgdly < 0) ? (ActiveSensorSettings.trgdly * -1) : 0;
            YTrigger.YPosition = internalYAxis.Range.Maximum;

            if (ActiveSensorSettings.trgdly < 0)
            {
                YTrigger.Visible = true;
            }
            else
            {
                YTrigger.Visible = false;
            }

            if ((ActiveSensorSettings.trgsrc != 0) && (ActiveSensorSettings.trgsrc != 2))
            {
                XTrigger.Visible = true;
            }
            else
            {
                XTrigger.Visible = false;
            }

            //update the graph cursor for gate mode
            if (ActiveSensorSettings.gateEnable)
            {
                cursorGateStart.Visible = true;
                if (cursorFenceStart.XPosition == 0 && cursorFenceEnd.XPosition == 0)
                {
                    cursorFenceEnd.Visible = false;
                    cursorFenceStart.Visible = false;
                }
                else
                {
                    cursorFenceEnd.Visible = true;
                    cursorFenceStart.Visible = true;
                }
                cursorGateEnd.Visible = true;
            }
            else
            {
                cursorGateStart.Visible = false;
                cursorFenceEnd.Visible = false;
                cursorFenceStart.Visible = false;
                cursorGateEnd.Visible = false;
            }

            internalGraphMode = ActiveSensorSettings.mode;

            //remap these modes for graphing purposes
            if (ActiveSensorSettings.mode == ctrlSetupMenu.ARROW_MODE)
            {
                if (ctrlSetupMenu.ForwardMode == 2)
                {
                    internalGraphMode = 12;
                }
                else if (ctrlSetupMenu.ForwardMode == 6)
                {
                    internalGraphMode = 16;
                }
                else
                {
                    internalGraphMode = 0;
                }
            }

            if (ActiveSensorSettings.mode == ctrlSetupMenu.CONTINUOUS_AVG_MODE || ActiveSensorSettings.mode == ctrlSetupMenu.ARROW_MODE)
            {
                lblXaxis.Text = "Time span (min)";
                lblXaxis.Enabled = true;
                txtXAxis.Enabled = true;
                XAxis = 1.0; //this number is needed now because of the changes
            }
            else if (ActiveSensorSettings.mode == ctrlSetupMenu.TIME_SLOT_MODE) // timeslot averageing
            {
                txtXAxis.Enabled = false;
                lblXaxis.Enabled = false;
                lblXaxis.Text = "Number of slots";
                XAxis = ctrlSetupMenu.TslotNumSlots;
            }
            else if (ActiveSensorSettings.mode == ctrlSetupMenu.SCOPE_MODE) // scope
            {
                txtXAxis.Enabled = false;
                lblXaxis.Enabled = false;
                lblXaxis.Text = "Capture time (ms)";
                XAxis = ctrlSetupMenu.ScopePeriod;
            }
            else if (ActiveSensorSettings.mode == ctrlSetupMenu.LIST_MODE)
            {
                lblXaxis.Text = "Time span (min)";
                lblXaxis.Enabled = true;
                txtXAxis.Enabled = true;
                XAxis = 1.0; //this number is needed now because of the changes
            }
            SetupWaveForm();

            //set gui ownership
            BitVector32 ownershipVec = new BitVector32(0);
            // The masks chain 1, 2, 4. Only the scope bit is set here, so the request value is 4,
            // unlike assignDisplayAndGraph, which always sets the graph bit as well.
            int PowerXpertGraphID = BitVector32.CreateMask();
            int PowerXpertListID = BitVector32.CreateMask(PowerXpertGraphID);
            int PowerXpertScopeID = BitVector32.CreateMask(PowerXpertListID);
            ownershipVec[PowerXpertScopeID] = true;

            // graphassignedID is recorded before the switch request, so a later
            // assignDisplayAndGraph for this sensor sees no change and leaves the scope bit off.
            graphassignedID = selectedNodeID;
            Display.IssueDisplayOwnershipSwitchRequest(selectedNodeID, ownershipVec);

            // Old samples are cleared after the ownership switch, so the graph does not mix data
            // from the previously assigned sensor.
            waveForm.ClearData();
            
            this.lblSerialNo.Text = "Graph assigned to: " + selectedSerialNo;
       }
    
        //user wants to delete user saved setup settings from the sensor registers
        private void deleteAllUserSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {          
            cmdParam cmdWork;

            //don't proceed further to prevent crashing if no sensors are connected
            if (falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            //show popup notifying that this operation will erase all user saved settings
            if (MessageBox.Show(this, "This will erase all the user saved setups from the sensor. Are you sure you want to continue?", "Warning",
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            cmdWork = new cmdParam();

            //resets sensor back to default setttings
            cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_SetACTIVE_SETTING_ID; // set active setting id from sensor
            // Arm type 3 (standby) is queued ahead of the delete, as the save/recall dialog does
            // ahead of its save.
            cmdWork.integerParam = 3; //3=recallsetup id = default
            cmdWork.doubleParam = 0;
            cmdWork.stringParam = "";

            Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);

            //enqueue to delete all the settings saved into the user setup registers
            cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_DeleteAllUserSavedSettings;
            cmdWork.integerParam = 0;
            cmdWork.doubleParam = 0;
            cmdWork.stringParam = "";

            Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);
         }

        private void contentsAndIndexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Help opens only when a Rendalor device is connected. Any failure to start it is
                // reported as missing help files, with the product name chosen by the same check.
                if(IsRendalorDeviceConnected)
                    Process.Start(Path.Combine(Application.StartupPath, @"Help files\index.html"));
            }
            catch (Exception)
            {
                if (IsRendalorDeviceConnected)
                {
                    MessageBox.Show(this, "Help files missing. Please re-install PowerXpert.");
                }
                else
                {
                    MessageBox.Show(this, "Help files are missing. Please re-install NI-568x Soft Front Panel.");
                }
            }
            
        }

        private void setupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            cmdParam cmdWork = new cmdParam();

            //don't proceed further to prevent crashing if no sensors are connected
            if (falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            // read the offset table from the sensor
            cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_GetOffsetTable;
            Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);

            // let the public variable hold the offset table
            // we have to display the public variable updated by the driver after
            // enquing the command to get the offset table from the sensor. 
            // there is about 2 seconds delay if we want to read from the sensor directly
            // the offset table between the sensor and the driver
            frmOffset.ShowDialog();

            // Cancel leaves both the sensor's table and the offset switch untouched.
            if (frmOffset.DialogResult == DialogResult.Cancel)
            {
                return;
            }

            string offsetStr = "";
            // A non-empty table is sent with each entry followed by '|' and the offset switched
            // on. An empty table sends an empty string and switches the offset off. The menu check
            // mark follows in both cases.
            if (frmOffset.arrList.Count != 0)
            {
                for (int i = 0; i < frmOffset.arrList.Count; i++)
                {
                    offsetStr += frmOffset.arrList[i].ToString() + "|";
                }
                offsetStr.TrimEnd('|');
                cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_SetOffsetTable;
                cmdWork.stringParam = offsetStr;
                Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);

                cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_OffsetDisable;
                cmdWork.integerParam = (int)(Common.OffsetStatus.OFSSTAT_ON);
                Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);

                this.offsetTableONToolStripMenuItem.Checked = true;
            }
            else
            {
                cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_SetOffsetTable;
                cmdWork.stringParam = offsetStr;
                Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);

                cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_OffsetDisable;
                cmdWork.integerParam = (int)(Common.OffsetStatus.OFSSTAT_OFF);
                Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);

                this.offsetTableONToolStripMenuItem.Checked = false;
            }
            Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);

        }

        private void offsetTableONToolStripMenuItem_Click(object sender, EventArgs e)
        {
            cmdParam cmd = new cmdParam();
            cmd.cmdCode = (uint)Common.PM_CommandCode.CMD_OffsetDisable;

            // The check state at the time of the click decides the command: unchecked sends OFF,
            // checked sends ON.
            if (this.offsetTableONToolStripMenuItem.Checked == false)
            {
                cmd.integerParam = (int)(Common.OffsetStatus.OFSSTAT_OFF);
                Qcontroller.EnqueueToSensor(selectedNodeID, cmd);
            }
            else
            {
                cmd.integerParam = (int)Common.OffsetStatus.OFSSTAT_ON;
                Qcontroller.EnqueueToSensor(selectedNodeID, cmd);
            }
        }

        private void saveFileDialog1_FileOK(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // FilterIndex is 1-based. Cases 1 to 4 must match the order of the filters set on
            // saveFileDialog1 (BMP, JPEG, PNG, GIF), or the file is saved in the wrong format.
            switch (saveFileDialog1.FilterIndex)
            {

                case 1: screenCapture.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                    break;
                case 2: screenCapture.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;
                case 3: screenCapture.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Png);
                    break;
                case 4: screenCapture.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Gif);
                    break;
                default: break;
            }

        }

        /// <summary>
        /// The window's image taken by Capture screen, saved by saveFileDialog1_FileOK.
        /// </summary>
        private System.Drawing.Bitmap screenCapture;

        private void captureScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
            // The loop pumps messages for about 50 × 10 ms = 0.5 s so the closed menu is painted
            // over before the window's image is copied from the screen.
            for (int i = 0; i < 50; i++)
            {
                    Thread.Sleep(10);
                    Application.DoEvents();
            }
            screenCapture = new System.Drawing.Bitmap(Width, Height);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(screenCapture))
                g.CopyFromScreen(Location, System.Drawing.Point.Empty, Size);
            
            saveFileDialog1.ShowDialog();

        }

        private void zeroAllSensorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            cmdParam cmdWork = new cmdParam();

            //don't proceed further to prevent crashing if no sensors are connected
            if (falconTreeView1.Nodes.Count == 0)
            {
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_ZeroSensor;
            cmdWork.integerParam = (int)Common.ZeroActionMode.ZERO_START;
            cmdWork.doubleParam = 0;
            cmdWork.stringParam = "";
            // Zeroing is broadcast to every connected sensor, not only the selected one.
            Qcontroller.BroadcastRequestToAllSensors(cmdWork);
        }

        private void cursorGateStart_AfterMove(object sender, AfterMoveXYCursorEventArgs e)
        {
            {
                // Dragging a gate or fence cursor writes its new x position back to the setup
                // menu, which keeps the cursor and the menu in step.
                ctrlSetupMenu.GateStart = cursorGateStart.XPosition;
            }
        }

        private void cursorGateEnd_AfterMove(object sender, AfterMoveXYCursorEventArgs e)
        {
            {
                ctrlSetupMenu.GateEnd = cursorGateEnd.XPosition;
            }
        }

        private void cursorFenceStart_AfterMove(object sender, AfterMoveXYCursorEventArgs e)
        {
            {
                ctrlSetupMenu.FenceStart = cursorFenceStart.XPosition;
            }
        }

        private void cursorFenceEnd_AfterMove(object sender, AfterMoveXYCursorEventArgs e)
        {
            {
                ctrlSetupMenu.FenceEnd = cursorFenceEnd.XPosition;
            }
        }

        private void showMultipleSensorDisplayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only one multi-display form is created. While the field is non-null, further clicks
            // do nothing. The form type depends on which device family is connected.
            if (frmMultiDisplay == null)
            {
                if (IsRendalorDeviceConnected)
                {
                    frmMultiDisplay = new PowerXpert.NewMultiDisplayForm();
                    ((PowerXpert.NewMultiDisplayForm)frmMultiDisplay).Show();
                }
                else
                {
                    frmMultiDisplay = new MultiDisplayForm();
                    ((MultiDisplayForm)frmMultiDisplay).Show();
                }
            }
        }
   
        private void digitalDisplay1_Load_1(object sender, EventArgs e)
        {

        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        private void offsetTableToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void FoundSensorInUpgradeMode_ButtonClick()
        {
            string serialNo = "";
            string upgradedFirmwareFile = "";
            // The cable reset message is shown only when no Rendalor device is connected, before
            // the search for sensors in upgrade mode.
            if (!IsRendalorDeviceConnected)
            {
                displayUsbCableConnectionResetMessage();
            }

            FindSensorsInUpgradeMode(ref serialNo, ref upgradedFirmwareFile);
            // The upgrade dialog needs both the upgrade-mode flag and a non-empty serial number
            // from the search. Otherwise only the button and warning are hidden.
            if (isSensorInUpgradeMode == true && serialNo != "")
            {
                applicationResetMessage(true);
                UpgradeFirmwareForm upgradeFimware = new UpgradeFirmwareForm(serialNo);
                if (IsRendalorDeviceConnected)
                {
                    foundSensorInUpgradeModeButton.Visible = false;
                }
                upgradeFimware.ShowDialog(this);
            }
            // The button and the no-sensor warning are hidden whether or not an upgrade was
            // started.
            foundSensorInUpgradeModeButton.Visible = false;
            NoSensorWarningMessage.Visible = false;
        }

        private void enhancedModulationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //don't proceed further to prevent crashing if no sensors are connected
            if (falconTreeView1.Nodes.Count == 0)
            {
                //uncheck menu item as sensor is not selected
                enhancedModulationToolStripMenuItem.Checked = false; //to reset button
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            //send command to sensor to enable/disable modulation level
            cmdParam cmdWork;
            cmdWork = new cmdParam();
            cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_SetModulationLevel;

            if (enhancedModulationToolStripMenuItem.Checked == true)
            {
                // Checked sends MOD_NOTEXCLUE and unchecked sends MOD_EXCLUE, so the check mark
                // decides which level the sensor uses.
                cmdWork.integerParam = (int)Common.ModulationLevel.MOD_NOTEXCLUE; //also known as "alternate" mod level
            }
            else
            {
                cmdWork.integerParam = (int)Common.ModulationLevel.MOD_EXCLUE;
            }

            cmdWork.doubleParam = 0;
            cmdWork.stringParam = "";

            Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);
        }

        //Step Detection Mode was added specifically for E-series sensors.  This is a sensor FW 
        //feature and PowerXpert must only send the command.  So, clicking this checkbox will simply
        //send a command to the sensor, which will enable/disable this FW feature inside the sensor  
        private void stepDetectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //don't proceed further to prevent crashing if no sensors are connected
            if (falconTreeView1.Nodes.Count == 0)
            {
                //uncheck menu item as sensor is not selected
                stepDetectToolStripMenuItem.Checked = false; //to reset button
                MessageBox.Show(this, "No sensors connected!");
                return;
            }

            //send command to sensor to enable/disable step detect
            cmdParam cmdWork;
            cmdWork = new cmdParam();
            cmdWork.cmdCode = (uint)Common.PM_CommandCode.CMD_SetStepDetect;

            if (stepDetectToolStripMenuItem.Checked == true)
            {
                // The sensor takes 1 to enable and 0 to disable. The current check state picks the
                // value.
                cmdWork.integerParam = 1; //enable step detect
            }
            else
            {
                cmdWork.integerParam = 0; //disable step detect
            }

            cmdWork.doubleParam = 0;
            cmdWork.stringParam = "";

            Qcontroller.EnqueueToSensor(selectedNodeID, cmdWork);
        }
    }
}
