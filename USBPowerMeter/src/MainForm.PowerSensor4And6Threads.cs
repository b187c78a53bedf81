/*
 * Runs one worker loop per connected power sensor, with one method for the forward/reverse
 * PowerSensor4 and one for the single-reading PowerSensor6. Each method is started on its own
 * named thread with a threadFlags argument that carries the port and queue ID. At start-up each
 * loop opens the serial port, checks that the sensor answers, reads its identity and settings,
 * registers it in sensorList, the tree view and the settings panel, and claims a digital display
 * through assignDelegate. It then alternates between two kinds of pass: serving a command dequeued
 * from Qcontroller for its ID, or, when the queue is empty, taking a reading that is offset,
 * converted to the current unit and pushed to the digital display, the multi-display panels and
 * the internal graph. A 0x36 command, a "No Sensor" reply or an escaping exception ends the loop,
 * and the finally block releases the display bits, queue, settings entry, tree node and list
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace USBPowerMeter
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Thread body for one PowerSensor4, which returns a forward and a reverse value per
        /// reading. sensorInfo must be a threadFlags. Any other type makes the cast inside the try
        /// throw, so the general catch shows the reconnect message and the finally block still
        /// runs. Display ownership is held only in the local BitVector32 below, so this thread
        /// alone knows which display it draws on. assignDelegate hands that word in and
        /// releaseDelegate hands it back.
        /// </summary>
        public void CreatePowerSensor4Thread(object sensorInfo)
        {
            Label serialNumberLabel = new Label();
            string strConfirm = "";
            string strDummy = "";
            string answer = null;
            string VSWRanswer = null;
            string VSWRfinal = string.Empty;
            string[] sTemp;
            string[] strsParese;
            // Holds the last confirmed averages caption. It lives for the whole thread, so
            // reassigning a display repaints the count last accepted by a 0x0D command rather than
            // a fixed default.
            string stats = "1 Avgs";
            Object theGenericObject;
            cmdParam deqCommand;
            deqCommand = new cmdParam();

            DateTime t1 = DateTime.Now;
            bool bresult = false;
            DateTime t2 = DateTime.Now;
            EventArgs e = new EventArgs();
            String sStatus;
            PowerSensor4 r = null;
            graphDisplayInfo theGraphDisplayInfos;
            theGraphDisplayInfos = new graphDisplayInfo();
            settingsParam aSettingsParam;
            aSettingsParam = new settingsParam();
            threadFlags threadFlag;
            threadFlag = new threadFlags();

            // Masks come from chained CreateMask calls, so DISPLAY_1 is bit 1, DISPLAY_2 bit 2,
            // GRAPH_1 bit 4 and DISPLAY_3 bit 8. The word starts at 0, so nothing is owned until
            // assignDelegate sets bits.
            BitVector32 display = new BitVector32(0);
            int DISPLAY_1 = BitVector32.CreateMask();
            int DISPLAY_2 = BitVector32.CreateMask(DISPLAY_1);
            int GRAPH_1 = BitVector32.CreateMask(DISPLAY_2);

            int DISPLAY_3 = BitVector32.CreateMask(GRAPH_1);
            try
            {
                // The cast comes first so threadFlag.sPort is known to the finally block even when
                // the port never opens.
                threadFlag = (threadFlags)sensorInfo;
                //now i want to open the Sensor and initialize it
                r = new PowerSensor4(threadFlag.sPort);

                r.myID = threadFlag.sid;	// the Thread ID for Queue
                Thread.Sleep(1000);

                // A failed open throws a bare Exception into the general catch. The user gets the
                // reconnect message and the finally block unregisters the port.
                if (!r.SerialConnectionOpen())
                {
                    throw new Exception();
                }
                Thread.Sleep(50);

                // The sensor joins sensorList only after its port opened. The finally block
                // removes it again on every exit path.
                sensorList.Add(r);

                // WAIT and DONE are sent to UpdateMainForm in pairs around start-up and zeroing.
                // The catch blocks and the finally block send DONE again, so every exit path ends
                // with a DONE.
                UpdateMainForm("WAIT", "");

                // For PowerSensor4 an empty reply from SendStart counts as success. A non-empty
                // reply gets one retry after 200 ms, and a second non-empty reply throws into the
                // general catch.
                answer = r.SendStart();

                Thread.Sleep(200);
                if (answer != "")
                {
                    answer = r.SendStart();
                    Thread.Sleep(200);
                    if (answer != "")
                    {
                        throw new Exception();
                    }
                }
                r.ReadIDN();
                Thread.Sleep(100);
                // The tree node is built from modelNo, serialNo, comPort and firmwareVersionNo
                // right after ReadIDN, so those must already hold the sensor's identity at this
                // point.
                AddNodeToTreeList(Thread.CurrentThread.Name, r.modelNo, r.serialNo, r.comPort, r.firmwareVersionNo);
                Thread.Sleep(100);
                // Any reply other than "OK" from GetAllSettings aborts start-up through the
                // general catch. On success the settings panel is refreshed for this queue ID.
                if (r.GetAllSettings() == "OK")
                {
                    UpdateActiveSettings(r.myID);
                }
                else
                {
                    throw new Exception();
                }

                LogForm.LogStatement(Thread.CurrentThread.Name + " started");
                Thread.Sleep(100);
                // assignDelegate returns the display word with the bits this sensor now owns. The
                // log line shows BitVector32.ToString, which prints all 32 bits.
                display = assignDelegate(display);
                LogForm.LogStatement(Thread.CurrentThread.Name + ": " + display.ToString());
                // DISPLAY_1 stands for arrowDigitalDisplayControl1 and DISPLAY_2 for
                // digitalDisplay2. Because of the else, only the arrow display is initialised when
                // both bits are set. The values written are start-up placeholders, such as "1
                // Avgs" and "0.01 GHz", until commands or a reassign repaint them.
                if (display[DISPLAY_1])
                {
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblComPort, r.comPort);
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblAverages, "1 Avgs");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblFrequency, "0.01 GHz");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblOffset, "Offset");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblSensorModel, r.modelNo);
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblSerialNumber, r.serialNo);
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblNotification, "");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblError, "");
                }
                else if (display[DISPLAY_2])
                {
                    UpdateDigitalDisplay(digitalDisplay2.lblComPort, r.comPort);
                    UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, "1 Avgs");
                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency, "0.01 GHz");
                    UpdateDigitalDisplay(digitalDisplay2.lblOffset, "Offset");
                    UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, r.modelNo);
                    UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, r.serialNo);
                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "");
                    UpdateDigitalDisplay(digitalDisplay2.lblWarnTop, "");
                }

                UpdateMainForm("DONE", "");

                // Each pass takes at most one queued command. A command pass sends the command and
                // republishes settings; a pass with an empty queue produces a reading. In this
                // method only a 0x36 command clears IsAlive, and every pass ends with a 2 ms
                // sleep.
                while (r.IsAlive)
                {
                    theGenericObject = Qcontroller.DequeueFromMain(r.myID);
                    // bSendManualCommand and sManualCommand are form fields read by every running
                    // sensor loop, so a manual command goes to whichever loop sees the flag set
                    // first. The flag is cleared before the send-and-reply exchange, which takes
                    // at least 10 ms.
                    if (bSendManualCommand)
                    {
                        bSendManualCommand = false;
                        LogForm.LogStatement(sManualCommand);
                        r.SendCommand(sManualCommand);
                        Thread.Sleep(10);
                        LogForm.LogStatement(r.ReceiveReply());
                        sManualCommand = "";
                    }
                    if (theGenericObject != null)
                    {
                        deqCommand = (cmdParam)theGenericObject;
                        // Clearing requestPowerFlag and IsAlive stops readings, and the while test
                        // fails after this pass; the port is closed after the loop.
                        if (deqCommand.cmdCode == 0x36)
                        {
                            r.requestPowerFlag = false;
                            r.IsAlive = false;
                        }
                        // Nothing is shown when CommandManager does not return "OK". Otherwise
                        // integerParam 1 announces the offset table as enabled and any other value
                        // as disabled, on whichever display is owned and on the multi-display
                        // notifications.
                        if (deqCommand.cmdCode == 0x3B)
                        {
                            if (r.CommandManager(theGenericObject) == "OK")   // this is blocking call for sure
                            {
                                if (deqCommand.integerParam == 1)
                                {
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblNotification, "Offset table enabled.");
                                    }
                                    else if (display[DISPLAY_2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Offset table enabled.");
                                    }
                                    UpdateMultipleDisplayNotificationsArrow(r.myID, "Offset table enabled.");
                                }
                                else
                                {
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblNotification, "Offset table disabled.");
                                    }
                                    else if (display[DISPLAY_2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Offset table disabled.");
                                    }
                                    UpdateMultipleDisplayNotificationsArrow(r.myID, "Offset table disabled.");
                                }
                            }
                        }
                        else if (deqCommand.cmdCode == 0x24)
                        {
                            // Both outcomes are reported, but only the arrow display and the
                            // multi-display notifications receive the text; DISPLAY_2 gets nothing
                            // for this code.
                            if (r.CommandManager(theGenericObject) == "OK")   // this is blocking call for sure
                            {
                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblNotification, "Offset table applied.");
                                }
                                UpdateMultipleDisplayNotificationsArrow(r.myID, "Offset table applied.");
                            }
                            else
                            {
                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblNotification, "Error in setting offset table.");
                                }
                                UpdateMultipleDisplayNotificationsArrow(r.myID, "Error in setting offset table.");
                            }
                        }
                        // After CommandManager the offset table is sent to updateOffset as 15
                        // pairs. Each pair is the frequency, FILE_DELIMITER and the offset, both
                        // with two decimals in the current culture, followed by '|'. For example,
                        // frequency 1 and offset 0.5 give "1.00", the delimiter, "0.50" and "|".
                        // The trailing '|' is trimmed. freqArray and offsetArray must hold at
                        // least 15 entries.
                        if (deqCommand.cmdCode == 0x3A)
                        {
                            r.CommandManager(theGenericObject);	// this is blocking call for sure

                            strDummy = "";
                            for (int i = 0; i < 15; i++)
                            {
                                strDummy += r.freqArray[i].ToString("0.00") + FILE_DELIMITER + r.offsetArray[i].ToString("0.00") + "|";
                            }

                            updateOffset(strDummy.TrimEnd('|'));
                        }
                        else if (deqCommand.cmdCode == 0x2C)
                        {
                            // The reply to the zero command is not used. The countdown runs 75
                            // one-second steps, about 75 s, during which the queue is not served.
                            // It shows "Zeroing" and the remaining seconds on the arrow display
                            // and "Zeroing ,N" as the power field of both panel kinds.
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                            }

                            UpdateMainForm("WAIT", "");

                            for (int i = 75; i > 0; i--)
                            {
                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, "Zeroing");
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, i.ToString());
                                }
                                aSettingsParam.power = "Zeroing ," + i.ToString();
                                UpdateMultipleDisplayArrow(r.myID, (object)aSettingsParam);
                                UpdateSingleDisplayArrow(r.myID, (object)aSettingsParam);

                                Thread.Sleep(1000);
                            }
                            UpdateMainForm("DONE", "");

                            // The zero result is read only after the countdown. "OK" marks the
                            // display as zeroed; any other reply, including an empty one, clears
                            // bZero and reports failure. In both cases ARM is sent with the serial
                            // number afterwards.
                            string zeroReply = r.ReceiveReply();
                            LogForm.LogStatement(zeroReply);
                            if (zeroReply == "OK")
                            {
                                t1 = DateTime.Now;

                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblZero, "Zeroed");
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblNotification, "Zero successful!");
                                }
                                UpdateMultipleDisplayNotificationsArrow(r.myID, "Zero successful!");
                            }
                            else
                            {
                                r.bZero = false;
                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblZero, "Not Zeroed");
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblNotification, "Zero failed!");
                                }
                                UpdateMultipleDisplayNotificationsArrow(r.myID, "Zero failed!");
                            }

                            UpdateMainForm("ARM", r.serialNo);
                        }
                        else if (deqCommand.cmdCode == 0x21)
                        {
                            // The new frequency is shown from the requested doubleParam with four
                            // decimals, only after an "OK". For example, 2.5 gives "2.5000 GHz".
                            // DISPLAY_2 is not updated here.
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblFrequency, deqCommand.doubleParam.ToString("0.0000") + " GHz");
                                }
                            }
                        }
                        //**********SET POWER MODE***********************************************************
                        else if (deqCommand.cmdCode == 0x3D)
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                LogForm.LogStatement("OK");

                                // integerParam picks the forward caption for 1 to 6. strConfirm is
                                // a method-level variable, so a value outside that range leaves
                                // the caption from the previous mode command on the label.
                                switch (deqCommand.integerParam)
                                {
                                    case 1:
                                        strConfirm = "Forward Average";
                                        break;
                                    case 2:
                                        strConfirm = "Crest Factor";
                                        break;

                                    case 3:
                                        strConfirm = "Burst Average Manual";
                                        break;

                                    case 4:
                                        strConfirm = "Peak Envelope Power";
                                        break;
                                    case 5:
                                        strConfirm = "Burst Average Auto";
                                        break;
                                    case 6:
                                        strConfirm = "CCDF";
                                        break;
                                }
                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblFPower, strConfirm);
                                }
                            }
                        }


                        //**********SET POWER MODE***********************************************************
                        else if (deqCommand.cmdCode == 0x3E)
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                LogForm.LogStatement("OK");

                                // Captions cover reverse modes 1 to 4 and go to lblRPower. Any
                                // other value reuses whatever strConfirm last held, which can be a
                                // forward caption.
                                switch (deqCommand.integerParam)
                                {
                                    case 1:
                                        strConfirm = "Reverse Average";
                                        break;
                                    case 2:
                                        strConfirm = "Reflection Coefficient";
                                        break;
                                    case 3:
                                        strConfirm = "Return Loss";
                                        break;
                                    case 4:
                                        strConfirm = "VSWR";
                                        break;
                                }
                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblRPower, strConfirm);
                                }
                            }
                        }
                        else if (deqCommand.cmdCode == 0x02) //turn the sensor on/off (sleep)
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // integerParam 1 shows the hold message and any other value the
                                // run message. The two display bits are tested independently here,
                                // so both displays receive the text if both are owned.
                                if (deqCommand.integerParam == 1)
                                {
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblNotification, "Sensor put on hold");
                                    }
                                    if (display[DISPLAY_2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Sensor put on hold!");
                                    }
                                    UpdateMultipleDisplayNotificationsArrow(r.myID, "Sensor put on hold!");
                                }
                                else
                                {
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblNotification, "Sensor set to run!");
                                    }
                                    if (display[DISPLAY_2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Sensor set to run!");
                                    }
                                    UpdateMultipleDisplayNotificationsArrow(r.myID, "Sensor set to run!");
                                }
                            }
                        }
                        else if (deqCommand.cmdCode == 0x2D)	// Datalog is ON/OFF/ERR
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // doubleParam 0 means logging off and any other value on. A failed
                                // command opens a modal message box on this worker thread, which
                                // halts the loop until it is closed.
                                if (deqCommand.doubleParam == 0)
                                {
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblLogging, "Log Data: OFF");
                                    }
                                    if (display[DISPLAY_2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                                    }

                                }
                                else
                                {
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblLogging, "Log Data: ON");
                                    }
                                    if (display[DISPLAY_2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: ON");
                                    }

                                }
                            }
                            else
                            {
                                MessageBox.Show("Data logging could not start. File access denied!");
                            }
                        }
                        else if (deqCommand.cmdCode == 0x34)
                        {
                            // After the sensor accepts 0x34, FindSensorsInUpgradeMode fills two
                            // port strings by ref. The upgrade form opens and
                            // firmwareLoadInProgress is cleared only when isSensorInUpgradeMode is
                            // set and COMPortWithError is not empty; otherwise the flag stays set.
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                string COMPortWithError = "";
                                string COMPortWithNoError = "";
                                firmwareLoadInProgress = true;
                                displayUsbCableConnectionResetMessage();
                                FindSensorsInUpgradeMode(ref COMPortWithError, ref COMPortWithNoError);
                                
                                if (isSensorInUpgradeMode && COMPortWithError != "")
                                {
                                    applicationResetMessage(true);
                                    ShowUpgradeFirmwareForm(COMPortWithError);
                                    firmwareLoadInProgress = false;      
                                }                              
                            }
                            else
                            {
                                MessageBox.Show("Failed to set sensor in upgrade mode. Please try again");
                            }
                        }

                        else if (deqCommand.cmdCode == 0x1F) // 0 turns off Rel, 1 for Fwd Rel, 2 for Rev Rel and 3 for Both Rel
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                // Modes 1 and 3 copy dOffset into dRelativeOffset, so later
                                // forward values add dOffset - dRelativeOffset, which is 0 until
                                // the offset changes. Mode 2 sets reverse only without taking a
                                // reference, because reverse values get no offset. Values above 3
                                // change no flags.
                                if (deqCommand.integerParam == 1)
                                {
                                    r.dRelativeOffset = r.dOffset;
                                    r.bForwardRelative = true;
                                    r.bReverseRelative = false;
                                }
                                else if (deqCommand.integerParam == 0)
                                {
                                    r.bForwardRelative = false;
                                    r.bReverseRelative = false;
                                }
                                else if (deqCommand.integerParam == 2)
                                {
                                    r.bForwardRelative = false;
                                    r.bReverseRelative = true;
                                }
                                else if (deqCommand.integerParam == 3)
                                {
                                    r.bForwardRelative = true;
                                    r.dRelativeOffset = r.dOffset;
                                    r.bReverseRelative = true;
                                }
                            }
                        }
                        else if (deqCommand.cmdCode == 0x0D)
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                // The confirmed count is kept in stats, so integerParam 16 gives
                                // "16 Avgs" now and again whenever a display is reassigned.
                                stats = deqCommand.integerParam.ToString() + " Avgs";
                                LogForm.LogStatement("OK");
                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblAverages, stats);
                                }
                                if (display[DISPLAY_2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, stats);
                                }
                            }
                        }
                        else if (deqCommand.cmdCode == Display.ASSIGN_DISPLAY_1)
                        {
                            // Taking the arrow display repaints every label from the sensor's
                            // current state, and the last two lines leave DISPLAY_1 set and
                            // DISPLAY_2 cleared. From then on this thread draws only on the arrow
                            // display.
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblOffset, r.dOffset.ToString("0.00") + " dB");
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblComPort, r.comPort);
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblLogging, r.bLogging ? "Log Data: ON" : "Log Data: OFF");
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblZero, r.bZero ? "Zeroed" : "Not Zeroed");
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblAverages, stats);
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblFrequency, r.dFreq.ToString("0.0000") + " GHz");
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblSensorModel, r.modelNo);
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblSerialNumber, r.serialNo);
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, "--");
                            display[DISPLAY_1] = true;
                            display[DISPLAY_2] = false;
                        }
                        else if (deqCommand.cmdCode == Display.RELEASE_DISPLAY_1)
                        {
                            // A release only clears the bit, so the labels keep their last text
                            // until another owner writes them.
                            display[DISPLAY_1] = false;
                        }
                        else if (deqCommand.cmdCode == Display.ASSIGN_DISPLAY_2)
                        {
                            UpdateDigitalDisplay(digitalDisplay2.lblOffset, r.dOffset.ToString("0.00") + " dB");
                            UpdateDigitalDisplay(digitalDisplay2.lblComPort, r.comPort);
                            UpdateDigitalDisplay(digitalDisplay2.lblLogging, r.bLogging ? "Log Data: ON" : "Log Data: OFF");
                            UpdateDigitalDisplay(digitalDisplay2.lblZero, r.bZero ? "Zeroed" : "Not Zeroed");
                            UpdateDigitalDisplay(digitalDisplay2.lblAverages, stats);
                            UpdateDigitalDisplay(digitalDisplay2.lblFrequency, r.dFreq.ToString("0.0000") + " GHz");
                            UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, r.modelNo);
                            UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, r.serialNo);
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, "--");
                            display[DISPLAY_2] = true;
                            display[DISPLAY_1] = false;

                        }
                        else if (deqCommand.cmdCode == Display.RELEASE_DISPLAY_2)
                        {
                            display[DISPLAY_2] = false;
                        }
                        else if (deqCommand.cmdCode == Display.RELEASE_INTERNAL_GRAPH)
                        {
                            // The graph bit only decides whether the reading pass below calls
                            // UpdateInternalGraph.
                            display[GRAPH_1] = false;
                        }
                        else if (deqCommand.cmdCode == Display.ASSIGN_INTERNAL_GRAPH)
                        {
                            display[GRAPH_1] = true;
                            t2 = DateTime.Now;
                        }
                        else
                        {
                            // All other codes go straight to CommandManager. "ERR" and "A_ERR"
                            // open a modal warning on this worker thread, which halts the loop
                            // until it is closed. Every reply is logged.
                            answer = r.CommandManager(theGenericObject);
                            if (answer == "ERR")
                            {
                                MessageBox.Show("Command failed! Check log for details.", "Command error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else if (answer == "A_ERR")
                            {
                                MessageBox.Show("Command failed! Sensor did not respond in time.", "Command error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            LogForm.LogStatement(answer);
                        }
                        // After each command the settings snapshot is published with an empty
                        // power string and gate 0x2, so the panels refresh settings without a
                        // value. The next reading pass fills the power string again.
                        aSettingsParam.freq = r.dFreq;
                        aSettingsParam.averages = r.nAverages;
                        aSettingsParam.model = r.modelNo;
                        aSettingsParam.port = r.comPort;
                        aSettingsParam.serial = r.serialNo;
                        aSettingsParam.offset = r.dOffset;
                        aSettingsParam.zero = r.bZero;
                        aSettingsParam.datalog = r.bLogging;
                        aSettingsParam.power = "";
                        aSettingsParam.gate = 0x2;
                        aSettingsParam.iFPower = r.iForwardMode;
                        aSettingsParam.iRPower = r.iReverseMode;
                        UpdateMultipleDisplayArrow(r.myID, (object)aSettingsParam);
                        UpdateSingleDisplayArrow(r.myID, (object)aSettingsParam);
                    }
                    else
                    {
                        // In a reading pass power is not cleared here. It is rebuilt below as the
                        // forward text followed by a comma and the reverse text.
                        aSettingsParam.freq = r.dFreq;
                        aSettingsParam.averages = r.nAverages;
                        aSettingsParam.model = r.modelNo;
                        aSettingsParam.port = r.comPort;
                        aSettingsParam.serial = r.serialNo;
                        aSettingsParam.offset = r.dOffset;
                        aSettingsParam.zero = r.bZero;
                        aSettingsParam.datalog = r.bLogging;
                        aSettingsParam.iFPower = r.iForwardMode;
                        aSettingsParam.iRPower = r.iReverseMode;

                        // With bPowerAll set, the reply of SetPowerAll goes to the summary window
                        // in addition to the normal reading.
                        if (r.bPowerAll)
                        {
                            answer = r.SetPowerAll();
                            UpdateSummaryWindow(r.myID, answer);
                        }

                        // The reply must hold at least two comma-separated fields, forward and
                        // reverse, and may hold a third. "-10.25,-30.10,1.07" gives answer -10.25,
                        // VSWRanswer -30.10 and VSWRfinal 1.07. A reply without a comma makes
                        // sTemp[1] throw, which ends the thread through the general catch.
                        // VSWRfinal keeps its earlier value when the third field is absent.
                        if (r.requestPowerFlag)
                        {
                            answer = r.RequestPower(isDisplayVSWR);
                            // "No Sensor" leaves the while loop at once, skipping the rest of the
                            // pass and going to the port close after the loop.
                            if (answer == "No Sensor")
                            {
                                break;
                            }
                            sTemp = answer.Split(',');
                            answer = sTemp[0];
                            VSWRanswer = sTemp[1];
                            if (sTemp.Length > 2)
                            {
                                if (sTemp[2] != null)
                                {
                                    VSWRfinal = sTemp[2];
                                }
                            }
                            if (r.bOffsetTableApplied)
                            {
                                // With an offset table applied, the forward value is corrected by
                                // GetOffsetFromTable before anything else uses it and is rewritten
                                // with two decimals in the invariant culture. For example, -10.25
                                // plus 0.40 gives "-9.85".
                                Double temp = Double.Parse(answer, CultureInfo.InvariantCulture) + GetOffsetFromTable(ref r);
                                answer = temp.ToString("0.00", CultureInfo.InvariantCulture);
                            }
                            t2 = DateTime.Now;
                        }
                        else
                        {
                            // When readings are not requested, the loop only reads what the sensor
                            // has already sent, and the buffer is cleaned after each read. With
                            // nothing waiting, answer stays "" from the end of the previous pass.
                            if (r.CheckInputBuffer())
                            {
                                try
                                {
                                    answer = r.ReceiveReply();
                                    r.CleanIncomingBuffer();
                                    if (answer[0] == 'e')  // if inoming buffer starts with 'e' it means SENSOR ERROR OCCURED
                                    {
                                        // A reply such as "e130$-12.50" loses its leading 'e',
                                        // status becomes 130 (0x82) and answer becomes "-12.50". A
                                        // reply without the 'e' resets status to 0, which clears
                                        // the error text further down.
                                        answer = answer.TrimStart('e');
                                        strsParese = answer.Split('$');
                                        r.status = short.Parse(strsParese[0]);
                                        answer = answer.Substring(answer.IndexOf("$") + 1);
                                    }
                                    else
                                    {
                                        r.status = 0;
                                    }
                                }
                                catch
                                {
                                    // An empty reply makes answer[0] throw, and a bad status field
                                    // makes short.Parse throw. The catch logs the problem and
                                    // continue restarts the loop, which skips the display updates
                                    // and the 2 ms sleep for this pass.
                                    LogForm.LogStatement("Bad input to graph");
                                    continue;
                                }
                            }
                        }
                        // Replies that are not a value fall back to r.answer, formatted in the
                        // invariant culture, and bresult false keeps this pass from feeding the
                        // graph. Because answer is reset at the end of every reading pass, a pass
                        // that reads nothing always lands here.
                        if (answer == "ERR" || answer == "" || answer == "TIMED_OUT" || answer.IndexOf("Aborted!") >= 0 || answer.IndexOf("OK") >= 0)
                        {
                            bresult = false;
                            answer = r.answer.ToString(CultureInfo.InvariantCulture);
                            if (r.bOffsetTableApplied)
                            {
                                // The fallback value gets the same offset-table correction as a
                                // fresh reading.
                                Double temp = Double.Parse(answer, CultureInfo.InvariantCulture) + GetOffsetFromTable(ref r);
                                answer = temp.ToString("0.00", CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            bresult = true;
                        }

                        //********************update the graph*******************
                        if (display[GRAPH_1])
                        {
                            // The graph gets only fresh values. Its mode comes from deqCommand,
                            // which keeps the last dequeued command across passes: 0x3D with
                            // parameter 2 gives mode 12, 0x3D with parameter 6 gives 16, and
                            // anything else gives 0. In relative mode the graph offset is dOffset
                            // - dRelativeOffset.
                            if (bresult)
                            {
                                if (deqCommand.cmdCode == 0x3D && deqCommand.integerParam == 0x2)  // crest factor
                                {
                                    theGraphDisplayInfos.mode = 12;
                                }
                                else if (deqCommand.cmdCode == 0x3D && deqCommand.integerParam == 0x6)	//CCDF
                                {
                                    theGraphDisplayInfos.mode = 16;
                                }
                                else
                                {
                                    theGraphDisplayInfos.mode = 0;
                                }
                                theGraphDisplayInfos.GatePower = "";
                                theGraphDisplayInfos.stringParam = answer;
                                theGraphDisplayInfos.Offset = r.bForwardRelative ? r.dOffset - r.dRelativeOffset : r.dOffset;
                                theGraphDisplayInfos.bRelative = r.bForwardRelative;
                                UpdateInternalGraph(theGraphDisplayInfos);
                                t2 = DateTime.Now;
                            }
                        }

                        aSettingsParam.gate = 0x2;
                        // Forward readings are drawn only on the arrow display. DISPLAY_2 receives
                        // settings and notifications but no values. Relative with a power unit
                        // shows a percentage. For example, -3.00 with an unchanged offset gives
                        // 100 * 10^(-0.3) = 50.12%.
                        if (r.bForwardRelative && r.iUnit != 0)	//if forward relative not equals using dBm or dB
                        {
                            double value = 100.0 * Math.Pow(10.0, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + (r.dOffset - r.dRelativeOffset)) / 10.0);
                            if (display[DISPLAY_1])
                            {
                                UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, value.ToString("0.00") + "%");
                            }

                            aSettingsParam.power = value.ToString("0.00", CultureInfo.InvariantCulture) + "%";
                        }
                        else if (r.bForwardRelative && r.iUnit == 0)
                        {
                            if (display[DISPLAY_1])
                            {
                                // Relative with dBm selected shows a dB difference. For example,
                                // answer -3.00, dOffset 7 and dRelativeOffset 5 give -1.00 dB.
                                UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + (r.dOffset - r.dRelativeOffset)).ToString("0.00") + " dB");
                            }

                            aSettingsParam.power = ((Double.Parse(answer, CultureInfo.InvariantCulture)) + (r.dOffset - r.dRelativeOffset)).ToString("0.00", CultureInfo.InvariantCulture) + " dB";
                        }
                        else if (r.iForwardMode == 2) // crest factor
                        {
                            // Forward modes 2 and 6 ignore iUnit and show the value plus dOffset
                            // as dB or %. They also set theGraphDisplayInfos.mode.
                            theGraphDisplayInfos.mode = 12;
                            if (display[DISPLAY_1])
                            {
                                UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset).ToString("0.00") + " dB");
                            }

                            aSettingsParam.power = ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset).ToString("0.00", CultureInfo.InvariantCulture) + " dB";
                        }
                        else if (r.iForwardMode == 6) //ccdf
                        {
                            theGraphDisplayInfos.mode = 16;
                            if (display[DISPLAY_1])
                            {
                                UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset).ToString("0.00") + " %");
                            }

                            aSettingsParam.power = ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset).ToString("0.00", CultureInfo.InvariantCulture) + " %";
                        }
                        else
                        {
                            // The level is the value plus dOffset in dBm. For example, 3.00 + 7 =
                            // 10 dBm shows 10.00 dBm, 10000.00 uW, 10.00 mW or 0.01 W. The label
                            // uses the current culture and the panel string the invariant culture,
                            // so their decimal separators can differ.
                            switch (r.iUnit)
                            {
                                case 0:	//dBm
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset).ToString("0.00") + " dBm");
                                    }
                                    aSettingsParam.power = ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset).ToString("0.00", CultureInfo.InvariantCulture) + " dBm";
                                    break;
                                case 1: // uW
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, (1000.0 * Math.Pow(10.0, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset) / 10.0)).ToString("0.00") + " uW");
                                    }
                                    aSettingsParam.power = (1000.0 * Math.Pow(10.0, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset) / 10.0)).ToString("0.00", CultureInfo.InvariantCulture) + " uW";
                                    break;
                                case 2:	//mW
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, (Math.Pow(10.0, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset) / 10.0)).ToString("0.00") + " mW");
                                    }
                                    aSettingsParam.power = (Math.Pow(10.0, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset) / 10.0)).ToString("0.00", CultureInfo.InvariantCulture) + " mW";
                                    break;
                                case 3:	//W
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, ((Math.Pow(10.0, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset) / 10.0)) / 1000.0).ToString("0.00") + " W");
                                    }
                                    aSettingsParam.power = ((Math.Pow(10.0, ((Double.Parse(answer, CultureInfo.InvariantCulture)) + r.dOffset) / 10.0)) / 1000.0).ToString("0.00", CultureInfo.InvariantCulture) + " W";
                                    break;

                                default:
                                    break;

                            }
                        }
                        // The reverse value is appended after a comma, so the panels get
                        // "forward,reverse", and no dOffset is added to it. In relative mode with
                        // a power unit, values above 1000% are capped. For example, 10.5 dB gives
                        // 1122% and shows ">1000%", while 10.0 dB shows "1000.00%".
                        if (r.bReverseRelative && r.iUnit != 0)
                        {
                            double value = 100.0 * Math.Pow(10.0, (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)) / 10.0);
                            if (value > 1000.0)
                            {
                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, ">1000%");
                                }
                                aSettingsParam.power = aSettingsParam.power + ",>1000%";
                            }
                            else
                            {
                                if (display[DISPLAY_1])
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, value.ToString("0.00") + "%");

                                    // lblVSWRMain is written only when a reply has carried a third
                                    // field, and only on the arrow display.
                                    if (VSWRfinal != string.Empty)
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblVSWRMain, double.Parse(VSWRfinal, CultureInfo.InvariantCulture).ToString("0.00"));
                                    }
                                }
                                aSettingsParam.power = aSettingsParam.power + "," + value.ToString("0.00", CultureInfo.InvariantCulture) + "%";
                            }
                        }
                        else if (r.bReverseRelative && r.iUnit == 0)
                        {
                            if (display[DISPLAY_1])
                            {
                                UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)).ToString("0.00") + " dB");

                                if (VSWRfinal != string.Empty)
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblVSWRMain, double.Parse(VSWRfinal, CultureInfo.InvariantCulture).ToString("0.00"));
                                }
                            }
                            aSettingsParam.power = aSettingsParam.power + "," + (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture) + " dB";
                        }
                        else if (r.iReverseMode == 2 || r.iReverseMode == 4)
                        {
                            // Reverse modes 2 and 4 show a bare number and mode 3 shows dB. The
                            // remaining modes convert by unit below.
                            if (display[DISPLAY_1])
                            {
                                UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)).ToString("0.00"));

                                if (VSWRfinal != string.Empty)
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblVSWRMain, double.Parse(VSWRfinal, CultureInfo.InvariantCulture).ToString("0.00"));
                                }
                            }
                            aSettingsParam.power = aSettingsParam.power + "," + (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture);
                        }
                        else if (r.iReverseMode == 3)
                        {
                            if (display[DISPLAY_1])
                            {
                                UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)).ToString("0.00") + " dB");

                                if (VSWRfinal != string.Empty)
                                {
                                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblVSWRMain, double.Parse(VSWRfinal, CultureInfo.InvariantCulture).ToString("0.00"));
                                }
                            }
                            aSettingsParam.power = aSettingsParam.power + "," + (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture) + " dB";
                        }
                        else
                        {

                            // Units are converted as for the forward value but without dOffset.
                            // For example, -20 dBm gives 10.00 uW, 0.01 mW or 0.00 W.
                            switch (r.iUnit)
                            {
                                case 0: //dBm
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)).ToString("0.00") + " dBm");

                                        if (VSWRfinal != string.Empty)
                                        {
                                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblVSWRMain, double.Parse(VSWRfinal, CultureInfo.InvariantCulture).ToString("0.00"));
                                        }
                                    }
                                    aSettingsParam.power = aSettingsParam.power + "," + (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)).ToString("0.00", CultureInfo.InvariantCulture) + " dBm";
                                    break;
                                case 1: // uW
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, (1000.0 * Math.Pow(10.0, (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)) / 10.0)).ToString("0.00") + " uW");

                                        if (VSWRfinal != string.Empty)
                                        {
                                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblVSWRMain, double.Parse(VSWRfinal, CultureInfo.InvariantCulture).ToString("0.00"));
                                        }
                                    }
                                    aSettingsParam.power = aSettingsParam.power + "," + (1000.0 * Math.Pow(10.0, (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)) / 10.0)).ToString("0.00", CultureInfo.InvariantCulture) + " uW";
                                    break;
                                case 2:	//mW
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, (Math.Pow(10.0, (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)) / 10.0)).ToString("0.00") + " mW");

                                        if (VSWRfinal != string.Empty)
                                        {
                                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblVSWRMain, double.Parse(VSWRfinal, CultureInfo.InvariantCulture).ToString("0.00"));
                                        }
                                    }
                                    aSettingsParam.power = aSettingsParam.power + "," + (Math.Pow(10.0, (Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)) / 10.0)).ToString("0.00", CultureInfo.InvariantCulture) + " mW";
                                    break;
                                case 3: //W
                                    if (display[DISPLAY_1])
                                    {
                                        UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, ((Math.Pow(10.0, ((Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)) / 10.0))) / 1000.0).ToString("0.00") + " W");

                                        if (VSWRfinal != string.Empty)
                                        {
                                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblVSWRMain, double.Parse(VSWRfinal, CultureInfo.InvariantCulture).ToString("0.00"));
                                        }
                                    }
                                    aSettingsParam.power = aSettingsParam.power + "," + (((Math.Pow(10.0, ((Double.Parse(VSWRanswer, CultureInfo.InvariantCulture)) / 10.0))) / 1000.0)).ToString("0.00", CultureInfo.InvariantCulture) + " W";
                                    break;
                                default:
                                    break;
                            }
                        }

                        // Both panel kinds get the full snapshot after every reading pass.
                        UpdateMultipleDisplayArrow(r.myID, (object)aSettingsParam);
                        UpdateSingleDisplayArrow(r.myID, (object)aSettingsParam);

                        sStatus = "";
                        // Each set bit adds one line, from 0x400 down to 0x01. For example, status
                        // 0x82 gives "Forward power over range" followed by "Temp out of range".
                        // Status 0 leaves the text empty, which clears the label below.
                        if (r.status != 0)
                        {
                            if ((r.status & 0x400) == 0x400) sStatus += "Flash data error\n";
                            if ((r.status & 0x200) == 0x200) sStatus += "Peak Envelope Power over range\n";
                            if ((r.status & 0x100) == 0x100) sStatus += "Reverse power over range\n";
                            if ((r.status & 0x80) == 0x80) sStatus += "Forward power over range\n";
                            if ((r.status & 0x40) == 0x40) sStatus += "CCDF zeroing error\n";
                            if ((r.status & 0x20) == 0x20) sStatus += "Peak Envelope Power zero error\n";
                            if ((r.status & 0x10) == 0x10) sStatus += "Reverse zero error\n";
                            if ((r.status & 0x08) == 0x08) sStatus += "Forward high zero error\n";
                            if ((r.status & 0x04) == 0x04) sStatus += "Forward low zero error\n";
                            if ((r.status & 0x02) == 0x02) sStatus += "Temp out of range\n";
                            if ((r.status & 0x01) == 0x01) sStatus += "Temp change > 10C\n";
                        }

                        if (display[DISPLAY_1])
                        {
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblError, sStatus);
                            UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblOffset, r.dOffset.ToString("0.00") + " dB");
                        }

                        UpdateMultipleDisplayErrorsArrow(r.myID, sStatus);
                        // answer is reset so that a later pass reading nothing falls back to
                        // r.answer instead of reusing this value.
                        answer = "";
                    }
                    Thread.Sleep(2);
                }
                // This point is reached after a 0x36 command or a "No Sensor" break; the port is
                // closed only after a short pause.
                Thread.Sleep(50);
                r.SerialConnectionClose();

                UpdateMainForm("DONE", "");
            }

            catch (ThreadAbortException)
            {
                // The runtime raises ThreadAbortException again at the end of this catch, but the
                // finally block below still runs its cleanup.
                UpdateMainForm("DONE", "");
                LogForm.LogStatement(Thread.CurrentThread.Name + " aborted");
                if (r != null)
                {
                    r.SerialConnectionClose();
                }
                serialNumberLabel = null;
            }
            catch (FormatException)
            {
                // FormatException comes from a Double.Parse outside the inner try, for example a
                // reply field that is not a number. It ends the thread with only a log line and no
                // message box.
                UpdateMainForm("DONE", "");
                LogForm.LogStatement(Thread.CurrentThread.Name + " aborted");
                if (r != null)
                {
                    r.SerialConnectionClose();
                }
            }
            catch (Exception ex)
            {
                // This catch handles every start-up check that throws and any other failure. It
                // shows a modal reconnect message and closes the port when the sensor object
                // exists.
                UpdateDigitalDisplay(serialNumberLabel, "No Sensor.");
                LogForm.LogStatement(ex.Message);

                MessageBox.Show("Press OK, disconnect the sensor and re-connect after a pause.", "Connection Error");
                serialNumberLabel = null;
                if (r != null)
                {
                    r.SerialConnectionClose();
                }
            }
            finally
            {
                // REMOVE uses threadFlag.sPort rather than r.comPort, so it works even when the
                // sensor object was never created.
                UpdateMainForm("REMOVE", threadFlag.sPort);
                if (r != null) r.requestPowerFlag = false;
                UpdateMainForm("DONE", "");


                // Only the arrow display is reset to its idle captions here; labels on DISPLAY_2
                // are left as they were.
                if (display[DISPLAY_1])
                {
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblComPort, "Port Num");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblAverages, "Avgs");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblFrequency, "Cal Freq");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblOffset, "Offset");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblSensorModel, "Model");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblSerialNumber, "SerialNo");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain, "No Sensor");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblMain2, "No Sensor");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblVSWRMain, "No Sensor");
                    UpdateDigitalDisplay(arrowDigitalDisplayControl1.lblError, "");
                }

                // The display word goes back through releaseDelegate before the queue and registry
                // entries are dropped.
                display = releaseDelegate(display);

                // These null checks cover a failure before the sensor object existed. The settings
                // entry is removed by serial number, and only when one is known.
                if (r != null) Qcontroller.Remove(r.myID);	// remove the Queue
                if (r != null && r.serialNo != null)
                {
                    SettingsStorage.Remove(r.serialNo);
                }
                LogForm.LogStatement("Removing " + Thread.CurrentThread.Name);

                RemoveNodeFromTreeList(Thread.CurrentThread.Name);
                if (r != null) sensorThreadList.Remove(r.myID);
                sensorList.Remove(r);

            }
        }

        /// <summary>
        /// Unlike the PowerSensor4 loop, this one resolves its owned display into dd once per pass,
        /// so every label write goes through that single variable and is skipped when dd is null.
        /// </summary>
        public void CreatePowerSensor6Thread(object sensorInfo)
        {
            // Thread loop for one PowerSensor6 (serial sensors PID_FFC9 and PID_FFCC). It follows
            // CreatePowerSensor4Thread above, minus the PowerSensor4-only parts (forward/reverse
            // arrow display, VSWR, power modes, power-all summary): PowerSensor6 gives a single
            // reading, so it drives digitalDisplay1/2 and the normal multi-display panel, like the
            // other single-reading loops (CreatePowerSensor18Thread, CreateMA24240Thread).
            Label serialNumberLabel = new Label();
            // Reused as the notification text of each command and as the offset-table string.
            string strDummy = "";
            string answer = null;
            string stats = "1 Avgs";
            Object theGenericObject;
            cmdParam deqCommand = new cmdParam();
            bool bresult = false;
            // Recomputed at the start of every reading pass and 0 when no offset table is applied.
            // It is added to both fresh and fallback values.
            double tableOffset;
            String sStatus;
            PowerSensor6 r = null;
            graphDisplayInfo theGraphDisplayInfos = new graphDisplayInfo();
            settingsParam aSettingsParam = new settingsParam();
            threadFlags threadFlag = new threadFlags();

            BitVector32 display = new BitVector32(0);
            int DISPLAY_1 = BitVector32.CreateMask();
            int DISPLAY_2 = BitVector32.CreateMask(DISPLAY_1);
            int GRAPH_1 = BitVector32.CreateMask(DISPLAY_2);
            // The digital display this sensor owns (display 1 or 2), or null for none.
            DigitalDisplay.Windows.Forms.DigitalDisplay dd = null;
            try
            {
                threadFlag = (threadFlags)sensorInfo;
                r = new PowerSensor6(threadFlag.sPort);
                r.myID = threadFlag.sid;	// the Thread ID for Queue
                Thread.Sleep(1000);

                if (!r.SerialConnectionOpen(1))
                {
                    throw new Exception();
                }
                Thread.Sleep(50);

                sensorList.Add(r);

                UpdateMainForm("WAIT", "");

                // PowerSensor6.SendStart returns the first reply line, or "" when none came; only
                // "ERROR" (the port failed) means the sensor is not usable.
                answer = r.SendStart();
                Thread.Sleep(200);
                if (answer == "ERROR")
                {
                    throw new Exception();
                }
                // answer is cleared so that the first reading pass, which may not request power,
                // does not parse the start-up reply as a value.
                answer = "";
                r.ReadIDN();
                Thread.Sleep(100);
                AddNodeToTreeList(Thread.CurrentThread.Name, r.modelNo, r.serialNo, r.comPort, r.firmwareVersionNo);
                Thread.Sleep(100);
                if (r.GetAllSettings() == "OK")
                {
                    UpdateActiveSettings(r.myID);
                }
                else
                {
                    throw new Exception();
                }

                LogForm.LogStatement(Thread.CurrentThread.Name + " started");
                Thread.Sleep(100);
                display = assignDelegate(display);
                LogForm.LogStatement(Thread.CurrentThread.Name + ": " + display.ToString());
                // digitalDisplay1 is chosen when DISPLAY_1 is set, otherwise digitalDisplay2 for
                // DISPLAY_2, otherwise null. The frequency label shows the sensor's real dFreq,
                // for example 1.5 as "1.5000 GHz".
                dd = display[DISPLAY_1] ? digitalDisplay1 : (display[DISPLAY_2] ? digitalDisplay2 : null);
                if (dd != null)
                {
                    UpdateDigitalDisplay(dd.lblComPort, r.comPort);
                    UpdateDigitalDisplay(dd.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(dd.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(dd.lblAverages, "1 Avgs");
                    UpdateDigitalDisplay(dd.lblFrequency, r.dFreq.ToString("0.0000") + " GHz");
                    UpdateDigitalDisplay(dd.lblOffset, "Offset");
                    UpdateDigitalDisplay(dd.lblSensorModel, r.modelNo);
                    UpdateDigitalDisplay(dd.lblSerialNumber, r.serialNo);
                    UpdateDigitalDisplay(dd.lblMsgLowRight, "");
                    UpdateDigitalDisplay(dd.lblWarnTop, "");
                }

                UpdateMainForm("DONE", "");

                while (r.IsAlive)
                {
                    // dd is derived again at the top of every pass, so assign and release commands
                    // from the previous pass take effect before any label is written.
                    dd = display[DISPLAY_1] ? digitalDisplay1 : (display[DISPLAY_2] ? digitalDisplay2 : null);
                    theGenericObject = Qcontroller.DequeueFromMain(r.myID);
                    if (bSendManualCommand)
                    {
                        bSendManualCommand = false;
                        LogForm.LogStatement(sManualCommand);
                        r.SendCommand(sManualCommand);
                        Thread.Sleep(10);
                        LogForm.LogStatement(r.ReceiveReply());
                        sManualCommand = "";
                    }
                    if (theGenericObject != null)
                    {
                        deqCommand = (cmdParam)theGenericObject;
                        if (deqCommand.cmdCode == 0x36)	// kill: leave the loop after this pass
                        {
                            r.requestPowerFlag = false;
                            r.IsAlive = false;
                        }
                        else if (deqCommand.cmdCode == 0x3B)	// offset table on/off
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                // integerParam 1 announces the table as enabled and any other
                                // value as disabled. A failed command shows nothing.
                                strDummy = deqCommand.integerParam == 1 ? "Offset table enabled." : "Offset table disabled.";
                                if (dd != null)
                                {
                                    UpdateDigitalDisplay(dd.lblMsgLowRight, strDummy);
                                }
                                UpdateMultipleDisplayNotifications(r.myID, strDummy);
                            }
                        }
                        else if (deqCommand.cmdCode == 0x24)	// load offset table
                        {
                            // Unlike 0x3B, both outcomes are shown, on the owned display and in
                            // the panel notifications.
                            strDummy = r.CommandManager(theGenericObject) == "OK" ? "Offset table applied." : "Error in setting offset table.";
                            if (dd != null)
                            {
                                UpdateDigitalDisplay(dd.lblMsgLowRight, strDummy);
                            }
                            UpdateMultipleDisplayNotifications(r.myID, strDummy);
                        }
                        else if (deqCommand.cmdCode == 0x3A)	// report the offset table
                        {
                            // PowerSensor6 keeps its table locally (CommandManager has no case for
                            // this code), so it is read straight from freqArray/offsetArray.
                            strDummy = "";
                            // The table string has 15 entries, each "freq" + FILE_DELIMITER +
                            // "offset" + "|" with two decimals, and the last '|' is trimmed. The
                            // arrays must hold at least 15 entries.
                            for (int i = 0; i < 15; i++)
                            {
                                strDummy += r.freqArray[i].ToString("0.00") + FILE_DELIMITER + r.offsetArray[i].ToString("0.00") + "|";
                            }

                            updateOffset(strDummy.TrimEnd('|'));
                        }
                        else if (deqCommand.cmdCode == 0x2C)	// zero
                        {
                            r.CommandManager(theGenericObject);	// sends ZERO, does not wait for a reply

                            UpdateMainForm("WAIT", "");

                            // The countdown runs 20 one-second steps, so the reply is read about
                            // 20 s after the zero command. The queue is not served meanwhile, and
                            // the panels show "Zeroing N".
                            for (int i = 20; i > 0; i--)
                            {
                                if (dd != null)
                                {
                                    UpdateDigitalDisplay(dd.lblMain, "Zeroing " + i.ToString());
                                }
                                aSettingsParam.power = "Zeroing " + i.ToString();
                                UpdateMultipleDisplay(r.myID, (object)aSettingsParam);

                                Thread.Sleep(1000);
                            }
                            UpdateMainForm("DONE", "");

                            string zeroReply = r.ReceiveReply();
                            LogForm.LogStatement(zeroReply);
                            // bZero is only cleared here, on failure; this method does not set it
                            // on success.
                            if (zeroReply != "OK")
                            {
                                r.bZero = false;
                            }
                            strDummy = zeroReply == "OK" ? "Zero successful!" : "Zero failed!";
                            if (dd != null)
                            {
                                UpdateDigitalDisplay(dd.lblZero, zeroReply == "OK" ? "Zeroed" : "Not Zeroed");
                                UpdateDigitalDisplay(dd.lblMsgLowRight, strDummy);
                            }
                            UpdateMultipleDisplayNotifications(r.myID, strDummy);

                            UpdateMainForm("ARM", r.serialNo);
                        }
                        else if (deqCommand.cmdCode == 0x21)	// frequency
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                if (dd != null)
                                {
                                    // doubleParam is shown with four decimals, for example 2.5 as
                                    // "2.5000 GHz".
                                    UpdateDigitalDisplay(dd.lblFrequency, deqCommand.doubleParam.ToString("0.0000") + " GHz");
                                }
                            }
                        }
                        else if (deqCommand.cmdCode == 0x02) //turn the sensor on/off (sleep)
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                strDummy = deqCommand.integerParam == 1 ? "Sensor put on hold!" : "Sensor set to run!";
                                if (dd != null)
                                {
                                    UpdateDigitalDisplay(dd.lblMsgLowRight, strDummy);
                                }
                                UpdateMultipleDisplayNotifications(r.myID, strDummy);
                            }
                        }
                        else if (deqCommand.cmdCode == 0x2D)	// Datalog is ON/OFF/ERR
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                if (dd != null)
                                {
                                    // doubleParam 0 shows logging off and any other value on. A
                                    // failure opens a modal message box on this worker thread.
                                    UpdateDigitalDisplay(dd.lblLogging, deqCommand.doubleParam == 0 ? "Log Data: OFF" : "Log Data: ON");
                                }
                            }
                            else
                            {
                                MessageBox.Show("Data logging could not start. File access denied!");
                            }
                        }
                        else if (deqCommand.cmdCode == 0x34)	// firmware upgrade mode
                        {
                            // The upgrade handling is the same as in the PowerSensor4 loop:
                            // firmwareLoadInProgress is cleared only when the upgrade form is
                            // opened.
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                string COMPortWithError = "";
                                string COMPortWithNoError = "";
                                firmwareLoadInProgress = true;
                                displayUsbCableConnectionResetMessage();
                                FindSensorsInUpgradeMode(ref COMPortWithError, ref COMPortWithNoError);

                                if (isSensorInUpgradeMode && COMPortWithError != "")
                                {
                                    applicationResetMessage(true);
                                    ShowUpgradeFirmwareForm(COMPortWithError);
                                    firmwareLoadInProgress = false;
                                }
                            }
                            else
                            {
                                MessageBox.Show("Failed to set sensor in upgrade mode. Please try again");
                            }
                        }
                        else if (deqCommand.cmdCode == 0x1F) // 0 turns relative off, 1 turns it on
                        {
                            // PowerSensor6.CommandManager only captures the reference power, so
                            // the relative flag and offset are kept here.
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                // Value 1 copies dOffset into dRelativeOffset, so later levels add
                                // dOffset - dRelativeOffset, which is 0 until the offset changes.
                                // Any other value turns relative off.
                                if (deqCommand.integerParam == 1)
                                {
                                    r.dRelativeOffset = r.dOffset;
                                    r.bRelative = true;
                                }
                                else
                                {
                                    r.bRelative = false;
                                }
                            }
                        }
                        else if (deqCommand.cmdCode == 0x0D)	// averages
                        {
                            if (r.CommandManager(theGenericObject) == "OK")
                            {
                                // stats keeps the confirmed count, for example "16 Avgs", and it
                                // is reused when a display is reassigned.
                                stats = deqCommand.integerParam.ToString() + " Avgs";
                                LogForm.LogStatement("OK");
                                if (dd != null)
                                {
                                    UpdateDigitalDisplay(dd.lblAverages, stats);
                                }
                            }
                        }
                        else if (deqCommand.cmdCode == Display.ASSIGN_DISPLAY_1 || deqCommand.cmdCode == Display.ASSIGN_DISPLAY_2)
                        {
                            // DISPLAY_1 is set exactly when the code is ASSIGN_DISPLAY_1, and
                            // DISPLAY_2 is its opposite. After this command exactly one bit is
                            // set, so dd is never null here.
                            display[DISPLAY_1] = deqCommand.cmdCode == Display.ASSIGN_DISPLAY_1;
                            display[DISPLAY_2] = !display[DISPLAY_1];
                            dd = display[DISPLAY_1] ? digitalDisplay1 : digitalDisplay2;
                            UpdateDigitalDisplay(dd.lblOffset, r.dOffset.ToString("0.00") + " dB");
                            UpdateDigitalDisplay(dd.lblComPort, r.comPort);
                            UpdateDigitalDisplay(dd.lblLogging, r.bLogging ? "Log Data: ON" : "Log Data: OFF");
                            UpdateDigitalDisplay(dd.lblZero, r.bZero ? "Zeroed" : "Not Zeroed");
                            UpdateDigitalDisplay(dd.lblAverages, stats);
                            UpdateDigitalDisplay(dd.lblFrequency, r.dFreq.ToString("0.0000") + " GHz");
                            UpdateDigitalDisplay(dd.lblSensorModel, r.modelNo);
                            UpdateDigitalDisplay(dd.lblSerialNumber, r.serialNo);
                            UpdateDigitalDisplay(dd.lblMain, "--");
                        }
                        else if (deqCommand.cmdCode == Display.RELEASE_DISPLAY_1)
                        {
                            // A release only clears the bit; the labels keep their last text.
                            display[DISPLAY_1] = false;
                        }
                        else if (deqCommand.cmdCode == Display.RELEASE_DISPLAY_2)
                        {
                            display[DISPLAY_2] = false;
                        }
                        else if (deqCommand.cmdCode == Display.RELEASE_INTERNAL_GRAPH)
                        {
                            display[GRAPH_1] = false;
                        }
                        else if (deqCommand.cmdCode == Display.ASSIGN_INTERNAL_GRAPH)
                        {
                            // The graph bit only decides whether a fresh reading is passed to
                            // UpdateInternalGraph.
                            display[GRAPH_1] = true;
                        }
                        else
                        {
                            answer = r.CommandManager(theGenericObject);
                            if (answer == "ERR")
                            {
                                MessageBox.Show("Command failed! Check log for details.", "Command error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else if (answer == "A_ERR")
                            {
                                MessageBox.Show("Command failed! Sensor did not respond in time.", "Command error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            LogForm.LogStatement(answer);
                            // The reply is cleared so that a following pass that reads nothing
                            // does not parse it as a value.
                            answer = "";
                        }
                        // Settings are republished with an empty power string. Unlike the
                        // PowerSensor4 loop, only UpdateMultipleDisplay is called.
                        aSettingsParam.freq = r.dFreq;
                        aSettingsParam.averages = r.nAverages;
                        aSettingsParam.model = r.modelNo;
                        aSettingsParam.port = r.comPort;
                        aSettingsParam.serial = r.serialNo;
                        aSettingsParam.offset = r.dOffset;
                        aSettingsParam.zero = r.bZero;
                        aSettingsParam.datalog = r.bLogging;
                        aSettingsParam.power = "";
                        aSettingsParam.gate = 0x2;
                        UpdateMultipleDisplay(r.myID, (object)aSettingsParam);
                    }
                    else
                    {
                        aSettingsParam.freq = r.dFreq;
                        aSettingsParam.averages = r.nAverages;
                        aSettingsParam.model = r.modelNo;
                        aSettingsParam.port = r.comPort;
                        aSettingsParam.serial = r.serialNo;
                        aSettingsParam.offset = r.dOffset;
                        aSettingsParam.zero = r.bZero;
                        aSettingsParam.datalog = r.bLogging;
                        aSettingsParam.gate = 0x2;

                        // Offset-table correction for the current frequency: the same interpolation
                        // as GetOffsetFromTable, which only accepts a PowerSensor4.
                        tableOffset = 0;
                        if (r.bOffsetTableApplied)
                        {
                            // The table ends at the first 0 frequency. For freqArray {1, 2, 3, 0,
                            // ...}, IndexOf gives 3 and last becomes 2. Without any 0, last is the
                            // final index. A 0 in the first slot gives last 0.
                            int last = Array.IndexOf(r.freqArray, 0d);
                            last = (last == -1) ? r.freqArray.Length - 1 : Math.Max(last - 1, 0);
                            // Frequencies at or below the first entry or at or above
                            // freqArray[last] take the end offsets, so the correction never
                            // extrapolates.
                            if (r.dFreq <= r.freqArray[0])
                            {
                                tableOffset = r.offsetArray[0];
                            }
                            else if (r.dFreq >= r.freqArray[last])
                            {
                                tableOffset = r.offsetArray[last];
                            }
                            else
                            {
                                // The loop finds the first pair that brackets dFreq, for example
                                // dFreq 1.5 with entries 0 and 1, and passes both offsets and both
                                // frequencies to InterpolateXY.
                                for (int i = 0; i < last; i++)
                                {
                                    if (r.dFreq >= r.freqArray[i] && r.dFreq <= r.freqArray[i + 1])
                                    {
                                        tableOffset = InterpolateXY(r.offsetArray[i], r.offsetArray[i + 1], r.freqArray[i], r.freqArray[i + 1], r.dFreq);
                                        break;
                                    }
                                }
                            }
                        }

                        // PowerSensor6 only answers PWR? requests; with requestPowerFlag off (hold)
                        // nothing is read and the last reading is shown again below.
                        if (r.requestPowerFlag)
                        {
                            answer = r.RequestPower();	// also writes the data log
                            if (answer == "No Sensor")
                            {
                                break;
                            }
                            if (r.bOffsetTableApplied)
                            {
                                // Parsed and formatted in the current culture with two decimals.
                                // For example, "-10.25" with tableOffset 0.40 gives "-9.85".
                                answer = (Double.Parse(answer) + tableOffset).ToString("0.00");
                            }
                        }
                        // RequestPower formats its reading in the current culture, so it is parsed
                        // with the current culture below.
                        if (answer == "ERR" || answer == "" || answer == "TIMED_OUT" || answer.IndexOf("Aborted!") >= 0 || answer.IndexOf("OK") >= 0)
                        {
                            bresult = false;
                            // The fallback is r.answer plus tableOffset, formatted with default
                            // ToString, so it keeps full precision rather than two decimals.
                            answer = (r.answer + tableOffset).ToString();
                        }
                        else
                        {
                            bresult = true;
                        }

                        //********************update the graph*******************
                        if (display[GRAPH_1] && bresult)
                        {
                            // The graph mode is always 0 here, because PowerSensor6 readings have
                            // no mode variants.
                            theGraphDisplayInfos.mode = 0;
                            theGraphDisplayInfos.GatePower = "";
                            theGraphDisplayInfos.stringParam = answer;
                            theGraphDisplayInfos.Offset = r.bRelative ? r.dOffset - r.dRelativeOffset : r.dOffset;
                            theGraphDisplayInfos.bRelative = r.bRelative;
                            UpdateInternalGraph(theGraphDisplayInfos);
                        }

                        // The reading in dBm (dB when relative) with the fixed offset applied.
                        double level = Double.Parse(answer) + (r.bRelative ? r.dOffset - r.dRelativeOffset : r.dOffset);
                        if (r.bRelative && r.iUnit != 0)
                        {
                            aSettingsParam.power = (100.0 * Math.Pow(10.0, level / 10.0)).ToString("0.00") + "%";
                        }
                        else if (r.bRelative)
                        {
                            aSettingsParam.power = level.ToString("0.00") + " dB";
                        }
                        else if (r.iUnit == 1)	// uW
                        {
                            aSettingsParam.power = (1000.0 * Math.Pow(10.0, level / 10.0)).ToString("0.00") + " uW";
                        }
                        else if (r.iUnit == 2)	// mW
                        {
                            aSettingsParam.power = Math.Pow(10.0, level / 10.0).ToString("0.00") + " mW";
                        }
                        else if (r.iUnit == 3)	// W
                        {
                            aSettingsParam.power = (Math.Pow(10.0, level / 10.0) / 1000.0).ToString("0.00") + " W";
                        }
                        else	// dBm
                        {
                            // Every iUnit other than 1, 2 or 3 ends here, so an unknown unit is
                            // shown as dBm.
                            aSettingsParam.power = level.ToString("0.00") + " dBm";
                        }
                        if (dd != null)
                        {
                            // lblGate is rewritten on every reading pass, so its caption is
                            // restored even after something else has changed it.
                            UpdateDigitalDisplay(dd.lblGate, "Average Power");
                            UpdateDigitalDisplay(dd.lblMain, aSettingsParam.power);
                        }
                        UpdateMultipleDisplay(r.myID, (object)aSettingsParam);

                        // Status word read by RequestPower (reply flagged with 'E'); same bits as
                        // the other single-reading sensors.
                        sStatus = "";
                        // Each set bit adds one line, in the order written. For example, status 20
                        // (16 + 4) gives "Range 1 over range" and "Range 1 zeroing error". Status
                        // 0 clears lblWarnTop.
                        if (r.status != 0)
                        {
                            if ((r.status & 16) == 16) sStatus += "Range 1 over range\n";
                            if ((r.status & 4) == 4) sStatus += "Range 1 zeroing error\n";
                            if ((r.status & 8) == 8) sStatus += "Range 2 zeroing error\n";
                            if ((r.status & 2) == 2) sStatus += "Temp over range\n";
                            if ((r.status & 1) == 1) sStatus += "Temp change > 10C\n";
                        }

                        if (dd != null)
                        {
                            UpdateDigitalDisplay(dd.lblWarnTop, sStatus);
                            UpdateDigitalDisplay(dd.lblOffset, r.dOffset.ToString("0.00") + " dB");
                        }

                        UpdateMultipleDisplayErrors(r.myID, sStatus);
                        // answer is reset so that a later pass without a fresh reading falls back
                        // to r.answer.
                        answer = "";
                    }
                    Thread.Sleep(2);
                }
                // This point is reached after a 0x36 command or a "No Sensor" break; the port is
                // closed after a short pause.
                Thread.Sleep(50);
                r.SerialConnectionClose();

                UpdateMainForm("DONE", "");
            }

            catch (ThreadAbortException)
            {
                // The runtime raises ThreadAbortException again after this catch, but the finally
                // block still performs the cleanup.
                UpdateMainForm("DONE", "");
                LogForm.LogStatement(Thread.CurrentThread.Name + " aborted");
                if (r != null)
                {
                    r.SerialConnectionClose();
                }
                serialNumberLabel = null;
            }
            catch (FormatException)
            {
                // A reading that cannot be parsed in the current culture lands here and ends the
                // thread quietly with a log line.
                UpdateMainForm("DONE", "");
                LogForm.LogStatement(Thread.CurrentThread.Name + " aborted");
                if (r != null)
                {
                    r.SerialConnectionClose();
                }
            }
            catch (Exception ex)
            {
                // Start-up checks that throw, and other failures, end here with a modal reconnect
                // message.
                UpdateDigitalDisplay(serialNumberLabel, "No Sensor.");
                LogForm.LogStatement(ex.Message);

                MessageBox.Show("Press OK, disconnect the sensor and re-connect after a pause.", "Connection Error");
                serialNumberLabel = null;
                if (r != null)
                {
                    r.SerialConnectionClose();
                }
            }
            finally
            {
                // REMOVE uses threadFlag.sPort, so it also works when the sensor object was never
                // created.
                UpdateMainForm("REMOVE", threadFlag.sPort);
                if (r != null)
                {
                    r.requestPowerFlag = false;
                }
                UpdateMainForm("DONE", "");

                // dd is derived from the bits as they stand at exit, so only a display this sensor
                // still owns is reset to its idle captions.
                dd = display[DISPLAY_1] ? digitalDisplay1 : (display[DISPLAY_2] ? digitalDisplay2 : null);
                if (dd != null)
                {
                    UpdateDigitalDisplay(dd.lblComPort, "Port Num");
                    UpdateDigitalDisplay(dd.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(dd.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(dd.lblAverages, "Avgs");
                    UpdateDigitalDisplay(dd.lblFrequency, "Cal Freq");
                    UpdateDigitalDisplay(dd.lblOffset, "Offset");
                    UpdateDigitalDisplay(dd.lblSensorModel, "Model");
                    UpdateDigitalDisplay(dd.lblSerialNumber, "SerialNo");
                    UpdateDigitalDisplay(dd.lblMain, "No Sensor");
                    UpdateDigitalDisplay(dd.lblWarnTop, "");
                }

                display = releaseDelegate(display);

                // All registry removals sit under one null check, so a failure before the sensor
                // object existed skips them, while the tree node is still removed by thread name.
                if (r != null)
                {
                    Qcontroller.Remove(r.myID);	// remove the Queue
                    if ((r.serialNo != null))
                    {
                        SettingsStorage.Remove(r.serialNo);
                    }
                    sensorThreadList.Remove(r.myID);
                    sensorList.Remove(r);
                }
                LogForm.LogStatement("Removing " + Thread.CurrentThread.Name);

                RemoveNodeFromTreeList(Thread.CurrentThread.Name);

            }
        }
    }
}
