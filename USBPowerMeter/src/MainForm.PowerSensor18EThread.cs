/*
 * Runs the worker loop for one 18E power sensor. It opens the sensor on the port carried by a
 * threadFlags argument, resets and identifies it, and registers it in sensorList and the tree
 * view. It then claims digital displays and the internal graph through a BitVector32 of assignment
 * bits. Each loop pass first serves any pending manual command, then either handles one cmdParam
 * queued for this sensor's id by its cmdCode or, when the queue is empty, polls for or waits on
 * measurement replies. Replies are split into warning status, gate power and trace text, converted
 * to the selected unit and pushed to the assigned display, the graph and subscribing displays.
 * Once IsAlive goes false, as command 54 makes it, the loop ends; every exit, including
 * exceptions, runs the finally block that resets labels, releases the displays and removes the
 * sensor from the queue controller, settings storage, tree and lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace USBPowerMeter
{
    public partial class MainForm : Form
    {
        /////////////////////////////////////////////////////////////
        ////////// Sensor 18E thread ////////////////////////////////
        /////////////////////////////////////////////////////////////
        public void CreatePowerSensor18EThread(Object sensorInfo)
        {
            // Only the general catch writes to this label; this method never places it on a form.
            Label frequencyLabel = new Label();

            // Holds the latest reply or command result. At the end of each measurement pass it is
            // cleared, so the next pass starts empty unless a power request, buffer request or
            // triggered reply fills it.
            String resultString = "";
            String[] listOfValues=null;
            // Text for the averages label, kept across passes so ASSIGN_DISPLAY_1 and
            // ASSIGN_DISPLAY_2 can restore it. Commands 13, 15 and RECALL change it; for example
            // 16 averages gives "16 Avgs".
            String noOfAverages = "1 Avgs";
            Object temp;
            cmdParam stCmd=new cmdParam();
            // armCmd keeps the integer parameter of the last accepted trigger-control (20) or
            // load-setup (47) command. Replies are compared with it against the ctrlTriggerMenu
            // arm codes. _enableOnMulti is 0 for measurement mode 0 and 1 for any other mode. It
            // chooses between RequestPower and RequestBuffer and decides whether the multi-mode
            // labels and timeout notices are shown.
            Int32 armCmd=0, _enableOnMulti=0;
            // Counts data replies received while armed in multi mode with an iAveragetype other
            // than 1. Once it equals nAverages, a pass with no waiting input sends standby and
            // resets the count to 0.
            Int32 _noOfMultiTriggers = 0;
            // Trigger source from the last accepted command 19; 0 turns on continuous polling and
            // any other value means replies arrive on trigger.
            Int32 _triggerSource = 0;
            // _lastTriggerTime restarts when the graph is assigned and after each graph update.
            // _startTime is the reference for the trigger timeout. Power requests, buffer
            // requests, received replies, a successful zero and the timeout handling itself all
            // reset it.
            DateTime _lastTriggerTime = DateTime.Now;
            DateTime _startTime = DateTime.Now;

            // True only when the current pass holds a reply that looks like measurement data,
            // decided after the arm and standby handling.
            bool _powerRead = false;
            EventArgs data = new EventArgs();
            PowerSensor18E thisSensor = null;
            // Reused on every pass to carry trace text, gate power, mode, offset, relative flag,
            // point count and scope period to UpdateInternalGraph.
            graphDisplayInfo structGraphInfo = new graphDisplayInfo();
            // Reused settings snapshot for subscribing displays, sent through
            // UpdateMultipleDisplay. Fields a pass does not refresh keep the value from an earlier
            // pass.
            settingsParam structSettingsInfo = new settingsParam();
            // Filled from the thread argument at the start of the try. The finally uses its sPort
            // even when startup failed.
            threadFlags stThreadFlags = new threadFlags();

            //create bit mask for identifying display connections
            System.Collections.Specialized.BitVector32 displayAssignFlags = new
                System.Collections.Specialized.BitVector32(0);
            // CreateMask with no argument returns 1 and each later call doubles the mask it is
            // given, so the four sections are the bits 1, 2, 4 and 8. In the branches below,
            // section1 marks digitalDisplay1, section2 marks digitalDisplay2 and section3 marks
            // the internal graph.
            int section1 = System.Collections.Specialized.BitVector32.CreateMask();
            int section2 = System.Collections.Specialized.BitVector32.CreateMask(section1);
            int section3 = System.Collections.Specialized.BitVector32.CreateMask(section2);
            int section4 = System.Collections.Specialized.BitVector32.CreateMask(section3);

            try
            {
                // The argument must be a boxed threadFlags. Any other type throws
                // InvalidCastException, which leads to the connection error dialog and then the
                // finally.
                stThreadFlags = (threadFlags)sensorInfo;

                // Every exit path runs the finally block, which skips the sensor cleanup while
                // thisSensor is still null.
                thisSensor = new PowerSensor18E(stThreadFlags.sPort);
                // myID is the key for this sensor in Qcontroller, UpdateActiveSettings, the
                // multiple-display updates and sensorThreadList.
                thisSensor.myID = stThreadFlags.sid;

                // Waits one second for the connect begun by the constructor before the first
                // command is sent. A connect that failed has cleared IsAlive by then and ends in
                // the connection error below.
                System.Threading.Thread.Sleep(1000);
                if (!thisSensor.IsAlive)
                    throw (new Exception());

                // A reset reply of "ERROR" is handled like a failed connection: the general catch
                // shows the reconnect message and the finally undoes whatever was registered.
                if (thisSensor.SendReset() == "ERROR")
                {
                    throw (new Exception());
                }

                // The sensor is added only after the reset succeeded; the finally removes it again
                // by reference.
                sensorList.Add(thisSensor);

                // WAIT here and the DONE sent after the display setup bracket startup on the main
                // form. The 100 ms pauses separate the start and identify commands from the next
                // request. ReadIDN runs before modelNo, serialNo and firmwareVersionNo are used
                // for the tree node and the labels.
                UpdateMainForm("WAIT", "");
                //Initialise Sensor
                thisSensor.SendStart();
                System.Threading.Thread.Sleep(100);

                //Read IDN
                thisSensor.ReadIDN();
                System.Threading.Thread.Sleep(100);

                //Add sensor node to tree view
                AddNodeToTreeList(
                    System.Threading.Thread.CurrentThread.Name,
                    thisSensor.modelNo,
                    thisSensor.serialNo,
                    thisSensor.comPort,
                    thisSensor.firmwareVersionNo);

                LogForm.LogStatement(System.Threading.Thread.CurrentThread.Name + " started");

                //Read all SETUP information from sensor
                if (thisSensor.GetAllSettings() == "OK")
                    UpdateActiveSettings(thisSensor.myID);

                // assignDelegate receives the empty mask and returns the bits this sensor was
                // given. The log line records them in the text form BitVector32 produces.
                displayAssignFlags = assignDelegate(displayAssignFlags);
                LogForm.LogStatement(System.Threading.Thread.CurrentThread.Name + ": " + displayAssignFlags.ToString());
                                  
                // Only one digital display is initialised, and display 1 wins when both bits are
                // set. The labels get neutral start values until a settings command or an
                // ASSIGN_DISPLAY code fills them.
                if (displayAssignFlags[section1])
                {
                    UpdateDigitalDisplay(digitalDisplay1.lblComPort, thisSensor.comPort);
                    UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay1.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay1.lblAverages, "1 Avgs");
                    UpdateDigitalDisplay(digitalDisplay1.lblFrequency, "0.01 GHz");
                    UpdateDigitalDisplay(digitalDisplay1.lblOffset, "Offset");
                    UpdateDigitalDisplay(digitalDisplay1.lblSensorModel, thisSensor.modelNo);
                    UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber, thisSensor.serialNo);
                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "");
                    UpdateDigitalDisplay(digitalDisplay1.lblWarnTop, "");
                }
                else if (displayAssignFlags[section2])
                {
                    UpdateDigitalDisplay(digitalDisplay2.lblComPort, thisSensor.comPort);
                    UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, "1 Avgs");
                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency, "0.01 GHz");
                    UpdateDigitalDisplay(digitalDisplay2.lblOffset, "Offset");
                    UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, thisSensor.modelNo);
                    UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, thisSensor.serialNo);
                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "");
                    UpdateDigitalDisplay(digitalDisplay2.lblWarnTop, "");
		
                }

                //Enable controls
                UpdateMainForm("DONE", "");

                // *********************************************
                // start of while loop
                // *********************************************
                while (thisSensor.IsAlive)
                {

                    #region Command center
                    //Check command queue
                    temp = Qcontroller.DequeueFromMain(thisSensor.myID);

                    // bSendManualCommand and sManualCommand are form fields, not locals. The flag
                    // is cleared before the send. The reply is read after a 10 ms pause and
                    // written to the log. This happens before any queued command on the same pass.
                    if (bSendManualCommand == true)
                    {
                        bSendManualCommand = false;
                        //Display command string to send
                        LogForm.LogStatement(sManualCommand);

                        //Send command
                        thisSensor.SendCommand(sManualCommand);
                        System.Threading.Thread.Sleep(10);

                        //Display reply to command
                        LogForm.LogStatement(thisSensor.ReceiveReply());
                        sManualCommand = "";
                    }

                    // A null from DequeueFromMain means nothing is queued for this id and leads to
                    // the measurement branch. Otherwise exactly one command is handled on this
                    // pass, followed by a settings refresh for subscribers.
                    if (temp != null)
                    {
                        stCmd = (cmdParam)temp;

                        //Disconnect
                        if (stCmd.cmdCode == 54)
                        {
                            // Clearing IsAlive makes the while condition fail after this pass,
                            // which leads to the close and the cleanup. This if is separate from
                            // the chain that starts with code 56. Code 54 therefore also falls
                            // through to the final else and is passed to CommandManager before the
                            // loop exits.
                            thisSensor.requestPowerFlag = false;
                            thisSensor.IsAlive = false;
                        }
                           //Delete setup memory
                        if (stCmd.cmdCode == 56)
                        {   //Remove panel from sensor
                            // The delete result goes to display 2 first, and to display 1 only
                            // when display 2 is not assigned. It is always sent to subscribing
                            // displays. WAIT and DONE bracket the command in both outcomes.
                            UpdateMainForm("WAIT", "");

                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                if (displayAssignFlags[section2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Delete successful!");
                                }
                                else if (displayAssignFlags[section1])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Delete successful!");
                                }
                                // Subscribing displays get the same notice whichever digital
                                // display showed it.
                                UpdateMultipleDisplayNotifications(thisSensor.myID, "Delete successful!");
                                UpdateMainForm("DONE", "");

                            }
                            else
                            {
                                if (displayAssignFlags[section2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Delete failed!");
                                }
                                else if (displayAssignFlags[section1])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Delete failed!");
                                }
                                UpdateMultipleDisplayNotifications(thisSensor.myID, "Delete failed!");
                                UpdateMainForm("DONE", "");
                            }

                        }
                            //Suppress measurement
                        else if (stCmd.cmdCode == 2)
                        {
                            // Code 2: an integerParam of 1 puts the sensor on hold and any other
                            // value sets it running. Both display bits are checked independently
                            // here. A result other than OK shows no message at all.
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                if (stCmd.integerParam == 1)
                                {
                                    if (displayAssignFlags[section1])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Sensor put on hold");
                                    }
                                    if (displayAssignFlags[section2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Sensor put on hold!");
                                    };
                                    UpdateMultipleDisplayNotifications(thisSensor.myID, "Sensor put on hold!");
                                }
                                else
                                { 
                                    if(displayAssignFlags[section1])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Sensor set to run!");
                                    }
                                    if (displayAssignFlags[section2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Sensor set to run!");
                                    };
                                    UpdateMultipleDisplayNotifications(thisSensor.myID, "Sensor set to run!");                                    
                                }


                            }
                        }
                            //Zero sensor
                        else if (stCmd.cmdCode == 44)
                        {
                            String strResult;
                           // The immediate reply is read only when CommandManager returned OK. The
                           // countdown below runs in either case.
                           if (thisSensor.CommandManager(temp) == "OK")
                            {

                                strResult = thisSensor.ReceiveReply();
                                LogForm.LogStatement("OK received: " + strResult);
                            }


                            //Display countdown
                            UpdateMainForm("WAIT", "");
                            // Counts down in 20 one-second steps, about 20 s in all, from "Zeroing
                            // 20" to "Zeroing 1". Each step goes to the main label and to
                            // subscribing displays while the main form is in WAIT. No queued
                            // commands or readings are handled during this time.
                            for (int i = 20; i > 0; i--)
                            {
                                if (displayAssignFlags[section1])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain, "Zeroing " + i);                                
                                }
                                else if (displayAssignFlags[section2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, "Zeroing " + i);
                                }
                                structSettingsInfo.power = "Zeroing " + i;
                                UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);
                                System.Threading.Thread.Sleep(1000);
                            }
                            UpdateMainForm("DONE", "");

                            //Request zero reply
                            string resultZero = thisSensor.ReceiveReply();
                            // The reply read after the countdown decides the outcome. Exactly "OK"
                            // counts as success and restarts the timeout reference; anything else
                            // clears bZero and shows the failure.
                            LogForm.LogStatement(resultZero);

                            //Parse replies
                            if (resultZero == "OK")
                            {
                                //Update last zero time
                                _startTime = DateTime.Now;

                                //Update labels
                                if (displayAssignFlags[section1])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblZero,"Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Zero successful!");                                       
                                }
                                else if (displayAssignFlags[section2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Zero successful!");     
                                }
                                UpdateMultipleDisplayNotifications(thisSensor.myID, "Zero successful!");
                            }
                            else
                            {
                                // With bZero cleared, later ASSIGN_DISPLAY codes and settings
                                // snapshots report "Not Zeroed".
                                thisSensor.bZero = false;

                                if (displayAssignFlags[section1])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblZero, "Not Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Zero failed!");     
                                }
                                else if (displayAssignFlags[section2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "Not Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Zero failed!");     
                                }
                                UpdateMultipleDisplayNotifications(thisSensor.myID, "Zero failed!");

                            }
                            // ARM with the serial number is sent after either outcome of the zero.
                            UpdateMainForm("ARM", thisSensor.serialNo);

                        }
                            //Trigger source changed
                        else if (stCmd.cmdCode == 19)
                        {
                            // Code 19: source 0 turns on polling through requestPowerFlag and,
                            // with the graph assigned, hides both trigger cursors. Any other
                            // source stops polling, so replies are awaited in the arm branch. With
                            // the graph assigned, it shows the level cursor at
                            // ActiveSensorSettings.trglvl and the delay cursor only for a negative
                            // delay.
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                _triggerSource = stCmd.integerParam;
                                if (_triggerSource == 0)
                                {
                                    thisSensor.requestPowerFlag = true;
                                    if(displayAssignFlags[section3]){
		                                UpdateCursorVisible(XTrigger,false);
		                                UpdateCursorVisible(YTrigger,false);                                        
                                        }
                                }
                                else
                                {
                                    thisSensor.requestPowerFlag = false;
                                    if (displayAssignFlags[section3])
                                    {
                                        UpdateCursorVisible(XTrigger, true);
                                        UpdateCursorVisible(YTrigger, true);

                                        //Update YTrigger
                                        if (thisSensor.trgdly < 0)
                                        {
                                            // A negative delay is drawn at its magnitude: a trgdly
                                            // of -2.5 puts YTrigger at 2.5. A delay of zero or
                                            // more hides it.
                                            UpdateGraphCursor(YTrigger, -1.0 * thisSensor.trgdly);
                                            UpdateCursorVisible(YTrigger, true);
                                        }
                                        else
                                        {
                                            UpdateCursorVisible(YTrigger, false);
                                        }
                                        //Update XTrigger
                                        UpdateGraphCursor(XTrigger, ActiveSensorSettings.trglvl);

                                    }

                                }
                                // Source 2 hides the level cursor even after the branch above has
                                // shown it, and this check does not look at the graph bit.
                                if (_triggerSource == 2)
                                {
                                    UpdateCursorVisible(XTrigger, false);

                                }
                            }
                        }
                            //Trigger delay
                        else if (stCmd.cmdCode == 23)
                        {
                            // Code 23 applies the same delay-cursor rule as code 19, using the
                            // sensor's trgdly after the command.
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                if (displayAssignFlags[section3])
                                {
                                    //Update YTrigger
                                    if (thisSensor.trgdly < 0)
                                    {
                                        UpdateGraphCursor(YTrigger, -1.0 * thisSensor.trgdly);
                                        UpdateCursorVisible(YTrigger, true);
                                    }
                                    else
                                    {
                                        UpdateCursorVisible(YTrigger, false);
                                    }
                                }
                            }

                        }
                            //Set active gate limits
                        else if (stCmd.cmdCode == 10)
                        {
                            // Gate and fence cursors follow ActiveSensorSettings only when gating
                            // is enabled on the sensor. This branch does not check the graph bit.
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                if (thisSensor.iGateEnable == 1)
                                {
                                    UpdateGraphCursor(cursorGateStart, ActiveSensorSettings.gatestart);
                                    UpdateGraphCursor(cursorGateEnd, ActiveSensorSettings.gateend);
                                    UpdateGraphCursor(cursorFenceStart, ActiveSensorSettings.fencestart);
                                    UpdateGraphCursor(cursorFenceEnd, ActiveSensorSettings.fenceend);
                                }
                            }
                        }
                            //Set trigger level
                        else if (stCmd.cmdCode == 21)
                        {
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                if (displayAssignFlags[section3])
                                {
                                    // The level cursor is drawn in offset-corrected units: a level
                                    // of -10 with dOffset 3 puts XTrigger at -7.
                                    UpdateGraphCursor(XTrigger, stCmd.doubleParam + thisSensor.dOffset);
                                }
                                LogForm.LogStatement("OK");
                            }
                        }
                            //Set center frequency
                        else if (stCmd.cmdCode == 33)
                        {
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // The frequency label shows doubleParam as given, so 1.5 becomes
                                // "1.5 GHz", on each assigned display.
                                if (displayAssignFlags[section1])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblFrequency, stCmd.doubleParam.ToString() + " GHz");
                                }
                                if (displayAssignFlags[section2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency, stCmd.doubleParam.ToString() + " GHz");
                                }
                            }
                        }
                            //Set number of Critical averages
                        else if (stCmd.cmdCode == 15)
                        {
                            // "AutoAvg" is stored whenever the command succeeds, but the labels
                            // change only when integerParam is 1. Otherwise the stored text first
                            // appears at the next display assignment.
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                //Critical averages
                                noOfAverages = "AutoAvg";
                                if (stCmd.integerParam == 1)
                                {
                                    if (displayAssignFlags[section1])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblAverages, noOfAverages);
                                    }
                                    if (displayAssignFlags[section2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblAverages, noOfAverages);
                                    }

                                }
                            }
                        }
                            //Set averaging
                        else if (stCmd.cmdCode == 13)
                        {
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                // The averages text follows the requested count, for example 64
                                // gives "64 Avgs", and is written to each assigned display.
                                noOfAverages = stCmd.integerParam.ToString() + " Avgs";
                                LogForm.LogStatement("OK");
                                if (displayAssignFlags[section1])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblAverages, noOfAverages);
                                }
                                if (displayAssignFlags[section2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, noOfAverages);
                                }
                            }
                        }
                            //Logging to file status
                        else if (stCmd.cmdCode == 45)
                        {
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // A doubleParam of 0 means logging is off; any other value shows
                                // "Log Data: ON".
                                if (stCmd.doubleParam == 0)
                                {
                                    if (displayAssignFlags[section1])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: OFF");
                                    }
                                    if (displayAssignFlags[section2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                                    }

                                }
                                else
                                {
                                    if (displayAssignFlags[section1])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: ON");
                                    }
                                    if (displayAssignFlags[section2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: ON");
                                    }

                                }

                            }
                        }
                            //Trigger control
                        else if (stCmd.cmdCode == 20)
                        {
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // A trigger-control parameter of 3 also stops polling when the
                                // trigger source is not 0. Other parameters only update armCmd,
                                // which the reply handling compares with the arm codes.
                                armCmd = stCmd.integerParam;
                                if (armCmd == 3)
                                {
                                    if (thisSensor.trgsrc != 0)
                                    { thisSensor.requestPowerFlag = false; }

                                }
                            }


                        }
                            //Load setup from memory
                        else if (stCmd.cmdCode == 47)
                        {
                           // Code 47 stores its integerParam in armCmd as well. With integerParam
                           // 1 and the graph assigned, the gate and fence cursors are redrawn from
                           // ActiveSensorSettings. The local catch reports a failed cursor update
                           // in a message box and the loop continues.
                           if ( thisSensor.CommandManager(temp) == "OK")
                            {
                                try
                                {
                                    LogForm.LogStatement("OK");
                                    armCmd = stCmd.integerParam;

                                    if (stCmd.integerParam == 1 && displayAssignFlags[section3])
                                    {
                                        UpdateGraphCursor(cursorGateStart, ActiveSensorSettings.gatestart);
                                        UpdateGraphCursor(cursorGateEnd, ActiveSensorSettings.gateend);
                                        UpdateGraphCursor(cursorFenceStart, ActiveSensorSettings.fencestart);
                                        UpdateGraphCursor(cursorFenceEnd, ActiveSensorSettings.fenceend);
                                    }
                                }
                                catch
                                {
                                    MessageBox.Show("Exception - Cross thread graph");
                                }

                            }

                        }
                        else if (stCmd.cmdCode == PowerSensor.RECALL)
                        {
                            // On an OK for recall or reset, pending input is discarded and all
                            // settings are read back. The thread-local state is then rebuilt from
                            // them: the averages text ("AutoAvg" when iAutoAveragetype is not 0),
                            // _enableOnMulti from mode, and requestPowerFlag from trgsrc, with
                            // polling only for source 0.
                            UpdateMainForm("WAIT", "");

                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                thisSensor.CleanIncomingBuffer();
                                System.Threading.Thread.Sleep(10);

                                //Request all settings
                                resultString = thisSensor.GetAllSettings();

                                //Process settings
                                UpdateActiveSettings(thisSensor.myID);
                                
                                if (thisSensor.iAutoAveragetype == 0)
                                {
                                    noOfAverages = thisSensor.nAverages.ToString() + " Avgs";
                                }
                                else
                                {
                                    noOfAverages = "AutoAvg";
                                }

                                if (thisSensor.mode == 0)
                                {
                                    _enableOnMulti = 0;
                                }
                                else
                                {
                                    _enableOnMulti = 1;
                                }

                                if (thisSensor.trgsrc == 0)
                                { 
                                   thisSensor.requestPowerFlag = true;
                                }
                                else
                                {
                                   thisSensor.requestPowerFlag = false;
                                }

                                // An integerParam of 0 is reported as a reset and any other value
                                // as a recall, again preferring display 2 for the message.
                                if (stCmd.integerParam == 0)
                                {
                                    if (displayAssignFlags[section2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Reset successful!");
                                    }
                                    else if (displayAssignFlags[section1])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Reset successful!");
                                    }
                                    UpdateMultipleDisplayNotifications(thisSensor.myID, "Reset successful!");
                                }
                                else
                                {
                                    if (displayAssignFlags[section2])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Recall successful!");
                                    }
                                    else if (displayAssignFlags[section1])
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Recall successful!");
                                    }
                                    UpdateMultipleDisplayNotifications(thisSensor.myID, "Recall successful!");
                                }


                                //Synchronise displays with settings
                                if (displayAssignFlags[section1])
                                {
                                    // The same cmdParam is reused: its code becomes the assign
                                    // code of the display this sensor holds, with display 1
                                    // winning when both bits are set. It is then queued for this
                                    // id through EnqueueToSensor.
                                    stCmd.cmdCode = Display.ASSIGN_DISPLAY_1;
                                }
                                else if (displayAssignFlags[section2])
                                {
                                    // If neither display bit is set, cmdCode keeps the value 40
                                    // and nothing is enqueued.
                                    stCmd.cmdCode = Display.ASSIGN_DISPLAY_2;
                                }
                               
                                //Update assigned display
                                if (stCmd.cmdCode != PowerSensor.RECALL)
                                    Qcontroller.EnqueueToSensor(thisSensor.myID, stCmd);

                                // DISABLE_APPLY is sent only on success, and always before DONE.
                                UpdateMainForm("DISABLE_APPLY", "");
                                UpdateMainForm("DONE", "");
                            }
                            else
                            {
                                UpdateMainForm("DONE", "");
                                // BeginInvoke shows the message on the UI thread and returns at
                                // once, so this loop does not wait for the dialog to close.
                                BeginInvoke((MethodInvoker)delegate { MessageBox.Show(this, "Setup not found!"); });
                            }
                        }
                            //Save setup to memory
                        else if (stCmd.cmdCode == 39)
                        {
                            // Store to sensor
                           if (thisSensor.CommandManager(temp) == "OK")
                            {

                                // A successful save is reported on display 2 first, then to
                                // subscribing displays, and ARM is sent with the serial number. A
                                // failed save shows nothing.
                                if (displayAssignFlags[section2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Save successful!");
                                }
                                else if (displayAssignFlags[section1])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Save successful!");
                                }
                                UpdateMultipleDisplayNotifications(thisSensor.myID, "Save successful!");
                                UpdateMainForm("ARM", thisSensor.serialNo);
                                LogForm.LogStatement("OK");
                            }

                        }
                            //Upgrade firmware mode
                        else if (stCmd.cmdCode == 52)
                        {
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
				                string serialNo="";
                                string returnValue="";

                                // firmwareLoadInProgress is set before the search and cleared only
                                // when a sensor in upgrade mode with a non-empty serial number was
                                // found and the upgrade form was shown. FindSensorsInUpgradeMode
                                // returns serialNo and returnValue through ref.
                                firmwareLoadInProgress=true;
				                displayUsbCableConnectionResetMessage();
                                FindSensorsInUpgradeMode(ref serialNo, ref returnValue);

                                 if(isSensorInUpgradeMode && (serialNo != "")) 
				                {
					                applicationResetMessage(true);
                                   	ShowUpgradeFirmwareForm(serialNo);
                                    firmwareLoadInProgress = false;
                                 }
                            }
                            else
                            {
                                 // This message box is shown from the sensor thread, and the loop
                                 // is blocked until it is closed.
                                 System.Windows.Forms.MessageBox.Show("Failed to set sensor in upgrade mode. Please try again");                               
                            }

                        }
                            // Relative mode
                        else if (stCmd.cmdCode == 31)
                        {
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                if (stCmd.integerParam == 1)
                                {
                                    // Relative mode stores the current dOffset as the reference.
                                    // Mode 0 readings then add dOffset minus this reference, which
                                    // stays 0 until the offset changes.
                                    thisSensor.dRelativeOffset = thisSensor.dOffset;
                                    thisSensor.bRelative = true;
                                }
                                else
                                {
                                    thisSensor.bRelative = false;
                                }
                            }
                        }
                            //Change measurement mode
                        else if (stCmd.cmdCode == 1)
                        {
                            if (thisSensor.CommandManager(temp) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // Measurement mode 0 selects single power reads (_enableOnMulti
                                // 0); any other mode selects buffer reads (1).
                                if (stCmd.integerParam == 0)
                                {
                                    _enableOnMulti = 0;
                                }
                                else
                                {
                                    _enableOnMulti = 1;
                                }
                            }
                        }
                            //Report on what this display should do
                        else if (stCmd.cmdCode == Display.ASSIGN_DISPLAY_1)
                        {
                            // Assigning display 1 rewrites all its labels from the sensor's
                            // current state and noOfAverages, and shows "--.--" until the next
                            // reading. It also clears the display 2 bit, so this sensor drives
                            // only one digital display at a time.
                            UpdateDigitalDisplay(digitalDisplay1.lblOffset, thisSensor.dOffset.ToString("0.00") + " dB");
                            UpdateDigitalDisplay(digitalDisplay1.lblComPort, thisSensor.comPort);
                            UpdateDigitalDisplay(digitalDisplay1.lblLogging, thisSensor.bLogging ? "Log Data: ON" : "Log Data: OFF");
                            UpdateDigitalDisplay(digitalDisplay1.lblZero, thisSensor.bZero ? "Zeroed" : "Not Zeroed");
                            UpdateDigitalDisplay(digitalDisplay1.lblAverages, noOfAverages);
                            UpdateDigitalDisplay(digitalDisplay1.lblFrequency, thisSensor.dFreq.ToString() + " GHz");
                            UpdateDigitalDisplay(digitalDisplay1.lblSensorModel, thisSensor.modelNo);
                            UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber,  thisSensor.serialNo);
                            UpdateDigitalDisplay(digitalDisplay1.lblMain,"--.--");
                            displayAssignFlags[section1] = true;
                            displayAssignFlags[section2] = false;

                        }
                        else if (stCmd.cmdCode == Display.RELEASE_DISPLAY_1)
                        {
                            // Releasing only clears the bit; the labels keep their last text until
                            // another sensor writes them.
                            displayAssignFlags[section1] = false;
                        }
                        else if (stCmd.cmdCode == Display.ASSIGN_DISPLAY_2)
                        {
                            // Mirrors the display 1 assignment, setting the display 2 bit and
                            // clearing the display 1 bit.
                            UpdateDigitalDisplay(digitalDisplay2.lblOffset, thisSensor.dOffset.ToString("0.00") + " dB");
                            UpdateDigitalDisplay(digitalDisplay2.lblComPort, thisSensor.comPort);
                            UpdateDigitalDisplay(digitalDisplay2.lblLogging, thisSensor.bLogging ? "Log Data: ON" : "Log Data: OFF");
                            UpdateDigitalDisplay(digitalDisplay2.lblZero,  thisSensor.bZero ? "Zeroed" : "Not Zeroed");
                            UpdateDigitalDisplay(digitalDisplay2.lblAverages,  noOfAverages);
                            UpdateDigitalDisplay(digitalDisplay2.lblFrequency, thisSensor.dFreq.ToString() + " GHz");
                            UpdateDigitalDisplay(digitalDisplay2.lblSensorModel,  thisSensor.modelNo);
                            UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber,  thisSensor.serialNo);
                            UpdateDigitalDisplay(digitalDisplay2.lblMain,"--.--");
                            displayAssignFlags[section2] = true;
                            displayAssignFlags[section1] = false;

                        }
                        else if (stCmd.cmdCode == Display.RELEASE_DISPLAY_2)
                        {
                            displayAssignFlags[section2] = false;
                        }

                            //Disable scope
                        else if (stCmd.cmdCode == Display.RELEASE_INTERNAL_GRAPH)
                        {
                            // With the graph bit clear, no trace text reaches UpdateInternalGraph
                            // and the scope branch is skipped.
                            displayAssignFlags[section3] = false;
                        }
                        else if (stCmd.cmdCode == Display.ASSIGN_INTERNAL_GRAPH)
                        {
                            // _lastTriggerTime restarts when the graph is attached.
                            displayAssignFlags[section3] = true;
                            _lastTriggerTime = DateTime.Now;
                        }
                        else
                        {

                            //Handle commands that request replies from the sensor
                            resultString = thisSensor.CommandManager(temp);
                            // "ERR" and "A_ERR" raise a modal warning on this thread, which halts
                            // this sensor's loop until it is closed. Every result, including
                            // these, is written to the log.
                            if (resultString == "ERR")
                            {
                                MessageBox.Show(this, "Command failed! Check log for details.", "Command error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else if (resultString == "A_ERR")
                            {
                                MessageBox.Show(this, "Command failed! Sensor did not respond in time.", "Command error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            LogForm.LogStatement(resultString);
                        }

                        //Always update settings to subscribing displays
                        structSettingsInfo.freq = thisSensor.dFreq;

                        // Auto averaging is reported to subscribers as 0 averages; otherwise
                        // nAverages is sent.
                        if (thisSensor.iAutoAveragetype == 1) structSettingsInfo.averages=0;
                        else structSettingsInfo.averages = thisSensor.nAverages;
                       
                        structSettingsInfo.model = thisSensor.modelNo;
                        structSettingsInfo.port = thisSensor.comPort;
                        structSettingsInfo.serial = thisSensor.serialNo;
                        structSettingsInfo.offset = thisSensor.dOffset;

                        structSettingsInfo.zero = thisSensor.bZero;
                        structSettingsInfo.datalog = thisSensor.bLogging;
                        // power is emptied so subscribers do not pair the new settings with an old
                        // reading.
                        structSettingsInfo.power = "";

                        // Gate code 1 means gated average power (mode 2 with gating on), 2 means
                        // average power (mode 0), and 0 covers everything else.
                        if (thisSensor.mode == 2 && thisSensor.iGateEnable == 1)
                        {
                            structSettingsInfo.gate = 1;  //Gate average power
                            UpdateDigitalDisplay(digitalDisplay1.lblGate,  "Gated Average Power");
                        }
                        else if (thisSensor.mode == 0)
                        {
                            structSettingsInfo.gate = 2;  //Average power
                            UpdateDigitalDisplay(digitalDisplay1.lblGate, "Average Power");
                        }
                        else
                        {
                            structSettingsInfo.gate = 0;    //Plot dBm for ever point
                            UpdateDigitalDisplay(digitalDisplay1.lblGate, "");
                        }

                        // Subscribers receive the refreshed settings after every queued command,
                        // including display assignment codes.
                        UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);

                    }
                        #endregion
                    else
                    {

                        
                        //Set new parameters with no dependancies

                        structSettingsInfo.freq = thisSensor.dFreq;

                        // The idle branch refreshes the same snapshot fields, but the snapshot is
                        // sent further down together with the reading, scope or slot text.
                        if (thisSensor.iAutoAveragetype == 1) structSettingsInfo.averages = 0;
                        else structSettingsInfo.averages = thisSensor.nAverages;

                        structSettingsInfo.model = thisSensor.modelNo;
                        structSettingsInfo.port = thisSensor.comPort;
                        structSettingsInfo.serial = thisSensor.serialNo;
                        structSettingsInfo.offset = thisSensor.dOffset;
 
                        structSettingsInfo.zero = thisSensor.bZero;
                        structSettingsInfo.datalog = thisSensor.bLogging;

                        if (thisSensor.mode == 2 && thisSensor.iGateEnable == 1)
                        {
                            structSettingsInfo.gate = 1;  //Gate average power
                        }
                        else if (thisSensor.mode == 0)
                        {
                            structSettingsInfo.gate =2;  //Average power
                        }
                        else
                        {
                            structSettingsInfo.gate = 1;
                        }

                        //Make all displays show main power value
                        if (thisSensor.requestPowerFlag)
                        {
                            if (_enableOnMulti == 0 && thisSensor.hold)
                            {
                                System.Threading.Thread.Sleep(40);
                                //Power flag is set in the ON panel but not the ON/OFF panel, so we may
                                //request power or buffer when the sensor is in HOLD; to avoid taking the SENSOR out
                                //of HOLD mode we don't request anything and wait for 40mS (1 full trigger cycle ~) 
                                _startTime = DateTime.Now;
                                continue;
                                
                            }

                            // While polling with _enableOnMulti 0, each pass requests one power
                            // value; with 1, it requests the whole buffer. The reply lands in
                            // resultString, and _startTime is reset so the trigger timeout does
                            // not fire while polling.
                            if (_enableOnMulti == 0)
                                resultString = thisSensor.RequestPower();
                            else if (_enableOnMulti == 1)
                                resultString = thisSensor.RequestBuffer();

                            _startTime = DateTime.Now;
                        }
                        //Wait in ARM WAIT mode until trigger or timeout
                        else
                        {
                            // When not polling, the thread waits for a triggered reply. A reply is
                            // read only when CheckInputBuffer reports waiting data; otherwise the
                            // timeout and multi-count checks run.
                            if (thisSensor.CheckInputBuffer())
                            {

                                // Any exception in this block, such as an empty reply indexed at
                                // [0] or a status that is not a number, is logged as "Bad input to
                                // graph". The pass then restarts without the display, status or
                                // sleep steps.
                                try
                                {
                                    //Cancel timeout
                                    _startTime = DateTime.Now;

                                    //Read reply
                                    resultString = thisSensor.ReceiveReply();

                                    //Clean buffer to prevent misalignment of scope buffer
                                    thisSensor.CleanIncomingBuffer();

                                    //check for warning flags
                                    if (resultString[0] == 'e')
                                    {
                                        //remove the warning indicator
                                        resultString = resultString.TrimStart(new Char[] { 'e' });
                                        //split the string to separate out the warning status
                                        listOfValues = resultString.Split(new Char[] { '$' });
                                        // A reply such as "e4$..." carries a warning. The leading
                                        // e characters are trimmed, the number before the first $
                                        // becomes status (4 here), and the text from that $ on is
                                        // kept for normal processing.
                                        thisSensor.status = Int16.Parse(listOfValues[0]);
                                        //remove the warning status in preparation for normal processing
                                        resultString = resultString.Substring(resultString.IndexOf("$"));
                                    }
                                    else
                                    {
                                        // Replies without the e prefix clear any earlier warning
                                        // status.
                                        thisSensor.status = 0;
                                    }
                                    //singleShotMode 
                                    //Arm singleShot as soon as reply is in;  future releases may have 
                                    //different criteria for processing buffer
                                    if (armCmd == ctrlTriggerMenu.ARM_SINGLE && (resultString != "OK"))
                                    {
                                        // In single-shot arming, the first data reply sends
                                        // trigger-control code 20 with parameter 3 straight
                                        // through CommandManager and tells the main form ARM.
                                        // armCmd itself is not changed, because only queued
                                        // commands set it.
                                        cmdParam standbyCmd = new cmdParam();
                                        standbyCmd.cmdCode = 20;

                                        standbyCmd.integerParam = 3;

                                        thisSensor.CommandManager(standbyCmd);

                                        UpdateMainForm("ARM", thisSensor.serialNo);
                                    }
                                    //multiShotMode
                                    if (armCmd == ctrlTriggerMenu.ARM_MULTI && resultString != "OK" && (thisSensor.iAveragetype == 1))
                                    {
                                        //Check if Critical averages reached
                                        cmdParam standbyCmd = new cmdParam();
                                        // In multi arming with iAveragetype 1, the same standby
                                        // command follows each data reply. With other types the
                                        // reply is counted instead, and standby waits until the
                                        // count reaches nAverages.
                                        standbyCmd.cmdCode = 20;
                                        standbyCmd.integerParam = 3;
                                        //Return to arm wait
                                        thisSensor.CommandManager(standbyCmd);
                                        UpdateMainForm("ARM", thisSensor.serialNo);

                                    }
                                    //singleShotMultipleMode
                                    else if (armCmd == ctrlTriggerMenu.ARM_MULTI && (resultString != "OK"))
                                    {
                                        //keep reply 
                                        _noOfMultiTriggers++;
                                    }

                                }
                                catch
                                {
                                    //Disconnect
                                    LogForm.LogStatement("Bad input to graph");
                                    continue;
                                }
                            }
                            else
                            {
                                // Time since the last request, reply, zero or timeout, compared
                                // with TimeOut in seconds below.
                                TimeSpan diffTime = DateTime.Now - _startTime;
                                
                                //Multimode singleshot completed image? remove single average
                                if ((armCmd == ctrlTriggerMenu.ARM_MULTI) && (_noOfMultiTriggers == thisSensor.nAverages))
                                {
                                    // With nAverages 8, the eighth counted reply makes the next
                                    // empty-input pass send standby and reset the count to 0. The
                                    // comparison is exact, so a count above nAverages does not
                                    // match.
                                    cmdParam standbyCmd = new cmdParam();
                                    standbyCmd.cmdCode = 20;
                                    standbyCmd.integerParam = 3;
                                    thisSensor.CommandManager(standbyCmd);
                                    UpdateMainForm("ARM", thisSensor.serialNo);
                                    _noOfMultiTriggers = 0;
                                }


                                    // The timeout applies only when armed (armCmd not ARM_STANDBY)
                                    // and triggered (trgsrc not 0). With TimeOut 5 and the last
                                    // reply 6 s ago, it notifies the multi-mode displays, sends
                                    // standby, reports TIMEOUT then ARM, and restarts the timer,
                                    // so it fires at most once per TimeOut period.
                                    if (diffTime.TotalSeconds > thisSensor.TimeOut && armCmd != ctrlTriggerMenu.ARM_STANDBY && thisSensor.trgsrc != 0)
                                    {  //Disable arming cancels timeout
                                        if (displayAssignFlags[section1] && _enableOnMulti != 0)
                                        {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Trigger time out!");
                                        }
                                        else if (displayAssignFlags[section2] && _enableOnMulti != 0)
                                        {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Trigger time out!");
                                        }
                                        if (_enableOnMulti != 0)
                                        {
                                            UpdateMultipleDisplayNotifications(thisSensor.myID, "Trigger time out");
                                        }
                                        cmdParam standbyCmd = new cmdParam();
                                        standbyCmd.cmdCode = 20;
                                        standbyCmd.integerParam = 3;
                                        thisSensor.CommandManager(standbyCmd);

                                        UpdateMainForm("TIMEOUT", thisSensor.serialNo);
                                        UpdateMainForm("ARM", thisSensor.serialNo);
                                        _startTime = DateTime.Now;
                                    }

                                    // Runs on each pass that finds no waiting input while not
                                    // polling.
                                    GC.Collect();
                                }
                            }
                        //Sensor in standby and trigger is off or hold, then request buffer
                        if ((thisSensor.iArmtyp == ctrlTriggerMenu.ARM_STANDBY && thisSensor.trgsrc != 0))
                        {
                            // In standby with a trigger source other than 0, the buffer is
                            // requested on every pass. The returned text is not kept, and
                            // _startTime is reset.
                            thisSensor.RequestBuffer();
                            _startTime = DateTime.Now;

                        }

                        // A result counts as data unless it is "ERR", empty or "TIMED_OUT", or
                        // contains "Aborted!" or "OK" anywhere. Acknowledgements containing OK
                        // therefore never reach the graph or the power labels.
                        if ((resultString == "ERR") || (resultString == "") || (resultString == "TIMED_OUT") ||
                            (resultString.IndexOf("Aborted!") >= 0) || (resultString.IndexOf("OK") >= 0))
                        {
                            _powerRead = false;
                        }
                        else
                        {
                            _powerRead = true;
                        }

                        //Separate out gate section
                        if (thisSensor.iGateEnable == 1 && _powerRead && (thisSensor.mode == 2))
                        {
                            //Gated display and continuous mode--frames
                            string gatePwr = resultString.Substring(resultString.Length - 10, 10);

                            //Remove power from resultString so that channel 1 can display full results
                            resultString = resultString.Remove(resultString.Length - 11);

                            //Need to inform of bad input while graph is active or a new sensor connects
                            //Clean serial port on bad input
                            try
                            {
                                // The split above treats the last ten characters as the gate
                                // power, and the cut of eleven also drops the character before
                                // them. For a 40-character reply, characters 30 to 39 become
                                // gatePwr and 0 to 28 stay. The split runs outside this try, so a
                                // reply of fewer than eleven characters throws to the general
                                // catch and ends the thread.
                                if (resultString != "")
                                {
                                    if (resultString[0] != '$')
                                    {
                                        //Bad input,clear buffer

                                        thisSensor.CleanIncomingBuffer();
                                        // An empty result stops the trace from being sent to the
                                        // graph, while the gate value below is still shown.
                                        resultString = "";
                                        _powerRead = false;

                                    }
                                }

                                // double.Parse follows the current culture, so the sensor's '.' is
                                // first replaced by the local decimal separator; "0.5" becomes
                                // "0,5" under a comma culture.
                                gatePwr = gatePwr.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                                //gate off reports 0 in power
                                if (double.Parse(gatePwr) == 0)
                                {
                                    // A gate power of exactly zero is shown as "--.--" rather than
                                    // passed to the logarithm.
                                    structGraphInfo.GatePower = "--.--";
                                }
                                else
                                {
                                    // The linear value becomes dB as 10·log10 of its magnitude,
                                    // and dOffset is added: 0.001 with dOffset 2.5 gives -30 + 2.5
                                    // = "-27.50 dBm".
                                    double dBmPower = 10 * Math.Log10(Math.Abs(double.Parse(gatePwr)));
                                    structGraphInfo.GatePower = (dBmPower + thisSensor.dOffset).ToString("0.00") + " dBm";
                                }
                                // The gate reading replaces the main label only in multi mode with
                                // the graph assigned.
                                if (displayAssignFlags[section1] && _enableOnMulti == 1 && displayAssignFlags[section3])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain,  structGraphInfo.GatePower);
                                    UpdateDigitalDisplay(digitalDisplay1.lblGate,  "Gated Average Power");
                                }
                                else if (displayAssignFlags[section2] && _enableOnMulti == 1 && displayAssignFlags[section3])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, structGraphInfo.GatePower);
                                    UpdateDigitalDisplay(digitalDisplay2.lblGate,  "Gated Average Power");
                                }

                                //Attempt to update secondary displays
                                if (_enableOnMulti == 1)
                                {
                                     // In multi mode, subscribers get the gate reading with gate
                                     // code 1 together with the refreshed snapshot.
                                     structSettingsInfo.power = structGraphInfo.GatePower;
                                    structSettingsInfo.gate = 1;  //Gate average power
                                    UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);

                                }

                            }
                            catch
                            {
                                // Parse failures of the gate value end up here; the dialog is
                                // shown from this thread and holds the loop until closed.
                                MessageBox.Show("Empty string passed!");
                            }

                        }
                        else if ((thisSensor.iGateEnable != 1 || thisSensor.mode == 2) && displayAssignFlags[section3])
                        {
                            //Non gated display, display anyway
                            //Bad input, flush buffer
                            try
                            {
                                // Reached with the graph assigned when gating is off or the mode
                                // is 2. Outside mode 0, a reply not starting with '$' is
                                // discarded, the input cleared and _powerRead dropped, so the
                                // graph skips it.
                                if (resultString != "")
                                {
                                    if (resultString[0] != '$' && thisSensor.mode !=0)
                                    {
                                        //Bad input,clear buffer

                                        thisSensor.CleanIncomingBuffer();
                                        resultString = "";
                                        _powerRead = false;

                                    }
                                }
                                structGraphInfo.GatePower = "";
                                // In multi mode the assigned display shows "Scope Mode" instead of
                                // a number, and subscribers get the same text with gate code 0.
                                if (displayAssignFlags[section1] && _enableOnMulti==1)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain,  "Scope Mode");
                                    UpdateDigitalDisplay(digitalDisplay1.lblGate,  "");
                                }
                                else if (displayAssignFlags[section2] && _enableOnMulti == 1)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain,  "Scope Mode");
                                    UpdateDigitalDisplay(digitalDisplay2.lblGate,  "");
                                }
                                if (_enableOnMulti == 1)
                                {
                                    structSettingsInfo.gate = 0;
                                    structSettingsInfo.power = "Scope Mode";
                                    UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);
                                }
                            }
                            catch
                            {
                                MessageBox.Show("Empty string passed!");
                            }
                        }
                        //Average ave power
                        else if (thisSensor.mode == 1)
                        {
                            try
                            {
                            
                                // The slot branch handles mode 1 passes the scope branch did not
                                // take, that is when the graph is not assigned or gating is
                                // enabled. It uses the same '$' check, the text "Slot Mode" and
                                // gate code 0 for subscribers.
                                if (resultString != "")
                                {
                                    if (resultString[0] != '$' && (thisSensor.mode != 0))
                                    {
                                        //Bad input,clear buffer

                                        thisSensor.CleanIncomingBuffer();
                                        resultString = "";
                                        _powerRead = false;

                                    }
                                }
                                //Set gate power
                                structGraphInfo.GatePower = "";
 
                                if (displayAssignFlags[section1] && _enableOnMulti == 1)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain,  "Slot Mode");
                                    UpdateDigitalDisplay(digitalDisplay1.lblGate,  "");
                                }
                                else if (displayAssignFlags[section2] && _enableOnMulti == 1)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain,  "Slot Mode");
                                    UpdateDigitalDisplay(digitalDisplay2.lblGate,  "");
                                }
                                if (_enableOnMulti == 1)
                                {

                                    structSettingsInfo.power = "Slot Mode";
                                    structSettingsInfo.gate = 0;
                                    UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);
                                }
                            }
                            catch
                            {
                                MessageBox.Show("Empty string passed!");
                            }
                            
                        }



                        //This part is common for continuous average and gated average
                        if (displayAssignFlags[section3])
                        {
                            // The graph receives the raw trace text only when the pass holds data,
                            // whichever branch ran above.
                            if (_powerRead)
                            {
                                //Send resultString to main graph
                                structGraphInfo.mode = thisSensor.mode;
                                structGraphInfo.stringParam = resultString;

                                // The relative reference applies to the graph only in mode 0:
                                // dOffset 5 with a reference of 3 gives an offset of 2. In all
                                // other cases the full dOffset is used.
                                structGraphInfo.Offset = thisSensor.bRelative && (thisSensor.mode == 0) ? 
                                    thisSensor.dOffset - thisSensor.dRelativeOffset :
                                   thisSensor.dOffset;

                                structGraphInfo.bRelative = thisSensor.bRelative;

                                structGraphInfo.points = thisSensor.NoOfPoints;
                                structGraphInfo.period = thisSensor.dblScopePeriod;
                                UpdateInternalGraph(structGraphInfo);
                                // _lastTriggerTime marks the last pass that fed the graph.
                                _lastTriggerTime = DateTime.Now;
                            }
                        }


                        //Continuous mode, single average
                        if (thisSensor.mode == 0 && _powerRead)
                        {

                            // Mode 0 replies are parsed as dBm values. Passes without a power
                            // reading are skipped; other non-numeric text throws FormatException,
                            // which leaves the outer loop and ends this sensor thread.
                            structSettingsInfo.gate = 2;  //Average power
                            // Applies the same culture step as for the gate value to the whole
                            // reply, which in mode 0 is parsed as one dBm number.
                            resultString = resultString.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            // Only one digital display is updated per reading, display 1 first,
                            // while subscribers always receive the value.
                            if (displayAssignFlags[section1])
                            {
                                UpdateDigitalDisplay(digitalDisplay1.lblGate, "Average Power");
                            }
                            else if (displayAssignFlags[section2])
                            {
                                UpdateDigitalDisplay(digitalDisplay2.lblGate, "Average Power");
                            }
                            //remove offset and scale the display
                            if (thisSensor.bRelative && (thisSensor.iUnit != 0))
                            {
                                // Relative percent is 100·10^((p + dOffset − reference)/10). A
                                // reading p of -3 with the offset unchanged gives about 50.12%.
                                double unit = 100.0 * Math.Pow(10,
                                    (double.Parse(resultString) +
                                    (thisSensor.dOffset - thisSensor.dRelativeOffset))
                                    / 10);

                                if (displayAssignFlags[section1])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain, unit.ToString("0.00") + "%");
                                }
                                else if (displayAssignFlags[section2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain,  unit.ToString("0.00") + "%");
                                }
                                structSettingsInfo.power = unit.ToString("0.00") + "%";
                                UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);

                            }
                            else if (thisSensor.bRelative && thisSensor.iUnit == 0)
                            {
                                // Relative dB adds the offset change since relative mode began: p
                                // = -3, dOffset 4 and a reference of 3 give "-2.00 dB".
                                if (displayAssignFlags[section1])
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain,  ((double.Parse(resultString) +
                                       (thisSensor.dOffset - thisSensor.dRelativeOffset))).ToString("0.00") + " dB");
                                }
                                else if (displayAssignFlags[section2])
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, ((double.Parse(resultString) +
                                       (thisSensor.dOffset - thisSensor.dRelativeOffset))).ToString("0.00") + " dB"); 
                                }
                                structSettingsInfo.power = ((double.Parse(resultString) +
                                    (thisSensor.dOffset - thisSensor.dRelativeOffset))).ToString("0.00") + " dB";
                                UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);

                            }
                            else
                            {
                                // Absolute readings add dOffset in dB and then convert by unit.
                                // Unit 0 shows dBm, unit 1 µW as 1000·10^(dBm/10), unit 2 mW as
                                // 10^(dBm/10), and unit 3 W as that divided by 1000. For -10 dBm
                                // this gives "100.00 uW", "0.10 mW" and "0.00 W". Any other iUnit
                                // updates nothing.
                                switch (thisSensor.iUnit)
                                {
                                    case 0: //dBm
                                        if (displayAssignFlags[section1])
                                        {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain,  (double.Parse(resultString) + thisSensor.dOffset).ToString("0.00") + " dBm");
                                        }
                                        else if (displayAssignFlags[section2])
                                        {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain,  (double.Parse(resultString) + thisSensor.dOffset).ToString("0.00") + " dBm");
                                        }
                                        structSettingsInfo.power = (double.Parse(resultString) + thisSensor.dOffset).ToString("0.00") + " dBm";
                                        UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);
                                        break;

                                    case 1: //uW
                                        if (displayAssignFlags[section1])
                                        {
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain,  (1000.0* Math.Pow(10, (double.Parse(resultString)+thisSensor.dOffset)/10)).ToString("0.00") + " uW");
                                        }
                                        else if (displayAssignFlags[section2])
                                        {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain,  (1000.0* Math.Pow(10, (double.Parse(resultString)+thisSensor.dOffset)/10)).ToString("0.00") + " uW");
                                        }
                                        structSettingsInfo.power = (1000.0* Math.Pow(10, (double.Parse(resultString)+thisSensor.dOffset)/10)).ToString("0.00") + " uW";
                                        UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);
                                        break;


                                    case 2: //mW
                           
                                         if (displayAssignFlags[section1])
                                         {                                 
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain,  Math.Pow(10, (double.Parse(resultString)+thisSensor.dOffset)/10).ToString("0.00") + " mW");
                                         }
                                         else if (displayAssignFlags[section2])
                                         {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain,  Math.Pow(10, (double.Parse(resultString)+thisSensor.dOffset)/10).ToString("0.00") + " mW");
                                         }
                                        structSettingsInfo.power = Math.Pow(10, (double.Parse(resultString)+thisSensor.dOffset)/10).ToString("0.00") + " mW";
                                        UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);
                                        break;

                                    case 3://W
                                        if (displayAssignFlags[section1])
                                        { 
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain,  (Math.Pow(10, (double.Parse(resultString)+thisSensor.dOffset)/10)/1000).ToString("0.00") + " W");
                                         }
                                        else if (displayAssignFlags[section2])
                                        {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain,  (Math.Pow(10, (double.Parse(resultString)+thisSensor.dOffset)/10)/1000).ToString("0.00") + " W");
                                        }
                                        structSettingsInfo.power = (Math.Pow(10, (double.Parse(resultString)+thisSensor.dOffset)/10)/1000).ToString("0.00") + " W";
                                        UpdateMultipleDisplay(thisSensor.myID, structSettingsInfo);
                                        break;
                                }

                            }
                        }

                        // Check sensor status

                        string errMsg = "";
  			            // This thread sets status from the e prefix of triggered replies and
  			            // clears it on replies without the prefix.
  			            if(thisSensor.status != 0) 
			            {
				            // Each set bit adds one line: 16 range 1 over range, 4 range 1
				            // zeroing, 8 range 2 zeroing, 2 temperature over range, 1 temperature
				            // jump. Status 20 gives the range 1 over-range and range 1 zeroing
				            // lines.
				            if((thisSensor.status & 16) == 16)		//ROVER
				            errMsg = "Range 1 over range" + "\n";
				            if((thisSensor.status & 4) == 4)			//RZERR
				            errMsg += "Range 1 zeroing error"+"\n";
				            if((thisSensor.status & 8) == 8)			//RZERR
				            errMsg += "Range 2 zeroing error"+"\n";
				            if((thisSensor.status & 2) == 2)			//TOVER
				            errMsg += "Temp over range"+"\n";
				            if((thisSensor.status & 1) == 1)			//TJMP
				            errMsg += "Temp change > 10C"+"\n";
			            }
                            // Sent on every idle pass, so an empty errMsg clears earlier warnings
                            // on subscribing displays.
                            UpdateMultipleDisplayErrors(thisSensor.myID, errMsg);
			            // While a warning is present the main label is right-aligned, otherwise
			            // centred. The warning goes to the top line, and the offset label is
			            // refreshed on every pass.
			            if(displayAssignFlags[section2])
			            {
                            if (errMsg != "")
                            {
				                // TextAlign is passed to the UI thread with BeginInvoke, not through
				                // UpdateDigitalDisplay like the other label changes.
				                digitalDisplay2.lblMain.BeginInvoke((MethodInvoker)delegate { digitalDisplay2.lblMain.TextAlign = ContentAlignment.MiddleRight; });
				            }
				            else
				            {
                                digitalDisplay2.lblMain.BeginInvoke((MethodInvoker)delegate { digitalDisplay2.lblMain.TextAlign = ContentAlignment.MiddleCenter; });
				            }
				            UpdateDigitalDisplay(digitalDisplay2.lblWarnTop, errMsg);
                            UpdateDigitalDisplay(digitalDisplay2.lblOffset, thisSensor.dOffset.ToString("0.00") + " dB");
			            }
			            // Display 1 gets the same alignment, warning and offset treatment as
			            // display 2.
			            if(displayAssignFlags[section1])
			            {
                            if (errMsg != "")
                            {
                                digitalDisplay1.lblMain.BeginInvoke((MethodInvoker)delegate { digitalDisplay1.lblMain.TextAlign = ContentAlignment.MiddleRight; });
                            }
                            else
                            {
                                digitalDisplay1.lblMain.BeginInvoke((MethodInvoker)delegate { digitalDisplay1.lblMain.TextAlign = ContentAlignment.MiddleCenter; });
                            }
                            UpdateDigitalDisplay(digitalDisplay1.lblWarnTop, errMsg);
                            UpdateDigitalDisplay(digitalDisplay1.lblOffset, thisSensor.dOffset.ToString("0.00") + " dB");
			            }

                        //Reset resultString
                        resultString = "";

                    }

                    // A 2 ms pause after each pass that reaches the end; passes left by continue
                    // skip it.
                    System.Threading.Thread.Sleep(2);
                }
	// *********************************************
	// end of while loop
	// *********************************************


                System.Threading.Thread.Sleep(50);

                //Exitting caused by command queue
                thisSensor.ConnectionClose();

                // After a normal exit the connection is closed here, and the finally block calls
                // ConnectionClose again.
                UpdateMainForm("DONE", "");


            }

            catch (System.Threading.ThreadAbortException)
            {
                // The runtime raises ThreadAbortException again at the end of this catch, and the
                // finally block still runs.
                UpdateMainForm("DONE", "");
                LogForm.LogStatement(System.Threading.Thread.CurrentThread.Name + " aborted");
                if (thisSensor != null)
                { thisSensor.ConnectionClose(); }
                frequencyLabel = null;
            }
            catch (System.FormatException)
            {
                // Reached from number parsing outside the inner try blocks, such as the mode 0
                // readings. It ends the thread without a dialog.
                UpdateMainForm("DONE", "");
                LogForm.LogStatement(System.Threading.Thread.CurrentThread.Name + " aborted");
                if (thisSensor != null)
                { thisSensor.ConnectionClose(); }
            }
            catch (Exception e)
            {
                // Covers startup failures (cast, constructor, IsAlive, reset) and any other
                // unexpected error. The modal dialog blocks this thread, so the cleanup in finally
                // waits until it is closed.
                UpdateDigitalDisplay(frequencyLabel, "No Sensor");
                LogForm.LogStatement(e.Message);

                MessageBox.Show(this, "Press OK, disconnect the sensor and re-connect after a pause.", "Connection Error");

                frequencyLabel = null;
                if (thisSensor != null)
                { thisSensor.ConnectionClose(); }
            }

            finally
            {
                // REMOVE with the port is sent on every exit, including failed startups before the
                // sensor was registered.
                UpdateMainForm("REMOVE", stThreadFlags.sPort);
                // Polling is switched off before the cleanup so the flag no longer reads as active
                // on this sensor object.
                if (thisSensor != null) thisSensor.requestPowerFlag = false;
                UpdateMainForm("DONE", "");

                // The labels of whichever display is still assigned get placeholder text, display
                // 1 first. The graph bit does not matter here.
                if (displayAssignFlags[section1])
                {
                    //Reset display labels
                    UpdateDigitalDisplay(digitalDisplay1.lblComPort, "Port Num");
                    UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay1.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay1.lblAverages, "Avgs");
                    UpdateDigitalDisplay(digitalDisplay1.lblFrequency, "Cal Freq");
                    UpdateDigitalDisplay(digitalDisplay1.lblOffset, "Offset");
                    UpdateDigitalDisplay(digitalDisplay1.lblSensorModel, "Model");
                    UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber, "SerialNo");
                    UpdateDigitalDisplay(digitalDisplay1.lblMain, "No Sensor");
                    digitalDisplay1.lblMain.TextAlign = ContentAlignment.MiddleCenter;
                    UpdateDigitalDisplay(digitalDisplay1.lblWarnTop, "");

                }
                else if (displayAssignFlags[section2])
                {
                    //Reset display labels
                    UpdateDigitalDisplay(digitalDisplay2.lblComPort, "Port Num");
                    UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, "Avgs");
                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency, "Cal Freq");
                    UpdateDigitalDisplay(digitalDisplay2.lblOffset,  "Offset");
                    UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, "Model");
                    UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, "SerialNo");
                    UpdateDigitalDisplay(digitalDisplay2.lblMain, "No Sensor");
                    UpdateDigitalDisplay(digitalDisplay2.lblWarnTop, "");
                    digitalDisplay2.lblMain.TextAlign = ContentAlignment.MiddleCenter;
                }

                //Release displays
                displayAssignFlags = releaseDelegate(displayAssignFlags);

                //Remove sensor link
                if (thisSensor != null)
                { thisSensor.ConnectionClose(); }
                // The queue entry, the stored settings, the tree node and the list entries are
                // removed by id, serial number, thread name and reference. SettingsStorage is
                // skipped when serialNo is null.
                if (thisSensor != null) Qcontroller.Remove(thisSensor.myID);

                //Remove recorded settings
                if (thisSensor != null && thisSensor.serialNo != null) SettingsStorage.Remove(thisSensor.serialNo);

                LogForm.LogStatement("Removing " + System.Threading.Thread.CurrentThread.Name);
                RemoveNodeFromTreeList(System.Threading.Thread.CurrentThread.Name);
                // Each removal that needs the sensor object is guarded, so a failed startup with a
                // null sensor still removes its tree node.
                if (thisSensor != null) sensorThreadList.Remove(thisSensor.myID);
                if (thisSensor != null) sensorList.Remove(thisSensor);




            }
        }

        }

}
