/*
 * Runs the whole life of one connected power sensor on its own worker thread, from opening the
 * link to tearing it down. The port string picks the sensor class, and the sensor is then reset,
 * identified and asked for its settings. assignDelegate claims display bits in channelVector,
 * which every later display update checks. The loop then runs while PS.IsAlive. Each pass either
 * serves one command that Qcontroller queued for PS.myID, or polls, reads and shows power on the
 * owned display, the multi-display view and the internal graph. Locals such as reply, gate, arm,
 * avgCount and currTime carry over between passes, while flags such as bSendManualCommand and
 * listInProgress are shared with the form and other threads.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Specialized;
using System.Management;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32.SafeHandles;

namespace USBPowerMeter {
    public partial class MainForm : System.Windows.Forms.Form {
	    //-----------------------------------------------------------------------------------
	    // There will be a new thread for every sensor connected. This function will be the
	    // entry for all the sensor threads. 
	    //-----------------------------------------------------------------------------------
        public void CreatePowerSensor18Thread(Object sensorInfo)
        {
            Label Linfo = new Label();
            // reply carries the latest text from the sensor between steps of a pass. The read
            // branch clears it to "" at its end, so a command reply can still be seen by the read
            // pass that follows it only through values like PS state, not through this variable.
            string reply = null;
            string[] elements = null;
            // averages is the text shown in the averages label. It is set at start-up from
            // GetAllSettings, changed by commands 13, 15 and the recall command, and repainted
            // whenever a display is assigned to this sensor. For example, nAverages 16 with manual
            // averaging gives "16 Avgs".
            string averages = "1 Avgs";
            object queuedCommand;
            // cmd holds the command being handled. It is replaced by each dequeued command and
            // also by new objects built for the forced return to standby (code 20 with value 3) in
            // the single, multi and timeout paths.
            cmdParam cmd = new cmdParam();
            // arm keeps the last arm mode this thread knows of. It comes from commands 20 and 47
            // or is forced to ARM_STANDBY by a firmware update. It is compared with
            // ctrlTriggerMenu.ARM_SINGLE and ARM_MULTI to decide when to return to standby, and
            // with ARM_STANDBY before the firmware updater may start.
            int arm = 0;
            // powerMode records the trigger source last set by command 19. Mode 0 turns polling
            // on, other values turn it off, and value 2 also hides the X trigger cursor.
            int powerMode = 0;
            // avgCount counts measurement replies received while armed for multiple triggers. It
            // is cleared by command 13 and again after the no-reply branch sends the sensor back
            // to standby once the count reaches PS.nAverages.
            int avgCount = 0;
            // gate is 0 for ungated reading and 1 for gated. It starts at 0 and is changed only by
            // command 1 and by the recall command, which derives it from PS.mode. Many main-label
            // and multi-display updates below happen only when it is 1.
            int gate = 0;
            // currTime marks the start of the current wait for a reply. It is reset after each
            // poll, received reply, successful zero, hold pass, standby buffer request and
            // timeout. The no-reply branch compares the time since then against PS.TimeOut.
            DateTime currTime = DateTime.Now;
            // validPowerValue is recomputed in every read pass from the text of reply. It then
            // decides whether the graph, list mode and the mode-0 number parsing use reply. The
            // gated and scope code can clear it again in the same pass.
            bool validPowerValue = false;
            // PS stays null if the cast or the constructor throws. For that reason the catch
            // blocks and the finally block test it for null before closing the connection or
            // removing entries keyed by it.
            PowerSensor18 PS = null;
            // GI is reused on every pass. Its GatePower text carries the last gated reading, and
            // its other fields are filled just before each UpdateInternalGraph call.
            graphDisplayInfo GI = new graphDisplayInfo();
            // settings is one object reused for all calls to UpdateMultipleDisplay. Fields not set
            // in a pass keep their earlier values, for example power from the last reading until a
            // command pass sets it to "".
            settingsParam settings = new settingsParam();
            // The finally block reads ft.sPort for the REMOVE call. If the cast of sensorInfo
            // fails, that call gets the sPort of this default instance instead.
            threadFlags ft = new threadFlags();

            //This allows us to access the two displays and the internal graph individually.
            BitVector32 channelVector = new BitVector32(0);
            // CreateMask chains give the masks 1, 2 and 4. Bit 1 means the sensor owns display 1,
            // bit 2 display 2, and bit 4 the internal graph. The names do not match those roles,
            // so go by these values.
            int channelMask = BitVector32.CreateMask();
            int HSR = BitVector32.CreateMask(channelMask);
            int Init = BitVector32.CreateMask(HSR);
            // zeroTime is the number of one-second steps in the zeroing countdown of command 44.
            // Each connection branch assigns it, so it always has a value before the loop starts.
            int zeroTime;
            // upgradeSerial stays "NONE" until a sensor reports a firmware version starting with
            // "UPDATE_ME". The loop then stores that sensor's serial here and compares it with
            // currentActiveSensorModel[1] on each later pass.
            string upgradeSerial = "NONE";
            bool upgradePending = false;

            // The outer try has no catch of its own. It exists so that the finally block runs
            // after any of the inner catches and after each early return.
            try {
                try {
                    // The cast throws InvalidCastException if the argument is not a threadFlags.
                    // That lands in the generic catch, which shows the connection error box.
                    ft = (threadFlags)sensorInfo;
                    //create the power sensor class matching the connection type
                    if (ft.sPort.Contains("COM")) {
                        // A port string containing "COM" selects the serial class, which uses a
                        // 20-second zero countdown.
                        zeroTime = 20;
                        PS = new PowerSensor18(ft.sPort);
                    }
                    else if (ft.sPort.Contains("PID_FF86")) {
                        // A port string containing "PID_FF86" selects the Gs class. For this class
                        // and the plain USB class, the device path is looked up in
                        // usbDevicePathList by the same key, and both use a 23-second countdown.
                        zeroTime = 23;
                        PS = new PowerSensor18Gs(usbDevicePathList[ft.sPort]);
                    }
                    else {
                        zeroTime = 23;
                        PS = new PowerSensor18Usb(usbDevicePathList[ft.sPort]);
                    }
                    // myID is set before any other call because the queue, the settings store and
                    // the thread list are all keyed by it, and the finally block removes those
                    // entries by the same id.
                    PS.myID = ft.sid;
                    PS.SerialConnectionOpen(1);
                    Thread.Sleep(25); //A brief pause so the ping and reset don't collide, don't want user to see this pause so it doesnt go in updatemainform
                    // Only the first reset is checked. An "ERROR" reply throws, so the outer catch
                    // shows the connection message and the finally block tears the sensor down.
                    if (PS.SendReset() == "ERROR") {
                        throw (new System.Exception());
                    }
                    // sensorList holds the sensor only while IsRendalorDeviceConnected is true.
                    // The finally block removes it under the same condition.
                    if (IsRendalorDeviceConnected) {
                        sensorList.Add(PS);
                    }
                    // After the start command, a second reset is sent, and its reply is not
                    // checked.
                    PS.SendStart();
                    PS.SendReset();
                    //Get the version ID of the attached sensor
                    String resetReply = PS.ReadIDN();

                    // The FPGA version read here ends up in PS.fpgaVersionNo. The tree node text
                    // below depends on whether that field is empty.
                    PS.ReadFPGA();
                    Thread.Sleep(1000);//A brief pause
                    //update the display
                    if (PS is PowerSensor18Gs) {
                        // For the Gs class, an "ERR" identity reply returns before the display is
                        // claimed. The finally block still runs and removes the port and thread
                        // entries.
                        if (resetReply != "ERR") {
                            // Every "WAIT" set during setup is matched by the "DONE" after the
                            // display labels are set, or by the "DONE" in the finally block if
                            // setup stops early.
                            UpdateMainForm("WAIT", "");
                        }
                        else {
                            return;
                        }
                    }
                    else {
                        UpdateMainForm("WAIT", "");
                    }

                    // This flag controls two things. It decides whether the step detect label is
                    // visible on the claimed display, and it is passed to GetAllSettings at
                    // start-up. The recall command passes false instead.
                    bool bHasDefaultStepDetectSensor = false;
                    // This model list appears four times in the method: here, in the display
                    // conversion, in the status decoding and in the firmware updater check. A
                    // model added to one place has to be added to all four.
                    if ((PS.modelNo == "MA24218A") || (PS.modelNo == "NI USB-5683") ||
                        (PS.modelNo == "MA24208A") || (PS.modelNo == "NI USB-5684") ||
                        (PS.modelNo == "MA24330A") || (PS.modelNo == "MA24331A") || (PS.modelNo == "MA24340A") || (PS.modelNo == "MA24341A") ||
                        (PS.modelNo == "MA24350A") || (PS.modelNo == "MA24351A")) {
                        bHasDefaultStepDetectSensor = true;
                    }
                    // Quick Solution for displaying the sampling rate
                    int temp_lsr=0,temp_lsa=0,temp_hsr=0,temp_hsa=0;
                    // The sampling parameters are read once at start-up and kept per model for
                    // display only.
                    PS.ReadSamplings(ref temp_lsr,ref temp_lsa,ref temp_hsr,ref temp_hsa);
                    // Only the model number is stored with the four sampling values. Two sensors
                    // of the same model therefore share one saved entry.
                    SaveSamplingParameters(PS.modelNo,temp_lsr,temp_lsa, temp_hsr, temp_hsa);


                    // The 100 ms pause comes before the tree node is added.
                    Thread.Sleep(100);
                    // With an empty FPGA version the tree shows only the firmware text. Otherwise
                    // it shows both joined by "@", so firmware text F and FPGA text G appear as
                    // "F@G".
                    if (PS.fpgaVersionNo == "") {
                        AddNodeToTreeList(Thread.CurrentThread.Name, PS.modelNo, PS.serialNo, PS.comPort, PS.firmwareVersionNo);
                    }
                    else {
                        AddNodeToTreeList(Thread.CurrentThread.Name, PS.modelNo, PS.serialNo, PS.comPort, PS.firmwareVersionNo + @"@" + PS.fpgaVersionNo);
                    }

                    //Code for adapting the sensor
                    try {
                        // A firmware version starting with "UPDATE_ME" keeps the sensor in standby
                        // and shows the update prompt. The loop below then skips all queued
                        // commands for it.
                        if (PS.firmwareVersionNo.StartsWith("UPDATE_ME")) {
                            // The prompt is written to display 1's main label, and arm is set to
                            // standby so that the firmware updater check at the end of each pass
                            // can start.
                            UpdateDigitalDisplay(digitalDisplay1.lblMain, "Update Firmware");
                            arm = ctrlTriggerMenu.ARM_STANDBY;
                        }
                    }
                    catch (Exception) { }
               
                    // The log line uses the thread name. The same name is used later to add and
                    // remove the tree node for this sensor.
                    LogForm.LogStatement(Thread.CurrentThread.Name + " started");


                    //read the averaging settings if the sensor was able to respond to these queries
                    if (PS.GetAllSettings(bHasDefaultStepDetectSensor) == "OK") {
                        // UpdateActiveSettings is keyed by myID. It runs before the averaging
                        // fields are read here, and the recall command calls it in the same order.
                        UpdateActiveSettings(PS.myID);
                        if (PS.iAutoAveragetype == 0) {
                            // Manual averaging (type 0) shows the count, so 16 averages gives "16
                            // Avgs". Any other type shows "AutoAvg".
                            averages = PS.nAverages.ToString() + @" Avgs";
                        }
                        else {
                            averages = @"AutoAvg";
                        }
                    }

                    //This delegate made it possible to obtain mutual exclusion and report the results back across thread/form boundaries.
                    channelVector = assignDelegate(channelVector);
                    // BitVector32.ToString prints all 32 bits inside "BitVector32{...}". A sensor
                    // granted display 1 and the internal graph logs a value ending in 101.
                    LogForm.LogStatement(Thread.CurrentThread.Name + ": " + channelVector.ToString());

                    // Display 1 is tested first. If both display bits were granted, only display 1
                    // gets these start-up labels, and the rest of the method also favours display
                    // 1 in its else-if chains.
                    if (channelVector[channelMask]) { //Display 1
                        UpdateDigitalDisplay(digitalDisplay1.lblComPort, PS.comPort);
                        UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: OFF");
                        UpdateDigitalDisplay(digitalDisplay1.lblZero, "Not Zeroed");
                        UpdateDigitalDisplay(digitalDisplay1.lblAverages, @"1 Avgs");
                        UpdateDigitalDisplay(digitalDisplay1.lblFrequency, "0.01 GHz");
                        UpdateDigitalDisplay(digitalDisplay1.lblOffset, @"Offset");
                        UpdateDigitalDisplay(digitalDisplay1.lblSensorModel, PS.modelNo);
                        UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber, PS.serialNo);
                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "");
                        UpdateDigitalDisplay(digitalDisplay1.lblWarnTop, "");
                        UpdateDigitalDisplay(digitalDisplay1.lblEnhMod, @"Enh Mod: OFF");

                        // The step detect label is shown only for the models in the list above and
                        // hidden for all others. Command 78 later makes it visible whatever the
                        // model.
                        if (bHasDefaultStepDetectSensor) { UpdateDigitalDisplayVisible(digitalDisplay1.lblStepDetect, true); }
                        else { UpdateDigitalDisplayVisible(digitalDisplay1.lblStepDetect, false); }
                    }
                    else if (channelVector[HSR]) { //Display 2
                        // Display 2 gets the same start-up labels as display 1 when it is the
                        // display this sensor owns.
                        UpdateDigitalDisplay(digitalDisplay2.lblComPort, PS.comPort);
                        UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                        UpdateDigitalDisplay(digitalDisplay2.lblZero, "Not Zeroed");
                        UpdateDigitalDisplay(digitalDisplay2.lblAverages, @"1 Avgs");
                        UpdateDigitalDisplay(digitalDisplay2.lblFrequency, "0.01 GHz");
                        UpdateDigitalDisplay(digitalDisplay2.lblOffset, @"Offset");
                        UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, PS.modelNo);
                        UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, PS.serialNo);
                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "");
                        UpdateDigitalDisplay(digitalDisplay2.lblWarnTop, "");
                        UpdateDigitalDisplay(digitalDisplay2.lblEnhMod, @"Enh Mod: OFF");
                        if (bHasDefaultStepDetectSensor) { UpdateDigitalDisplayVisible(digitalDisplay2.lblStepDetect, true); }
                        else { UpdateDigitalDisplayVisible(digitalDisplay2.lblStepDetect, false); }

                    }
                    // Setup is done. This "DONE" ends the "WAIT" started after the identity query.
                    UpdateMainForm("DONE", "");
                    // The loop runs until IsAlive is cleared, either by command 54 or by a
                    // list-mode GetMode timeout. Each pass handles either one queued command or
                    // one measurement step, never both.
                    while (PS.IsAlive) {
                        #region Thread Loop

                        // The model is captured at the top of the pass. The firmware updater check
                        // at the end of the pass uses this copy.
                        string sensorModel = PS.modelNo;
                        // One command is taken per pass. While firmware is pending, the command is
                        // still dequeued and then dropped.
                        queuedCommand = Qcontroller.DequeueFromMain(PS.myID);
                        // The manual command flag and its text are shared by all sensor threads.
                        // Whichever thread runs this check first sends the text to its own sensor.
                        if (bSendManualCommand) {
                            // The flag is cleared before the command is sent. The text is sent raw
                            // with SendCommand, one reply is read after 10 ms and logged, and then
                            // the text is cleared.
                            bSendManualCommand = false;
                            LogForm.LogStatement(sManualCommand);
                            PS.SendCommand(sManualCommand);
                            Thread.Sleep(10);
                            LogForm.LogStatement(PS.ReceiveReply());
                            sManualCommand = "";
                        }
                        // Code for detecting a firmware update request
                        if (currentActiveSensorModel[1].Trim() == upgradeSerial) {
                            if (upgradePending) {
                                UpdateDigitalDisplay(digitalDisplay1.lblMain, "Update Firmware");
                                arm = ctrlTriggerMenu.ARM_STANDBY;
                                // Reading the identity again refreshes firmwareVersionNo, so the
                                // StartsWith check just below sees the current firmware text on
                                // this same pass.
                                PS.ReadIDN();//force an update of the firmwareVersionNo 
                            }
                        }

                        if (PS.firmwareVersionNo.StartsWith("UPDATE_ME")) {
                            // While the version starts with "UPDATE_ME", neither the command
                            // branch nor the read branch runs. The sensor then takes no readings
                            // and each dequeued command is lost.
                            upgradePending = true;
                            upgradeSerial = PS.serialNo;
                        }
                        else if (queuedCommand != null) {
                            #region Process incoming command

                            // The cast throws InvalidCastException if the queue holds any other
                            // type. That exception reaches the generic catch, which shows the
                            // connection error box and ends the thread.
                            cmd = (cmdParam)queuedCommand;
                            // Command 54 ends the loop after the rest of this pass has run.
                            // Because it is not part of the else-if chain below, it also falls
                            // through to the generic handler in the final else.
                            if (cmd.cmdCode == 54u) {
                                // Turning off polling first means no new power request is sent
                                // during the last pass before the loop ends.
                                PS.requestPowerFlag = false;
                                PS.IsAlive = false;
                            }
                            if (cmd.cmdCode == 56u) {
                                // Command 56 waits with "WAIT" and ends with "DONE" on both
                                // success and failure, so the form never stays in the waiting
                                // state.
                                UpdateMainForm("WAIT", "");
                                // Command 56 is a delete. Success or failure is shown on whichever
                                // display this sensor owns and also sent to the multi-display
                                // view.
                                if (PS.CommandManager(cmd) == "OK") {
                                    if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Delete successful!");
                                    }
                                    else if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Delete successful!");
                                    }
                                    UpdateMultipleDisplayNotifications(PS.myID, "Delete successful!");
                                    UpdateMainForm("DONE", "");
                                }
                                else {
                                    if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Delete failed!");
                                    }
                                    else if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Delete failed!");
                                    }
                                    UpdateMultipleDisplayNotifications(PS.myID, "Delete failed!");
                                    UpdateMainForm("DONE", "");
                                }
                            }
                            else if (cmd.cmdCode == 2u) {
                                // Command 2 changes only messages here. The hold state itself is
                                // kept by the sensor object and is read later as PS.hold and
                                // ActiveSensorSettings.hold.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                    // For command 2, an integerParam of 1 means hold and any other
                                    // value means run.
                                    if (cmd.integerParam == 1) {
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Sensor put on hold");
                                        }
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Sensor put on hold!");
                                        }
                                        // The multi-display view gets the hold message whether or
                                        // not this sensor owns a display.
                                        UpdateMultipleDisplayNotifications(PS.myID, "Sensor put on hold!");
                                    }
                                    else {
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Sensor set to run!");
                                        }
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Sensor set to run!");
                                        }
                                        UpdateMultipleDisplayNotifications(PS.myID, "Sensor set to run!");
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 75u) {
                                // Command 75 loads a list. The list is marked idle first so that
                                // the receive path ignores data while loading. The start button is
                                // enabled only after a successful load.
                                listInProgress = false;
                                string inProgessMessage = "In progress...";
                                // The main label changes only when reading is gated (gate 1). In
                                // ungated mode the owned display keeps its last reading while the
                                // list loads.
                                if (channelVector[channelMask] && gate == 1) {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain, inProgessMessage);
                                    UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                }
                                else if (channelVector[HSR] && gate == 1) {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, inProgessMessage);
                                    UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                }

                                if (gate == 1) {
                                    settings.power = inProgessMessage;
                                    settings.gate = 0;
                                    UpdateMultipleDisplay(PS.myID, settings);
                                }

                                if (PS.CommandManager(cmd) != "OK") {
                                    // A failed load disables the list start button, so a list that
                                    // did not load cannot be started.
                                    ListStartBtnEn(false);
                                    string errorMessage = "Load List Error";
                                    if (channelVector[channelMask] && gate == 1) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMain, errorMessage);
                                        UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                    }
                                    else if (channelVector[HSR] && gate == 1) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMain, errorMessage);
                                        UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                    }
                                    if (gate == 1) {
                                        settings.power = errorMessage;
                                        settings.gate = 0;
                                        UpdateMultipleDisplay(PS.myID, settings);
                                    }
                                    // The error text stays on screen for three seconds before
                                    // "List Mode" replaces it. The whole sensor thread is blocked
                                    // during that time.
                                    Thread.Sleep(3000);
                                }
                                else {
                                    ListStartBtnEn(true);
                                }

                                // After either outcome the main label returns to "List Mode".
                                // After a failure this happens once the three-second pause has
                                // passed.
                                string messageString = "List Mode";
                                if (channelVector[channelMask] && gate == 1) {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain, messageString);
                                    UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                }
                                else if (channelVector[HSR] && gate == 1) {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, messageString);
                                    UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                }
                                if (gate == 1) {
                                    settings.power = messageString;
                                    settings.gate = 0;
                                    UpdateMultipleDisplay(PS.myID, settings);
                                }
                               
                            }
                            else if (cmd.cmdCode == 76u) {
                                // The start command shows "In progress..." before it is sent. The
                                // same text is shown later in list mode while listInProgress is
                                // true.
                                string  messageString = "In progress...";
                                if (channelVector[channelMask] && gate == 1) {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain, messageString);
                                    UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                }
                                else if (channelVector[HSR] && gate == 1) {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, messageString);
                                    UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                }
                                if (gate == 1) {
                                    settings.power = messageString;
                                    settings.gate = 0;
                                    UpdateMultipleDisplay(PS.myID, settings);
                                }
                                listInProgress = false;
                                // Command 76 starts a list. listInProgress is set only when the
                                // sensor does not answer "ERR", and that flag is what lets
                                // incoming data reach ListModeReceiveData.
                                string commandResult = PS.CommandManager(cmd);
                                // Had a problem setting the list
                                if (commandResult == "ERR") {
                                    // A start error shows "List Start Error" for three seconds.
                                    // The abort button stays hidden and listInProgress stays
                                    // false.
                                    messageString = "List Start Error";
                                    if (channelVector[channelMask] && gate == 1) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMain, messageString);
                                        UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                    }
                                    else if (channelVector[HSR] && gate == 1) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMain, messageString);
                                        UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                    }
                                    if (gate == 1) {
                                        settings.power = messageString;
                                        settings.gate = 0;
                                        UpdateMultipleDisplay(PS.myID, settings);
                                    }
                                    Thread.Sleep(3000);
                                }
                                else {
                                    // The abort button appears only after a start that did not
                                    // fail, and command 77 hides it again.
                                    ListAbortBtnVis(true);
                                    listInProgress = true;
                                }
                            }
                            else if (cmd.cmdCode == 77u) {
                                // Command 77 aborts a list. The abort button is hidden and the
                                // list marked idle whatever the reply is. The message and the
                                // setup menu refresh happen only on "OK".
                                string commandResult = PS.CommandManager(cmd);
                                ListAbortBtnVis(false);
                                listInProgress = false;
                                if (commandResult == "OK") {
                                    string messageString = "Aborted";
                                    if (channelVector[channelMask] && gate == 1) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMain, messageString);
                                        UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                    }
                                    else if (channelVector[HSR] && gate == 1) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMain, messageString);
                                        UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                    }
                                    if (gate == 1) {
                                        settings.power = messageString;
                                        settings.gate = 0;
                                        UpdateMultipleDisplay(PS.myID, settings);
                                    }
                                    // The setup menu handler is called directly with cmd as the
                                    // sender. The three-second pause keeps "Aborted" visible
                                    // before later passes can overwrite the main label.
                                    ctrlSetupMenu_UpgradeMainFormEvent(cmd, EventArgs.Empty);                                  
                                    Thread.Sleep(3000);
                                }
                            }

                            else if (cmd.cmdCode == 44u) {
                                // Command 44 zeroes the sensor. The countdown keeps the thread
                                // busy for zeroTime seconds, about 20 or 23, while the sensor
                                // works. The final result is read after the countdown.
                                if (PS.CommandManager(cmd) == "OK") {
                                    // When the zero command is accepted, one reply is read and
                                    // logged right away. The final result is read separately after
                                    // the countdown.
                                    reply = PS.ReceiveReply();
                                    LogForm.LogStatement("OK received: " + reply);
                                }
                                UpdateMainForm("WAIT", "");
                                // With zeroTime 20, the owned display counts from "Zeroing 20"
                                // down to "Zeroing 1", one step per second. No queued command is
                                // served during that time.
                                for (int i = zeroTime; i > 0; i--) {
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMain, "Zeroing " + i.ToString());
                                    }
                                    else if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMain, "Zeroing " + i.ToString());
                                    }
                                    // The multi-display view gets each countdown step even when
                                    // this sensor owns neither display.
                                    settings.power = "Zeroing " + i.ToString();
                                    UpdateMultipleDisplay(PS.myID, settings);
                                    Thread.Sleep(1000);
                                }
                                UpdateMainForm("DONE", "");
                                String zeroStatus = PS.ReceiveReply();
                                // The Gs class does not report the zero result in a reply. The
                                // result is taken from IsZeroed instead, where 1 means zeroed.
                                if (PS is PowerSensor18Gs) {
                                    PowerSensor18Gs pS18GsOP= (PowerSensor18Gs)PS;
                                    // IsZeroed returns 1 for a zeroed Gs sensor. Any other value,
                                    // including 0, is treated as a failed zero.
                                    int isSensorZeroed=pS18GsOP.IsZeroed();
                                    if (isSensorZeroed == 1)
                                        zeroStatus = "OK";
                                    else
                                        zeroStatus = "ERR";
                                }
                                LogForm.LogStatement(zeroStatus);
                                if (zeroStatus == "OK") {
                                    // Resetting currTime stops the trigger timeout below from
                                    // firing straight after the long countdown.
                                    currTime = DateTime.Now;
                                    // The owned display shows "Zeroed" and a success note. The
                                    // same note goes to the multi-display view whether or not a
                                    // display is owned.
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblZero, "Zeroed");
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Zero successful!");
                                    }
                                    else if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblZero, "Zeroed");
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Zero successful!");
                                    }
                                    UpdateMultipleDisplayNotifications(PS.myID, "Zero successful!");
                                }
                                else {
                                    // Only failure clears bZero here. Success leaves bZero to
                                    // whatever CommandManager set.
                                    PS.bZero = false;
                                    //Not zeroed
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblZero, "Not Zeroed");
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Zero failed!");
                                    }
                                    else if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblZero, "Not Zeroed");
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Zero failed!");
                                    }
                                    UpdateMultipleDisplayNotifications(PS.myID, "Zero failed!");
                                }
                                // "ARM" with the serial number is sent after both success and
                                // failure, so the trigger controls are refreshed either way.
                                UpdateMainForm("ARM", PS.serialNo);
                            }
                            else if (cmd.cmdCode == 19u) {
                                // Command 19 only changes polling and cursors after an "OK" reply.
                                // On failure powerMode keeps its old value.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                    // Command 19 sets the trigger source. Mode 0 is continuous, so
                                    // power is polled. Other modes wait for triggered data and
                                    // show the trigger cursors on the internal graph.
                                    powerMode = cmd.integerParam;
                                    //Continuous measurement
                                    if (powerMode == 0) {
                                        // Polling is turned on for continuous mode. The trigger
                                        // cursors are hidden only when the internal graph is
                                        // assigned (bit 4).
                                        PS.requestPowerFlag = true;
                                        if (channelVector[Init]) {
                                            UpdateCursorVisible(XTrigger, false);
                                            UpdateCursorVisible(YTrigger, false);
                                        }
                                    }
                                    else {
                                        PS.requestPowerFlag = false;
                                        if (channelVector[Init]) {
                                            UpdateCursorVisible(XTrigger, true);
                                            UpdateCursorVisible(YTrigger, true);
                                            // A negative trigger delay is drawn as a positive
                                            // cursor position. Zero or positive delay hides the
                                            // cursor.
                                            if (PS.trgdly < 0) {
                                                // A trigger delay of -0.002 places the Y cursor at
                                                // 0.002.
                                                UpdateGraphCursor(YTrigger, -1 * PS.trgdly);
                                                UpdateCursorVisible(YTrigger, true);
                                            }
                                            else {
                                                UpdateCursorVisible(YTrigger, false);
                                            }
                                            //Move the wavecursor to actual trigger level from sensor
                                            UpdateGraphCursor(XTrigger, ActiveSensorSettings.trglvl);
                                        }
                                    }
                                    //EXT trigger
                                    if (powerMode == 2) {
                                        UpdateCursorVisible(XTrigger, false);
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 23u) {
                                // Command 23 changes the trigger delay. On "OK" the Y cursor is
                                // redrawn from PS.trgdly using the same rule as command 19.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                    if (channelVector[Init]) {
                                        if (PS.trgdly < 0) {
                                            UpdateGraphCursor(YTrigger, -1 * PS.trgdly);
                                            UpdateCursorVisible(YTrigger, true);
                                        }
                                        else {
                                            UpdateCursorVisible(YTrigger, false);
                                        }
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 10u) {
                                // After an "OK" for command 10, all four gate and fence cursors
                                // are moved to the stored settings whenever gating is enabled
                                // (iGateEnable 1), even without the internal graph.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                    if (PS.iGateEnable == 1) {
                                        UpdateGraphCursor(cursorGateStart, ActiveSensorSettings.gatestart);
                                        UpdateGraphCursor(cursorGateEnd, ActiveSensorSettings.gateend);
                                        UpdateGraphCursor(cursorFenceStart, ActiveSensorSettings.fencestart);
                                        UpdateGraphCursor(cursorFenceEnd, ActiveSensorSettings.fenceend);
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 21u) {
                                if (PS.CommandManager(cmd) == "OK") {
                                    // With the internal graph assigned, a trigger level of -20 and
                                    // an offset of 3 place the cursor at -17.
                                    if (channelVector[Init]) {
                                        // The trigger level cursor includes the user offset so
                                        // that it lines up with offset-corrected traces.
                                        UpdateGraphCursor(XTrigger, (cmd.doubleParam + PS.dOffset));
                                    }
                                    LogForm.LogStatement("OK");
                                }
                            }
                            else if (cmd.cmdCode == 72u) {
                                // Command 72 has no display effect here. Only the "OK" reply is
                                // logged.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                }
                            }
                            else if (cmd.cmdCode == 33u) {
                                // The frequency text uses the default number format of the current
                                // culture, so 1.5 shows as "1.5 GHz", or with a comma on locales
                                // that use one.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblFrequency, cmd.doubleParam.ToString() + " GHz");
                                    }
                                    if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblFrequency, cmd.doubleParam.ToString() + " GHz");
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 15u) {
                                // Command 15 always sets the label text to "AutoAvg". The displays
                                // are updated only when integerParam is 1.
                                if (PS.CommandManager(cmd) == "OK") {
                                    // The label text is set even when integerParam is not 1, so a
                                    // later display assignment shows "AutoAvg".
                                    LogForm.LogStatement("OK");
                                    averages = @"AutoAvg";
                                    if (cmd.integerParam == 1) {
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblAverages, averages);
                                        }
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblAverages, averages);
                                        }
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 13u) {
                                // Command 13 sets manual averaging. A count of 64 gives "64 Avgs"
                                // on the owned display.
                                if (PS.CommandManager(cmd) == "OK") {
                                    averages = cmd.integerParam.ToString() + @" Avgs";
                                    LogForm.LogStatement("OK");
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblAverages, averages);
                                    }
                                    if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblAverages, averages);
                                    }
                                    // A new average count restarts the multi-trigger counter.
                                    avgCount = 0;
                                }
                            }
                            else if (cmd.cmdCode == 45u) {
                                // A doubleParam of 0 means logging off, and any other value means
                                // on. Any reply other than "OK" is taken as a file access failure
                                // and shows a message box.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                    if (cmd.doubleParam == 0) {
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: OFF");
                                        }
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                                        }
                                    }
                                    else {
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: ON");
                                        }
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: ON");
                                        }
                                    }
                                }
                                else {
                                    MessageBox.Show("Data logging could not start. File access denied!");
                                }
                            }
                            else if (cmd.cmdCode == 20u) {
                                // arm is updated only after an "OK" reply, so a rejected arm
                                // command leaves the thread's arm state as it was.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                    arm = cmd.integerParam;
                                    // For command 20, arm value 3 with an external trigger source
                                    // stops power polling. In gated mode the waveform is also
                                    // cleared so that no stale trace stays.
                                    if ((arm == 3) && (PS.trgsrc != 0)) {
                                        PS.requestPowerFlag = false;
                                        if ((gate == 1) && (PS.trgsrc != 0)) {
                                            waveForm.ClearData();
                                        }
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 47u) {
                                // Command 47 also sets arm from integerParam. With value 1 and the
                                // internal graph assigned, the gate and fence cursors are redrawn,
                                // and an exception there shows a message box instead of ending the
                                // thread.
                                if (PS.CommandManager(cmd) == "OK") {
                                    try {
                                        LogForm.LogStatement("OK");
                                        arm = cmd.integerParam;
                                        if ((cmd.integerParam == 1) && (channelVector[Init])) {
                                            UpdateGraphCursor(cursorGateStart, ActiveSensorSettings.gatestart);
                                            UpdateGraphCursor(cursorGateEnd, ActiveSensorSettings.gateend);
                                            UpdateGraphCursor(cursorFenceStart, ActiveSensorSettings.fencestart);
                                            UpdateGraphCursor(cursorFenceEnd, ActiveSensorSettings.fenceend);
                                        }
                                    }
                                    catch {
                                        MessageBox.Show("Exception - Cross thread graph");
                                    }
                                }
                            }
                            else if (cmd.cmdCode == PowerSensor.RECALL) {
                                // The recall command (40) is wrapped in "WAIT" and "DONE" on both
                                // outcomes.
                                UpdateMainForm("WAIT", "");

                                // Command 40 recalls a setup (integerParam above 0) or resets it
                                // (0). All settings are reread, and gate and polling are rebuilt
                                // from the sensor's new mode and trigger source.
                                if (PS.CommandManager(cmd) == "OK") {
                                    //Clear the serial port read buffer as there might be leftovers from previous commands.
                                    PS.CleanIncomingBuffer();
                                    // The 10 ms pause after flushing lets the port settle before
                                    // all settings are read again.
                                    Thread.Sleep(10);

                                    // The recall passes false to GetAllSettings whatever the
                                    // model. The reply replaces reply but is not checked here.
                                    reply = PS.GetAllSettings(false);
                                    // The channel monitor and power hunter grids are reset because
                                    // they were built for the settings that were in place before
                                    // the recall.
                                    grdGSGridView.ResetChannelMonitor();
                                    grdGSGridView.ResetPowerHunter();
                                    
                                    UpdateActiveSettings(PS.myID);
                                    if (PS.iAutoAveragetype == 0) {
                                        averages = PS.nAverages.ToString() + @" Avgs";
                                    }
                                    else {
                                        averages = @"AutoAvg";
                                    }
                                    // Mode 0 maps to ungated reading, and every other mode maps to
                                    // gated. For example, mode 1 sets gate to 1.
                                    if (PS.mode == 0) {
                                        gate = 0;
                                    }
                                    else {
                                        gate = 1;
                                    }

                                    // Trigger source 0 (continuous) turns polling on. Any other
                                    // source turns polling off and waits for triggered data
                                    // instead.
                                    if (PS.trgsrc == 0) {
                                        PS.requestPowerFlag = true;
                                    }
                                    else {
                                        PS.requestPowerFlag = false;
                                    }

                                    // integerParam 0 means a reset and shows "Reset successful!".
                                    // Any other value shows "Recall successful!".
                                    if (cmd.integerParam == 0) {
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Reset successful!");
                                        }
                                        else if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Reset successful!");
                                        }
                                        UpdateMultipleDisplayNotifications(PS.myID, "Reset successful!");
                                    }
                                    else {
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Recall successful!");
                                        }
                                        else if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Recall successful!");
                                        }
                                        UpdateMultipleDisplayNotifications(PS.myID, "Recall successful!");
                                    }
                                    // Re-queuing an assign command to this same sensor makes the
                                    // next pass repaint the owned display with the recalled
                                    // values. cmd is reused, so only its code changes.
                                    if (channelVector[channelMask]) {
                                        cmd.cmdCode = Display.ASSIGN_DISPLAY_1;
                                    }
                                    else if (channelVector[HSR]) {
                                        cmd.cmdCode = Display.ASSIGN_DISPLAY_2;
                                    }
                                    // When no display is owned, the code stays RECALL and nothing
                                    // is queued. That keeps the recall from being sent to the
                                    // sensor again in a loop.
                                    if (cmd.cmdCode != PowerSensor.RECALL)
                                        Qcontroller.EnqueueToSensor(PS.myID, cmd);
                                    // The apply control is disabled before "DONE" is sent, so the
                                    // recalled settings are not shown as unapplied changes.
                                    UpdateMainForm("DISABLE_APPLY", "");
                                    UpdateMainForm("DONE", "");
                                    
                                }
                                else {
                                    UpdateMainForm("DONE", "");
                                    // BeginInvoke runs the message box on the form's thread with
                                    // the form as owner. The sensor thread does not wait for it to
                                    // close.
                                    BeginInvoke((MethodInvoker)delegate { MessageBox.Show(this, "Setup not found!"); });
                                }
                            }
                            else if (cmd.cmdCode == 39u) {
                                // Command 39 saves a setup. Success is shown on the owned display
                                // and the multi-display view, and "ARM" refreshes the trigger
                                // controls. A failed save shows nothing.
                                if (PS.CommandManager(cmd) == "OK") {
                                    if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Save successful!");
                                    }
                                    else if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Save successful!");
                                    }
                                    UpdateMultipleDisplayNotifications(PS.myID, "Save successful!");                                    
                                    UpdateMainForm("ARM", PS.serialNo);
                                    LogForm.LogStatement("OK");
                                }
                            }
                            else if (cmd.cmdCode == 52u) {
                                // Command 52 puts the sensor into upgrade mode. The upgrade dialog
                                // opens only when a sensor is then found in that mode.
                                if (PS.CommandManager(cmd) == "OK") {
                                    //displays application reset message description
                                    displayUsbCableConnectionResetMessage();

                                    // Any exception during the upgrade search or the dialogs is
                                    // swallowed, so the sensor thread keeps running.
                                    try {
                                        // FindSensorsInUpgradeMode fills both paths. Only usbPath
                                        // is used afterwards.
                                        string usbPath = "";
                                        string usb_path2 = "";
                                        if (IsRendalorDeviceConnected == false) {
                                            // firmwareLoadInProgress is set before the search. It
                                            // is cleared only after the upgrade form has been
                                            // shown, so it stays set when no sensor path is found.
                                            firmwareLoadInProgress = true;
                                        }

                                        FindSensorsInUpgradeMode(ref usbPath, ref usb_path2);
                                        // Without the IsRendalorDeviceConnected flag, the dialog
                                        // needs both isSensorInUpgradeMode and a non-empty
                                        // usbPath.
                                        if (IsRendalorDeviceConnected == false && isSensorInUpgradeMode == true) {
                                            if (usbPath != "") {
                                                
                                                applicationResetMessage(true);
                                                ShowUpgradeFirmwareForm(usbPath);
                                                firmwareLoadInProgress = false;
                                            }
                                        }
                                        else if (IsRendalorDeviceConnected == true) {
                                            // The dialog is built with usbPath even though this
                                            // branch does not check whether it is empty.
                                            var frmUpgradeFirmwareForm = new UpgradeFirmwareForm(usbPath);
                                            foundSensorInUpgradeModeButton.Visible = false;
                                            // The wait gives the device time to come back in
                                            // upgrade mode before the dialog opens.
                                            Thread.Sleep(3 * 1000);
                                            // ShowDialog blocks this sensor thread until the
                                            // dialog closes, so no commands or readings are
                                            // handled meanwhile.
                                            frmUpgradeFirmwareForm.ShowDialog();
                                        }
                                    }
                                    catch (Exception) {
                                    }
                                }
                                else {
                                    // The failure box is shown only when the
                                    // IsRendalorDeviceConnected flag is false.
                                    if (IsRendalorDeviceConnected == false) {
                                        MessageBox.Show("Failed to set sensor in upgrade mode. Please try again");
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 31u) {
                                // Command 31 switches relative display. With an offset of 3 dB
                                // when it is turned on, dRelativeOffset becomes 3 and later
                                // readings are shown relative to that.
                                if (PS.CommandManager(cmd) == "OK") {
                                    if (cmd.integerParam == 1) {
                                        // Turning relative on takes the current offset as the
                                        // reference. Later readings show the difference from it.
                                        PS.dRelativeOffset = PS.dOffset;
                                        PS.bRelative = true;
                                    }
                                    else {
                                        PS.bRelative = false;
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 1u) {
                                // Command 1 sets gate from integerParam: 0 means ungated, and any
                                // other value means gated.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                    if (cmd.integerParam == 0) {
                                        // Command 1 with 0 switches to ungated reading. If the
                                        // sensor is on hold, the main text becomes "--", and only
                                        // display 1 gets that change.
                                        gate = 0;
                                        if (ActiveSensorSettings.hold) {
                                            if (channelVector[channelMask]) {
                                                UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Sensor put on hold");
                                            }
                                            if (channelVector[HSR]) {
                                                UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Sensor put on hold!");
                                            }
                                            UpdateMultipleDisplayNotifications(PS.myID, "Sensor put on hold!");
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, "--");
                                        }
                                    }
                                    else {
                                        gate = 1;
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 73u) {
                                // The enhancement state is stored in both settings and PS. Later
                                // display assignments and multi-display updates then show the same
                                // state.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                    settings.enhMod = cmd.integerParam;
                                    PS.enhMod = cmd.integerParam;
                                    //ENH Mod set to OFF
                                    if (cmd.integerParam == 0) {
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblEnhMod, "Enh Mod: OFF");
                                        }
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblEnhMod, "Enh Mod: OFF");
                                        }
                                    }
                                    //ENH Mod set to ON
                                    else {
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblEnhMod, "Enh Mod: ON");
                                        }
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblEnhMod, "Enh Mod: ON");
                                        }
                                    }
                                }
                            }
                            else if (cmd.cmdCode == 78u) {
                                // The step detect state is stored in settings and PS. The label is
                                // made visible in both cases, even for models whose label was
                                // hidden at start-up.
                                if (PS.CommandManager(cmd) == "OK") {
                                    LogForm.LogStatement("OK");
                                    settings.stepDetect = cmd.integerParam;
                                    PS.stepDetect = cmd.integerParam;
                                    //StepDetect set to OFF
                                    if (cmd.integerParam == 0) {
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblStepDetect, "Step Det: OFF");
                                            UpdateDigitalDisplayVisible(digitalDisplay1.lblStepDetect, true);
                                        }
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblStepDetect, "Step Det: OFF");
                                            UpdateDigitalDisplayVisible(digitalDisplay2.lblStepDetect, true);
                                        }

                                    }
                                    //StepDetect set to ON
                                    else
                                    {
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblStepDetect, "Step Det: ON");
                                            UpdateDigitalDisplayVisible(digitalDisplay1.lblStepDetect, true);
                                        }
                                        if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblStepDetect, "Step Det: ON");
                                            UpdateDigitalDisplayVisible(digitalDisplay2.lblStepDetect, true);
                                        }
                                    }
                                }
                            }
                            else if (cmd.cmdCode == Display.ASSIGN_DISPLAY_1) {
                                // Assigning a display repaints every label from the sensor's own
                                // state. It then takes display 1 and drops display 2, so a sensor
                                // owns at most one of them.
                                UpdateDigitalDisplay(digitalDisplay1.lblOffset, PS.dOffset.ToString(@"0.00") + @" dB");
                                // The labels are repainted from PS fields and the local averages
                                // text, so the new display shows this sensor's current state, not
                                // the previous owner's.
                                UpdateDigitalDisplay(digitalDisplay1.lblComPort, PS.comPort);
                                UpdateDigitalDisplay(digitalDisplay1.lblLogging, PS.bLogging ? "Log Data: ON" : "Log Data: OFF");
                                UpdateDigitalDisplay(digitalDisplay1.lblZero, PS.bZero ? "Zeroed" : "Not Zeroed");
                                UpdateDigitalDisplay(digitalDisplay1.lblAverages, averages);
                                UpdateDigitalDisplay(digitalDisplay1.lblFrequency, PS.dFreq.ToString() + @" GHz");
                                UpdateDigitalDisplay(digitalDisplay1.lblSensorModel, PS.modelNo);
                                UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber, PS.serialNo);
                                // The main label shows "--" until the next reading reaches this
                                // display.
                                UpdateDigitalDisplay(digitalDisplay1.lblMain, "--");
                                UpdateDigitalDisplay(digitalDisplay1.lblEnhMod, (PS.enhMod == 1) ? "Enh Mod: ON" : "Enh Mod: OFF");
                                if (PS.stepDetect == 1)
                                    UpdateDigitalDisplay(digitalDisplay1.lblStepDetect, "Step Det: ON");
                                else
                                    UpdateDigitalDisplay(digitalDisplay1.lblStepDetect, "Step Det: OFF");
                                
                                // The bits are set after the labels are painted. Later updates in
                                // this pass then go to display 1, and display 2 is no longer
                                // written by this thread.
                                channelVector[channelMask] = true;
                                channelVector[HSR] = false;
                            }
                            else if (cmd.cmdCode == Display.RELEASE_DISPLAY_1) {
                                // Releasing only clears the bit. The labels keep their text until
                                // another sensor repaints them.
                                channelVector[channelMask] = false;
                            }
                            else if (cmd.cmdCode == Display.ASSIGN_DISPLAY_2) {
                                UpdateDigitalDisplay(digitalDisplay2.lblOffset, PS.dOffset.ToString(@"0.00") + @" dB");
                                UpdateDigitalDisplay(digitalDisplay2.lblComPort, PS.comPort);
                                UpdateDigitalDisplay(digitalDisplay2.lblLogging, PS.bLogging ? "Log Data: ON" : "Log Data: OFF");
                                UpdateDigitalDisplay(digitalDisplay2.lblZero, PS.bZero ? "Zeroed" : "Not Zeroed");
                                UpdateDigitalDisplay(digitalDisplay2.lblAverages, averages);
                                UpdateDigitalDisplay(digitalDisplay2.lblFrequency, PS.dFreq.ToString() + @" GHz");
                                UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, PS.modelNo);
                                UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, PS.serialNo);
                                UpdateDigitalDisplay(digitalDisplay2.lblMain, "--");
                                UpdateDigitalDisplay(digitalDisplay2.lblEnhMod, (PS.enhMod == 1) ? "Enh Mod: ON" : "Enh Mod: OFF");
                                if (PS.stepDetect == 1)
                                    UpdateDigitalDisplay(digitalDisplay2.lblStepDetect, "Step Det: ON");
                                else
                                    UpdateDigitalDisplay(digitalDisplay2.lblStepDetect, "Step Det: OFF");
                                
                                
                                channelVector[HSR] = true;
                                channelVector[channelMask] = false;
                            }
                            else if (cmd.cmdCode == Display.RELEASE_DISPLAY_2) {
                                // As with display 1, releasing display 2 clears only the ownership
                                // bit.
                                channelVector[HSR] = false;
                            }
                            else if (cmd.cmdCode == Display.RELEASE_INTERNAL_GRAPH) {
                                // The full buffer is requested only while the internal graph is
                                // assigned, and is switched off when the graph is released.
                                PS.SetFullBuffer(0);
                                // Turning off the full buffer before clearing the graph bit means
                                // the sensor stops sending full buffers once the graph is no
                                // longer drawn.
                                channelVector[Init] = false;
                            }
                            else if (cmd.cmdCode == Display.ASSIGN_INTERNAL_GRAPH) {
                                // The full buffer is switched on before the graph bit is set, so
                                // data for the graph is requested from the moment drawing starts.
                                PS.SetFullBuffer(1);
                                channelVector[Init] = true;
                            }
                            else {
                                // Any code not handled above goes straight to CommandManager.
                                // "ERR" and "A_ERR" show a warning box, and every reply is logged.
                                reply = PS.CommandManager(cmd);
                                // "ERR" is a general failure and "A_ERR" means no answer in time.
                                // Other replies, including "OK", only go to the log.
                                if (reply == "ERR") {
                                    MessageBox.Show(this, "Command failed! Check log for details.", "Command error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                else if (reply == "A_ERR") {
                                    MessageBox.Show(this, "Command failed! Sensor did not respond in time.", "Command error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }

                                LogForm.LogStatement(reply);
                            }//cmdCode Sequential if block
                            #endregion Process incoming command
                            // Update the display
                            settings.freq = PS.dFreq;
                            // Auto averaging (type 1) is sent to the multi-display view as 0
                            // averages. Manual averaging sends the count.
                            if (PS.iAutoAveragetype == 1) {
                                settings.averages = 0;
                            }
                            else {
                                settings.averages = PS.nAverages;
                            }
                            settings.model = PS.modelNo;
                            settings.port = PS.comPort;
                            settings.serial = PS.serialNo;
                            settings.offset = PS.dOffset;
                            settings.zero = PS.bZero;
                            settings.datalog = PS.bLogging;
                            // After a command pass, the multi-display power text is cleared until
                            // the next reading fills it.
                            settings.power = "";
                            settings.enhMod = PS.enhMod;
                            settings.stepDetect = PS.stepDetect;
                            // Mode 2 with gating enabled gives gate 1, and mode 0 gives 2. Mode 1,
                            // or mode 2 without gating, gives 0.
                            if ((PS.mode == 2) && (PS.iGateEnable == 1)) {
                                settings.gate = 1;
                            }
                            else if (PS.mode == 0) {
                                settings.gate = 2;
                            }
                            else {
                                settings.gate = 0;
                            }
                            UpdateMultipleDisplay(PS.myID, settings);
                        }//End of valid command block
                        else {
                            #region Read & Update Sensor power
                            // The read path fills the same settings fields as the command path
                            // before any reading is parsed, so each multi-display update in this
                            // pass carries current values.
                            settings.freq = PS.dFreq;
                            if (PS.iAutoAveragetype == 1) {
                                settings.averages = 0;
                            }
                            else {
                                settings.averages = PS.nAverages;
                            }
                            settings.model = PS.modelNo;
                            settings.port = PS.comPort;
                            settings.serial = PS.serialNo;
                            settings.offset = PS.dOffset;
                            settings.zero = PS.bZero;
                            settings.datalog = PS.bLogging;
                            settings.enhMod = PS.enhMod;
                            settings.stepDetect = PS.stepDetect;

                            if ((PS.mode == 2) && (PS.iGateEnable == 1)) {
                                settings.gate = 1;
                            }
                            else if (PS.mode == 0) {
                                settings.gate = 2;
                            }
                            else {
                                // Here any mode other than 0 or gated 2 maps to gate 1. The
                                // command path above maps that same case to 0.
                                settings.gate = 1;
                            }

                            #region Request Power
                            //because we want to always display the offset value the Offset display is done at the end of this function
                            if (PS.requestPowerFlag) {
                                // While held in ungated mode, no read is made. The short sleep and
                                // continue skip the rest of the pass, including the firmware
                                // check.
                                if ((gate == 0) && (PS.hold)) {
                                    // The 40 ms pause limits the hold loop, and resetting currTime
                                    // keeps the trigger timeout from firing as soon as hold ends.
                                    Thread.Sleep(40);
                                    currTime = DateTime.Now;
                                    continue;
                                }
                                if (gate == 0) {
                                    // In ungated reading, RequestPower returns the reading
                                    // directly as reply, so the read branch is not needed for this
                                    // pass.
                                    reply = PS.RequestPower();
                                }
                                else if (gate == 1) {
                                    //gs sensor stop calc gate value.
                                    if (PS is PowerSensor18Gs) {
                                        // A Gs sensor in gated reading is not polled, and reply
                                        // becomes "".
                                        reply = "";
                                    }
                                    //Continuous Gated averaging                                    
                                    else if ((!channelVector[Init]) && (PS.iGateEnable == 1) && (PS.mode == 2)) {
                                        // Without the internal graph, a gated average in mode 2 is
                                        // read as a single value and sent straight to the
                                        // multi-display view. reply is set to "", so the rest of
                                        // the pass treats it as no reading.
                                        settings.power = PS.RequestGateValue() + " dBm";
                                        settings.gate = 1;
                                        UpdateMultipleDisplay(PS.myID, settings);
                                        reply = "";
                                    }
                                    else {
                                        // Without the graph, mode 1 or gating off reads nothing.
                                        // In all other cases a buffer is requested, and its data
                                        // is taken from reply later in this pass.
                                        if ((!channelVector[Init]) && ((PS.mode == 1) || (PS.iGateEnable == 0))) {
                                            reply = "";
                                        }
                                        else {
                                            reply = PS.RequestBuffer();
                                        }
                                    }
                                }
                                //we are done, update the timer for our next read;
                                currTime = DateTime.Now;
                            }//Power FLAG
                            #endregion Request Power
                            #region Read Power
                            else {
                                //read was requested does it have a response waiting                               
                                if (PS.CheckInputBuffer()) {
                                    // Any exception while a reply is received and decoded is
                                    // caught below. The pass is then restarted without the display
                                    // and graph steps.
                                    try {

                                        // reset read timeout counter
                                        currTime = DateTime.Now;
                                        //it does
                                        reply = PS.ReceiveReply();
                                        // The port is flushed right after the first reply, so any
                                        // further data already waiting is dropped and the next
                                        // read starts clean.
                                        PS.CleanIncomingBuffer();                                       
                                        if (PS.mode != ctrlSetupMenu.LIST_MODE) {
                                            // An empty reply makes reply[0] throw
                                            // IndexOutOfRangeException. The catch below logs "Bad
                                            // input to graph" and restarts the loop.
                                            if (reply[0] == 'e') {
                                                reply = reply.TrimStart(new Char[] { 'e' });
                                                elements =  reply.Split(new Char[] { '$' });
                                                // A reply that starts with 'e' carries a status word
                                                // before the first '$'. For "e3$-12.5", status
                                                // becomes 3 and reply keeps "$-12.5" onward, with
                                                // the '$' kept. Int16.Parse throws FormatException
                                                // on a non-numeric prefix, and the outer catch for
                                                // that ends the sensor thread.
                                                PS.status = Int16.Parse(elements[0]);
                                                reply = reply.Substring(reply.IndexOf(@"$"));
                                            }
                                            else {
                                                // A reply without the 'e' prefix sets status to 0,
                                                // and that clears the warning text later in the
                                                // pass.
                                                PS.status = 0;
                                            }
                                            
                                            // Single arm goes back to standby (command 20, value
                                            // 3) after the first reply that is not a plain "OK".
                                            if (arm == ctrlTriggerMenu.ARM_SINGLE) {
                                                // "OK" is the reply to a command and does not count
                                                // as a trigger. Any other reply sends a standby
                                                // command and refreshes the trigger controls.
                                                if (reply != "OK") {
                                                    //back to standby after the first trigger
                                                    cmd = new cmdParam();
                                                    cmd.cmdCode = 20u;
                                                    cmd.integerParam = 3;
                                                    PS.CommandManager(cmd);
                                                    UpdateMainForm("ARM", PS.serialNo);
                                                }
                                            }
                                            //Multiple Average Triggering
                                            if (arm == ctrlTriggerMenu.ARM_MULTI) {
                                                // With averaging type 1, multi arm stops after one
                                                // reply. Otherwise each reply is counted, and the
                                                // no-reply branch stops once nAverages replies have
                                                // arrived.
                                                if ((reply != "OK") && (PS.iAveragetype == 1)) {
                                                    cmd = new cmdParam();
                                                    cmd.cmdCode = 20u;
                                                    cmd.integerParam = 3;
                                                    PS.CommandManager(cmd);
                                                    UpdateMainForm("ARM", PS.serialNo);
                                                }
                                                else if (reply != "OK") {
                                                    // Each measurement reply in multi arm (with
                                                    // averaging type other than 1) adds one to avgCount.
                                                    avgCount++;
                                                }
                                            }
                                        }
                                    }
                                    catch {
                                        // continue skips the rest of the pass, including the
                                        // firmware check and the 2 ms sleep.
                                        LogForm.LogStatement("Bad input to graph");
                                        continue;
                                    }
                                }
                                //No response to our read request
                                else {
                                    // List mode is skipped here. It has its own status check
                                    // further down.
                                    if (PS.mode != ctrlSetupMenu.LIST_MODE) {
                                        //Retrieve elapsed time since power has been requested
                                        TimeSpan span = DateTime.Now - currTime;
                                        //If we have averaged to the point we need to for multi write
                                        if ((arm == ctrlTriggerMenu.ARM_MULTI) && (avgCount >= PS.nAverages)) {
                                            cmd = new cmdParam();
                                            cmd.cmdCode = 20u;
                                            cmd.integerParam = 3;
                                            PS.CommandManager(cmd);
                                            UpdateMainForm("ARM", PS.serialNo);
                                            avgCount = 0;
                                        }
                                        // have we timed out
                                        if ((span.TotalSeconds > PS.TimeOut) && (PS.iArmtyp != ctrlTriggerMenu.ARM_STANDBY) && (PS.trgsrc != 0)) {
                                            if (channelVector[channelMask] && gate != 0) {
                                                UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Trigger time out!");
                                            }
                                            else if (channelVector[HSR] && (gate != 0)) {
                                                UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Trigger time out!");
                                            }
                                            if (gate != 0) {
                                                UpdateMultipleDisplayNotifications(PS.myID, "Trigger time out");
                                            }
                                            // have travelled well past timeout period while armed
                                            cmd = new cmdParam();
                                            cmd.cmdCode = 20u;
                                            cmd.integerParam = 3;
                                            PS.CommandManager(cmd);
                                            // "TIMEOUT" is sent before "ARM", so the form first
                                            // hears of the timeout and then refreshes the trigger
                                            // controls.
                                            UpdateMainForm("TIMEOUT", PS.serialNo);
                                            UpdateMainForm("ARM", PS.serialNo);
                                            currTime = DateTime.Now;
                                        }
                                        // Each wait without data sleeps 10 ms and then forces a
                                        // garbage collection across all generations.
                                        Thread.Sleep(10);
                                        GC.Collect();
                                    }
                                }
                            }
                            #endregion Read Power                          
                            #region Operation Exceptions 
                            // In standby with an external trigger, a buffer is requested on every
                            // pass outside list mode.
                            if ((PS.iArmtyp == ctrlTriggerMenu.ARM_STANDBY) && (PS.trgsrc != 0) && (PS.mode != ctrlSetupMenu.LIST_MODE)) {
                                // The buffer reply is not read here. It arrives through
                                // CheckInputBuffer on a later pass, and currTime restarts the
                                // timeout clock.
                                PS.RequestBuffer();
                                currTime = DateTime.Now;
                            }
                            // Any reply containing "OK", "Aborted!", an error word or nothing at
                            // all is treated as a command echo, not a measurement. Only other text
                            // reaches the graph and the number parsing below.
                            if (reply == "ERR" || reply == "" ||
                                reply == "TIMED_OUT" || reply.IndexOf("Aborted!") >= 0 ||
                                reply.IndexOf("OK") >= 0) {
                                validPowerValue = false;
                            }
                            else {
                                validPowerValue = true;
                            }
                            #endregion Operation Exceptions
                            #region Measurement Modes
                            #region Channel Monitor using PowerHunter Sensor
                            // A Gs sensor in mode 2 runs the channel monitor instead of the gate
                            // and scope displays. It steps through the grid frequencies and writes
                            // one power value per row.
                            if ((PS is PowerSensor18Gs) && (PS.mode == 2)) {
                                // The label text depends on powerMode: 1 shows "Channel power", 0
                                // shows "CW max", and any other value keeps the default "CW max".
                                string sMaxPower = "CW max";
                                if (ActiveSensorSettings.powerMode == 1)
                                    sMaxPower = "Channel power";
                                else if (ActiveSensorSettings.powerMode == 0)
                                    sMaxPower = "CW max";
                                if(channelVector[channelMask]) {                                   
                                    // The label text is checked first, so "DONE" is sent and the
                                    // main label set only once, when channel monitor starts.
                                    if (digitalDisplay1.lblMain.Text != "Channel Monitor" ) {
                                        UpdateMainForm("DONE", "");
                                        UpdateDigitalDisplay(digitalDisplay1.lblMain, "Channel Monitor");
                                    }
                                    UpdateDigitalDisplay(digitalDisplay1.lblGate, sMaxPower);
                                } 
                                else if (channelVector[HSR]) {
                                    if (digitalDisplay2.lblMain.Text != "Channel Monitor") {
                                        UpdateMainForm("DONE", "");
                                        UpdateDigitalDisplay(digitalDisplay2.lblMain, "Channel Monitor");
                                    }
                                    UpdateDigitalDisplay(digitalDisplay2.lblGate, sMaxPower);
                                }
                                settings.power = "Channel Monitor";
                                settings.gate = 0;
                                UpdateMultipleDisplay(PS.myID, settings);
                                // The identity query here doubles as a connection check. "ERR"
                                // closes the port and returns, and the finally block then releases
                                // the display.
                                string sfbCheckResult = PS.ReadIDN();
                                
                                // On "ERR" the display is reset, the port closed and the method
                                // left. The finally block then removes the port, queue, settings
                                // and tree entries.
                                if(sfbCheckResult == "ERR") {
                                    UpdateMainForm("DONE", "");
                                    if(null !=PS) {
                                        if (PS is PowerSensor18Gs) {
                                            ResetDisplay();
                                        }
                                        PS.SerialConnectionClose();
                                    }
                                    return;
                                }
                                // The grid is skipped while its editor is open or when it has no
                                // table. The table is fetched again for each row and for its row
                                // count.
                                if(!grdGSGridView.UIEditMode && null != grdGSGridView.GetChannelMonitorTableData()) {
                                    for(int gridRow = 0; gridRow < grdGSGridView.GetChannelMonitorTableData().Count; gridRow++) {
                                        string frequencyString = grdGSGridView.GetChannelMonitorTableData()[gridRow].freq;
                                        if(frequencyString != "-") {
                                            // Grid frequencies are parsed in the current culture,
                                            // and "-" marks an unset row. A bad entry throws
                                            // FormatException, which ends the sensor thread.
                                            double frequency = Double.Parse(frequencyString);
                                            // The sensor is tuned to the row's frequency first.
                                            // Power is read only when SetFrequency replies "OK";
                                            // otherwise the row is skipped.
                                            string rvRes = PS.SetFrequency(frequency);
                                            if(rvRes == "OK") {
                                                // This loop always runs exactly once. It is there so
                                                // that the checks can leave early with break.
                                                while(true) {
                                                    double power = ((PowerSensor18Gs) PS).GetPWR();
                                                    if(grdGSGridView.UIEditMode) {
                                                        // Channel monitor is being edited
                                                        break;
                                                    }
                                                    if(PS.mode == 2) {
                                                        // A power of exactly 0 is taken as not ready. The row
                                                        // is left as it is and read again on the next sweep.
                                                        if(0 == power)
                                                            break;
                                                        grdGSGridView.UpdatePowerInChannelMonitorTable(power , gridRow);
                                                    }
                                                    break;
                                                }
                                                // A grid edit or a mode change stops the sweep early
                                                // so that the new settings take effect on the next
                                                // pass.
                                                if((grdGSGridView.UIEditMode) ||(PS.mode != 2)) {
                                                    break;
                                                }
                                            } // set freq
                                        } // not set check
                                        // A mode change seen after any row ends the sweep,
                                        // including rows marked "-".
                                        if(PS.mode != 2) {
                                            break;
                                        }
                                    }
                                }

                                // The grid display is refreshed once per sweep, after all rows
                                // have been visited.
                                grdGSGridView.UpdateChannelMonitorGridDisplay();
                            }   // Power sensor type GS
                            #endregion
                            else {
                                #region Gated Average Power Measurements
                                // The gated average needs three things: gating enabled, a reply
                                // that passed the validity test and mode 2.
                                if ((PS.iGateEnable == 1) && (validPowerValue) && (PS.mode == 2)) {
                                    try {
                                        // In power mode
                                        if(PS.iFullBuffer == 0){
                                            elements = reply.Split(new Char[]{','});
                                            double power = double.Parse(elements[1]);
                                            //Convert the sensors linear output to dB
                                            if (power == 0) {
                                                GI.GatePower = "--.--";
                                            } else {
                                                // The gate value arrives in linear units and is
                                                // turned into dB with 10*log10. A reading of 0.001
                                                // gives -30.00 before the offset is added. Zero is
                                                // shown as "--.--" because log10(0) is negative
                                                // infinity.
                                                power = 10 * Math.Log10(Math.Abs(power));
                                                double displayPower = power + PS.dOffset;
                                                GI.GatePower = displayPower.ToString("0.00") +" dBm";
                                            }
                                            // The reply is marked invalid after use, so it is not
                                            // drawn on the graph as a trace.
                                            validPowerValue = false;
                                        } else {
                                            // In bitmap mode with gate-ON
                                            string bitmapReply;
                                            // A bitmap reply ends with "$" followed by one
                                            // separator and the gate value. The value starts two
                                            // characters after the last '$', and reply is cut to
                                            // end at that '$'.
                                            bitmapReply = reply.Substring(reply.LastIndexOf("$") + 2);
                                            // For "$abc$,0.5" the last '$' is at index 4. The gate
                                            // text becomes "0.5" and reply becomes "$abc$".
                                            reply = reply.Remove(reply.LastIndexOf("$") + 1);
                                            // After trimming, a valid buffer must start with '$'.
                                            // Anything else is taken as mangled, and the port is
                                            // flushed so the next read starts aligned.
                                            if( (reply != "") && (reply[0] != '$')) {
                                                // Bitmap data is mangled: Clean up the port
                                                PS.CleanIncomingBuffer();
                                                reply = "";
                                                validPowerValue = false;
                                            }
                                            // The sensor always sends '.' as the decimal point. It
                                            // is swapped for the current culture's separator so
                                            // that Double.Parse accepts it on locales that use a
                                            // comma.
                                            bitmapReply = bitmapReply.Replace(@".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                                            if(Double.Parse(bitmapReply) == 0) {
                                                GI.GatePower = "--.--";
                                            } else {
                                                double power = 10 * Math.Log10(Math.Abs(Double.Parse(bitmapReply)));
                                                double displayPower = power + PS.dOffset;
                                                GI.GatePower = displayPower.ToString("0.00") + " dBm";
                                            }
                                        }
                                        // The owned display gets the gated average only in gated
                                        // reading with the internal graph assigned. The
                                        // multi-display view gets it whenever gate is 1.
                                        if ((channelVector[channelMask]) && ((gate == 1) && (channelVector[Init]))) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, GI.GatePower);
                                            UpdateDigitalDisplay(digitalDisplay1.lblGate, "Gated Average Power");
                                        }
                                        else if ((channelVector[HSR]) && ((gate == 1) && (channelVector[Init]))) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, GI.GatePower);
                                            UpdateDigitalDisplay(digitalDisplay2.lblGate, "Gated Average Power");
                                        }
                                        if (gate == 1) {
                                            settings.power = GI.GatePower;
                                            settings.gate = 1;
                                            UpdateMultipleDisplay(PS.myID, settings);
                                        }
                                    }
                                    catch {
                                    }
                                }
                                #endregion Gated Average Power Measurements
                                #region Scope Mode
                                else if ((PS.iGateEnable != 1) && (PS.mode == 2)) {
                                    // Scope mode means mode 2 with gating off. Parse and index
                                    // errors here are caught and ignored, so the pass continues.
                                    try {
                                        // In scope mode, a reply not starting with '$' is a
                                        // command answer and is flushed. Scope traces themselves
                                        // go only to the graph.
                                        if ((reply != "") && (reply[0] != '$') && (PS.mode != 0)) {
                                            // could be a reply to a command - discard.
                                            PS.CleanIncomingBuffer();
                                            reply = "";
                                            validPowerValue = false;
                                        }
                                        // The gate text is cleared only while the graph is
                                        // assigned, so the graph does not show a stale gated
                                        // value.
                                        if (channelVector[Init]) {
                                            GI.GatePower = "";
                                        }
                                        if ((channelVector[channelMask]) && (gate == 1)) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, "Scope Mode");
                                            UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                        }
                                        else if ((channelVector[HSR]) && (gate == 1)) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, "Scope Mode");
                                            UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                        }
                                        if (gate == 1) {
                                            settings.gate = 0;
                                            settings.power = "Scope Mode";
                                            UpdateMultipleDisplay(PS.myID, settings);
                                        }
                                    }
                                    catch {
                                    }
                                }
                                #endregion
                                #region Slot
                                else if (PS.mode == 1) {
                                    // in the powerhunter mode refresh the selected channel and find relative CW power
                                    try {
                                        // A Gs sensor in mode 1 is checked with an identity query
                                        // on every pass. "ERR" resets the display, closes the port
                                        // and ends the thread through the finally block.
                                        if (PS != null && PS is PowerSensor18Gs) {
                                            string sfbCheckResult = PS.ReadIDN();
                                            if (sfbCheckResult == "ERR") {
                                                UpdateMainForm("DONE", "");
                                                ResetDisplay();
                                                PS.SerialConnectionClose();
                                                return;
                                            }
                                        }
                                        if ((reply != "") && (reply[0] != '$')) {
                                            // could be a reply to a command - discard.
                                            PS.CleanIncomingBuffer();
                                            reply = "";
                                            validPowerValue = false;
                                        }
                                        GI.GatePower = "";
                                        // For a Gs sensor each pass waits one second, updates the
                                        // peak and redraws the power hunter grid.
                                        if (PS is PowerSensor18Gs) {
                                            // The Gs power hunter refreshes at most about once a
                                            // second.
                                            Thread.Sleep(1000);
                                            PowerSensor18Gs pS18Gs = (PowerSensor18Gs)PS;
                                            pS18Gs.UpdatePeak();
                                            grdGSGridView.UpdatePowerHunterGridDisplay();
                                        }

                                        // A Gs sensor shows "Power Hunter" on its display whatever
                                        // gate is. Other sensors show "Slot Mode" only when
                                        // reading is gated.
                                        if ((channelVector[channelMask]) && (PS is PowerSensor18Gs)) {
                                            if (digitalDisplay1.lblMain.Text != "Power Hunter") {
                                                UpdateMainForm("DONE", "");
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, "Power Hunter");
                                            }
                                            UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                         }
                                        else if ((channelVector[HSR]) && (PS is PowerSensor18Gs)) {
                                            if (digitalDisplay2.lblMain.Text != "Power Hunter") {
                                                UpdateMainForm("DONE", "");
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, "Power Hunter");
                                            }
                                            UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                        }
                                        else if ((channelVector[channelMask]) && (gate == 1)) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, "Slot Mode");
                                            UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                        }
                                        else if ((channelVector[HSR]) && (gate == 1)) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, "Slot Mode");
                                            UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                        }

                                        if (PS is PowerSensor18Gs) {
                                            settings.power = "Power Hunter";
                                            settings.gate = 0;
                                            UpdateMultipleDisplay(PS.myID, settings);
                                        }
                                        else if (gate == 1) {
                                            settings.power = "Slot Mode";
                                            settings.gate = 0;
                                            UpdateMultipleDisplay(PS.myID, settings);
                                        }
                                    }
                                    catch {
                                        // An exception in slot handling shows a message box, and
                                        // the loop then goes on.
                                        MessageBox.Show("Empty string passed!");
                                    }//try
                                }//slot mode
                                #endregion
                                #region List
                                else if (PS.mode == ctrlSetupMenu.LIST_MODE) {
                                    // During a list run, data handling belongs to PS. The display
                                    // only shows whether a list is in progress.
                                    string listBufferStatus = listInProgress ? "In progress..." : "List Mode";
                                    // at the moment, PS manages the data flow in case of a list read, so we just need to
                                    // forward a message stating the list status to the display
                                    try {
                                        // List mode does not show a gate value, so GI.GatePower is
                                        // cleared.
                                        GI.GatePower = "";
                                        if ((channelVector[channelMask]) && (gate == 1)) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, listBufferStatus);
                                            UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                        }
                                        else if ((channelVector[HSR]) && (gate == 1)) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, listBufferStatus);
                                            UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                        }
                                        if (gate == 1) {
                                            settings.power = listBufferStatus;
                                            settings.gate = 0;
                                            UpdateMultipleDisplay(PS.myID, settings);
                                        }
                                    }
                                    catch {
                                        MessageBox.Show("Empty string passed!");
                                    }//try
                                }
                                #endregion
                            }
                            #endregion Measurement Modes
                            #region GRAPH
                            // Points go to the graph only while this sensor owns it (bit 4) and
                            // the reply passed the validity test.
                            if (channelVector[Init]) {
                                //add valid points to the graph
                                if (validPowerValue) {                                    
                                    // List-mode data reaches the graph only for a PowerSensor18Gs
                                    // in mode 0. List readings go to ListModeReceiveData below
                                    // instead.
                                    if((PS.mode != ctrlSetupMenu.LIST_MODE) || (PS is PowerSensor18Gs && PS.mode == 0)) {
                                        // GI is filled with the reading, its mode, the offset, and
                                        // the scope point count and period before being drawn.
                                        GI.mode = PS.mode;
                                        GI.stringParam = reply;
                                        // The relative reference is subtracted only in mode 0.
                                        // Other modes plot against the plain offset.
                                        GI.Offset = ((PS.bRelative) && (PS.mode == 0)?
                                                        (PS.dOffset - PS.dRelativeOffset  ): PS.dOffset);
                                        GI.bRelative = PS.bRelative;
                                        GI.points = PS.NoOfPoints;
                                        GI.period = PS.dblScopePeriod;
                                        // UpdateInternalGraph gets the raw reply text in
                                        // stringParam and parses it according to GI.mode.
                                        UpdateInternalGraph(GI);
                                    }
                                }
                            }
                            #endregion Graph Logic
                            #region ListMode
                            // List data is forwarded only while a list runs and the reply looked
                            // like a measurement.
                            if ((PS.mode == ctrlSetupMenu.LIST_MODE) && listInProgress && (validPowerValue != false)) {
                                // Each list reading is passed on while a list runs, and the label
                                // is set back to "List Mode".
                                ListModeReceiveData(reply);
                                string messageString = "List Mode";
                                if (channelVector[channelMask] && gate == 1) {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain, messageString);
                                    UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                                }
                                else if (channelVector[HSR] && gate == 1) {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, messageString);
                                    UpdateDigitalDisplay(digitalDisplay2.lblGate, "");
                                }
                                if (gate == 1) {
                                    settings.power = messageString;
                                    settings.gate = 0;
                                    UpdateMultipleDisplay(PS.myID, settings);
                                }
                            }
                            else if ((PS.mode == ctrlSetupMenu.LIST_MODE) && !listInProgress && reply == "") {
                                // Check the mode/status only in the idle state. 
                                String mode = PS.GetMode();
                                // A "TIMED_OUT" mode reply is taken as the sensor being gone. The
                                // list controls are cleared and IsAlive ends the loop, and the
                                // finally block then removes the sensor.
                                if (mode == "TIMED_OUT") {
                                    // Handle the power sensor disconnection from the system scenario.
                                    listInProgress = false;
                                    ListStartBtnEn(false);
                                    ListAbortBtnVis(false);
                                    ClearListDataTable();
                                    PS.IsAlive = false;
                                }
                            }
                            #endregion ListMode	
                            #region Update measurment power display
                            // Mode 0 sends gate value 2 to the multi-display view, and the average
                            // power label is chosen by model.
                            if (PS.mode == 0) {
                                settings.gate = 2;
                                if ((PS.modelNo == "MA24507A") ||(PS.modelNo == "MA24510A")) {
                                    string sMaxPower = "";
                                    if(ActiveSensorSettings.powerMode ==1)
                                        sMaxPower = "Channel power";
                                    else if(ActiveSensorSettings.powerMode ==0)
                                        sMaxPower = "CW max";
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblGate, sMaxPower);
                                    } else if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblGate, "Average Power");
                                    }
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblFrequency, PS.centerFrequency.ToString()+" GHz");
                                    } else if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblFrequency, PS.centerFrequency.ToString()+" GHz");
                                    }
                                } else {
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblGate, "Average Power");
                                    } else if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblGate, "Average Power");
                                    }
                                }
                                // In mode 0 a reply that reads as a measurement is parsed as a
                                // plain dB number.
                                if (!validPowerValue) {
                                    // No measurement in this reply; the last reading stays on screen.
                                } else if ((PS.bRelative) && (PS.iUnit != 0)) {
                                    // Relative mode with a linear unit shows the ratio to the
                                    // reference as a percentage. With reply -3 dB and dOffset
                                    // equal to dRelativeOffset, 100 * 10^(-0.3) gives about
                                    // 50.12%.
                                    double displayPower = 100 * Math.Pow(10, (Double.Parse(reply)+(PS.dOffset-PS.dRelativeOffset))/10);
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMain, displayPower.ToString(@"0.00") + @"%");
                                    } else if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMain, displayPower.ToString(@"0.00") + @"%");
                                    }
                                    settings.power = displayPower.ToString(@"0.00")+ @"%";
                                    UpdateMultipleDisplay (PS.myID, settings);
                                } else if ((PS.bRelative) && (PS.iUnit == 0)) {
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMain, (Double.Parse(reply) + (PS.dOffset-PS.dRelativeOffset)).ToString(@"0.00") + @" dB");
                                    } else if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMain, (Double.Parse(reply) + (PS.dOffset-PS.dRelativeOffset)).ToString(@"0.00") + @" dB");
                                    }
                                    // With reply -10, dOffset 3 and dRelativeOffset 3, the
                                    // relative value is -10.00 dB.
                                    double dispPower = (Double.Parse(reply) + (PS.dOffset-PS.dRelativeOffset));
                                    settings.power = dispPower.ToString(@"0.00") + @" dB";
                                    UpdateMultipleDisplay (PS.myID, settings );
                                } else if ((PS.modelNo == "MA24218A") || (PS.modelNo == "NI USB-5683") ||
                                           (PS.modelNo == "MA24208A") || (PS.modelNo == "NI USB-5684") ||
                                           (PS.modelNo == "MA24330A") || (PS.modelNo == "MA24331A") || (PS.modelNo == "MA24340A") || (PS.modelNo == "MA24341A") ||
                                           (PS.modelNo == "MA24350A") || (PS.modelNo == "MA24351A")) {
                                    //Correctly display the value read from the sensor without all the extra fluff
                                    switch (PS.iUnit) {
                                    // Unit 0 on these models shows dBm. The same value is sent to
                                    // the multi-display view.
                                    case 0:
                                        if (channelVector[channelMask]) {
                                            // dBm here is the sensor's reading plus the user
                                            // offset. For reply -10.00 and offset 3, the display
                                            // shows -7.00 dBm.
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, (Double.Parse(reply) + PS.dOffset).ToString(@"0.00") + " dBm");
                                        } else if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, (Double.Parse(reply) + PS.dOffset).ToString(@"0.00") + " dBm");
                                        }
                                        double dblSettingsPower = Double.Parse(reply) + PS.dOffset;
                                        settings.power = dblSettingsPower.ToString(@"0.00") + " dBm";
                                        UpdateMultipleDisplay(PS.myID, settings);
                                        break;
                                    case 1:
                                        if (channelVector[channelMask]) {
                                            // Unit 1 on these models converts dBm to mW and scales
                                            // by 1e6 to get nW. For -30 dBm, 10^(-3) mW * 1e6
                                            // gives 1000.00 nW.
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, ((Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)) * 1000000).ToString(@"0.00") + " nW");
                                        } else if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, ((Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)) * 1000000).ToString(@"0.00") + " nW");
                                        }
                                        double dblWattDisplayvalue = (Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)) * 1000000;
                                        settings.power = dblWattDisplayvalue.ToString(@"0.00") + " nW";
                                        UpdateMultipleDisplay(PS.myID, settings);
                                        break;
                                    // Unit 2 gives uW. For -10 dBm, 10^(-1) mW times 1000 gives
                                    // 100.00 uW.
                                    case 2:
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, ((Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)) * 1000).ToString(@"0.00") + " uW");
                                        } else if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, ((Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)) * 1000).ToString(@"0.00") + " uW");
                                        }
                                        double dblWattValue= (Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)) * 1000;
                                        settings.power = dblWattValue.ToString(@"0.00") + " uW";
                                        UpdateMultipleDisplay(PS.myID, settings);
                                        break;
                                    // Unit 3 gives mW. For 0 dBm, 10^0 gives 1.00 mW.
                                    case 3:
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, (Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)).ToString(@"0.00") + " mW");
                                        } else if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, (Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)).ToString(@"0.00") + " mW");
                                        }
                                        double dblDisplaySettingsPower = Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10);
                                        settings.power = dblDisplaySettingsPower.ToString(@"0.00") + " mW";
                                        UpdateMultipleDisplay(PS.myID, settings);
                                        break;
                                    // Unit 4 gives W. For 30 dBm, 10^3 mW divided by 1000 gives
                                    // 1.00 W.
                                    case 4:
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, ((Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10) / 1000)).ToString(@"0.00") + " W");
                                        } else if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, ((Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10) / 1000)).ToString(@"0.00") + " W");
                                        }
                                        double dblWattValues = (Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10) / 1000);
                                        settings.power = dblWattValues.ToString(@"0.00") + " W";
                                        UpdateMultipleDisplay(PS.myID, settings);
                                        break;
                                    // Any other unit leaves the main label and the multi-display
                                    // power unchanged.
                                    default:
                                        break;
                                    }
                                } else {
                                    // Leaving channel monitor or power hunter for a plain reading
                                    // sends "DONE" once, when the old label text is still there.
                                    if (channelVector[channelMask]) {
                                        if ((digitalDisplay1.lblMain.Text == "Channel Monitor") || (digitalDisplay1.lblMain.Text == "Power Hunter")) {
                                            UpdateMainForm("DONE", "");
                                        }
                                    }
                                    else if (channelVector[HSR]) {
                                        if ((digitalDisplay2.lblMain.Text == "Channel Monitor") || (digitalDisplay2.lblMain.Text == "Power Hunter")) {
                                            UpdateMainForm("DONE", "");
                                        }
                                    }
                                    // Unit numbering for other models differs from the list above.
                                    // Here 1 means uW, 2 mW and 3 W, and unit 0 defers to
                                    // ActiveSensorSettings.powerUnit for the suffix.
                                    switch (PS.iUnit) {
                                    case 0:
                                        // When the unit is 0, the suffix follows the stored
                                        // powerUnit. Its value 0 shows dBm with two decimals, and
                                        // the linear units below use three.
                                        if (ActiveSensorSettings.powerUnit == 0) {
                                            if (channelVector[channelMask]) {
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, (Double.Parse(reply) + PS.dOffset).ToString(@"0.00") + " dBm");
                                            } else if (channelVector[HSR]) {
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, (Double.Parse(reply) + PS.dOffset).ToString(@"0.00") + " dBm");
                                            }
                                            double sDisplayPower = Double.Parse(reply) + PS.dOffset;
                                            settings.power = sDisplayPower.ToString(@"0.00") + " dBm";
                                            UpdateMultipleDisplay (PS.myID, settings);
                                        } else if (ActiveSensorSettings.powerUnit == 4) {
                                            double linearWattResult = 0;
                                            if (channelVector[channelMask]) {
                                                linearWattResult = Double.Parse(reply) + PS.dOffset;
                                                // dBm to W divides mW by 1000. For 30 dBm, 10^3 mW /
                                                // 1000 gives 1.000 W.
                                                linearWattResult = (Math.Pow(10, linearWattResult / 10) / 1000);
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, linearWattResult.ToString(@"0.000") + " W");
                                            } else if (channelVector[HSR]) {
                                                linearWattResult = Double.Parse(reply) + PS.dOffset;
                                                linearWattResult = (Math.Pow(10, linearWattResult / 10) / 1000);
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, linearWattResult.ToString(@"0.000") + " W");
                                            }
                                            settings.power = linearWattResult.ToString(@"0.000") + " W";
                                            UpdateMultipleDisplay (PS.myID, settings);
                                        } else if (ActiveSensorSettings.powerUnit == 3) {
                                            double dblResult = 0;

                                            if (channelVector[channelMask]) {
                                                dblResult = Double.Parse(reply) + PS.dOffset;
                                                dblResult = Math.Pow(10, dblResult / 10);
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, dblResult.ToString(@"0.000") + " mW");
                                            } else if (channelVector[HSR]) {
                                                dblResult = Double.Parse(reply) + PS.dOffset;
                                                dblResult = Math.Pow(10, dblResult / 10);
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, dblResult.ToString(@"0.000") + " mW");
                                            }
                                            settings.power = dblResult.ToString(@"0.000") + " mW";
                                            UpdateMultipleDisplay (PS.myID, settings);
                                        } else if (ActiveSensorSettings.powerUnit == 2) {
                                            double dblResult = 0;

                                            if (channelVector[channelMask]) {
                                                dblResult = Double.Parse(reply) + PS.dOffset;
                                                dblResult = Math.Pow(10, dblResult / 10) * 1000;
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, dblResult.ToString(@"0.000") + " uW");
                                            } else if (channelVector[HSR]) {
                                                dblResult = Double.Parse(reply) + PS.dOffset;
                                                dblResult = Math.Pow(10, dblResult / 10) * 1000;
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, dblResult.ToString(@"0.000") + " uW");
                                            }
                                            settings.power = dblResult.ToString(@"0.000") + " uW";
                                            UpdateMultipleDisplay (PS.myID, settings);
                                        } else if (ActiveSensorSettings.powerUnit == 1) {
                                            double dblResult = 0;

                                            if (channelVector[channelMask]) {
                                                dblResult = Double.Parse(reply) + PS.dOffset;
                                                dblResult = Math.Pow(10, dblResult / 10) * 1000000;
                                                UpdateDigitalDisplay(digitalDisplay1.lblMain, dblResult.ToString(@"0.000") + " nW");
                                            } else if (channelVector[HSR]) {
                                                dblResult = Double.Parse(reply) + PS.dOffset;
                                                dblResult = Math.Pow(10, dblResult / 10) * 1000000;
                                                UpdateDigitalDisplay(digitalDisplay2.lblMain, dblResult.ToString(@"0.000") + " nW");
                                            }
                                            settings.power = dblResult.ToString(@"0.000") + " nW";
                                            UpdateMultipleDisplay (PS.myID, settings);
                                        }
                                        break;
                                    // Unit 1 for other models gives uW. For -20 dBm, 0.01 mW times
                                    // 1000 gives 10.00 uW.
                                    case 1:
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, ((Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)) * 1000).ToString(@"0.00") + " uW");
                                        } else if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, ((Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)) * 1000).ToString(@"0.00") + " uW");
                                        }
                                        double dblResultValue = (Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)) * 1000;
                                        settings.power = dblResultValue.ToString(@"0.00") + " uW";
                                        UpdateMultipleDisplay (PS.myID, settings);
                                        break;
                                    // Unit 2 for other models gives mW. For 3 dBm, 10^0.3 gives
                                    // about 2.00 mW.
                                    case 2:
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, (Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)).ToString(@"0.00") + " mW");
                                        } else if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, (Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10)).ToString(@"0.00") + " mW");
                                        }
                                        double settingsPower = Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10);
                                        settings.power = settingsPower.ToString(@"0.00") + " mW";
                                        UpdateMultipleDisplay (PS.myID, settings);
                                        break;
                                    // Unit 3 for other models gives W. For 40 dBm, 10^4 mW divided
                                    // by 1000 gives 10.00 W.
                                    case 3:
                                        if (channelVector[channelMask]) {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, ((Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10) / 1000)).ToString(@"0.00") + " W");
                                        } else if (channelVector[HSR]) {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, ((Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10) / 1000)).ToString(@"0.00") + " W");
                                        }
                                        double dblSettingsValue = (Math.Pow(10, (Double.Parse(reply) + PS.dOffset) / 10) / 1000);
                                        settings.power = dblSettingsValue.ToString(@"0.00") + " W";
                                        UpdateMultipleDisplay (PS.myID, settings);
                                        break;
                                    default:
                                        break;
                                    }
                                }
                            } else if (PS.mode == 1) {
                                if ((PS.modelNo == "MA24507A") ||(PS.modelNo == "MA24510A")) {
                                    string sMaxPower = "CW max";
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblFrequency, PS.centerFrequency.ToString()+" GHz");
                                        UpdateDigitalDisplay(digitalDisplay1.lblGate, sMaxPower);
                                    } else if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblFrequency, PS.centerFrequency.ToString()+" GHz");
                                        UpdateDigitalDisplay(digitalDisplay2.lblGate, sMaxPower);
                                    }
                                }
                            } else if (PS.mode == 2) {
                                if ((PS.modelNo == "MA24507A") ||(PS.modelNo == "MA24510A")) {
                                    string sMaxPower = "CW max";
                                    if (ActiveSensorSettings.powerMode == 1)
                                        sMaxPower = "Channel power";
                                    else if (ActiveSensorSettings.powerMode == 0)
                                        sMaxPower = "CW max";
                                    if (channelVector[channelMask]) {
                                        UpdateDigitalDisplay(digitalDisplay1.lblFrequency, "-");
                                        UpdateDigitalDisplay(digitalDisplay1.lblGate, sMaxPower);
                                    } else if (channelVector[HSR]) {
                                        UpdateDigitalDisplay(digitalDisplay2.lblFrequency, "-");
                                        UpdateDigitalDisplay(digitalDisplay2.lblGate, sMaxPower);
                                    }
                                }
                            }
                            #endregion UpdateMeasuremntpowerDisplay
                            // The Gs class has no zero state, so display 1's zero label is set to
                            // "---". The check reads display 1 even when display 2 is the one
                            // owned.
                            if ((PS is PowerSensor18Gs) && (digitalDisplay1.lblZero.Text != "---")) {
                                if (channelVector[channelMask]) {
                                    UpdateDigitalDisplay(digitalDisplay1.lblZero, "---");
                                } else if (channelVector[HSR]) {
                                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "---");
                                }                           
                            }

                            #region Filter & Update Display for Errors and bottom message display
                            // A status of 0 leaves sErr empty. That clears the warning label and
                            // the multi-display errors.
                            string sErr = "";
                            if (PS.status != 0) {
                                switch(PS.modelNo) {
                                case "MA24208A":
                                case "NI USB-5684":
                                case "MA24218A":
                                case "NI USB-5683":
                                case "MA24330A":
                                case "MA24331A":
                                case "MA24340A":
                                case "MA24341A":
                                case "MA24350A":
                                case "MA24351A":
                                    // These models report over-power on bit 16. Zeroing faults on
                                    // bits 4, 8 or 32 share one message. Each set bit adds its own
                                    // line, so a status of 18 (16 + 2) shows the max power line
                                    // and then the temperature line.
                                    if (((PS.status & 16) == 16) ) {
                                        sErr = "REDUCE POWER, Max Power Exceeded\n";
                                    }
                                    if (((PS.status & 4) == 4) || ((PS.status & 8) == 8) || ((PS.status & 32) == 32)) {
                                        sErr += "Remove Power from Sensor, Zero Again\n";
                                    }
                                    if ((PS.status & 2) == 2) {
                                        sErr += "Temp Out of Range\n";
                                    }
                                    if ((PS.status & 1) == 1) {
                                        sErr += "Temp Change > 10C after Last Zero, Zero Again\n";
                                    }
                                    break;
                                default:
                                    // For other models, bit 256 marks a USB buffer overflow, bits
                                    // 16, 4 and 8 mark range faults and bits 2 and 1 mark
                                    // temperature faults.
                                    if ((PS.status & 256) == 256) {
                                        sErr = "USB buffer overflow\n";
                                    }
                                    if ((PS.status & 16) == 16) {
                                        sErr = "Range 1 over range\n";
                                    }
                                    if ((PS.status & 4) == 4) {
                                        sErr += "Range 1 zeroing error\n";
                                    }
                                    if ((PS.status & 8) == 8) {
                                        // A status word can set several bits, so messages are
                                        // appended with "+=". Bit 256 and bit 16 both assign with
                                        // "=", so when bit 16 is set it replaces the overflow
                                        // text.
                                        sErr += "Range 2 zeroing error\n";
                                    }
                                    if ((PS.status & 2) == 2) {
                                        sErr += "Temp over range\n";
                                    }
                                    if ((PS.status & 1) == 1) {
                                        sErr += "Temp change > 10C\n";
                                    }
                                    #region Log Errors                                                 
                                    // Warnings go to the data log only for models outside the list
                                    // above. The time is written without zero padding, for example
                                    // 9:5:3.
                                    if (PS.bLogging) {
                                        // The warning is logged on every pass while the status
                                        // stays non-zero, so one fault can add many log lines.
                                        DateTime currentTime = DateTime.Now;
                                        string istime = currentTime.Hour + @":" + currentTime.Minute + @":" + currentTime.Second;
                                        PS.LogDataPoint(istime + @", Warning: " + sErr + @".");
                                    }
                                    #endregion Log Errors
                                    break;
                                }
                            }//status exists
                            #endregion Filter & Update Display for Errors and bottom message display

                            // The error text goes to the multi-display view on every read pass,
                            // even when it is empty.
                            UpdateMultipleDisplayErrors(PS.myID, sErr);
                            //Update display
                            if (channelVector[channelMask]) {
                                // The main label is right-aligned while a warning is shown and
                                // centred otherwise.
                                if (sErr != "") {
                                    digitalDisplay1.lblMain.TextAlign = ContentAlignment.MiddleRight;
                                }
                                else {
                                    digitalDisplay1.lblMain.TextAlign = ContentAlignment.MiddleCenter;
                                }
                                UpdateDigitalDisplay(digitalDisplay1.lblWarnTop, sErr);
                                // The offset label is refreshed on every read pass, but only on
                                // display 1.
                                UpdateDigitalDisplay(digitalDisplay1.lblOffset, PS.dOffset.ToString(@"0.00") + @" dB");
                            }

                            // Clear the power variable for the next iteration
                            reply = "";                                                       
                            #endregion Read & Update Sensor power
                        }
                        #region Firmware Update
                        // The firmware updater starts only in standby and only for the listed
                        // models. These use the USB comm class, since the cast to USBCommControl
                        // would fail otherwise.
                        if (updateBlackbirdFirmwareFlag && (arm == ctrlTriggerMenu.ARM_STANDBY)) {
                            if ((sensorModel == "MA24208A") || (sensorModel == "NI USB-5684") ||
                                (sensorModel == "MA24218A") || (sensorModel == "NI USB-5683") ||
                                (sensorModel == "MA24330A") || (sensorModel == "MA24331A") || (sensorModel == "MA24340A") || (sensorModel == "MA24341A") ||
                                (sensorModel == "MA24350A") || (sensorModel == "MA24351A")) {

                                // The sensor's comm control is cast to USBCommControl to get its
                                // driver. The flag is cleared so that the updater starts only
                                // once.
                                StartBlackbirdUpdater(((USBCommControl)PS.commControl).GetDriver());
                                updateBlackbirdFirmwareFlag = false;
                                UpdateMainForm("ARM", PS.serialNo);
                            }
                        }
                        #endregion Firmware Update

                        // The short sleep stops an idle loop from taking a full core.
                        Thread.Sleep(2);
                        #endregion Thread Loop
                    } // while IsAlive

                    // The 50 ms pause comes before the port is closed at the end of a normal loop
                    // exit.
                    Thread.Sleep(50);
                    if (PS is PowerSensor18Gs) {
                        ResetDisplay();
                    }
                    PS.SerialConnectionClose();
                    UpdateMainForm("DONE", "");
                }
                catch (System.Threading.ThreadAbortException) {
                    // In .NET Framework a ThreadAbortException is raised again at the end of this
                    // catch block. The finally block still runs, so the thread is cleaned up and
                    // then ends.
                    UpdateMainForm("DONE", "");
                    LogForm.LogStatement(Thread.CurrentThread.Name + @" aborted");
                    if (PS != null) {
                        if (PS is PowerSensor18Gs) {
                            ResetDisplay();
                        }
                        PS.SerialConnectionClose();
                    }
                }
                catch (System.FormatException) {
                    // A FormatException, for example from a status word or a grid frequency that
                    // is not a number, ends the thread with only a log line and no message box.
                    UpdateMainForm("DONE", "");
                    LogForm.LogStatement(Thread.CurrentThread.Name + @" aborted");
                    if (PS != null) {
                        if (PS is PowerSensor18Gs) {
                            ResetDisplay();
                        }
                        PS.SerialConnectionClose();
                    }
                }
                catch (System.Exception excep) {
                    // "No Sensor" is written to Linfo, and the exception message is logged before
                    // the box is shown.
                    UpdateDigitalDisplay(Linfo, @"No Sensor");
                    LogForm.LogStatement(excep.Message);
                    // The box text depends on IsRendalorDeviceConnected. Both texts ask the user
                    // to reconnect or free the sensor.
                    if (IsRendalorDeviceConnected) {
                        MessageBox.Show("Press OK, disconnect the sensor and re-connect after a pause.", "Connection Error");
                    }
                    else {
                        MessageBox.Show("Cannot access sensor. Sensor may be in use by another application.\nIf so, close any open sessions in other applications.If no other application is using the sensor, unplug the sensors's usb cable from the computer and plug it back in.", "Connection Error");
                    }
                    if (PS != null) {
                        if (PS is PowerSensor18Gs) {
                            ResetDisplay();
                        }
                        PS.SerialConnectionClose();
                    }
                }//try
            } // try
            finally {
                // The finally block runs on every exit, including the early returns. It frees the
                // port entry and the display, removes the queue and settings for this sensor, and
                // removes the thread from the list and tree. The close calls in the catch blocks
                // mean the port may be closed a second time here.
                UpdateMainForm("REMOVE", ft.sPort);
                // Polling is turned off first, so no further power requests are sent while the
                // display and entries are removed.
                if (PS != null) {
                    PS.requestPowerFlag = false;
                }
                UpdateMainForm("DONE", "");
                // Only the display this sensor owned is reset, with display 1 checked first.
                if (channelVector[channelMask]) {
                    //Display 1
                    UpdateDigitalDisplay(digitalDisplay1.lblComPort, "Port Num");
                    UpdateDigitalDisplay(digitalDisplay1.lblLogging, @"Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay1.lblZero, @"Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay1.lblAverages, @"Avgs");
                    UpdateDigitalDisplay(digitalDisplay1.lblFrequency, @"Cal Freq");
                    UpdateDigitalDisplay(digitalDisplay1.lblOffset, @"Offset");
                    UpdateDigitalDisplay(digitalDisplay1.lblSensorModel, @"Model");
                    UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber, @"SerialNo");
                    UpdateDigitalDisplay(digitalDisplay1.lblMain, "No Sensor");
                    UpdateDigitalDisplay(digitalDisplay1.lblEnhMod, @"Enh Mod: OFF");
                    UpdateDigitalDisplay(digitalDisplay1.lblStepDetect, @"Step Det: OFF");
                    // The alignment is reset because a warning may have left the main label
                    // right-aligned.
                    digitalDisplay1.lblMain.TextAlign = ContentAlignment.MiddleCenter;
                    UpdateDigitalDisplay(digitalDisplay1.lblWarnTop, "");
                    
                }
                else if (channelVector[HSR]) {
                    //Display 2
                    UpdateDigitalDisplay(digitalDisplay2.lblComPort, "Port Num");
                    UpdateDigitalDisplay(digitalDisplay2.lblLogging, @"Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay2.lblZero, @"Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, @"Avgs");
                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency, @"Cal Freq");
                    UpdateDigitalDisplay(digitalDisplay2.lblOffset, @"Offset");
                    UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, @"Model");
                    UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, @"SerialNo");
                    UpdateDigitalDisplay(digitalDisplay2.lblMain, "No Sensor");
                    UpdateDigitalDisplay(digitalDisplay2.lblWarnTop, "");
                    UpdateDigitalDisplay(digitalDisplay2.lblEnhMod, @"Enh Mod: OFF");
                    UpdateDigitalDisplay(digitalDisplay2.lblStepDetect, @"Step Det: OFF");
                    digitalDisplay2.lblMain.TextAlign = ContentAlignment.MiddleCenter;
                    
                }
                // Releasing the claimed display bits lets another sensor thread take the display.
                channelVector = releaseDelegate(channelVector);               
                // The port is closed again here, even when a catch block already closed it. A Gs
                // sensor also resets its display.
                if (PS != null) {
                    if (PS is PowerSensor18Gs) {
                        ResetDisplay();
                    }
                    PS.SerialConnectionClose();
                    // Removing the queue by myID stops any commands still queued for this sensor.
                    Qcontroller.Remove(PS.myID);
                    // Settings are stored by serial number. The null check covers sensors whose
                    // serial was never read because setup stopped early.
                    if (PS.serialNo != null) {
                        SettingsStorage.Remove(PS.serialNo);
                    }
                }
                LogForm.LogStatement(@"Removing " + Thread.CurrentThread.Name);
                // The tree node is removed by thread name, the same key used to add it during
                // setup.
                RemoveNodeFromTreeList(Thread.CurrentThread.Name);
                if (PS != null) {
                    // The thread list entry is removed by myID, and sensorList only under the same
                    // flag that added it.
                    sensorThreadList.Remove(PS.myID);
                    if (IsRendalorDeviceConnected) {
                        sensorList.Remove(PS);
                    }
                }
            }  // finally
        }
    }
}
