/*
 * Plots incoming sensor readings on the main graph, walks the user through firmware upgrade, and
 * finds and tests attached sensors for the main form. UpdateInternalGraph moves itself onto the UI
 * thread. It then either appends one timed point or replaces the whole trace with a
 * comma-separated sample list. FindSensors and FindUSBSensors return name-to-product-ID lists of
 * the shape that FilterUnAvailablePorts and FilterUnAvailableUSBPorts trim by opening and closing
 * each device; the USB scan also fills the static usbDevicePathList that maps each key back to its
 * device path. CreateContextID and ReleaseContextID hand out and return the small integer keys of
 * sensorThreadList. Loading the form sets the revision string and runs the first scans, and
 * closing it broadcasts restart and exit-upgrade commands to every sensor before the thread list
 * is dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using BBFirmwareUpdater;
using Falcon.Windows.Forms;
using NationalInstruments.UI;
using SolvaRel;
using BBSensorDriver;
using System.Drawing.Printing;

namespace USBPowerMeter
{
    public partial class MainForm : Form
    {
        //Show up in MA graph
        private void UpdateInternalGraph(object newInfo)
        {
            // Everything below, including the cast and the parse calls, runs inside this try. Any
            // exception is logged as bad graph data and the rest of that update is dropped,
            // leaving the graph as the earlier steps left it.
            try
            {
                #region InvokeRequiredBlock

                // For calls from other threads, BeginInvoke queues internalPwrGraph with the same
                // argument on the UI thread and returns at once without waiting. The code below
                // runs only when InvokeRequired is false, that is on the controls' own thread.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(internalPwrGraph, new[] { newInfo });
                    return;
                }

                #endregion
                //Graph Updating Code
                TreeNode rootNode = falconTreeView1.SelectedNode;
                // The selected tree node, or its parent when a child row is selected, holds the
                // sensor's comma-separated description, with the model in the first field. With
                // nothing selected, currentActiveSensorModel keeps its previous value.
                if (rootNode != null)
                {
                    if (rootNode.Parent != null)
                        rootNode = rootNode.Parent;
                    currentActiveSensorModel = rootNode.Text.Split(',');
                }
                // newInfo must be a graphDisplayInfo; any other object throws here and ends in the
                // outer catch.
                graphDisplayInfo graphUpdateInfo = (graphDisplayInfo)newInfo;


                // Labels are picked in this order: relative power only for mode 0, then forward
                // modes 2 and 6 only while IsRendalorDeviceConnected is set, then plain power. The
                // relative branch leaves waveForm.Caption unchanged, so the caption test further
                // down sees whatever caption was set before. Save Graph is offered only in the
                // plain power branch.
                if (graphUpdateInfo.bRelative && graphUpdateInfo.mode == 0)
                {
                    internalYAxis.Caption = "Relative Power (dB)";
                    lblYaxisMax.Text = "Power Max (dB)";
                    lblYaxisMin.Text = "Power Min (dB)";
                    toolStripSaveGraph.Visible = false;
                }
                else if ((ActiveSensorSettings.iForwardMode == 2) && IsRendalorDeviceConnected)
                {
                    waveForm.Caption = "Crest Factor vs Time";
                    internalYAxis.Caption = "Crest Factor (dB)";
                    lblYaxisMax.Text = "CF Max (dB)";
                    lblYaxisMin.Text = "CF Min (dB)";
                    toolStripSaveGraph.Visible = false;
                }
                else if ((ActiveSensorSettings.iForwardMode == 6) && IsRendalorDeviceConnected)
                {
                    waveForm.Caption = "CCDF vs Time";
                    internalYAxis.Caption = "CCDF (%)";
                    lblYaxisMax.Text = "CCDF Max (%)";
                    lblYaxisMin.Text = "CCDF Min (%)";
                    toolStripSaveGraph.Visible = false;
                }
                else
                {
                    waveForm.Caption = "Power vs Time";
                    internalYAxis.Caption = "Power (dBm)";
                    lblYaxisMax.Text = "Power Max (dBm)";
                    lblYaxisMin.Text = "Power Min (dBm)";
                    toolStripSaveGraph.Visible = true;
                }

                // GatePower selects the cursor set. An empty string hides all four gate and fence
                // cursors, and null leaves their visibility untouched. Any other text shows both
                // gate cursors, and also the fence pair unless both fence X positions are still 0.
                if (graphUpdateInfo.GatePower == "")
                {
                    cursorFenceEnd.Visible = false;
                    cursorFenceStart.Visible = false;
                    cursorGateEnd.Visible = false;
                    cursorGateStart.Visible = false;
                }
                else if (graphUpdateInfo.GatePower != null)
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
                // Modes 1 and 2 rebuild the waveform setup before anything is plotted in this
                // update.
                if (graphUpdateInfo.mode == 1 || graphUpdateInfo.mode == 2)
                    SetupWaveForm();

                //If graph is displaying vs time
                if (internalGraphMode == 0 || graphUpdateInfo.mode == 12 || graphUpdateInfo.mode == 16)
                {
                    // Time mode, also forced by modes 12 and 16. dt2 holds the time of the last
                    // accepted reading, and ts is the gap since then. The gap in minutes goes to
                    // PlotYAppend together with the value. timeRange is the X axis span rounded to
                    // two decimals.
                    dt1 = System.DateTime.Now;
                    ts = dt1.Subtract(dt2);
                    double timeRange = Math.Round((internalXAxis.Range.Maximum - internalXAxis.Range.Minimum), 2);

                    // Readings are thinned: one is accepted only when the gap in minutes reaches
                    // one 2000th of the axis span. Example: an axis from 0 to 10 gives 10/2000 =
                    // 0.005 minutes, so readings arriving less than 0.3 s after the last accepted
                    // one are dropped.
                    if (ts.TotalMinutes >= timeRange / 2000)
                    {
                        // The first accepted reading after a sensor change is discarded and only
                        // resets dt2, so the next point's gap is measured from here rather than
                        // from before the change.
                        if (isNewSensor)
                        {
                            isNewSensor = false;
                        }
                        else
                        {
                            // stringParam is parsed with the invariant culture, so it must use '.'
                            // as the decimal mark; Offset is added to the parsed value before
                            // plotting.
                            waveForm.PlotYAppend((double.Parse(graphUpdateInfo.stringParam, System.Globalization.CultureInfo.InvariantCulture) + graphUpdateInfo.Offset), ts.TotalMinutes);
                            if (waveForm.Caption == "Power vs Time")
                            {
                                // XCord and YCord are refreshed from the plot only under the plain
                                // power caption, the same case in which Save Graph is shown.
                                XCord = waveForm.Plots[0].GetXData();
                                YCord = waveForm.Plots[0].GetYData();
                            }
                        }
                        // dt2 moves only when a reading passes the throttle, so gaps are always
                        // measured from the last accepted reading, not the last received one.
                        dt2 = System.DateTime.Now;
                    }
                    else
                    {
                        // A throttled reading returns here, so the Y division, trigger and base
                        // updates at the end are skipped as well.
                        return;
                    }
                    // Ten major divisions start at the axis minimum; for example, a range of -60
                    // to 0 gives a base of -60 and an interval of 6.
                    internalYAxis.MajorDivisions.Base = internalYAxis.Range.Minimum;
                    internalYAxis.MajorDivisions.Interval = (internalYAxis.Range.Maximum - internalYAxis.Range.Minimum) / 10;
                }
                else //If graph is displaying vs bits
                {
                    double[] values;
                    // In the sample-list modes, stringParam is comma-separated. Its first field is
                    // a marker and its last field is not plotted, so five fields such as
                    // '$,a,b,c,x' give three values. Fewer than two fields make the array size
                    // negative, which throws into the outer catch.
                    string[] splitVals = graphUpdateInfo.stringParam.Split(',');
                    // Without a leading "$" the values are already in dB and are plotted as
                    // received, plus the offset.
                    if (splitVals[0] != "$")
                    {
                        values = new double[(splitVals.Length) - 2];
                        for (int j = 1; j < splitVals.Length - 1; j++)
                        {
                            values[j - 1] = double.Parse(splitVals[j], System.Globalization.CultureInfo.InvariantCulture) + graphUpdateInfo.Offset;
                        }

                        // Each update replaces the whole trace. Mode 1 plots by sample index from
                        // 0.5 with step 1, so sample i sits at i + 0.5. Other modes spread the
                        // samples over period with step period/points. Up to 100 points, the first
                        // sample starts half a step in: period 10 and 20 points give step 0.5
                        // starting at 0.25. Above 100 points the samples start at 0.
                        waveForm.ClearData();
                        if (internalGraphMode == 1)
                            waveForm.PlotY(values, 0.5, 1); //Adapt X axis.
                        else
                        {
                            if (graphUpdateInfo.points > 100)
                                waveForm.PlotY(values, 0, graphUpdateInfo.period / graphUpdateInfo.points);
                            else
                                waveForm.PlotY(values, graphUpdateInfo.period / (2 * graphUpdateInfo.points), graphUpdateInfo.period / graphUpdateInfo.points);
                        }
                        values = null;
                    }
                    else
                    {
                        // A leading '$' marks linear values. They are converted to dB as
                        // 10*log10(|v|) plus Offset, so 0.001 gives -30 dB.
                        values = new double[(splitVals.Length) - 2];
                        try
                        {
                            // If a field fails to parse, the loop stops and the error is logged.
                            // The trace is still drawn, with values already converted kept and the
                            // remaining slots left at 0.
                            for (int j = 1; j < splitVals.Length - 1; j++)
                            {
                                // The '.' is swapped for DECIMAL_SEPARATOR because this double.Parse uses
                                // the current culture, unlike the invariant parse in the time
                                // branch above.
                                splitVals[j] = splitVals[j].Replace(".", DECIMAL_SEPARATOR);
                                // Zero would give log10(0), negative infinity, so it is replaced
                                // by the floor 10*log10(0.0000009), about -60.5 dB, before Offset
                                // is added.
                                if (Math.Abs(double.Parse(splitVals[j])) == 0)
                                {
                                    values[j - 1] = 10 * Math.Log10(0.0000009) + graphUpdateInfo.Offset;
                                }
                                else
                                {
                                    values[j - 1] = 10 * Math.Log10(Math.Abs(double.Parse(splitVals[j]))) + graphUpdateInfo.Offset;
                                }
                            }
                        }
                        catch (Exception ex) { LogForm.LogStatement("Log conversion problem:\n" + ex.Message); }

                        waveForm.ClearData();
                        if (internalGraphMode == 1)
                        {
                            // The cursor's X position is read before PlotY and written back after
                            // it, so the cursor ends at the same X once the trace is replaced.
                            double pos = xyCursor1.XPosition;
                            waveForm.PlotY(values, 0.5, 1); //Adapt X axis
                            xyCursor1.XPosition = pos;
                        }
                        else
                        {
                            double pos = xyCursor1.XPosition;
                            if (graphUpdateInfo.points > 100)
                            {
                                waveForm.PlotY(values, 0, graphUpdateInfo.period / graphUpdateInfo.points);
                                // Traces above 100 points are drawn as plain lines. Sparser ones
                                // use centered steps, which fits their half-step start so each
                                // step is centered on its sample.
                                waveformPlot1.LineStep = LineStep.None;
                            }
                            else
                            {
                                waveForm.PlotY(values, graphUpdateInfo.period / (2 * graphUpdateInfo.points), graphUpdateInfo.period / graphUpdateInfo.points);
                                waveformPlot1.LineStep = LineStep.CenteredXYStep;
                            }
                            xyCursor1.XPosition = pos;
                        }

                        internalYAxis.MajorDivisions.Base = internalYAxis.Range.Minimum;
                        internalYAxis.MajorDivisions.Interval = (internalYAxis.Range.Maximum - internalYAxis.Range.Minimum) / 10;
                        values = null;
                    }
                }


                // With a fixed Y range, the trigger cursor is pinned to the top of the range after
                // every update that gets this far.
                if (internalYAxis.Mode == AxisMode.Fixed)
                {
                    YTrigger.YPosition = internalYAxis.Range.Maximum;
                }

                // In mode 1, the plot's base value follows the current axis minimum, so it tracks
                // the bottom of the visible Y range.
                if (internalGraphMode == 1)
                {
                    waveformPlot1.BaseYValue = internalYAxis.Range.Minimum;
                }
            }
            catch { LogForm.LogStatement("BAD DATA PASSED TO GRAPH"); }
        }

        private void StartBlackbirdUpdater(BBSensorDriver.IBBSensorDriver driver)
        {
            #region InvokeRequiredBlock
            // Unlike the graph update, this uses Invoke, so a calling worker thread waits until
            // the updater dialog below has been closed.
            if (this.InvokeRequired)
            {
                Action action = () => StartBlackbirdUpdater(driver);
                this.Invoke(action);
                return;
            }
            #endregion

            // Open the Blackbird firmware updater for the selected sensor
            Updater updater = new Updater(driver);
            // The updater is modal with this form as owner, receives the sensor's driver object,
            // and is disposed as soon as it closes.
            updater.ShowDialog(this);
            updater.Dispose();
        }
#region Sensor upgrade support

        //Firmware Upgrade Wizard
        private void StartUpgradeWizard()
        {
            // The wizard is a chain of checks and dialogs, and each may end it early. A selected
            // sensor is required, and one group of models is only restarted and flagged. Then come
            // the single-sensor check, the instructions prompt, the no-update model, the
            // firmware-file prompt and file verification, before the sensor is asked to enter
            // upgrade mode.
            bool fileVerified = false;
            #region Temp variables to find upgrade sensors if any
            // These are filled by reference by FindSensorsInUpgradeMode near the end; their values
            // are not read again in this method.
            String hwPid = "";
            String fwRev = "";
            #endregion

            string hardwareModel = "";

            // The model comes from the top-level node of the selection, as in the graph update.
            // With no selection the wizard ends before the try block, so the cleanup in finally
            // does not run.
            TreeNode rootNode = falconTreeView1.SelectedNode;
            if (rootNode != null)
            {
                if (rootNode.Parent != null)
                    rootNode = rootNode.Parent;
                currentActiveSensorModel = rootNode.Text.Split(',');
            }
            else
            {
                MessageBox.Show(this, "Cannot perform firmware update because no sensors are connected!");
                return;
            }

            if (currentActiveSensorModel[0] != null)
            {
                hardwareModel = currentActiveSensorModel[0];
                // For the models in this list, the sensor is only sent a restart into application
                // mode and the flag below is set. None of the wizard's dialogs or file checks run
                // for them.
                if (hardwareModel == "MA24218A" || hardwareModel == "MA24208A" || hardwareModel == "NI USB-5683"||
                    hardwareModel == "NI USB-5684" || hardwareModel == "MA24330A" ||
                    hardwareModel == "MA24331A" || hardwareModel == "MA24340A" || hardwareModel == "MA24341A" || hardwareModel == "MA24350A" || hardwareModel == "MA24351A")
                {
                    cmdParam CommParams;
                    // cmdParam is a struct filled field by field; every field is assigned before
                    // it is enqueued for the selected node.
                    CommParams.cmdCode = (uint)CommandCode.Restart;
                    CommParams.integerParam = (int)FirmwareUpdateMode.Application;
                    CommParams.doubleParam = 0;
                    CommParams.stringParam = "";
                    Qcontroller.EnqueueToSensor(selectedNodeID, CommParams);

                    // Set flag to open the firmware updater after the sensor comes back up
                    updateBlackbirdFirmwareFlag = true;

                    return;
                }
            }


            // Exceptions from here on are swallowed without logging, but the finally block still
            // runs on every exit, including the early returns.
            try
            {
                DialogResult userResponce = DialogResult.Cancel;
                // Upgrading is refused with more than one sensor connected. It is also refused
                // when one sensor is listed while another sits in upgrade mode, for non-Rendalor
                // devices.
                if (sensorThreadList.Count > 1 || (isSensorInUpgradeMode && sensorThreadList.Count == 1 && !IsRendalorDeviceConnected))
                {
                    // The no-sensor warning is hidden before the message box, here and again on
                    // the main path below.
                    NoSensorWarningMessage.Visible = false;
                    MessageBox.Show(this, "More than one sensors are connected:-" + "\n\n1. Please disconnect all sensors." + "\n\n2. Connect only single sensor which needs firmware upgrade or restore" + "\n\n Note: If message does not go away even a single sensor is connect, try restarting the application.", "Firmware Upgrade Wizard", MessageBoxButtons.OK);
                    return;
                }

                // The OK/Cancel answer is held while the model is settled. A model with no
                // available update is told so whichever button was pressed.
                userResponce = MessageBox.Show(this, "Before starting the upgrade process, please read upgrade instructions carefully." + "\n\n1. Press 'Cancel' to read upgrade instructions first." + "\n\n2. Press 'OK' to perform upgrade process." + "\n\nNOTES:\nSENSOR MAY NOT WORK IF UPGRADE INSTRUCTIONS ARE NOT FOLLOWED PROPERLY." + " If the sensor does not respond after upgrade:" + "\n1. Disconnect and connect USB cable." + "\n2. Close " + CurrentTraits.GetCompanyCaption() + "." + "\n3. Restart " + CurrentTraits.GetCompanyCaption() + ".", "Firmware Upgrade Wizard", MessageBoxButtons.OKCancel);

                // The selected node's model replaces the one found earlier only when sensor
                // threads exist.
                if (sensorThreadList.Count != 0 && currentActiveSensorModel[0] != null)
                {
                    NoSensorWarningMessage.Visible = false;
                    hardwareModel = currentActiveSensorModel[0];
                }

                if (hardwareModel == "NI USB-5681")
                {
                    MessageBox.Show(this, "There is no firmware update available for this sensor.");
                    return;
                }

                // Cancel opens the upgrade instructions with iexplore and ends the wizard. The
                // page is a local help page under the startup path when IsRendalorDeviceConnected
                // is set or for the models named below, and a web page otherwise.
                if (userResponce == DialogResult.Cancel)
                {
                    string openPage = IsRendalorDeviceConnected ? "file:///" + Application.StartupPath + "/Help files/index.html?single=false&context=User_Guide&topic=UpgradingFirmware" : "http://digital.ni.com/express.nsf/bycode/expqft";

                    if (hardwareModel == "MA24106A")
                    {
                        openPage = "file:///" + Application.StartupPath + "/Help files/index.html?single=false&context=User_Guide&topic=UpgradingMA24106A";
                    }
                    else if (hardwareModel == MA24103AModel || hardwareModel == "MA24105A" || hardwareModel == "MA24108A" || hardwareModel == "MA24118A" || hardwareModel == "MA24126A")
                    {
                        openPage = "file:///" + Application.StartupPath + "/Help files/index.html?single=false&context=User_Guide&topic=UpgradingMA24105A-108A-118A-126A";
                    }
                    System.Diagnostics.Process.Start("iexplore", openPage);
                    return;
                }
                
               // The vendor word changes only the text of the next prompt.
               string deviceVendor = IsRendalorDeviceConnected ? "Rendalor" : "NI";

               userResponce = MessageBox.Show(this, "Firmware upgrade process requires the latest firmware file downloaded from "
                                   + deviceVendor + " Website." + "\n\n1. If you DO NOT have a firmware file, " + "press 'No' to download the file first and then come back."
                                   + "\n\n2. If you already have a firmware file , press 'Yes' (It will just verify that you have the file)."
                                   + "\n\nNote:" + "\n Please do not change the name of the downloaded file.",
                                   "Firmware Upgrade Wizard", MessageBoxButtons.YesNo);

                // No ends the wizard; a download page is opened only when
                // IsRendalorDeviceConnected is false.
                if (userResponce == DialogResult.No)
                {
                    if (!IsRendalorDeviceConnected)
                    {
                        string openPage = " http://digital.ni.com/express.nsf/bycode/expqft";
                        System.Diagnostics.Process.Start("iexplore", openPage);
                    }

                    return;
                }
               
                FileVerifier fileVerifier = new FileVerifier();

                if (sensorThreadList.Count != 0)
                {
                    // rootNode was already mapped to the sensor's top-level node above, so a
                    // selected child node still yields the sensor's model.
                    currentActiveSensorModel = rootNode.Text.Split(',');
                    if (currentActiveSensorModel[0] != null)
                        hardwareModel = currentActiveSensorModel[0];
                }

                // An empty model, which comes from a node whose first field is empty, is resolved
                // by asking the user to pick one. Closing that form without a choice ends the
                // wizard.
                if (hardwareModel == "")
                {
                    ModelSelectorForm sensorModelForm = new ModelSelectorForm();
                    sensorModelForm.ShowDialog(this);
                    hardwareModel = sensorModelForm.ModelName;
                    if (hardwareModel == "")
                    {
                        MessageBox.Show(this, "No sensor model selected, existing upgrade process", "Firmware Upgrade Wizard");
                        return;
                    }
                }


                // The firmware file must pass verification for this model before any upgrade
                // command is sent; a failure ends the wizard with a message.
                fileVerified = fileVerifier.VerifyFile(hardwareModel);
                if (!fileVerified)
                {
                    MessageBox.Show(this, "Firmware file verification failed. Please make sure you use correct firmware file", "Firmware Upgrade Wizard");
                    return;
                }

                // isSensorInUpgradeMode is read right after this search. The command below is sent
                // only when it is false, so a sensor already in upgrade mode is not told again.
                FindSensorsInUpgradeMode(ref hwPid, ref fwRev);
                if (!isSensorInUpgradeMode)
                {
                    // Only Rendalor devices and the NI USB-5680 are told to enter upgrade mode.
                    // Other NI models are left as they are.
                    if (IsRendalorDeviceConnected || (!IsRendalorDeviceConnected && hardwareModel == "NI USB-5680"))
                    {
                        cmdParam CommParams;
                        CommParams.cmdCode = (uint)CommandCode.EnteringUpgradeMode;
                        CommParams.integerParam = 0;
                        CommParams.doubleParam = 0;
                        CommParams.stringParam = "";
                        Qcontroller.EnqueueToSensor(selectedNodeID, CommParams);
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // After every path through the try, including returns and swallowed exceptions, an
                // empty sensor thread list leads to the application reset message.
                // foundSensorInUpgradeModeButton is also hidden first when
                // IsRendalorDeviceConnected is set.
                if (sensorThreadList.Count == 0)
                {
                    if (IsRendalorDeviceConnected)
                    {
                        foundSensorInUpgradeModeButton.Visible = false;
                    }

                    applicationResetMessage(true);
                }
            }
        }

#endregion


        private void PollForSocketSensor(object sender, ElapsedEventArgs e)
        {
            // Each timer tick runs CheckForNewUSBSensors with true, while device arrival and form
            // load pass false.
            CheckForNewUSBSensors(true);
        }

        private void Arrived(object sender, EventArrivedEventArgs e)
        {
            // The watcher stays stopped while the scans run, so arrivals during a scan do not
            // start another run of this handler. It restarts only after both scans. The scans
            // begin one second after the event, serial scan first, then USB.
            watcher.Stop();
            Thread.Sleep(1000);
            LogForm.LogStatement("Sensor Detected.");
            CheckForNewSensors();
            CheckForNewUSBSensors(false);
            watcher.Start();
        }

        /*  Start Custom Methods definition */

        //Context ID
        private int CreateContextID()
        {
            // Returns the lowest ID from 0 to 7 that is not yet a key of sensorThreadList; for
            // example, keys 0, 1 and 3 give 2. When all eight are in use, the loop finds none and
            // 0 is returned.
            int myID = 0;
            IList<int> threadkeys = sensorThreadList.Keys;

            for (int i = 0; i < 8; i++)
            {
                if (!threadkeys.Contains(i))
                {
                    myID = i;
                    break;
                }
            }
            return myID;
        }

        private void ReleaseContextID(int myID)
        {
            try
            {
                // Releasing an ID that is not present does nothing, so a second release of the
                // same ID has no effect; errors from the list are logged, not thrown.
                if (sensorThreadList.ContainsKey(myID))
                {
                    sensorThreadList.Remove(myID);
                }
            }
            catch (Exception ex)
            {
                LogForm.LogStatement("Failed to Release Context ID; " + ex.Message);
            }
        }

        //Test port problem
        private SortedList<string, string> FilterUnAvailablePorts(SortedList<string, string> portList)
        {
            // Returns the ports of portList that can be opened and closed again, each with its
            // original value. Ports are tested one at a time on the shared testSP, and each test
            // sleeps about 575 ms in total. Any failure outside the per-port try returns null
            // instead of a partial list.
            bool skip = false;
            SortedList<string, string> goodList = new SortedList<string, string>();

            Thread.Sleep(10);

            IList<string> portKeys = portList.Keys;
            try
            {
                foreach (string port in portKeys)
                {
                    // A port that already has a worker is left out, as its refused open does on
                    // Windows (a tty in use opens again under Mono).
                    if (OpenPortList.ContainsKey(port))
                        continue;
                    try
                    {
                        testSP.PortName = port;
                        Thread.Sleep(500);
                        try
                        {
                            testSP.Close();
                        }
                        catch { }
                        Thread.Sleep(25);
                        testSP.Open();
                        Thread.Sleep(25);
                        testSP.Close();
                        Thread.Sleep(25);
                        goodList.Add(port, portList[port]);
                    }
                    catch
                    {
                        foreach (string key in OpenPortList.Keys)
                        {
                            if (key == port)
                            {
                                skip = true;
                                break;
                            }
                        }
                        if (!skip)
                        {
                            // A failing port is logged, and the user gets a dialog owned by this
                            // form that blocks this thread until OK. skip is reset after each port
                            // so one port's result does not carry over to the next.
                            LogForm.LogStatement(port + " test failed");
                            if (IsRendalorDeviceConnected)
                            {
                                MessageBox.Show(this, "Press OK, disconnect the sensor at " + port + " and re-connect after a pause.\n" + "NOTE: If using MA24104A, please press and hold power button for 3 seconds after reconnecting the sensor.", "Connection failure");
                            }
                            else
                            {
                                MessageBox.Show(this, "Cannot access sensor at " + port + ". Sensor may be in use by another application." + "\nIf so, close any open sessions in other applications." + "If no other application is using the sensor, " + "unplug the sensors's usb cable from the computer and plug it back in.", "Connection Error");
                            }
                        }
                        skip = false;
                    }
                }
                return goodList;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Runs the same open-and-close test as FilterUnAvailablePorts, but through the sensor's
        /// own comm control built from its path in usbDevicePathList. Ports already in OpenPortList
        /// are tested too, and the OpenPortList check in the catch suppresses the dialog when one
        /// of them fails. A key missing from usbDevicePathList throws and is handled like a failed
        /// port.
        /// </summary>
        private SortedList<string, string> FilterUnAvailableUSBPorts(SortedList<string, string> portList)
        {
            bool skip = false;
            SortedList<string, string> goodList = new SortedList<string, string>();

            Thread.Sleep(10);

            try
            {
                foreach (string port in portList.Keys)
                {
                    try
                    {
                        //Custom driver
                        string usbPath = usbDevicePathList[port];
                        CommunicationControl testSensorControl;
                        // Paths containing this product ID get a SocketCommControl, and all others
                        // get a USBCommControl. The paths FindUSBSensors stores are already upper
                        // case, and ToUpper keeps the test independent of case.
                        if (usbPath.ToUpper().Contains("PID_FF86"))//MA24104A
                            testSensorControl = new SocketCommControl(usbPath);
                        else
                            testSensorControl = new USBCommControl(usbPath);

                        Thread.Sleep(500);
                        try
                        {
                            testSensorControl.Close();
                        }
                        catch { }
                        testSensorControl.Open();
                        Thread.Sleep(25);
                        testSensorControl.Close();
                        Thread.Sleep(25);
                        goodList.Add(port, portList[port]);
                    }
                    catch
                    {
                        foreach (string key in OpenPortList.Keys)
                        {
                            if (key == port)
                            {
                                skip = true;
                                break;
                            }
                        }
                        if (!skip)
                        {
                            LogForm.LogStatement(port + " test failed");
                            if (IsRendalorDeviceConnected)
                            {
                                // These dialogs have no owner window, unlike those in
                                // FilterUnAvailablePorts.
                                MessageBox.Show("Press OK, disconnect the sensor and re-connect after a pause.\n" + "NOTE: If using MA24104A, please press and hold power button for 3 seconds after reconnecting the sensor.", "Connection failure");
                            }
                            else
                            {
                                MessageBox.Show("Cannot access sensor at " + port + ". Sensor may be in use by another application." + "\nIf so, close any open sessions in other applications." + "If no other application is using the sensor, " + "unplug the sensors's usb cable from the computer and plug it back in.", "Connection Error");
                            }
                        }
                        skip = false;
                    }
                }
                return goodList;
            }
            catch
            {
                return null;
            }
        }


        
        //Find Power Sensors
        private static SortedList<string, string> FindSensors()
        {
            // Queries WMI for Plug and Play entities of one device class. For each whose
            // PNPDeviceID contains SENSOR_VID[0] and a SENSOR_PID entry, it adds the text inside
            // the parentheses of its Name as the key and the matched product ID as the value. For
            // example, a Name of 'USB Serial Port (COM5)' gives COM5.
            SortedList<string, string> portList = new SortedList<string, string>();
            
            //Communication Port Scan
            EnumerationOptions enumOptions;

            // Any exception ends the scan, and the entries added so far are returned. This
            // includes a missing property, a Name without parentheses, or a duplicate key in
            // portList.Add.
            try
            {
                enumOptions = new EnumerationOptions();
                enumOptions.ReturnImmediately = false;
                enumOptions.Rewindable = true;
                enumOptions.Timeout = new TimeSpan(0, 0, 10);
                enumOptions.EnumerateDeep = true;

                ManagementObjectSearcher objectSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE ClassGuid=\"{4d36e978-e325-11ce-bfc1-08002be10318}\"");
                foreach (ManagementObject queryObject in objectSearcher.Get())
                {

                    Console.WriteLine("PNPDeviceID:" + queryObject["PNPDeviceID"].ToString() + "  DeviceID:" + queryObject["DeviceID"].ToString() + "Name:" + queryObject["Name"].ToString());
                    // Test for NI vendor ID string

                    string result = queryObject["PNPDeviceID"].ToString();

                    foreach (string productType in SENSOR_PID)
                    {
                        // IndexOf > 0 means a match at the very start of the ID is not counted,
                        // and both the vendor and the product strings must appear.
                        if (((result.IndexOf(SENSOR_VID[0]) > 0) && (result.IndexOf(productType) > 0)))
                        {
                            // Found the USB UART device, populate the sensor list
                            string key = queryObject["Name"].ToString();
                            // The key is the text between the first '(' and the first ')'. If both
                            // are missing, the length comes out as -1 and Substring throws.
                            key = key.Substring((key.IndexOf('(') + 1), (key.IndexOf(')') - key.IndexOf('(') - 1));
                            Console.WriteLine("Adding " + key);
                            portList.Add(key, productType);
                        }
                    }

                }

                enumOptions = null;
                GC.Collect();
            }
            catch (Exception)
            {
                enumOptions = null;
                GC.Collect();
            }

            return portList;
        }

        /// <summary>
        /// Builds the list of USB sensors keyed 'model SN:serial', with the matched product ID as
        /// the value. Paths come from BBSensorUsbDriver, on a full scan only, and from the driver
        /// made by SocketCommControl.CreateGSDriver, only when its Open call succeeds.
        /// </summary>
        private static SortedList<string, string> FindUSBSensors(bool checkSocketOnly = false)
        {
            SortedList<string, string> portList = new SortedList<string, string>();
            string devicePath = string.Empty;
            // The static path map is rebuilt on every full scan; a scan for socket sensors only
            // keeps the USB paths that the sensor threads still look up.
            if (!checkSocketOnly)
                usbDevicePathList = new SortedList<string, string>();
            List<string> sensorDevicePaths = new List<string>();

            if (!checkSocketOnly)
            {
                //BB Sensor
                bbSensor = new BBSensorUsbDriver();
                bbSensor.Find(ref sensorDevicePaths);
            }

            //GS Sensor
            ISensorDriver GsUsbSensor = SocketCommControl.CreateGSDriver();
            List<string> GsSensors = new List<string>();

            GsUsbSensor.Find(ref GsSensors);
            if (GsUsbSensor.Open(string.Empty, 15000))
            {
                sensorDevicePaths.AddRange(GsSensors);
            }

            //Communication Port Scan
            if (sensorDevicePaths.Count > 0)
            {
                foreach (string sensor in sensorDevicePaths)
                {
                    // Each path is upper-cased before matching, so keys and stored paths are upper
                    // case.
                    devicePath = sensor.ToUpper();
                    foreach (string productType in SENSOR_PID)
                    {
                        //"\\FTDIBUS#VID_0403+PID_6001+SERIAL#5&12B7BC26&0&1#{A5DCBF10-6530-11D2-901F-00C04FB951ED}";;PID_709C, VID_3923 - 14 bit sensor
                        if (((devicePath.IndexOf(SENSOR_VID[0]) > 0) && (devicePath.IndexOf(productType) > 0)))
                        {
                            // Field 1 of the '#'-separated path becomes the model and field 2 the
                            // serial. A path with fewer than four fields throws out of this
                            // method.
                            string[] tokens = devicePath.Split('#');
                            string port = tokens[3];
                            string serialNumber = tokens[2];
                            string modelNumber = tokens[1];

                            // The key is "model SN:serial". A duplicate key from two matching
                            // product IDs throws at portList, because this method has no catch.
                            usbDevicePathList[modelNumber + " SN:" + serialNumber] = devicePath;
                            portList.Add(modelNumber + " SN:" + serialNumber, productType);
                        }
                    }

                }

            }

            return portList;
        }

        /* End Custom Methods definition */

        /* Start Auto generated methods definition */
        private void Form1_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stores the negated click point so MouseMove can keep the grab point under the
            // cursor. A click at (30, 10) followed by a cursor at (500, 300) puts the form at
            // (470, 290).
            mouse_offset = new System.Drawing.Point(-e.X, -e.Y);
        }

        private void Form1_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only dragging with the left button held moves the form.
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Point mousePos = Control.MousePosition;
                mousePos.Offset(mouse_offset.X, mouse_offset.Y);
                Location = mousePos;
            }
        }

        private void Form1_MouseEnter(System.Object sender, System.EventArgs e)
        {
            Cursor = Cursors.SizeAll;
        }

        private void Form1_MouseLeave(System.Object sender, System.EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void btnMinimize_Click(System.Object sender, System.EventArgs e)
        {
            WindowState = System.Windows.Forms.FormWindowState.Minimized;
        }

        private void btnMaximize_Click(System.Object sender, System.EventArgs e)
        {
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
        }

        private void button2_Click(System.Object sender, System.EventArgs e)
        {
            // Toggles between maximized and normal; a minimized form is maximized.
            if (WindowState == System.Windows.Forms.FormWindowState.Maximized)
                WindowState = System.Windows.Forms.FormWindowState.Normal;
            else
                WindowState = System.Windows.Forms.FormWindowState.Maximized;
        }

        private void Form1_Load(System.Object sender, System.EventArgs e)
        {

            // Startup order: the revision string is set first, then the setup and trigger panels
            // are docked, with the trigger panel disabled. Next the session log is created, and
            // finally the serial scan, the USB scan and the upgrade-mode search run in that order.
            Versioning();

            ctrlSetupMenu.Visible = true;
            ctrlSetupMenu.Dock = DockStyle.Fill;
            ctrlTriggerMenu.Visible = true;
            ctrlTriggerMenu.Dock = DockStyle.Fill;
            ctrlTriggerMenu.Enabled = false;

            try
            {
                frmSessionLog = new LogForm();
            }
            catch
            {
                if(MessageBox.Show(this, "Log form can not be created. Application can not initialize!") == DialogResult.OK)
                {
                    this.Close();
                }
            }

            LogForm.LogStatement("New Application");

            CheckForNewSensors();

            CheckForNewUSBSensors(false);
            String hwPid = "";
            String fwRev = "";
            FindSensorsInUpgradeMode(ref hwPid, ref fwRev);
        }

        /// <summary>
        /// Builds MainForm.CURRENT_REVISION from the file version and the first line of the
        /// embedded BuildDate resource. type is fixed to Release, so the finally block takes the
        /// Release case and overwrites any value set in the catch. That case gives major.minor with
        /// minor padded to two digits, then buildDate: 3 and 5 give '3.05' plus the parenthesized
        /// build date, or nothing.
        /// </summary>
        private void Versioning()
        {
            //Assembly info
            System.Reflection.Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(thisExe.Location);
            int major = info.FileMajorPart;
            int minor = info.FileMinorPart;
            int build = info.FileBuildPart;
            VersionType type = VersionType.Release;

            string buildTime = string.Empty;
            string buildDate = string.Empty;
            string dateString = string.Empty;
            string buildDateString = string.Empty;
            string timeString = string.Empty;
            try
            {
                //Build Information Read from Text file.
                System.Reflection.Assembly assembly;
                assembly = System.Reflection.Assembly.GetExecutingAssembly();
                System.IO.StreamReader streamReader;
                // A missing resource gives a null stream, and the StreamReader constructor then
                // throws into the catch.
                System.IO.Stream stream = assembly.GetManifestResourceStream("USBPowerMeter.Common.Resources.BuildDate.txt");
                streamReader = new System.IO.StreamReader(stream);
                string lineRead = string.Empty;
                if (streamReader.Peek() != -1)
                {
                    lineRead = streamReader.ReadLine();
                }

                // The line is split on spaces. Field 1 is a date a/b/c, rewritten as c followed by
                // a and b, each padded to two digits. The time is taken from field 2, or from
                // field 3 if field 2 has no '.' after its first character.
                string[] splitStr = lineRead.Split(' ');
                string[] dateToken = splitStr[1].Split('/');
                buildDateString = dateToken[2] + dateToken[0].PadLeft(2, '0') + dateToken[1].PadLeft(2, '0');
                
                

                buildTime = string.Empty;
                bool isTimeRead = true;
                // indx is the position of '.' in whichever field supplied the time. The text
                // before it, split on ':', becomes six digits with each part padded to two, so
                // '9:5:3.40' gives '090503'.
                int indx = splitStr[2].IndexOf('.');
                if (indx > 0)
                {
                    buildTime = splitStr[2];
                }
                else
                {
                    indx = splitStr[3].IndexOf('.');
                    if (indx > 0)
                    {
                        buildTime = splitStr[3];
                    }
                    else
                    {
                        isTimeRead = false;
                    }
                }

                if (isTimeRead)
                {
                    // Only buildDate feeds the Release format; timeString and dateString are used
                    // only by the other version types.
                    buildDate = " (" + splitStr[1] + " " + buildTime.Remove(indx) + ")";
                    string[] timeTokens = buildTime.Remove(indx).Split(':');
                    timeString = timeTokens[0].PadLeft(2, '0') + timeTokens[1].PadLeft(2, '0') + timeTokens[2].PadLeft(2, '0');
                }
                else
                {
                    timeString = "";
                }


                dateString = buildDateString + timeString;
            }
            catch (Exception)
            {
                MainForm.CURRENT_REVISION = "UNKNOWN";
            }
            finally
            {
                switch (type)
                {
                    case VersionType.Unofficial:
                        MainForm.CURRENT_REVISION = "E" + major.ToString() + "." + minor.ToString() + "." + build.ToString() + "." + dateString;
                        break;
                    case VersionType.Test:
                        MainForm.CURRENT_REVISION = "T" + major.ToString() + "." + minor.ToString() + "." + build.ToString() + "." + dateString;
                        break;
                    case VersionType.Release:
                        MainForm.CURRENT_REVISION = major.ToString() + "." + minor.ToString("D2") + buildDate;
                        break;
                }
            }
        }

        /* Button Event Handlers */

        private void zeroToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
           
            cmdParam CommParams;
            // Sends a zero command to the queue of the selected node.
            CommParams.cmdCode = (uint)CommandCode.ZeroSensor;
            CommParams.integerParam = 0;
            CommParams.doubleParam = 0;
            CommParams.stringParam = "";
            Qcontroller.EnqueueToSensor(selectedNodeID, CommParams);
        }

        private void btnClose_Click(System.Object sender, System.EventArgs e)
        {
            Close();
        }

        //Form closing events
        private void Form1_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                int testLoopCount = 0;

                //put all sensors into application mode first
                cmdParam shutdownParams = new cmdParam();
                // Closing first broadcasts a restart into application mode to every sensor, then
                // an exit from upgrade mode. Both reuse one cmdParam with only cmdCode changed.
                // The arrival watcher is then stopped so device arrival no longer triggers scans.
                shutdownParams.cmdCode = (uint)CommandCode.Restart;
                shutdownParams.integerParam = (int)FirmwareUpdateMode.Application;
                Qcontroller.BroadcastRequestToAllSensors(shutdownParams);
                shutdownParams.cmdCode = (uint)CommandCode.ExitUpgradeMode;
                Qcontroller.BroadcastRequestToAllSensors(shutdownParams);


                watcher.Stop();

                IList<int> lthreadKeys = new List<int>();
                lthreadKeys = sensorThreadList.Keys;

                // The loop spins on the Count of that Keys collection until it reaches 0 or the
                // pass counter reaches 2,000,000,000.
                while (lthreadKeys.Count != 0)
                {
                    if (testLoopCount++ >= 2000000000)
                        break;
                }
                // The thread list, and the sensor list when IsRendalorDeviceConnected is set, are
                // cleared and set to null. Any exception during closing is swallowed, and the
                // close is not cancelled.
                sensorThreadList.Clear();
                sensorThreadList = null;
                if (IsRendalorDeviceConnected)
                {
                    sensorList.Clear();
                    sensorList = null;
                }
            }
            catch { }
        }

        /* End Auto generated methods definition */
    }
}
