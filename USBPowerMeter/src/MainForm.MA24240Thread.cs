/*
 * Drives one power sensor on its own worker thread, from opening its serial port to cleaning up
 * after it stops. Setup resets and identifies the sensor, registers it in the form's sensor list
 * and tree, and fills in the digital display it was given. The loop then runs while the sensor's
 * IsAlive stays true. Each pass either takes one queued command for this sensor's ID and mirrors
 * the result on the displays, or polls or listens for a power reading and shows it in the chosen
 * units. A local BitVector32, started by assignDelegate and returned through releaseDelegate,
 * decides which display, and whether the graph, gets the output; finally removes the sensor from
 * every registry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Management;
using System.IO;
using System.Collections.Specialized;



namespace USBPowerMeter
{
    public partial class MainForm : Form
    {
    
        /// <summary>
        /// This thread is responsible for a single sensor, from connection to sensor
        /// removal.
        /// </summary>
        /// <param name="sensorInfo">threadFlags structure describing the sensor port and id</param>
        /// <returns>void</returns>
        public void CreateMA24240Thread(Object sensorInfo)
        {
            // A local label used only by the general catch below, which writes "No Sensor" to it
            // and then drops the reference.
            Label error = new Label();  
            // Carries the latest sensor answer through one pass: a command reply, or the output of
            // RequestPower or ReceiveReply, which is then checked, graphed and parsed as a
            // reading. The no-command path sets it back to an empty string at the end of each pass
            // that is not cut short by continue.
            string reply = null;
            // Holds the comma-split parts of a status-prefixed reply; only the 'e' branch of the
            // listen path fills it.
            string[] split = null;
            // Starts as the averages label text. The averaging and recall branches update it, and
            // the display-assignment branches copy it to lblAverages. Each reading pass also
            // reuses it to build the error-status text, so after such a pass it holds that text
            // instead.
            string str = "1 Avgs";
            object dequeued;
            // Typed copy of the dequeued object. The recall branch changes its cmdCode and puts it
            // back in the queue.
            cmdParam cmd = new cmdParam();
            // status keeps the last arm value sent with command code 20; the listen path compares
            // it with ARM_SINGLE and ARM_STANDBY. run keeps the mode value from command code 19.
            int status = 0, run = 0;
            // Time of the last sensor activity, used by the trigger timeout. Successful zeroing,
            // power requests, received replies, hold waits, buffer requests and the timeout itself
            // all reset it.
            DateTime last = DateTime.Now;
            // Set on each reading pass by checking the reply. Only a reply that passes that check
            // is graphed and converted for display.
            bool reliableComms = false;
            // TimeNow records when the internal graph was assigned or last fed with data.
            DateTime TimeNow = DateTime.Now; EventArgs e = new EventArgs();
        
            // Stays null if the PowerSensor18 constructor throws, which is why the catch blocks
            // test for null before closing the port.
            PowerSensor18 mySensor = null;    

            
            // One record reused for every graph update; its fields are overwritten each time
            // before UpdateInternalGraph.
            graphDisplayInfo dispinfo = new graphDisplayInfo();
            // Snapshot of the sensor's state pushed to the multiple-display view after commands
            // and on each reading pass.
            settingsParam settings = new settingsParam();
            threadFlags tFlags = new threadFlags();
            // Routing bits for this thread: display 1, display 2 and the internal graph each have
            // one bit.
            BitVector32 bitString = new BitVector32();

            // Thread specific flags concerning data display location
            int A1Flag = BitVector32.CreateMask();
            // CreateMask() with no argument returns 1, and each chained call returns the previous
            // mask doubled. So A1Flag is 1, A2Flag is 2, GraphFlag is 4 and ResetGraph is 8.
            // bitString[mask] reads or sets that single bit.
            int A2Flag = BitVector32.CreateMask(A1Flag);
            int GraphFlag = BitVector32.CreateMask(A2Flag);
            int ResetGraph = BitVector32.CreateMask(GraphFlag);

            

            // Any exception from setup or from the loop ends the thread through one of the catches
            // below. The finally block then does the cleanup on every path.
            try
            {
                // The thread's start argument must be a threadFlags value; any other type throws
                // InvalidCastException, which reaches the general catch.
                tFlags = (threadFlags)sensorInfo;
           
                // The sensor object is bound to the port named in the start flags. myID is the key
                // used for the command queue, the thread list and the multiple-display calls.
                mySensor = new PowerSensor18(tFlags.sPort);
                mySensor.myID = tFlags.sid;
               
                
                
                 // The serial link has to be open before any command is written. The 25 ms sleep
                 // after it leaves a short gap before the reset goes out.
                 mySensor.SerialConnectionOpen(1); 
                
                
                Thread.Sleep(25);
                
               
                // A reset reply of "ERROR" becomes an exception, so setup stops at once and the
                // general catch shows the reconnect message. At that point the sensor has not yet
                // been added to sensorList.
                if (mySensor.SendReset() == "ERROR")
                {
                    throw new Exception();
                }                                
                
                 
                // The sensor is registered only after a successful reset. finally removes it
                // again, whichever way the thread ends.
                sensorList.Add(mySensor);

                
                // WAIT and DONE bracket work that takes a while in the main form; this pair spans
                // the whole setup, and long commands below use the same pair.
                UpdateMainForm("WAIT", "");
                
                
                // Start and identification come before the 100 ms pause and the tree entry. That
                // entry, and the display labels below, read modelNo, serialNo and
                // firmwareVersionNo from the sensor object after these calls.
                mySensor.SendStart();
                mySensor.ReadIDN();
                
               

             
                Thread.Sleep(100);
                // This function adds a node to a TreeView Control
                // which displays the connected sensors 
                AddNodeToTreeList(Thread.CurrentThread.Name, mySensor.modelNo, mySensor.serialNo, mySensor.comPort,mySensor.firmwareVersionNo);

                // The log entry uses the thread name, which is also the key for the tree node
                // added above and removed in finally.
                LogForm.LogStatement(Thread.CurrentThread.Name + " started");
                // One-second pause after identification, before all settings are read back.
                Thread.Sleep(1000);

                // The boolean is used to decide whether or not a log 
                // entry should be made every time a command is sent
                
                if (mySensor.GetAllSettings(false) == "OK")
                {

                    // The active-settings view is refreshed only when the full settings read
                    // returns "OK"; on any other reply setup carries on with whatever the sensor
                    // object holds.
                    UpdateActiveSettings(mySensor.myID);                         
                }

                // Display routing starts from the bits assignDelegate returns for an empty vector.
                // The log line below records them as text.
                bitString = assignDelegate(bitString);

                LogForm.LogStatement(Thread.CurrentThread.Name + ": " + bitString.ToString());


                // The checks are else-if, so if both display bits were set only display 1 would
                // get the default labels. Frequency shows "0.01 GHz" and averages "1 Avgs" until
                // commands or an assignment replace them.
                if (bitString[A1Flag] == true)
                {
                    UpdateDigitalDisplay(digitalDisplay1.lblComPort, mySensor.comPort);
                    UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay1.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay1.lblAverages, "1 Avgs");
                    UpdateDigitalDisplay(digitalDisplay1.lblFrequency, "0.01 GHz");
                    UpdateDigitalDisplay(digitalDisplay1.lblOffset, "Offset");
                    UpdateDigitalDisplay(digitalDisplay1.lblSensorModel, mySensor.modelNo);
                    UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber, mySensor.serialNo);
                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "");
                    UpdateDigitalDisplay(digitalDisplay1.lblWarnTop, "");                    
                }                
                else if (bitString[A2Flag] == true)
                {
                    UpdateDigitalDisplay(digitalDisplay2.lblComPort, mySensor.comPort);
                    UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, "1 Avgs");
                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency, "0.01 GHz");
                    UpdateDigitalDisplay(digitalDisplay2.lblOffset, "Offset");
                    UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, mySensor.modelNo);
                    UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, mySensor.serialNo);
                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "");
                    UpdateDigitalDisplay(digitalDisplay2.lblWarnTop, "");                    
                }


                
                // Ends the wait state begun before the reset, so the main form is released before
                // the loop starts.
                UpdateMainForm("DONE","");




                /* Main loop for sensor communication. The sensor is given commands
                and request for power is issued continuously here as long as sensor 
                is connected to computer */
                
                while (mySensor.IsAlive)
                {
                    /* Check command queue for a command from touch panel to sensor.
                     * Command is queued in Qcontroller.PutInQueue() */
                    dequeued = Qcontroller.DequeueFromMain(mySensor.myID);

                    // Send a manually entered command straight to the sensor
                    if (bSendManualCommand)
                    {
                        // The manual-command flag and text are form fields rather than locals. The
                        // flag is cleared before sending, so the command goes to the sensor on the
                        // first thread that reads it. The 10 ms sleep gives the sensor a moment
                        // before its reply is read and logged.
                        bSendManualCommand = false;
                        LogForm.LogStatement(sManualCommand);
                        mySensor.SendCommand(sManualCommand);
                        Thread.Sleep(10);
                        LogForm.LogStatement(mySensor.ReceiveReply());
                        sManualCommand = "";
                    }

                    // Check to see if the command is for this thread
                    // "null" means the Q was empty or no command was meant for this thread
                    if (dequeued != null)
                    {
                        // Only one command is taken per pass. The branches below pick the handling
                        // by cmdCode, and the settings snapshot after the chain runs for any
                        // command.
                        cmd = (cmdParam)dequeued;


                        /* Begin shutting down the thread started to talk to the 
                         * sensor */
                        if (cmd.cmdCode == 54)
                        {
                            // Stopping power requests and clearing IsAlive makes the while loop
                            // end after this pass. This test is a separate if, not part of the
                            // else-if chain, so code 54 also reaches the final else and is passed
                            // to CommandManager.
                            mySensor.requestPowerFlag = false;
                            mySensor.IsAlive = false;
                        }

                        /* Delete the currently highlighted state */
                        if (cmd.cmdCode == 56)
                        {
                            // The delete command is bracketed by WAIT and DONE, and both outcomes
                            // end in DONE. Only one display label gets the message, with display 2
                            // checked first; the multiple-display view is told as well.
                            UpdateMainForm("WAIT", "");

                            if (mySensor.CommandManager(dequeued) == "OK")
                            {

                                if (bitString[A2Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Delete successful!");
                                }
                                else if (bitString[A1Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Delete successful!");
                                }

                                //Updates the message displayed to the user
                                UpdateMultipleDisplayNotifications(mySensor.myID, "Delete successful!");
                                UpdateMainForm("DONE", "");
                            }
                            else
                            {
                                if (bitString[A2Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Delete failed!");
                                }
                                else if (bitString[A1Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Delete failed!");
                                }

                                UpdateMultipleDisplayNotifications(mySensor.myID, "Delete failed!");
                                UpdateMainForm("DONE", "");
                            }
                        }


                        else if (cmd.cmdCode == 2)
                        {
                           
                         // Code 2 reports only on an "OK" reply; any other reply leaves the
                         // displays unchanged. integerParam 1 reports a hold and any other value
                         // reports run. The display checks here are separate ifs, so both labels
                         // would be written if both bits were set.
                         if (mySensor.CommandManager(dequeued) == "OK")
                          {
                                LogForm.LogStatement("OK");
                                
                                if (cmd.integerParam == 1)
                                {
                                    if (bitString[A1Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Sensor put on hold");
                                    }
                                    if (bitString[A2Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Sensor put on hold!");
                                    }
                                
                                    UpdateMultipleDisplayNotifications(mySensor.myID, "Sensor put on hold!");
                                }
                                else
                                {
                                    if (bitString[A1Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Sensor set to run!");
                                    }
                                    if (bitString[A2Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Sensor set to run!");
                                    }
                                
                                
                                    UpdateMultipleDisplayNotifications(mySensor.myID, "Sensor set to run!");
                                }

                            }                               
                        }
                        
                        
                        // Zero the sensor and indicate so to the user on screen, with an 
                        // additional "Zeroing" countdown prompt. "Not Zeroed" will be 
                        // displayed if the sensor did not complete zeroing in 20 seconds.
                        else if (cmd.cmdCode == 44)
                        {
                            // The first "OK" from CommandManager is followed by a read of the
                            // immediate reply, which is only logged. The countdown below runs
                            // whatever that first reply was.
                            string okReply;
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                okReply = mySensor.ReceiveReply();
                                LogForm.LogStatement("OK received: " + okReply);
                                
                            }
                            
                            // The main form waits for the whole countdown; DONE comes after the
                            // loop.
                            UpdateMainForm("WAIT", "");
  
                            // Give the sensor 20 seconds to complete Zero. 
                            // Display the countdown timer on the interface during the wait time.
                            for (int nCount = 20; nCount > 0; nCount--)
                            {
                                // Twenty one-second steps show "Zeroing 20" down to "Zeroing 1".
                                // The thread is blocked for about 20 s, so no readings are taken
                                // and no queued commands are handled during that time.
                                if (bitString[A1Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain, "Zeroing " + nCount.ToString());
                                }
                                else if (bitString[A2Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, "Zeroing " + nCount.ToString());
                                }
                                
                                // settings.power carries the countdown text to the
                                // multiple-display view. The snapshot after the command chain
                                // later sets it back to an empty string.
                                settings.power = "Zeroing " + nCount.ToString();
                                UpdateMultipleDisplay(mySensor.myID, settings);

                                Thread.Sleep(1000);
                            }

                            // Exit the test/configure interface after 20 second wait time.
                            UpdateMainForm("DONE", "");

                            // Get zero-complete signal from sensor and check for the reply.
                            // OK means zero was successful
                            string zeroReply =  mySensor.ReceiveReply();
                            // Only a reply of exactly "OK" counts as success; any other text,
                            // including an empty reply, takes the failure branch.
                            LogForm.LogStatement(zeroReply);
                            
                            
                            if (zeroReply == "OK")
                            {
                                // last is reset here so the trigger timeout starts counting from
                                // the end of zeroing.
                                last = DateTime.Now;
                                if (bitString[A1Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblZero, "Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Zero successful!");
                                }
                                else if (bitString[A2Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Zero successful!");
                                }
                                UpdateMultipleDisplayNotifications(mySensor.myID, "Zero successful!");
                            }
                            else
                            {
                                // A failed zero clears bZero, so a later display assignment shows
                                // "Not Zeroed". The success branch sets nothing on the sensor
                                // object here.
                                mySensor.bZero = false;
                                if (bitString[A1Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblZero, "Not Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Zero failed!");
                                }
                                else if (bitString[A2Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "Not Zeroed");
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Zero failed!");
                                }
                                
                                UpdateMultipleDisplayNotifications(mySensor.myID, "Zero failed!");
                            }

                            
                            // After either outcome the main form gets ARM with this sensor's
                            // serial number.
                            UpdateMainForm("ARM", mySensor.serialNo);

                        }
                        
                        
                        
                        // Change the mode of the sensor (continuous / burst / single)


                        else if (cmd.cmdCode == 19)
                        {
                            /* instruct the power sensor to switch to a different mode
                             * can be continuous, burst and single */

                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // The mode value is kept in run and compared with CONTINUOUS. Any
                                // other mode takes the listen path instead of polling.
                                run = cmd.integerParam;
                          
                                if (run == (int)SENSOR_MODES.CONTINUOUS)
                                {
                                    // Continuous mode polls the sensor with RequestPower on each
                                    // pass without a command, so both trigger cursors on the graph
                                    // are hidden.
                                    mySensor.requestPowerFlag = true;
                                    if (bitString[GraphFlag] == true)
                                    {
                                        UpdateCursorVisible(XTrigger, false);
                                        UpdateCursorVisible(YTrigger, false);
                                    }
                                }
                                else
                                {
                                    // Other modes stop polling and wait for data the sensor sends.
                                    // The Y trigger cursor is placed at minus trgdly when trgdly
                                    // is negative; for example, trgdly -0.5 puts it at 0.5. A zero
                                    // or positive trgdly hides it.
                                    mySensor.requestPowerFlag = false;
                                    if (bitString[GraphFlag] == true)
                                    {
                                        UpdateCursorVisible(YTrigger, true);
                                        if (mySensor.trgdly < 0.0)
                                        {
                                            UpdateGraphCursor(YTrigger, (-1.0 * mySensor.trgdly));
                                            UpdateCursorVisible(YTrigger, true);
                                        }
                                        else
                                        {
                                            UpdateCursorVisible(YTrigger, false);
                                        }
                                    }
                                }
                            }
                        }
                       // Threshold change, if recognized, should affect the graph location
                        else if (cmd.cmdCode == 23)
                        {
                            // Applies the same Y-cursor rule as the mode change, but only when the
                            // graph bit is set and the sensor replied "OK".
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                if (bitString[GraphFlag] == true)
                                {
                                    if (mySensor.trgdly < 0.0)
                                    {
                                        UpdateGraphCursor(YTrigger, (-1.0 * mySensor.trgdly));
                                        UpdateCursorVisible(YTrigger, true);
                                    }
                                    else
                                    {
                                        UpdateCursorVisible(YTrigger, false);
                                    }
                                }
                            }
                        }

                        // Change the time delay to trigger location, if recognized,
                        // should affect the graph location 
                        else if (cmd.cmdCode == 21)
                        {
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                if (bitString[GraphFlag] == true)
                                {
                                    // The X trigger cursor sits at the requested value plus
                                    // dOffset; for example, doubleParam 1.5 with dOffset 0.5
                                    // places it at 2.0.
                                    UpdateGraphCursor(XTrigger, cmd.doubleParam + mySensor.dOffset);
                                }
                                LogForm.LogStatement("OK");
                            }
                        }
                        // Change the frequency, if received by sensor, indicate so on the display
                        // for both A1 and A2 if appropriate
                        else if (cmd.cmdCode == 33)
                        {
                            // The label uses the raw double text, so 2.4 becomes "2.4 GHz" with
                            // the current culture's decimal separator. Either display label is
                            // updated only if its bit is set.
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                if (bitString[A1Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblFrequency, cmd.doubleParam.ToString() + " GHz");
                                }
                                if (bitString[A2Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency, cmd.doubleParam.ToString() + " GHz");
                                }
                            }
                        }
                        // Change to autoaverage if the sensor in question recognizes this command
                        else if (cmd.cmdCode == 15)
                        {
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // str becomes "AutoAvg" on any "OK" reply. The labels change only
                                // when integerParam is 1, but a later display assignment shows str
                                // anyway.
                                str = "AutoAvg";

                                if (cmd.integerParam == 1)
                                {
                                    if (bitString[A1Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblAverages, str);
                                    }
                                    if (bitString[A2Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblAverages, str);
                                    }
                                }
                            }
                        }
                        
                        // Change to into a defined averaging state, if sensor is able to 
                        // take this command
                        else if (cmd.cmdCode == 13)
                        {
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                // The averages text comes from the requested count; for example,
                                // integerParam 16 gives "16 Avgs".
                                str = cmd.integerParam.ToString() + " Avgs";
                                LogForm.LogStatement("OK");
                                if (bitString[A1Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblAverages, str);
                                }
                                if (bitString[A2Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, str);
                                }
                            }
                        }
                        
                        // Start a data logging function in the sensor, if that sensor has 
                        // enabled data logging. 
                        else if (cmd.cmdCode == 45)
                        {
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // doubleParam 0.0 shows logging off, and any other value shows it
                                // on.
                                if (cmd.doubleParam == 0.0)
                                {
                                    if (bitString[A1Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: OFF");
                                    }
                                    if (bitString[A2Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                                    }
                                }
                                else
                                {
                                    if (bitString[A1Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblLogging, "Log Data: ON");
                                    }
                                    if (bitString[A2Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: ON");
                                    }
                                }
                            }
                            else
                            {
                                // MessageBox.Show here runs on this worker thread and is modal, so
                                // the loop stops until the user closes it.
                                MessageBox.Show("Data logging could not start. File access denied!");
                            }
                        }

                        // Change the trigger state of particular sensor, if the sensor is 
                        // able to accept this command.

                        else if (cmd.cmdCode == 20)
                        {
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                LogForm.LogStatement("OK");
                                // status keeps the requested arm value for the listen path.
                                // Polling is turned on only when the trigger source is internal,
                                // whatever value was sent.
                                status = cmd.integerParam;
                                
                                if (mySensor.trgsrc == (int)TRIGGER_SOURCE.TRIGGER_INTERNAL)
                                {
                                    mySensor.requestPowerFlag = true;
                                }
                                else
                                {
                                    mySensor.requestPowerFlag = false;
                                }
                            }
                        }
                        
                        // Recall the setup begin stored in the sensor, if the setup is 
                        // found on the sensor.
                        else if (cmd.cmdCode == PowerSensor.RECALL)
                        {

                            // On "OK", the incoming buffer is cleared and the full settings are
                            // read again, so the sensor object holds the recalled state. The
                            // averages text and the polling flag are then rebuilt from those
                            // values.
                            UpdateMainForm("WAIT", "");
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                mySensor.CleanIncomingBuffer();
                                Thread.Sleep(10);
                                reply = mySensor.GetAllSettings(false);                                
                                
                                UpdateActiveSettings(mySensor.myID);                                                                 

                                
                                if (mySensor.iAutoAveragetype == (int)AVERAGING_MODE.AVERAGING_MANUAL)
                                {
                                    // Manual averaging gives text such as "64 Avgs" for nAverages
                                    // 64; any other averaging type gives "AutoAvg".
                                    str = mySensor.nAverages.ToString() + " Avgs";
                                }
                                else
                                {
                                    str = "AutoAvg";
                                }
                                
                                
                                // Applies the same rule as the trigger branch: only an internal
                                // trigger source turns on polling.
                                if (mySensor.trgsrc == (int)TRIGGER_SOURCE.TRIGGER_INTERNAL) //Run 
                                {
                                    mySensor.requestPowerFlag = true;
                                }
                                else
                                {
                                    mySensor.requestPowerFlag = false;
                                }

                                
                                // integerParam 0 is reported as a reset and any other value as a
                                // recall; one display label gets the message, display 2 first.
                                if (cmd.integerParam == 0)
                                {
                                    if (bitString[A2Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Reset successful!");
                                    }
                                    else if (bitString[A1Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Reset successful!");
                                    }
                                    UpdateMultipleDisplayNotifications(mySensor.myID, "Reset successful!");
                                }
                                else
                                {
                                    if (bitString[A2Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Recall successful!");
                                    }
                                    else if (bitString[A1Flag] == true)
                                    {
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Recall successful!");
                                    }
                                    UpdateMultipleDisplayNotifications(mySensor.myID, "Recall successful!");
                                }

                              
                                // The command is re-queued as a display assignment for this
                                // sensor's ID, so a later pass can repaint that display with the
                                // recalled values. With neither display bit set, nothing is queued.
                                if (bitString[A1Flag] == true)
                                {
                                    // The same cmd object is re-queued with only cmdCode changed,
                                    // keyed by this sensor's ID. The test below compares the new
                                    // code with RECALL.
                                    cmd.cmdCode = Display.ASSIGN_DISPLAY_1;
                                }
                                else if (bitString[A2Flag] == true)
                                {
                                    cmd.cmdCode = Display.ASSIGN_DISPLAY_2;
                                }
                                if (cmd.cmdCode != PowerSensor.RECALL)
                                    Qcontroller.EnqueueToSensor(mySensor.myID, (object)cmd);
                                // DISABLE_APPLY is sent before DONE ends the wait begun at the top
                                // of this branch.
                                UpdateMainForm("DISABLE_APPLY", "");
                                UpdateMainForm("DONE", "");
                                
                            }
                            else
                            {
                               UpdateMainForm("DONE", "");
                               // BeginInvoke posts the message box to the form's thread, so this
                               // worker carries on, unlike the blocking message boxes in other
                               // branches.
                               BeginInvoke((MethodInvoker)delegate { MessageBox.Show(this, "Setup not found!"); });
                            }
                        }
                        
                        
                        
                        // Save the current setup in a particular location in the sensor 
                        // if the sensor can support those commands.
                        else if (cmd.cmdCode == 39)
                        {
                            // Only an "OK" reply reports success and re-arms the main form. Any
                            // other reply shows and logs nothing.
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                if (bitString[A2Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMsgLowRight, "Save successful!");
                                }
                                else if (bitString[A1Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Save successful!");
                                }
                                UpdateMultipleDisplayNotifications(mySensor.myID, "Save successful!");
                                UpdateMainForm("ARM", mySensor.serialNo);

                                LogForm.LogStatement("OK");
                            }
                        }

                        // Set the sensor in firmware update mode !!
                        else if (cmd.cmdCode == 52)
                        {
                            // After an "OK" reply, firmwareLoadInProgress is set and the cable
                            // message shown before the upgrade-mode search. The upgrade form
                            // opens, and the flag is cleared, only when the search sets
                            // isSensorInUpgradeMode and returns a non-empty serial number;
                            // otherwise the flag stays set.
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {

                                string upgradeModeSerialNumber = "";
                                string updateModeErrorMessages = "";
                                firmwareLoadInProgress = true;
                                displayUsbCableConnectionResetMessage();
                                FindSensorsInUpgradeMode(ref upgradeModeSerialNumber, ref updateModeErrorMessages);
                                if (isSensorInUpgradeMode && upgradeModeSerialNumber != "")
                                {
                                    /* Open the firmware upgrade form for the sensor w/ the 
                                    * corresponding serial number *******/

                                    ShowUpgradeFirmwareForm(upgradeModeSerialNumber);
                                    firmwareLoadInProgress = false;
                                }

                            }
                            else
                            {
                                // This modal box blocks this worker thread until it is closed.
                                MessageBox.Show("Failed to set sensor in upgrade mode. Please try again");
                            }
                        }
                        
                        
                        // Set a relative offset for measurement, based on latest measured offset
                        else if (cmd.cmdCode == 31)
                        {
                            
                            if (mySensor.CommandManager(dequeued) == "OK")
                            {
                                if (cmd.integerParam == 1)
                                {
                                    // Turning relative mode on stores the current dOffset.
                                    // Readings then add dOffset minus that stored value: stored 3
                                    // and a later dOffset of 5 add 2 dB, and with no offset change
                                    // they add 0.
                                    mySensor.dRelativeOffset = mySensor.dOffset;
                                    mySensor.bRelative = true;
                                }
                                else
                                {
                                    mySensor.bRelative = false;
                                }
                            }
                        }
                        
                        // Assign this sensor to digital display 1 and show its current settings
                        else if (cmd.cmdCode == Display.ASSIGN_DISPLAY_1)
                        {

                            // Fills display 1 from the sensor object's current state; the offset
                            // is formatted to two decimals, so 1.5 shows as "1.50 dB". lblMain
                            // shows "--" until the next reading.
                            UpdateDigitalDisplay(digitalDisplay1.lblOffset, mySensor.dOffset.ToString("0.00") + " dB");                    
                            UpdateDigitalDisplay(digitalDisplay1.lblComPort, mySensor.comPort);
                            UpdateDigitalDisplay(digitalDisplay1.lblLogging, mySensor.bLogging ? "Log Data: ON" : "Log Data: OFF");
                            UpdateDigitalDisplay(digitalDisplay1.lblZero, mySensor.bZero ? "Zeroed" : "Not Zeroed");
                            UpdateDigitalDisplay(digitalDisplay1.lblAverages, str);
                            UpdateDigitalDisplay(digitalDisplay1.lblFrequency, mySensor.dFreq.ToString() + " GHz");
                            UpdateDigitalDisplay(digitalDisplay1.lblSensorModel, mySensor.modelNo);
                            UpdateDigitalDisplay(digitalDisplay1.lblSerialNumber, mySensor.serialNo);
                            
                            UpdateDigitalDisplay(digitalDisplay1.lblMain, "--");
                            
                            
                            // Set flag so that next time around loop, 
                            // A1 suff gets updated
                            bitString[A1Flag] = true;
                            // Clearing the other display bit keeps the two display bits exclusive,
                            // so readings and messages go to one display.
                            bitString[A2Flag] = false;
                        }


                        else if (cmd.cmdCode == Display.RELEASE_DISPLAY_1)
                        {
                            // Release only clears the bit; the labels keep their last text until
                            // the display is assigned again.
                            bitString[A1Flag] = false;
                        }

                        else if (cmd.cmdCode == Display.ASSIGN_DISPLAY_2)
                        {

                            // Same fill as display 1, using display 2's labels.
                            UpdateDigitalDisplay(digitalDisplay2.lblOffset, mySensor.dOffset.ToString("0.00") + " dB");                    
                            UpdateDigitalDisplay(digitalDisplay2.lblComPort, mySensor.comPort);
                            UpdateDigitalDisplay(digitalDisplay2.lblLogging, mySensor.bLogging ? "Log Data: ON" : "Log Data: OFF");
                            UpdateDigitalDisplay(digitalDisplay2.lblZero, mySensor.bZero ? "Zeroed" : "Not Zeroed");
                            UpdateDigitalDisplay(digitalDisplay2.lblAverages, str);
                            UpdateDigitalDisplay(digitalDisplay2.lblFrequency, mySensor.dFreq.ToString() + " GHz");
                            UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, mySensor.modelNo);
                            UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, mySensor.serialNo);
                            
                            UpdateDigitalDisplay(digitalDisplay2.lblMain, "--");
                            
                            
                            // Set flag so that next time around loop, 
                            // A2 suff gets updated
                            bitString[A2Flag] = true;
                            // Clearing A1 keeps display 1 from also receiving this sensor's
                            // readings.
                            bitString[A1Flag] = false;
                        }

                        else if (cmd.cmdCode == Display.RELEASE_DISPLAY_2)
                        {
                            bitString[A2Flag] = false;
                        }
                        
                       // The internal graph display is switched on and off here by
                       // flipping the graph bit in the thread flags
                        else if (cmd.cmdCode == Display.RELEASE_INTERNAL_GRAPH)
                        {
                            // The full-buffer setting is turned off and the graph bit cleared.
                            // This stops cursor updates and graph feeding on later passes.
                            mySensor.SetFullBuffer(0);
                            bitString[GraphFlag] = false;

                        }
                        
                        else if (cmd.cmdCode == Display.ASSIGN_INTERNAL_GRAPH)
                        {
                            // The full-buffer setting is turned on before the graph bit is set,
                            // and TimeNow marks the assignment.
                            mySensor.SetFullBuffer(1);
                            bitString[GraphFlag] = true;
                            TimeNow = DateTime.Now;
                        }
                        
                        
                        
                        
                        
                        
                        /********    Manual value setting modes ***********/
                        else
                        {
                            /*  Here is where all the other commands that the sensor packages
                             *  can take are directed 
                             * 
                             */

                            reply = mySensor.CommandManager(dequeued);
                            // Any other command code is passed straight to CommandManager. "ERR"
                            // and "A_ERR" replies raise modal error boxes on this thread; every
                            // reply is logged.
                            if (reply == "ERR")
                            {
                                MessageBox.Show("Command failed! Check log for details.", "Command error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            else if (reply == "A_ERR")
                            {
                                MessageBox.Show("Command failed! Sensor did not respond in time.", "Command error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }

                            LogForm.LogStatement(reply);
                        }





                        // After any command the snapshot is refreshed from the sensor object and
                        // pushed to the multiple-display view, with an empty power text and gate
                        // 0.
                        settings.freq = mySensor.dFreq;
                        
                        if (mySensor.iAutoAveragetype == (int)AVERAGING_MODE.AVERAGING_AUTO)
                        {
                            // averages 0 stands for automatic averaging in the snapshot; manual
                            // mode sends the real count.
                            settings.averages = 0;
                        }
                        else
                        {
                            settings.averages = mySensor.nAverages;
                        }
                        
                        settings.model = mySensor.modelNo;
                        settings.port = mySensor.comPort;
                        settings.serial = mySensor.serialNo;
                        settings.offset = mySensor.dOffset;
                        settings.zero = mySensor.bZero;
                        settings.datalog = mySensor.bLogging;
                        settings.power = "";
                        settings.gate = 0;
                        UpdateMultipleDisplay(mySensor.myID, settings);                                                                             
                        
                    }
                    
                    // If there is no command waiting on the queue          
                    else
                    {
                        // settings are constantly updated
                        settings.freq = mySensor.dFreq;
                        
                        // Builds the same snapshot as the command path, but gate is GATE_AVERAGE
                        // and power keeps its earlier text until a reading below replaces it.
                        if (mySensor.iAutoAveragetype == (int)AVERAGING_MODE.AVERAGING_AUTO)
                        {
                            settings.averages = 0;
                        }
                        else
                        {
                            settings.averages = mySensor.nAverages;
                        }
                        
                        settings.model = mySensor.modelNo;
                        settings.port = mySensor.comPort;
                        settings.serial = mySensor.serialNo;
                        settings.offset = mySensor.dOffset;
                        settings.zero = mySensor.bZero;
                        settings.datalog = mySensor.bLogging;
                        settings.gate = (int)GATE_MODE.GATE_AVERAGE;


                        // The majority of the time our sensors are running in 
                        // continuous mode, which is what this flag indicates
                        if (mySensor.requestPowerFlag == true)
                        {
                            if (mySensor.hold == true)
                            {
                                // While held, the pass sleeps 40 ms and continue skips the
                                // reading, graph, status and reply-reset steps, and also the 2 ms
                                // pause at the bottom. last is refreshed each time.
                                Thread.Sleep(40);
                                last = DateTime.Now;                                
                                continue;
                            }
                            else
                            {
                           
                                // The request power function within below sends
                                // a get power request to the power sensor
                                reply = mySensor.RequestPower();
                            
                                // The reply from RequestPower becomes the reading checked and
                                // shown below.
                                last = DateTime.Now;
                            }
                        }
                        else // These sensors can handle other trigger modes,
                             // the one standard all the power sensors handle
                             // is continuous mode
                        {
                           
                            
                            // The listen path reads only when data is already waiting, so the
                            // blocking read below does not stall the loop.
                            if (mySensor.CheckInputBuffer() == true)
                            {
                                /*  Since CheckInputBuffer() is true, sensor has some 
                                 *  fresh data in the input queue; we strip out the
                                 *  data and then go about deciding what to do with it.
                                 */  



                                try
                                {
                                    // last is refreshed before the read, so the trigger timeout
                                    // counts from this data arrival.
                                    last = DateTime.Now;
                                    
                                    // ReceiveReply() is a blocking function, so
                                    // by calling it after CheckInputBuffer() is true 
                                    // we can ensure we don't "stop" the program
                                    // unnecessarily 
                                    
                                    reply = mySensor.ReceiveReply();
                                    
                                    //Clean the buffer to release unwanted data 
                                    mySensor.CleanIncomingBuffer();

                                    // A reply starting with 'e' carries a status before the comma;
                                    // for example, "e4,-12.3" sets status 4 and leaves "-12.3" as
                                    // the reading. An empty reply, a missing comma or a
                                    // non-numeric status throws here, and the catch below handles
                                    // it.
                                    if (reply[0] == 'e')
                                    {
                                        split = reply.Split(',');                                        
                                        split[0] = split[0].TrimStart('e');
                                        mySensor.status = short.Parse(split[0]);
                                        reply = split[1];
                                    }
                                    else
                                    {
                                        // Replies without the prefix set status back to 0, which
                                        // clears the error text built later.
                                        mySensor.status = 0;
                                    }
                                    
                                    // If the sensor was armed for a single trigger and 
                                    // the reply is data rather than an OK, put the 
                                    // sensor back into standby
                                    
                                    if (status == ctrlTriggerMenu.ARM_SINGLE && reply != "OK")
                                    {
                                        // When a single-shot arm is active and the reply is
                                        // anything but "OK", command code 20 with parameter 3 is
                                        // sent and the main form is re-armed. status is not
                                        // changed, so later non-OK replies repeat this.
                                        cmdParam standbyCmd = new cmdParam();
                                        standbyCmd.cmdCode = 20;
                                        standbyCmd.integerParam = 3;

                                        mySensor.CommandManager(standbyCmd);

                                        UpdateMainForm("ARM", mySensor.serialNo);
                                        
                                    }
                                    
                                }

                                catch
                                {
                                    
                                    // Any failure while reading or parsing is logged and the pass
                                    // restarts through continue. This skips the graph, the display
                                    // and the 2 ms pause.
                                    LogForm.LogStatement("Bad input to graph");
                                    
                                    continue;
                                }
                            }
                            else //Neither continuous mode nor input buffer check is true
                            {
                                
                                // The timeout fires only when the time since last is longer than
                                // the sensor's TimeOut, status is not ARM_STANDBY and the trigger
                                // source is not internal. For example, TimeOut 5 with 6.2 s
                                // elapsed fires. Only display 1's label gets the message.
                                TimeSpan TimeOut = DateTime.Now - last;
                                if (TimeOut.TotalSeconds > mySensor.TimeOut && status != ctrlTriggerMenu.ARM_STANDBY && mySensor.trgsrc != (int)TRIGGER_SOURCE.TRIGGER_INTERNAL)
                                {
                                    // The time since we've received new data from the 
                                    // sensor exceeds out predefined timeout limit.
                                    //
                                    // We should notify the user and set the sensor back
                                    // into a safe mode, ie standby
                                    
                                    if (bitString[A1Flag] == true)
                                        UpdateDigitalDisplay(digitalDisplay1.lblMsgLowRight, "Trigger time out!");

                                    UpdateMultipleDisplayNotifications(mySensor.myID, "Trigger time out");
                                    
                                    // Disable & rearm to standby
                                    
                                    cmdParam timeoutCmd = new cmdParam();
                                    // Sends the same code 20 with parameter 3 used for the
                                    // single-shot case, then TIMEOUT and ARM go to the main form.
                                    timeoutCmd.cmdCode = 20;
                                    timeoutCmd.integerParam = 3;
                                    mySensor.CommandManager(timeoutCmd);

                                    UpdateMainForm("TIMEOUT", mySensor.serialNo);
                                    UpdateMainForm("ARM", mySensor.serialNo);
                                    
                                    // Resetting last means the next timeout needs another full
                                    // TimeOut period without data.
                                    last = DateTime.Now;
                                }
                                
                                // On idle listen passes the thread sleeps 10 ms and forces a
                                // garbage collection.
                                Thread.Sleep(10);
                                GC.Collect();
                            } // end neither continuous/external trig statement


                        }

                      
                        
                        
                        // Now we have send either a get power command, or at least
                        // checked for an input after the last get power command
                        // the graphing analysis function is extended here So that
                        // the new data can be sent to be graphed, if we're using the
                        // internal screen to graph. 



                        if (mySensor.iArmtyp == ctrlTriggerMenu.ARM_STANDBY && mySensor.trgsrc != (int)TRIGGER_SOURCE.TRIGGER_INTERNAL)
                        {
                            // While the sensor's arm type is ARM_STANDBY with an external trigger,
                            // each no-command pass that is not on hold requests the buffer and
                            // refreshes last.
                            mySensor.RequestBuffer();
                            last = DateTime.Now;
                        }
                        
                        
                        // If the Sensor's reply is did not raise an exception,
                        // then the reply is ok. We'll use this to make sure we
                        // have good data to graph in reply
                        if ((reply == "ERR") || (reply == "") || (reply == "TIMED_OUT") || ((reply.IndexOf("Aborted!") >= 0) || (reply.IndexOf("OK") >= 0)) || (reply == "Default Error"))
                        {
                            // A reply is taken as a reading only if it is not "ERR", "",
                            // "TIMED_OUT" or "Default Error" and contains neither "Aborted!" nor
                            // "OK". For example, "-10.25" passes while "OK" or an empty idle reply
                            // does not.
                            reliableComms = false;
                        }
                        else
                        {
                            reliableComms = true;
                        }

                        // OK, if we want a graph and our reply isn't a bust 
                        // lets send it to the graph and complete
                        

                        if (bitString[GraphFlag] == true)
                        {
                            if (reliableComms == true)
                            {
                                // The graph gets the raw reply string. Its offset is dOffset minus
                                // the stored relative offset only when relative mode is on and the
                                // operating mode is external; for example, 5 and 3 give 2.
                                // Otherwise it is plain dOffset.
                                dispinfo.mode = 0;
                                dispinfo.stringParam = reply;
                                dispinfo.Offset = ((mySensor.bRelative == true) && (mySensor.mode == (int)OPERATING_MODE.EXTERNAL_MODE) ? (mySensor.dOffset - mySensor.dRelativeOffset) :mySensor.dOffset);
                                dispinfo.bRelative = mySensor.bRelative;
                                dispinfo.points = mySensor.NoOfPoints;
                                dispinfo.period = mySensor.dblScopePeriod;
                                UpdateInternalGraph(dispinfo);
                                // TimeNow marks the latest graph update.
                                TimeNow = DateTime.Now;
                            }
                        }

                        
                        
                        // Since we've graphed it, let's use the reply to go ahead
                        // and update the warnings bars and the power display on 
                        // the touchscreen 
                        if (reliableComms == true)
                        {
                            // A good reading means average-gate data; one display's gate label and
                            // the snapshot say so.
                            settings.gate = (int)GATE_MODE.GATE_AVERAGE;
                            if (bitString[A1Flag] == true)
                            {
                                UpdateDigitalDisplay(digitalDisplay1.lblGate, "Average Power");
                            }
                            else if (bitString[A2Flag] == true)
                            {
                                UpdateDigitalDisplay(digitalDisplay2.lblGate, "Average Power");
                            }

                            
                            // Relative mode, linear scale: 
                            if ((mySensor.bRelative == true) && (mySensor.iUnit != (int)READING_UNITS.dB))
                            {
                                // Relative linear readings are shown as a percentage: 100 times
                                // ten to the power of a tenth of the dB sum. For example, reply -3
                                // with no offset change gives about 50.12, shown as "50.12%". A
                                // non-numeric reply throws FormatException here, outside the inner
                                // try, which ends the thread.
                                double relReading = 100 * Math.Pow(10, ((double.Parse(reply)  + (mySensor.dOffset - mySensor.dRelativeOffset)) / (double)10));


                                if (bitString[A1Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain, relReading.ToString("0.00") + "%");
                                }
                                else if (bitString[A2Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, relReading.ToString("0.00") + "%");
                                }

                                settings.power = relReading.ToString("0.00") + "%";
                                UpdateMultipleDisplay(mySensor.myID, settings);
                            }
                            // Relative mode, log scale
                            else if ((mySensor.bRelative == true) && (mySensor.iUnit == (int)READING_UNITS.dB))
                            {
                                if (bitString[A1Flag] == true)
                                {

                                    // Relative log readings add the offset change to the reply;
                                    // for example, reply -3 with a 2 dB change shows "-1.00 dB".
                                    UpdateDigitalDisplay(digitalDisplay1.lblMain, (double.Parse(reply)  + (mySensor.dOffset - mySensor.dRelativeOffset)).ToString("0.00") + " dB");
                                }
                                else if (bitString[A2Flag] == true)
                                {
                                    UpdateDigitalDisplay(digitalDisplay2.lblMain, (double.Parse(reply)  + (mySensor.dOffset - mySensor.dRelativeOffset)).ToString("0.00") + " dB");
                                }

                                settings.power = (double.Parse(reply)  + (mySensor.dOffset - mySensor.dRelativeOffset)).ToString("0.00") + " dB";
                                UpdateMultipleDisplay(mySensor.myID, settings);
                            }
                            //Not relative
                            else
                            {
                                // Without relative mode the unit picks the conversion; a unit
                                // value matching none of the cases leaves the display and power
                                // text as they were.
                                switch (mySensor.iUnit)
                                {
                                    case (int)READING_UNITS.dB:

                                        if (bitString[A1Flag] == true)
                                        {

                                            // dB units show the reply plus dOffset as dBm; for
                                            // example, -10.5 with 0.5 gives "-10.00 dBm".
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, (double.Parse(reply) + mySensor.dOffset).ToString("0.00") + " dBm");
                                        }
                                        else if (bitString[A2Flag] == true)
                                        {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, (double.Parse(reply) + mySensor.dOffset).ToString("0.00") + " dBm");
                                        }

                                        settings.power = (double.Parse(reply) + mySensor.dOffset).ToString("0.00") + " dBm";
                                        UpdateMultipleDisplay(mySensor.myID, settings);
                                        break;

                                    case (int)READING_UNITS.uW:

                                        if (bitString[A1Flag] == true)
                                        {

                                            // Converts dBm to microwatts as 1000 times ten to the
                                            // power of a tenth of the sum; for example, -10 gives
                                            // 0.1 mW, shown as "100.00 uW".
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, ((1000 * Math.Pow(10, ((double.Parse(reply) + mySensor.dOffset) / (double)10)))).ToString("0.00") + " uW");
                                        }
                                        else if (bitString[A2Flag] == true)
                                        {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, ((1000 * Math.Pow(10, ((double.Parse(reply) + mySensor.dOffset) / (double)10)))).ToString("0.00") + " uW");
                                        }

                                        settings.power = ((1000 * Math.Pow(10, ((double.Parse(reply) + mySensor.dOffset) / (double)10)))).ToString("0.00") + " uW";
                                        UpdateMultipleDisplay(mySensor.myID, settings);
                                        break;

                                    case (int)READING_UNITS.mW:

                                        if (bitString[A1Flag] == true)
                                        {
                                            // Converts dBm to milliwatts as ten to the power of a
                                            // tenth of the sum; for example, 3 gives about 1.995,
                                            // shown as "2.00 mW".
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, (Math.Pow(10, ((double.Parse(reply) + mySensor.dOffset) / (double)10))).ToString("0.00") + " mW");
                                        }
                                        else if (bitString[A2Flag] == true)
                                        {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, (Math.Pow(10, ((double.Parse(reply) + mySensor.dOffset) / (double)10))).ToString("0.00") + " mW");
                                        }

                                        settings.power = (Math.Pow(10, ((double.Parse(reply) + mySensor.dOffset) / (double)10))).ToString("0.00") + " mW";
                                        UpdateMultipleDisplay(mySensor.myID, settings);
                                        break;

                                    case (int)READING_UNITS.W:

                                        if (bitString[A1Flag] == true)
                                        {

                                            // Divides the milliwatt value by 1000; for example, 30
                                            // dBm gives "1.00 W", while readings below about 5 mW
                                            // round to "0.00 W".
                                            UpdateDigitalDisplay(digitalDisplay1.lblMain, ((Math.Pow(10, ((double.Parse(reply) + mySensor.dOffset) / (double)10)) / (double)1000)).ToString("0.00") + " W");
                                        }
                                        else if (bitString[A2Flag] == true)
                                        {
                                            UpdateDigitalDisplay(digitalDisplay2.lblMain, ((Math.Pow(10, ((double.Parse(reply) + mySensor.dOffset) / (double)10)) / (double)1000)).ToString("0.00") + " W");
                                        }

                                        settings.power = ((Math.Pow(10, ((double.Parse(reply) + mySensor.dOffset) / (double)10)) / (double)1000)).ToString("0.00") + " W";
                                        UpdateMultipleDisplay(mySensor.myID, settings);

                                        break;
                                }
                            }



                        }
                        str = "";
                        // Each error bit in status is tested on its own and adds one line. For
                        // example, both the range-1 over-range bit and the temperature-change bit
                        // give two lines of text.
                        if (mySensor.status != (int)ERROR_STATUS.NORMAL)
                        {
                            if ((mySensor.status & (int)ERROR_STATUS.RANGE1_OVER_RANGE) == (int)ERROR_STATUS.RANGE1_OVER_RANGE)
                            {
                                // The first matching bit assigns the text and later matches append
                                // to it, so the order of the lines follows these checks.
                                str = "Range 1 over range\n";
                            }
                            if ((mySensor.status & (int)ERROR_STATUS.ZEROING_RANGE1_ERROR) == (int)ERROR_STATUS.ZEROING_RANGE1_ERROR)
                            {
                                str = str + "Range 1 zeroing error\n";
                            }
                            if ((mySensor.status & (int)ERROR_STATUS.ZEROING_RANGE2_ERROR) == (int)ERROR_STATUS.ZEROING_RANGE2_ERROR)
                            {
                                str = str + "Range 2 zeroing error\n";
                            }
                            if ((mySensor.status & (int)ERROR_STATUS.TEMP_OVER_RANGE) == (int)ERROR_STATUS.TEMP_OVER_RANGE)
                            {
                                str = str + "Temp over range\n";
                            }
                            if ((mySensor.status & (int)ERROR_STATUS.TEMP_CHANGE_10C) == (int)ERROR_STATUS.TEMP_CHANGE_10C)
                            {
                                str = str + "Temp change > 10C\n";
                            }
                        }
                        // The error text is sent to the multiple-display view on each reading
                        // pass, even when empty, which clears earlier warnings there.
                        UpdateMultipleDisplayErrors(mySensor.myID, str);
                        if (bitString[A1Flag] == true)
                        {
                            if (str != "")
                            {
                                // On display 1 the main reading moves right while warnings are
                                // shown and back to center when none are; display 2 is not changed
                                // here.
                                digitalDisplay1.lblMain.TextAlign = ContentAlignment.MiddleRight;
                            }
                            else
                            {
                                digitalDisplay1.lblMain.TextAlign = ContentAlignment.MiddleCenter;
                            }

                            UpdateDigitalDisplay(digitalDisplay1.lblWarnTop, str);
                            // Display 1's offset label is refreshed on each reading pass, so
                            // offset changes made by commands show without a reassignment.
                            UpdateDigitalDisplay(digitalDisplay1.lblOffset, mySensor.dOffset.ToString("0.00") + " dB");
                        }


                        // Clearing reply keeps an old reading from being shown again on a later
                        // pass that receives nothing.
                        reply = "";

                    }

                    // The short sleep paces the loop, except on passes ended early by continue.
                    Thread.Sleep(2);
                }

                // Reached once IsAlive is false: a 50 ms pause, then the port is closed and the
                // main form's wait state ended.
                Thread.Sleep(50);
                mySensor.SerialConnectionClose();

                
                UpdateMainForm("DONE", "");
            }
            
            catch (ThreadAbortException) /*ThreadAbort Exception*/
            {
               
                
                // A ThreadAbortException is raised again by the runtime at the end of this catch,
                // so the finally block still runs and the thread ends.
                UpdateMainForm("DONE", "");
                
                LogForm.LogStatement(Thread.CurrentThread.Name + " aborted");
                if (mySensor != null)
                {
                    mySensor.SerialConnectionClose();
                }
                error = null;
            }
            
            
            catch(FormatException)
            {
                //Power Sensor not plugged in
               
                UpdateMainForm("DONE", "");
                
                // Catches FormatException from any parse outside the inner try, such as a
                // non-numeric reading in the display block. It is logged as an abort without a
                // message to the user.
                LogForm.LogStatement(Thread.CurrentThread.Name + " aborted");
                if (mySensor != null)
                {
                    mySensor.SerialConnectionClose();
                }

            }
            
            catch (Exception en) /* General Exception*/
            {
               //Power Sensor not plugged in
                // Show error to user 
                UpdateDigitalDisplay(error, "No Sensor");
                // The exception message is logged, then a modal reconnect box is shown on this
                // thread before the port is closed.
                LogForm.LogStatement(en.Message);
                MessageBox.Show(this, "Press OK, disconnect the sensor and re-connect after a pause.", "Connection Error");
                error = null;
                if (mySensor != null)
                {
                    mySensor.SerialConnectionClose();
                }
            }
            finally
            {
                // Cleanup for every exit path starts here: the main form is told to remove the
                // entry for this port, polling is turned off, and the wait state is ended.
                UpdateMainForm("REMOVE", tFlags.sPort);
                mySensor.requestPowerFlag = false;
                
                UpdateMainForm("DONE", "");
                
                // Only the display that held this sensor is reset to placeholder text, with
                // display 1 checked first.
                if (bitString[A1Flag] == true)
                {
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
                else if (bitString[A2Flag] == true)
                {
                    UpdateDigitalDisplay(digitalDisplay2.lblComPort, "Port Num");
                    UpdateDigitalDisplay(digitalDisplay2.lblLogging, "Log Data: OFF");
                    UpdateDigitalDisplay(digitalDisplay2.lblZero, "Not Zeroed");
                    UpdateDigitalDisplay(digitalDisplay2.lblAverages, "Avgs");
                    UpdateDigitalDisplay(digitalDisplay2.lblFrequency, "Cal Freq");
                    UpdateDigitalDisplay(digitalDisplay2.lblOffset, "Offset");
                    UpdateDigitalDisplay(digitalDisplay2.lblSensorModel, "Model");
                    UpdateDigitalDisplay(digitalDisplay2.lblSerialNumber, "SerialNo");
                    UpdateDigitalDisplay(digitalDisplay2.lblMain, "No Sensor");
                    UpdateDigitalDisplay(digitalDisplay2.lblWarnTop, "");
                    digitalDisplay2.lblMain.TextAlign = ContentAlignment.MiddleCenter;
                }
                
                
                // The final routing bits are handed to releaseDelegate so the form can free
                // whatever this thread held.
                bitString = releaseDelegate(bitString);


                if (mySensor != null)
                {
                    // The port is closed again here, so it is closed even when no earlier path did
                    // so.
                    mySensor.SerialConnectionClose();
                }
               
                // The queue entry is removed by myID, the stored settings by serial number
                // (skipped when the serial is null), the tree node by thread name, the thread-list
                // entry by myID and the sensor by reference.
                Qcontroller.Remove(mySensor.myID);
                
                if (mySensor.serialNo != null)
                {
                    SettingsStorage.Remove(mySensor.serialNo);
                }
                
                LogForm.LogStatement("Removing " + Thread.CurrentThread.Name);
                RemoveNodeFromTreeList(Thread.CurrentThread.Name);
                sensorThreadList.Remove(mySensor.myID);
                sensorList.Remove(mySensor);
                
            }
        }
    }
}
