/*
 * Moves sensor-driven updates onto the UI thread and copies the active sensor's stored settings
 * into the setup panels, trigger panel, graph cursors and menus. Each handler checks
 * InvokeRequired and, when called off the UI thread, posts itself again with BeginInvoke through a
 * matching delegate, so the caller returns at once and the work runs later in message order.
 * UpdateActiveSettings picks the GS or BB path from the model text of the selected tree node, and
 * both paths read the shared ActiveSensorSettings object for the sensor that GetSelectedSensorID
 * reports. The BB path snaps the gate and fence cursors through UpdateGraphCursor, sets the arm
 * state through UpdateMainForm and ends by queuing a command to the selected sensor. SetupWaveForm
 * rebuilds the axis and plot styling for the graph mode held in internalGraphMode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Management;
using BBSensorDriver;
using GSSensor;
using System.Threading;
using NationalInstruments.UI.WindowsForms;
using NationalInstruments.UI;


namespace USBPowerMeter
{
    public partial class MainForm : Form
    {
        #region Private Methods
		
		/// <summary>
		/// Shows or hides a label from any thread, and ignores any exception raised along the way.
		/// </summary>
		private void UpdateDigitalDisplayVisible(Label lbl, Boolean bVisible)
		{
			try
			{
				if (this.InvokeRequired)
				{
					// BeginInvoke does not wait. The queued call runs on the UI thread, where
					// InvokeRequired is false, so it takes the else branch.
					BeginInvoke(new UpdateDigitalDisplayDelegateVisible(UpdateDigitalDisplayVisible), lbl, bVisible);
				}
				else
				{
					lbl.Visible = bVisible;
				}
			}
			catch
			{
			}
		}

        /// <summary>
        /// Runs a command string from a sensor worker on the UI thread, with sParam usually
        /// carrying a sensor serial number. Unknown commands do nothing, and exceptions are only
        /// logged.
        /// </summary>
        private void UpdateMainForm(String cmd, String sParam)
        {

              try
              {
                  if (this.InvokeRequired)
                  {
                      BeginInvoke(new UpdateMainFormDelegate(UpdateMainForm), cmd, sParam);
                  }
                  else
                  {
                      switch(cmd)
                      {
                          case "ARM":
                              // ARM and DISARM change the trigger panel only when they come from
                              // the selected sensor, so arm changes on other sensors are not
                              // shown.
                              if(selectedSerialNo == sParam)
                                  ctrlTriggerMenu.Arm = true;
                              break;
                          case "DISARM":
                              if (selectedSerialNo == sParam)
                                  ctrlTriggerMenu.Arm = false;
                              break;
                          case "WAIT":
                              frmProgressBar.StartPosition = FormStartPosition.CenterScreen;
                              // ShowDialog blocks this UI message until the dialog closes. DONE
                              // ends it through its DialogResult (a hidden modal dialog leaves its
                              // owner disabled under Mono), which lets ShowDialog return, and then
                              // reloads the default settings.
                              frmProgressBar.ShowDialog();
                              break;
                          case "DONE":
                              frmProgressBar.DialogResult = DialogResult.Cancel;
                              LoadDefaultSettings();                              
                              break;
                          case "DISABLE_APPLY":
                              if (sParam == selectedSerialNo)
                                  ctrlSetupMenu.EnableOrDisableApplyButton(false);
                              break;
                          case "TIMEOUT":
                                  // The timeout box appears for any sensor, not only the selected
                                  // one. MessageBox.Show is modal, so this UI message waits until
                                  // the box is dismissed.
                                  MessageBox.Show(this,"Trigger timed out on sensor "+sParam+". Check trigger settings and re-arm the trigger.");
							  break;
						  case "REMOVE":
								// Drops the entry named by sParam from OpenPortList.
								OpenPortList.Remove(sParam);
							  break;
                      }
                  }
              }
              catch(Exception ex)
              {
                  LogForm.LogStatement(ex.Message);
              }
          }

        /// <summary>
        /// Takes an offset table encoded as records separated by '|', with fields inside each
        /// record separated by the first character of FILE_DELIMITER. Only the first field of the
        /// first record is parsed here, and the whole string goes to the offset form.
        /// </summary>
        private void UpdateCurrentOffset(string currentOffset)
        {

            try
            {

                if (this.InvokeRequired)
                {
                    BeginInvoke(new UpdateOffsetDelegate(UpdateCurrentOffset), currentOffset);
                }
                else
                {
                    string[] tmp = currentOffset.Split('|');
                    string[] tmp2 = tmp[0].Split(Convert.ToChar(FILE_DELIMITER));
                    // If the first field parses to exactly 0, the offset-table menu item is
                    // disabled; any other number enables it. Double.Parse uses the current
                    // culture, and a non-numeric field throws into the catch below, so UpdateTable
                    // is skipped for that string.
                    if (Double.Parse(tmp2[0]) == 0)
                        offsetTableONToolStripMenuItem.Enabled = false;
                    else 
                        offsetTableONToolStripMenuItem.Enabled = true;
                    // The table gets the original string, not the split parts.
                    frmOffset.UpdateTable(currentOffset);
              }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error in populating the offset table!");
                LogForm.LogStatement(ex.Message);
            }
        }

        /// <summary>
        /// Hands the raw duty-cycle string to the setup panel's arrow-mode handler on the UI
        /// thread.
        /// </summary>
        private void UpdateCurrentDutyCycle(String dutyCycle)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    BeginInvoke(new UpdateDutyCycleDelegate(UpdateCurrentDutyCycle), dutyCycle);
                }
                else
                {
                    ctrlSetupMenu.UpdateArrow2DutyCycle(dutyCycle);
                }
            }
            catch (Exception ex)
            {
                LogForm.LogStatement(ex.Message);
            }
        }

        /// <summary>
        /// Shows or hides a graph cursor, then disables Apply. Because this runs on the UI thread,
        /// the UpdateMainForm call executes at once, and since it passes selectedSerialNo its
        /// serial check always matches.
        /// </summary>
        private void UpdateCursorVisible(XYCursor xycursor, bool visible)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    BeginInvoke(new CursorVisibleDelegate(UpdateCursorVisible), xycursor, visible);
                }
                else
                {
                    xycursor.Visible = visible;
                    UpdateMainForm("DISABLE_APPLY", selectedSerialNo);    
                }
            }
            catch
            {
                MessageBox.Show(this, "Cross thread exception in Cursors!");
            }
        }

        /// <summary>
        /// Moves a graph cursor to Num, snapping it to the grid of the current mode, and writes
        /// gate and fence positions back into the setup panel so the panel and the graph agree. Any
        /// exception shows the cursor message box instead.
        /// </summary>
        private void UpdateGraphCursor(XYCursor Cursor, double Num)
        {
            
            try
            {
                if (this.InvokeRequired)
                {
                    BeginInvoke(new UpdateCursorDelegate(UpdateGraphCursor), Cursor, Num);
                }
                else
                {
                    if (ActiveSensorSettings.mode ==  ctrlSetupMenu.TIME_SLOT_MODE)
                    {
                        if (Cursor == XTrigger)
                        {//Y-axis cursor value
                            XTrigger.YPosition = Num;
                        }
                        else if (Cursor == YTrigger)
                        {//X-axis cursor value          
                            // slotDur / tsltnum reduces to tsltwdth, so tempVal is the slot index
                            // nearest Num. Example: width 0.5 and 10 slots give slotDur 5, and Num
                            // 1.3 gives 1.3 * 10 / 5 = 2.6, which rounds to slot 3 and is placed
                            // at 3.5.
                            double slotDur = ActiveSensorSettings.tsltwdth * (double)ActiveSensorSettings.tsltnum; //width of slot X number of slots
                            // Math.Round defaults to round-half-to-even, so 2.5 becomes 2 and 3.5
                            // becomes 4.
                            double tempVal = (int)(Math.Round(Num * (double)(ActiveSensorSettings.tsltnum) / slotDur));//closest slot value
                            double closestSlotStart = tempVal + 0.5;                            
                            YTrigger.XPosition = closestSlotStart;
                        }
                    }
                    else
                    {                        
                        // Snaps Num to the nearest multiple of the scope sample spacing period /
                        // numScopePoints. Example: period 10 and 1000 points give a spacing of
                        // 0.01, and Num 1.2345 becomes 123.45, which rounds to 123 and gives 1.23.
                        double closestMultipleofResolution = (int)Math.Round(Num * ActiveSensorSettings.numScopePoints / ActiveSensorSettings.period)*(ActiveSensorSettings.period/(double)ActiveSensorSettings.numScopePoints);
                        if (Cursor == cursorGateStart)
                        {                            
                            ctrlSetupMenu.GateStart = closestMultipleofResolution;
                            Cursor.XPosition = closestMultipleofResolution;
                        }
                        else if (Cursor == cursorGateEnd)
                        {
                            ctrlSetupMenu.GateEnd = closestMultipleofResolution;
                            Cursor.XPosition = closestMultipleofResolution;
                        }
                        else if (Cursor == cursorFenceStart)
                        {
                            ctrlSetupMenu.FenceStart = closestMultipleofResolution;
                            Cursor.XPosition = closestMultipleofResolution;
                        }
                        else if (Cursor == cursorFenceEnd)
                        {
                            ctrlSetupMenu.FenceEnd = closestMultipleofResolution;
                            Cursor.XPosition = closestMultipleofResolution;
                        }
                        else if (Cursor == XTrigger)
                        {
                            // Outside time-slot mode the trigger cursors are placed at Num without
                            // snapping.
                            XTrigger.YPosition = Num;
                        }                      
                        else if (Cursor == YTrigger)
                        {
                            YTrigger.XPosition = Num;
                        }
                    }
                    // Any cursor move disables Apply for the selected sensor, whichever branch
                    // ran.
                    UpdateMainForm("DISABLE_APPLY", selectedSerialNo);
                }
            }
            catch
            {
                MessageBox.Show(this, "Cross thread exception in Cursors!");
            }
        }
        
        /// <summary>
        /// Locks the setup panel, trigger panel and mode menu items when the given sensor is the
        /// selected one. This method only disables them.
        /// </summary>
        private void UpdateUpdaterSettings(Object ObjID)
        {
            try
            {  
				// The cast happens before the thread check, so a non-int ObjID throws here and is
				// swallowed by the empty catch.
				int sensorID = (int)ObjID;
				
				if (this.InvokeRequired)
				{
					BeginInvoke(new ActiveSettingsUpdateDelegate(UpdateUpdaterSettings), sensorID);
				}
				else
				{
					if (GetSelectedSensorID() != sensorID)
						return;
                    ctrlSetupMenu.Enabled = false;
                    ctrlTriggerMenu.Enabled = false;
                    continuousToolStripMenuItem.Enabled = false;
                    timeSlotToolStripMenuItem.Enabled = false;
                    scopeToolStripMenuItem.Enabled = false;
                    listToolStripMenuItem.Enabled=false;
                    settingsToolStripMenuItem.Enabled = false;
				}
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chooses the GS or BB settings path by the model of the selected sensor. Unlike the other
        /// handlers, this method has no try/catch.
        /// </summary>
        private void UpdateActiveSettings(Object ObjID)
        {   
            int sensorID = (int)ObjID;    

            if (this.InvokeRequired)
            {
                BeginInvoke(new ActiveSettingsUpdateDelegate(UpdateActiveSettings), sensorID);
            }
            else
            {
                Boolean isGSSensor = false;
                TreeNode currentSelectedNode = falconTreeView1.SelectedNode;
                if (currentSelectedNode != null)
                {
                    // A selected child node is replaced by its parent, which is one level up. The
                    // node text is split on commas, and element 0 is treated as the model.
                    if (currentSelectedNode.Parent != null)
                    {
                        currentSelectedNode = currentSelectedNode.Parent;
                    }
                    // When no node is selected, currentActiveSensorModel keeps whatever value it
                    // held before.
                    currentActiveSensorModel = currentSelectedNode.Text.Split(',');
                }
                if (currentActiveSensorModel[0] != null)
                {
                    // Only these two model strings take the GS path; every other model uses the BB
                    // path.
                    if (currentActiveSensorModel[0] == "MA24507A" || currentActiveSensorModel[0] == "MA24510A")
                    {
                        isGSSensor = true;
                    }
                }
                if (isGSSensor)
                {
                    // This already runs on the UI thread, so the branch methods skip their own
                    // BeginInvoke and run at once.
                    UpdateActiveSettingsForGSSensor(ObjID);
                }
                else
                {
                    UpdateActiveSettingsForBBSensor(ObjID);
                }
            }
        }

        /// <summary>
        /// Switches the window to the GS panels and loads the GS settings when the given sensor is
        /// the selected one.
        /// </summary>
        private void UpdateActiveSettingsForGSSensor(Object ObjID)
        {
            int sensorID = (int)ObjID;

            if (this.InvokeRequired)
            {
                BeginInvoke(new ActiveSettingsUpdateDelegate(UpdateActiveSettingsForGSSensor), sensorID);
            }
            else
            {
                // The panel swap and the graph clear happen before the selected-sensor check, so
                // they run even for a sensor that is not selected.
                ctrlTriggerMenu.Visible = false;
                ctrlTriggerMenu.Enabled = false;   
                gsSetupControl.Visible = true;
                gsSetupControl.BringToFront();
                ctrlSetupMenu.Visible = false;
                tblListData.Visible = false;
                waveForm.ClearData();
                waveForm.Visible = true;
                if (GetSelectedSensorID() != sensorID)
                    return;
                
                   // Copies the stored GS settings into the setup control. The mode-specific setup
                   // below then builds on these values.
                   gsSetupControl.PowerMode = ActiveSensorSettings.powerMode;
                   gsSetupControl.CenterFreq = ActiveSensorSettings.frequency;
                   gsSetupControl.CenterFreqUnits = ActiveSensorSettings.freqUnits;
                   gsSetupControl.SpanUnits = ActiveSensorSettings.spanUnits;
                   gsSetupControl.Span = ActiveSensorSettings.span;
                   gsSetupControl.Relative = ActiveSensorSettings.relative;
                   gsSetupControl.Hold = ActiveSensorSettings.hold;
                   gsSetupControl.Amplification = ActiveSensorSettings.amplification;
                   gsSetupControl.Averages = ActiveSensorSettings.averages;
                   gsSetupControl.Offset = ActiveSensorSettings.offset;
                // The BB-only mode items are always greyed here.
                timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
                scopeToolStripMenuItem.BackColor = Color.Gainsboro;
                listToolStripMenuItem.BackColor = Color.Gainsboro;
                // Each GS mode highlights its own menu item and takes its resolution from a
                // different field: resolution, PHresolution or CMresolution. A mode that matches
                // none of the three leaves the control's mode and the menu colours as they were.
                if (ActiveSensorSettings.mode == (int)GSSensor.Constants.Mode.Continuous)
                {
                    logDataToolStripMenuItem.Enabled = true;
                    gsSetupControl.Mode = (int)GSSensor.Constants.Mode.Continuous;
                    gsSetupControl.Resolution = (int)ActiveSensorSettings.resolution;
                    gsSetupControl.setupContinuousMode();
                    grdGSGridView.Visible = false;
                    instrCtrlStrip.Visible = true;
                    continuousToolStripMenuItem.BackColor = Color.DarkSeaGreen;
                    powerHunterStripMenuItem.BackColor = Color.Gainsboro;
                    channelMonitorStripMenuItem.BackColor = Color.Gainsboro;
                }
                else if (ActiveSensorSettings.mode == (int)GSSensor.Constants.Mode.PowerHunter)
                {
                    logDataToolStripMenuItem.Enabled = false;
                    gsSetupControl.Mode = (int)GSSensor.Constants.Mode.PowerHunter;
                    gsSetupControl.Resolution = (int)ActiveSensorSettings.PHresolution; //ch1 resolution
                    gsSetupControl.setupPowerHunterMode();
                    grdGSGridView.Visible = true;
                    // The grid is read-only in PowerHunter mode and editable in ChannelMonitor
                    // mode, and logging is enabled only in Continuous mode.
                    grdGSGridView.SetReadOnly(true);
                    grdGSGridView.SetPowerHunterMode();
                    continuousToolStripMenuItem.BackColor = Color.Gainsboro;
                    powerHunterStripMenuItem.BackColor = Color.DarkSeaGreen;
                    channelMonitorStripMenuItem.BackColor = Color.Gainsboro;
                }
                else if (ActiveSensorSettings.mode == (int)GSSensor.Constants.Mode.ChannelMonitor)
                {
                    logDataToolStripMenuItem.Enabled = false;
                    gsSetupControl.Mode = (int)GSSensor.Constants.Mode.ChannelMonitor;
                    gsSetupControl.Resolution = (int)ActiveSensorSettings.CMresolution;
                    gsSetupControl.setupChannelMonitorMode();
                    grdGSGridView.Visible = true;
                    grdGSGridView.SetReadOnly(false);
                    grdGSGridView.SetChannelMonitorMode();
                    continuousToolStripMenuItem.BackColor = Color.Gainsboro;
                    powerHunterStripMenuItem.BackColor = Color.Gainsboro;
                    channelMonitorStripMenuItem.BackColor = Color.DarkSeaGreen;
                }
            }
        }

        /// <summary>
        /// Loads the stored BB settings into the setup and trigger panels, graph cursors and menus
        /// for the selected sensor. An exception partway through is swallowed, which can leave the
        /// controls partly updated.
        /// </summary>
        private void UpdateActiveSettingsForBBSensor(Object ObjID)
        {
            try
            {
                int sensorID = (int)ObjID;

                if (this.InvokeRequired)
                {
                    BeginInvoke(new ActiveSettingsUpdateDelegate(UpdateActiveSettingsForBBSensor), sensorID);
                }
                else
                {
                    if (GetSelectedSensorID() != sensorID) return;

                    ctrlSetupMenu.Visible = true;
                    gsSetupControl.Visible = false;
                    grdGSGridView.Visible = false;
                    ctrlSetupMenu.Unit = ActiveSensorSettings.unit; 
                    ctrlSetupMenu.Chapert = ActiveSensorSettings.aperture; 
                    ctrlSetupMenu.DutyCycle = ActiveSensorSettings.cwduty; 
                    ctrlSetupMenu.FixedOffset = ActiveSensorSettings.offset;
                    ctrlSetupMenu.Relative = ActiveSensorSettings.relative; ; 
                    ctrlSetupMenu.TslotNumSlots = ActiveSensorSettings.tsltnum; 
                    ctrlSetupMenu.TslotWidth = ActiveSensorSettings.tsltwdth; 
                    ctrlSetupMenu.TslotExclusionStart = ActiveSensorSettings.tsltexs; 
                    ctrlSetupMenu.TslotExclusionEnd = ActiveSensorSettings.tsltexe; 
                    ctrlSetupMenu.ScopePeriod = ActiveSensorSettings.period; 
                    ctrlSetupMenu.ScopeNumPoints = ActiveSensorSettings.numScopePoints; 
                    ctrlSetupMenu.CalFrequency = ActiveSensorSettings.frequency; 
                    ctrlSetupMenu.AverageCount = ActiveSensorSettings.averages; 
                    ctrlSetupMenu.AverageType = ActiveSensorSettings.avgType; 
                    ctrlSetupMenu.AutoAverageType = ActiveSensorSettings.autoAvgType; 
                    // AutoAverageType is read back from the control, and when it is 1 the average
                    // count shown is forced to 1, whatever the stored count.
                    if(ctrlSetupMenu.AutoAverageType == 1)
                        ctrlSetupMenu.AverageCount = 1;
                    ctrlSetupMenu.AutoAvgResolution = ActiveSensorSettings.autoAvgRes; 
                    ctrlSetupMenu.AutoAvgSrc = ActiveSensorSettings.autoAvgSrc; 
                    ctrlSetupMenu.Range = ActiveSensorSettings.range; 
                    ctrlSetupMenu.GateStart = ActiveSensorSettings.gatestart; 
                    ctrlSetupMenu.GateEnd = ActiveSensorSettings.gateend; 
                    ctrlSetupMenu.FenceStart = ActiveSensorSettings.fencestart; 
                    ctrlSetupMenu.FenceEnd = ActiveSensorSettings.fenceend; 
                    ctrlSetupMenu.GateEnable = ActiveSensorSettings.gateEnable; 
                    ctrlSetupMenu.Range = ActiveSensorSettings.range; 
                    ctrlSetupMenu.FixedOffset = ActiveSensorSettings.offset; 
                    ctrlSetupMenu.lat = ActiveSensorSettings.lat; 

                    // The displayed trigger level includes the fixed offset. For example, trglvl
                    // -10 with offset 3 shows -7, and the level cursor below uses the same sum.
                    ctrlTriggerMenu.TrigLevel = ActiveSensorSettings.trglvl + ActiveSensorSettings.offset; 
                    ctrlTriggerMenu.TrigHysteresis = ActiveSensorSettings.trghyst;
                    ctrlTriggerMenu.TrigSource = ActiveSensorSettings.trgsrc; 
                    ctrlTriggerMenu.TrigEdge = ActiveSensorSettings.trgedg; 
                    ctrlTriggerMenu.TrigNoise = ActiveSensorSettings.trgnoise; 
                    ctrlTriggerMenu.TrigDelay = ActiveSensorSettings.trgdly;
                    ctrlTriggerMenu.TrigHoldoffDelay = ActiveSensorSettings.trgholddly;
                    ctrlTriggerMenu.timeout = ActiveSensorSettings.timeout;

                    ctrlSetupMenu.Hold = ActiveSensorSettings.hold;

                    // Sleeping here blocks the UI thread for half a second on every call.
                    Thread.Sleep(500);//workaround, required on some very slow computers.
                    // The mode is set after all the other fields, then the list table or the graph
                    // is shown. List mode shows the table instead of the waveform.
                    ctrlSetupMenu.Mode = ActiveSensorSettings.mode; 
                    waveForm.ClearData();
                    if (ctrlSetupMenu.Mode != ctrlSetupMenu.LIST_MODE)
                    {
                        tblListData.Visible = false;
                        waveForm.Visible = true;
                        instrCtrlStrip.Visible = true;
                    }
                    else
                    {
                        tblListData.Visible = true;
                        waveForm.Visible = false;
                    }
                    // These calls run synchronously and snap each cursor to the scope sample
                    // spacing. They also write the snapped values back into the gate and fence
                    // fields just loaded. In time-slot mode they leave these cursors where they
                    // were.
                    UpdateGraphCursor(cursorGateStart, ActiveSensorSettings.gatestart); 
                    UpdateGraphCursor(cursorFenceStart, ActiveSensorSettings.fencestart); 
                    UpdateGraphCursor(cursorGateEnd, ActiveSensorSettings.gateend); 
                    UpdateGraphCursor(cursorFenceEnd, ActiveSensorSettings.fenceend); 
                    XTrigger.YPosition = ActiveSensorSettings.trglvl + ActiveSensorSettings.offset; 
                    // A negative trigger delay is drawn as a positive X position. For example,
                    // trgdly -0.2 places the cursor at 0.2, while zero or a positive delay places
                    // it at 0 and hides it.
                    YTrigger.XPosition = ActiveSensorSettings.trgdly < 0 ? ActiveSensorSettings.trgdly * -1.000 : 0; 
                    // Pins the delay cursor to the top of the Y axis's current range.
                    YTrigger.YPosition = internalYAxis.Range.Maximum;

                    if (ActiveSensorSettings.trgdly < 0)
                        YTrigger.Visible = true;
                    else
                        YTrigger.Visible = false; 

                    // The level cursor is hidden when trgsrc is 0 or 2 and shown for every other
                    // source.
                    if (ActiveSensorSettings.trgsrc != 0 && ActiveSensorSettings.trgsrc != 2)
                        XTrigger.Visible = true;
                    else
                        XTrigger.Visible = false; 

                    if (ActiveSensorSettings.gateEnable)
                    {
                        cursorGateStart.Visible = true;
                        // The fence cursors are shown only when at least one of them sits away
                        // from 0. The check reads the cursor positions set by the snapping calls
                        // above.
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
                    // Only the value 1 checks these items; any other value unchecks them.
                    if (ActiveSensorSettings.enhMod == 1)
                        enhancedModulationToolStripMenuItem.Checked = true;
                    else
                        enhancedModulationToolStripMenuItem.Checked = false;
                    if (ActiveSensorSettings.stepDetect == 1)
                        stepDetectToolStripMenuItem.Checked = true;
                    else
                        stepDetectToolStripMenuItem.Checked = false;
                    if (ActiveSensorSettings.offsettable)
                       offsetTableONToolStripMenuItem.Checked = true;
                    else
                       offsetTableONToolStripMenuItem.Checked = false;
                    // The GS-only mode items are always greyed on the BB path.
                    powerHunterStripMenuItem.BackColor = Color.Gainsboro;
                    channelMonitorStripMenuItem.BackColor = Color.Gainsboro; 
                    // Each mode branch sets which panels are visible, whether logging is allowed,
                    // and which mode menu item is highlighted. A mode that matches none of them
                    // leaves these as they were.
                    if (ActiveSensorSettings.mode == ctrlSetupMenu.CONTINUOUS_AVG_MODE)
                    {
                        logDataToolStripMenuItem.Enabled = true;
                        ctrlSetupMenu.Visible = true;
                        ctrlTriggerMenu.Visible = true;
                        ctrlTriggerMenu.Enabled = false;   
                        // The Debug mode test uses the literal 100 inside the continuous branch,
                        // so the trigger panel is collapsed only when CONTINUOUS_AVG_MODE also
                        // equals 100.
                        if (ActiveSensorSettings.mode == 100)//Debug mode
                        {
                            spltCntrMenues.Panel2Collapsed = true;
                            setupToolStripMenuItem.Enabled = false;
                        }
                        else 
                        {
                            spltCntrMenues.Panel2Collapsed = false;
                            setupToolStripMenuItem.Enabled = true;
                        }
                        ctrlSetupMenu.setupContinuousMode();
                        continuousToolStripMenuItem.BackColor = Color.DarkSeaGreen;
                        timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
                        scopeToolStripMenuItem.BackColor = Color.Gainsboro;
                        listToolStripMenuItem.BackColor = Color.Gainsboro;               
                    }
                    else if (ActiveSensorSettings.mode == ctrlSetupMenu.TIME_SLOT_MODE)
                    {
                        // Stops any running data log by calling the dialog's stop handler directly
                        // with a throwaway sender and empty args. Scope and list modes do the
                        // same.
                        DatalogDialog1.btnStop_Click(new object(),new EventArgs());//logging stop
                        logDataToolStripMenuItem.Enabled = false;
                        ctrlTriggerMenu.Visible = true;
                        ctrlTriggerMenu.Enabled = true;
                        ctrlSetupMenu.Visible = true;
                        spltCntrMenues.Panel2Collapsed = false;
                        ctrlSetupMenu.setupSlotMode();
                        continuousToolStripMenuItem.BackColor = Color.Gainsboro;
                        timeSlotToolStripMenuItem.BackColor = Color.DarkSeaGreen;
                        scopeToolStripMenuItem.BackColor = Color.Gainsboro;
                        listToolStripMenuItem.BackColor = Color.Gainsboro;                        
                    }
                    else if (ActiveSensorSettings.mode == ctrlSetupMenu.SCOPE_MODE)
                    {
                        logDataToolStripMenuItem.Enabled = false;
                        ctrlSetupMenu.Visible = true;
                        ctrlTriggerMenu.Visible = true;
                        ctrlTriggerMenu.Enabled = true;
                        spltCntrMenues.Panel2Collapsed = false;
                        DatalogDialog1.btnStop_Click(new object(),new EventArgs());//logging stop
                        ctrlSetupMenu.setupScopeMode();
                        continuousToolStripMenuItem.BackColor = Color.Gainsboro;
                        timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
                        scopeToolStripMenuItem.BackColor = Color.DarkSeaGreen;
                        listToolStripMenuItem.BackColor = Color.Gainsboro;                        
                    }
                    else if (ActiveSensorSettings.mode == ctrlSetupMenu.LIST_MODE)
                    {
                        waveForm.Visible = false;
                        tblListData.Visible = true;
                        logDataToolStripMenuItem.Enabled = false;                        
                        ctrlSetupMenu.Visible = true;
                        ctrlTriggerMenu.Visible = false;
                        ctrlTriggerMenu.Enabled = false;
                        spltCntrMenues.Panel2Collapsed = false;
                        DatalogDialog1.btnStop_Click(new object(),new EventArgs());//logging stop
                        ctrlSetupMenu.setupListMode();
                        continuousToolStripMenuItem.BackColor = Color.Gainsboro;
                        timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
                        scopeToolStripMenuItem.BackColor = Color.Gainsboro;
                        listToolStripMenuItem.BackColor = Color.DarkSeaGreen;                        
                    }
                    else if (ActiveSensorSettings.mode == ctrlSetupMenu.ARROW_MODE)
                    {
                        // Arrow mode hands all of its panel and menu setup to
                        // UpdateArrowModeActiveSettings.
                        UpdateArrowModeActiveSettings();
                    }
                    else if (ActiveSensorSettings.mode == ctrlSetupMenu.HYBRID_MODE)
                    {
                        // In hybrid mode the trigger panel ends up visible and enabled, logging
                        // stays available, and the continuous menu item is highlighted.
                        logDataToolStripMenuItem.Enabled = true;
                        ctrlSetupMenu.Visible = true;
                        ctrlTriggerMenu.Visible = true;
                        ctrlTriggerMenu.Enabled = false;
                        ctrlTriggerMenu.Visible = true;
                        ctrlTriggerMenu.Enabled = true;
                        ctrlSetupMenu.setupHybridMode();
                        continuousToolStripMenuItem.BackColor = Color.DarkSeaGreen;
                        timeSlotToolStripMenuItem.BackColor = Color.Gainsboro;
                        scopeToolStripMenuItem.BackColor = Color.Gainsboro;
                        listToolStripMenuItem.BackColor = Color.Gainsboro;                        
                    }
                    // Apply starts disabled because the controls now match the stored settings.
                    // This also follows the DISABLE_APPLY calls made by the cursor snapping above.
                    ctrlSetupMenu.EnableOrDisableApplyButton(false);
                    ctrlTriggerMenu.TrigArmType = ActiveSensorSettings.armtyp; 
					// The trigger panel's arm state follows the stored arm type. Because this runs
					// on the UI thread with selectedSerialNo, UpdateMainForm applies it at once.
					if (ctrlTriggerMenu.TrigArmType == ctrlTriggerMenu.ARM_STANDBY)
                		UpdateMainForm("ARM", selectedSerialNo);	
					else
                		UpdateMainForm("DISARM", selectedSerialNo);
					if (ActiveSensorSettings.enhMod == 1)
                        enhancedModulationToolStripMenuItem.Checked = true;
                    else
                        enhancedModulationToolStripMenuItem.Checked = false;
					// Queues command code 58 for selectedNodeID through Qcontroller after the
					// panels are loaded.
					MainForm.cmdParam cParam = new MainForm.cmdParam();
					cParam.cmdCode = 58;
					Qcontroller.EnqueueToSensor(selectedNodeID, cParam);
                }
			}
			catch
			{
			}
		}

        /// <summary>
        /// Rebuilds the graph's axes, labels and plot style for internalGraphMode 0, 1 or 2, using
        /// XAxis as the upper end of the X range. Any other mode value only triggers the garbage
        /// collection at the end.
        /// </summary>
        private void SetupWaveForm()
        {
            if (internalGraphMode == 0)//CONTINUOUS MODE
            {
                waveForm.ClearData();
                internalXAxis.MajorDivisions.GridVisible = true;
                internalXAxis.Mode = AxisMode.Fixed;
                internalXAxis.MajorDivisions.LabelFormat = new FormatString(FormatStringMode.Numeric, "F2");
                internalXAxis.Range = new NationalInstruments.UI.Range(0, XAxis);
                waveformPlot1.DefaultStart = 0;
                internalXAxis.AutoSpacing = false;
                // The major interval is XAxis / 10, which gives ten gridlines across the range.
                internalXAxis.MajorDivisions.Interval = XAxis / 10; 
                xyCursor1.LabelXFormat = new FormatString(FormatStringMode.Numeric, "F2");
                internalXAxis.Caption = "Time span (minutes)";

                // Setting Base to the new Range minimum starts the gridlines at 0.
                internalXAxis.MajorDivisions.Base = internalXAxis.Range.Minimum;
                waveformPlot1.LineStep = LineStep.None;
                waveformPlot1.FillMode = PlotFillMode.NoFill;
                internalYAxis.MajorDivisions.GridVisible = true;
                internalXAxis.MajorDivisions.LabelVisible = true;
                // A Y axis already in strip-chart mode is kept as is; otherwise it switches to
                // loose auto-scaling.
                if(internalYAxis.Mode != AxisMode.StripChart)
                    internalYAxis.Mode = AxisMode.AutoScaleLoose;
                waveformPlot1.LineColor = System.Drawing.Color.Yellow;
                waveformPlot1.BaseYValue = 0;
            }
            else if (internalGraphMode == 1)//TIME SLOT MODE
            {
                internalXAxis.Caption = "Number of Slots";
                internalXAxis.AutoSpacing = false;
                // Time-slot mode uses one major division per slot, whole-number labels and a
                // filled, centred step plot, so each slot's reading is drawn as a block.
                internalXAxis.MajorDivisions.Interval = 1;
                internalXAxis.MajorDivisions.Base = internalXAxis.Range.Minimum;
                internalXAxis.MajorDivisions.GridVisible = true;
                internalXAxis.MinorDivisions.GridVisible = false;
                internalXAxis.Range = new NationalInstruments.UI.Range(0, XAxis);
                internalXAxis.MajorDivisions.LabelVisible = true;
                internalXAxis.MajorDivisions.LabelFormat = new FormatString(FormatStringMode.Numeric, "F0");
                waveformPlot1.FillMode = PlotFillMode.ToZero;
                waveformPlot1.LineColor = System.Drawing.Color.BurlyWood;
                waveformPlot1.LineStep = LineStep.CenteredXYStep;
                xyCursor1.LabelXFormat = new FormatString(FormatStringMode.Numeric, "F0");
            }
            else if (internalGraphMode == 2) //SCOPE MODE
            {                
                internalXAxis.MajorDivisions.LabelVisible = true;
                internalXAxis.MajorDivisions.GridVisible = true;
                internalXAxis.Mode = AxisMode.Fixed;
                internalXAxis.Range = new NationalInstruments.UI.Range(0, XAxis);
                internalXAxis.AutoSpacing = false;
                // Uses Range.Maximum, which was set to XAxis just above, to give ten divisions
                // across the capture time.
                internalXAxis.MajorDivisions.Interval = internalXAxis.Range.Maximum / 10;
                internalXAxis.MajorDivisions.Base = internalXAxis.Range.Minimum;
                internalXAxis.Caption = "Capture time (milliseconds)";
                internalXAxis.MajorDivisions.LabelFormat = new FormatString(FormatStringMode.Numeric, "F3");
                xyCursor1.LabelXFormat = new FormatString(FormatStringMode.Numeric, "F3");
                internalYAxis.MajorDivisions.GridVisible = true;
                if (internalYAxis.Mode != AxisMode.StripChart)
                    internalYAxis.Mode = AxisMode.AutoScaleLoose;
                waveformPlot1.FillMode = PlotFillMode.NoFill;
                waveformPlot1.LineColor = System.Drawing.Color.Yellow;
                waveformPlot1.BaseYValue = 0;
            }
            // Forces a full garbage collection on every call, which briefly pauses the UI thread.
            System.GC.Collect();
        }


        #endregion


    }
}
