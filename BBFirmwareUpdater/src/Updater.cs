/*
 * Updates a sensor's firmware through a line-based text protocol sent over the IBBSensorDriver.
 * The user picks an .mcs file, and btnUpdate_Click checks its name and whether it fits the
 * quickboot state of the device. It then splits the file into an FPGA region and a firmware region
 * and runs six numbered steps: clear each region, send each region in 512-byte blocks, then verify
 * each region with an Adler-32 checksum before sending UPDATE_DONE. Several fields are shared
 * across methods: currentStep drives the "(n of 6)" status text, updateInProgress blocks closing
 * and the device-change check, and flashingButton tells the flash timer which button to blink. All
 * device I/O runs on the UI thread, and the polling loops call Application.DoEvents so the window
 * keeps painting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using BBSensorDriver;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;   //used to capture USB messages (WndProc)

namespace BBFirmwareUpdater
{
    public partial class Updater : Form
    {
        /// <summary>
        /// Tells SetStatusText whether timerStatus_Tick should animate trailing dots after the
        /// status text.
        /// </summary>
        private enum AnimStatus
        {
            NO_ANIM = 0,
            ANIM
        };

        /// <summary>
        /// Device flash addresses where the two regions of the .mcs file are written; they become
        /// DataBuffer.baseAddress and are sent in the UPDATE_PREPARE, UPDATE_DATA_BLOCK and
        /// PERFORM_CRC commands.
        /// </summary>
        const int FPGA_START_ADDRESS = 0x000000;
        const int FIRMWARE_START_ADDRESS = 0x600000;

        private const string rendalorFirmwareHyperlink = "http://www.sensor-vendor.example/en-US/Products-Solutions/Test-Measurement/RF-Microwave/Power-Meters-and-Sensors/index.aspx";

        /// <summary>
        /// Shown as the denominator in "(n of 6)"; the successful path of btnUpdate_Click calls
        /// IncrementStep six times: two clears, two sends, two checksums.
        /// </summary>
        const int TOTAL_STEPS = 6;

        /// <summary>
        /// Chooses the prefix of the version string that Versioning builds for the About box.
        /// </summary>
        public enum VersionType
        {
            Development = 0,
            Trunk = 1,
            Release = 2
        }

        private Tuple<int, int, int> FIRST_GI_SUPPORTED_RELEASE_VERSION = new Tuple<int, int, int>(1, 0, 0);
        private Tuple<int, int, int> FIRST_GI_SUPPORTED_TEST_VERSION = new Tuple<int, int, int>(1, 0, 1);
        private Tuple<int, int, int> FIRST_GI_SUPPORTED_DEVELOP_VERSION = new Tuple<int, int, int>(1, 1, 1);

        /// <summary>
        /// Set only when the user confirms the Disable Failsafe Mode dialog; it lets a file without
        /// quickboot pass the check on a device with quickboot, and makes the update send
        /// REVERT_MODE.
        /// </summary>
        private bool revertMode = false;
        /// <summary>
        /// Records which of the two marketing images is showing; the button handler and
        /// timerMP_Tick both flip it.
        /// </summary>
        private bool usingMarketingPicture1 = false;
        /// <summary>
        /// True from the start of an update until it finishes or ErrorReset runs; while set,
        /// FormClosing cancels every close and WndProc skips its device check.
        /// </summary>
        private bool updateInProgress = false;
        /// <summary>
        /// animStatusText and numStatusDots drive the dot animation in timerStatus_Tick; flashOn
        /// records which colour the flashing button shows.
        /// </summary>
        private bool animStatusText = false;
        private bool showDetails = false;
        private bool flashOn = false;
        private int numStatusDots = 0;
        /// <summary>
        /// Incremented only by IncrementStep and reset to 0 when an update starts; read by
        /// SetStatusText, timerStatus_Tick and the step log lines.
        /// </summary>
        private int currentStep = 0;

        private Assembly myAssembly;
        /// <summary>
        /// Opened from manifest resources in Form1_Load; every new Bitmap for the picture box is
        /// built from one of these same stream objects.
        /// </summary>
        private Stream mp1Stream = null;
        private Stream mp2Stream = null;
        private Stream NIStream = null;
        private Bitmap marketingImage = null;

        /// <summary>
        /// The button timerFlash_Tick blinks; it must be set before timerFlash is enabled, since
        /// the tick handler uses it without a check.
        /// </summary>
        Button flashingButton;
        /// <summary>
        /// Created again on every MouseEnter of the file box and disposed on MouseLeave.
        /// </summary>
        ToolTip tooltipSelectedFile;

        /// <summary>
        /// Every protocol command and reply goes through this driver.
        /// </summary>
        IBBSensorDriver sensorDriver;
        /// <summary>
        /// Created by the Browse handler or by the unattended constructor; btnUpdate_Click reads
        /// the chosen file through it.
        /// </summary>
        FirmwareFileMcs firmwareFileMcs;
        
        /// <summary>
        /// Colour that buttons return to when they stop flashing; chosen in the constructors to
        /// match whether visual styles are on.
        /// </summary>
        Color defaultButtonColor;

        /// <summary>
        /// Filled by Versioning just before the About box is shown.
        /// </summary>
        string currentRevision;
        string updaterTitle;

        /// <summary>
        /// Results returned by the protocol helpers; Prepare_Done/Preparing_Section and
        /// CheckSum_Done/CheckSum_ReadFlashCount are polling states, not errors.
        /// </summary>
        public enum StatusCode
        {
            Ok = 0,
            Error_Update = 1,
            Error_Prepare = 2,
            Error_Send = 3,
            Prepare_Done = 4,
            Preparing_Section = 5,
            CheckSum_Done = 6,
            CheckSum_ReadFlashCount = 7,
            Error_Communication = 8
        };

        /// <summary>
        /// Adler-32 modulus, the largest prime below 65536; both running sums are reduced by it.
        /// </summary>
        const uint MOD_ADLER = 65521;

        /// <summary>
        /// Windows sends WM_DEVICECHANGE with wParam DBT_DEVNODES_CHANGED when a device is added or
        /// removed; WndProc reacts only to that pair.
        /// </summary>
        const int WM_DEVICECHANGE = 0x0219; //this is a system message
        const int DBT_DEVNODES_CHANGED = 0x007;

        // create a structure for a USB device (used by WndProc).
        // See: http://msdn.microsoft.com/en-us/library/aa363246(v=VS.85).aspx
        public struct DEV_BROADCAST_HDR
        {
            /// <summary>
            /// Fields follow the Win32 DEV_BROADCAST_HDR layout: total size, device type, reserved.
            /// </summary>
            public Int32 dbch_size;
            public Int32 dbch_devicetype;
            public Int32 dbch_reserved;
        }

        public Updater(IBBSensorDriver d)
        {
            // Interactive constructor; the designer leaves timerStatus and timerMP enabled, and
            // Form1_Load fills the sensor labels and sets the starting state.
            InitializeComponent();
            sensorDriver = d;

            //find out if visual styles are applied
            //these will override visual style colors with their own, so we have to make sure they are the right default color
            Application.EnableVisualStyles();
            // With visual styles on, a transparent back colour lets the themed button show
            // through; without them, plain white is used.
            if (Application.RenderWithVisualStyles)
            {
                defaultButtonColor = Color.Transparent;
            }
            else
            {
                defaultButtonColor = Color.White;
            }
        }

        /// <summary>
        /// Unattended constructor. It stops all three timers, runs the whole update synchronously
        /// inside the constructor, and then closes the form as soon as it loads.
        /// </summary>
        public Updater(IBBSensorDriver d, string firmwarePath)
        {
            InitializeComponent();
            timerFlash.Enabled = false;
            timerStatus.Enabled = false;
            timerMP.Enabled = false;
            sensorDriver = d;

            //find out if visual styles are applied
            //these will override visual style colors with their own, so we have to make sure they are the right default color
            Application.EnableVisualStyles();
            if (Application.RenderWithVisualStyles)
            {
                defaultButtonColor = Color.Transparent;
            }
            else
            {
                defaultButtonColor = Color.White;
            }

            Console.WriteLine("Attempting to automatically update firmware with file at location: " + firmwarePath);
            // The sensor labels must be filled before btnUpdate_Click, because the quickboot check
            // reads the device firmware from lblFirmwareData; an empty path skips the update, but
            // the form still closes on load.
            txtboxSelectedFile.Text = firmwarePath;
            if (txtboxSelectedFile.Text.Length > 0)
            {
                firmwareFileMcs = new FirmwareFileMcs();
                UpdateSensorInfoLabels();
                btnUpdate_Click(null, null);
            }
            // This handler is added after InitializeComponent has already hooked Form1_Load, so
            // Form1_Load runs first and this Close comes after it.
            this.Load += delegate
            {
                this.Close();
            };
        }

        //catches USB related messages
        protected override void WndProc(ref Message m)
        {
            // Checks only when no update is running: if a device-node change leaves Find with no
            // sensors, the form closes. During an update these messages are passed on without a
            // check.
            if ((m.Msg == WM_DEVICECHANGE) && ((int)m.WParam == DBT_DEVNODES_CHANGED) && (updateInProgress == false))
            {
                List<string> sensor = new List<string>();
                sensorDriver.Find(ref sensor);
                if (sensor.Count == 0)
                {
                    this.Close();
                }       
            }
            base.WndProc(ref m);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Stops the flashing and restores Browse's colour first, so Browse isn't left green
            // when flashing moves to another button.
            timerFlash.Enabled = false;
            btnBrowse.BackColor = defaultButtonColor;

            firmwareFileMcs = new FirmwareFileMcs();
            // An empty path from GetPathAndFilename disables Update and keeps Browse flashing; a
            // non-empty path moves the flashing to Update.
            txtboxSelectedFile.Text = firmwareFileMcs.GetPathAndFilename();
            if (txtboxSelectedFile.Text.Length > 0)
            {
                btnUpdate.Enabled = true;
                flashingButton = btnUpdate;
            }
            else
            {
                btnUpdate.Enabled = false;
                flashingButton = btnBrowse;
            }
            timerFlash.Enabled = true;
        }

        private void ErrorReset(string errMessage)
        {
            // Puts the form back in its pre-update layout: Browse shows again, the file box
            // returns to its narrow size, Update (labelled "Failed") and Exit are enabled,
            // updateInProgress is cleared and Exit flashes.
            AppendDetailsText(errMessage + "\n");
            SetStatusText("Error occured", AnimStatus.NO_ANIM);
            btnBrowse.Visible = true;
            txtboxSelectedFile.Location = new System.Drawing.Point(129, 46);
            txtboxSelectedFile.Size = new System.Drawing.Size(569, 22);
            flashingButton = btnExit;
            timerFlash.Enabled = true;
            btnUpdate.Text = "Failed";
            btnUpdate.Enabled = true;
            btnExit.Enabled = true;
            updateInProgress = false;
            grpSelectFile.Text = "Select a Firmware File";
            // SelectionFont and SelectionColor are set before appending, so only the appended
            // warning is bold red; resetting them afterwards returns later text to the designer's
            // regular black font.
            txtboxDetails.SelectionFont = new Font(txtboxDetails.SelectionFont, FontStyle.Bold);
            txtboxDetails.SelectionColor = Color.Red;
            AppendDetailsText("Cycle device power.\n");
            txtboxDetails.SelectionFont = new Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtboxDetails.SelectionColor = Color.Black;
        }

        private void IncrementStep()
        {
            // Each step starts with an empty progress bar, and the helper for that step then fills
            // it to 100.
            currentStep++;
            try
            {
                progressBar.Value = 0;
            }
            catch (ArgumentException i)
            {
                AppendDetailsText(i.Message);
            }
        }

        // Adler-32 checksum over the whole data buffer, calculated chunk by chunk.
        private uint CalculateChecksum(FirmwareFileMcs.DataBuffer currentDataBuffer, int maxNumByteToSend)
        {
            // Walks dataBuffers row by row and copies up to maxNumByteToSend bytes from each into
            // pbIn, stopping once numBytes bytes are used. For numBytes 1100 and 512 per row, it
            // takes 512, 512 and then 76 bytes from rows 0, 1 and 2.
            byte[] pbIn = new byte[maxNumByteToSend];
            int index = 0;
            int addrOffset = 0;
            int numUpdataRead = 0;
            uint CheckSum = 0;
            bool endFlag = false;
            uint a = 1;
            uint b = 0;

            while (endFlag != true)
            {
                numUpdataRead = 0;
                for (int j = 0; j < maxNumByteToSend; j++)
                {
                    pbIn[j] = currentDataBuffer.dataBuffers[index][j];
                    numUpdataRead++;
                    addrOffset++;
                    if (addrOffset >= currentDataBuffer.numBytes)
                    {
                        endFlag = true;
                        break;
                    }
                }
                // a and b are passed by ref and carried across calls, so the value from the last
                // call is the Adler-32 of all numBytes bytes as one stream.
                CheckSum = Adler32ChecksumAlgorithm(pbIn, numUpdataRead, ref a, ref b);
                index++;
            }
            return CheckSum;
        }

        

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // The filename is the text after the last backslash of the selected path.
            string bufferString = txtboxSelectedFile.Text;
            string[] splitString = bufferString.Split('\\');
            string filename = splitString[splitString.Length - 1];

            // Names starting with UPDATE_ME are refused here even though QuickbootSupported treats
            // that prefix as supported.
            if (!FilenameFormatRecognized(filename) || filename.StartsWith("UPDATE_ME"))
            {
                CenteredMessageBox.Show("The file you selected has an unrecognized filename format. " +
                    "Please do not change the filename of firmware files.");
                return;
            }

            if(QuickbootSupported(lblFirmwareData.Text)) //device ready for updates
            {
                if (!QuickbootSupported(filename) && !revertMode) //trying to update to non-ready device
                {
                    string message = "The firmware file you selected is old and does not support the update failsafe. " +
                        "Sensors running older firmware versions such as this will not be able to recover if a problem occurs during an update. " +
                        "If you still wish to update to this older firmware version, please select Disable Failsafe Mode " +
                        "from the menu at the top left and try updating again.";
                    CenteredMessageBox.Show(message);
                    Console.WriteLine(message);
                    return;
                }
                //ELSE: Trying to update to ready device, with ready device (proceed as normal)
            }
            else if(QuickbootSupported(filename) && !filename.StartsWith("UPDATE_ME")) //trying to update non-ready device, with ready device
            {
                string message = "The firmware file you selected contains a new memory model. The new model adds failsafes that allow the sensor to recover if an issue occurs during an update. To make transition to the new model, please follow the steps below:\n\n"
                    + "   1. Sensor should be updated with special firmware file supporting roll-back\n"
                    + "   2. Perform a second firmware update with the file you selected this time.\n\n"
                    + "Subsequent updates with newer firmware versions can be performed as usual.";
                CenteredMessageBox.Show(message);
                Console.WriteLine(message);
                return;
            }

            // Switches the UI to its updating state. Disabling the menu stops revertMode or the
            // About box from being used in the middle of an update.
            progressBar.Value = 0;
            currentStep = 0;

            timerFlash.Enabled = false;
            btnUpdate.BackColor = defaultButtonColor;
            btnUpdate.Text = "Updating";
            btnUpdate.Enabled = false;
            btnBrowse.Visible = false;
            txtboxSelectedFile.Location = new System.Drawing.Point(14, 46);
            txtboxSelectedFile.Size = new System.Drawing.Size(684, 22);
            btnExit.Enabled = false;
            grpSelectFile.Text = "File Selected";
            SetStatusText("Starting update", AnimStatus.ANIM);
            updateInProgress = true;
            this.menuStrip.Enabled = false;

            FirmwareFileMcs.DataBuffer fpgaData = new FirmwareFileMcs.DataBuffer(FPGA_START_ADDRESS);
            FirmwareFileMcs.DataBuffer firmwareData = new FirmwareFileMcs.DataBuffer(FIRMWARE_START_ADDRESS);

            AppendDetailsText("Reading selected file.\n");
            // Parses the file into the two buffers with 512-byte rows. SendDeviceNewData and
            // UpdateCheckSum are given the same 512 and read each row up to that many bytes.
            FirmwareFileMcs.FileStatus fs = firmwareFileMcs.GetMcsDataFromFile(txtboxSelectedFile.Text, ref fpgaData, ref firmwareData, 512);
            if (fs == FirmwareFileMcs.FileStatus.Ok)
            {
                AppendDetailsText("File " + firmwareFileMcs.Filename + ";   FPGA " + fpgaData.numBytes + " bytes;  Firmware " + firmwareData.numBytes + " bytes\r\n");
            }
            else
            {
                ErrorReset("Error occured: " + fs);
                return;
            }

            StatusCode s = StatusCode.Ok;

            AppendDetailsText("Putting device into update mode.\n");
            // Runs the UPDATE and password handshake; a failure here stops before anything on the
            // device has been cleared.
            s = PutDeviceIntoUpdateMode();
            if (s == StatusCode.Ok)
            {
                AppendDetailsText("Device is in firmware update mode.\r\n");
            }
            else
            {
                ErrorReset("Error occured: " + s);
                return;
            }

            if(revertMode)
            {
                // Sent after update mode is entered and before any region is cleared; a bad reply
                // only shows a message box and the update goes on.
                PutDeviceInRevertMode();
            }

            // Any exception thrown in these steps, such as a non-numeric reply reaching
            // Convert.ToInt32, lands in the catch below, which shows a failure box instead of
            // calling ErrorReset.
            try
            {
                int fpgaPercentComplete = 0;
                int firmwarePercentComplete = 0;
                AppendDetailsText("Preparing device for new data.\n");
                IncrementStep();
                SetStatusText("Clearing FPGA section", AnimStatus.ANIM);
                AppendDetailsText("(" + currentStep + " of " + TOTAL_STEPS + ") Clearing FPGA section.\n");
                // The return value is ignored; PrepareDeviceForNewData returns only after the
                // device sends UPDATE_PREPARE_OK.
                PrepareDeviceForNewData(fpgaData.numBytes, fpgaData.baseAddress);
                Application.DoEvents();

                IncrementStep();
                SetStatusText("Clearing firmware section", AnimStatus.ANIM);
                AppendDetailsText("(" + currentStep + " of " + TOTAL_STEPS + ") Clearing firmware section.\n");
                PrepareDeviceForNewData(firmwareData.numBytes, firmwareData.baseAddress);
                Application.DoEvents();
                AppendDetailsText("Done preparing device.\n");

                AppendDetailsText("Sending data.\n");
                IncrementStep();
                SetStatusText("Sending FPGA section", AnimStatus.ANIM);
                AppendDetailsText("(" + currentStep + " of " + TOTAL_STEPS + ") Sending FPGA section.\n");
                // SendDeviceNewData returns 100 only after every block is acknowledged. Example:
                // 1100 bytes give 46, 93 and then 100; a rejected block returns the lower value
                // reached before it.
                if (SendDeviceNewData(fpgaData, 512) != 100)
                {
                    ErrorReset("Fail sending FPGA section.");
                    return;
                }
                Application.DoEvents();

                IncrementStep();
                SetStatusText("Sending firmware section", AnimStatus.ANIM);
                AppendDetailsText("(" + currentStep + " of " + TOTAL_STEPS + ") Sending firmware section.\n");
                if (SendDeviceNewData(firmwareData, 512) != 100)
                {
                    ErrorReset("Fail sending firmware section.");
                    return;
                }
                Application.DoEvents();
                AppendDetailsText("Done sending data.\n");

                AppendDetailsText("Performing FPGA and firmware checksum.\n");
                fpgaPercentComplete = 0;
                firmwarePercentComplete = 0;

                IncrementStep();
                SetStatusText("Performing FPGA checksum", AnimStatus.ANIM);
                AppendDetailsText("(" + currentStep + " of " + TOTAL_STEPS + ") Performing FPGA checksum.\n");
                // UpdateCheckSum returns 0 on a failed exchange; the checks below treat any
                // non-zero value as success.
                fpgaPercentComplete = UpdateCheckSum(fpgaData, 512);
                Application.DoEvents();
                // The firmware checksum runs only when the FPGA checksum reported progress.
                // Otherwise the update stops below.
                if (fpgaPercentComplete != 0)
                {
                    IncrementStep();
                    SetStatusText("Performing firmware checksum", AnimStatus.ANIM);
                    AppendDetailsText("(" + currentStep + " of " + TOTAL_STEPS + ") Performing firmware checksum.\n");
                    firmwarePercentComplete = UpdateCheckSum(firmwareData, 512);
                }
                Application.DoEvents();
                // A failed checksum stops the update here without sending UPDATE_DONE.
                if (fpgaPercentComplete != 0 && firmwarePercentComplete != 0)
                {
                    AppendDetailsText("Done performing FPGA and firmware checksum.\n");
                }
                else if (fpgaPercentComplete != 0)
                {
                    ErrorReset("Fail performing firmware checksum.");
                    return;
                }
                else
                {
                    ErrorReset("Fail performing FPGA checksum.");
                    return;
                }

                AppendDetailsText("Taking device out of update mode.\n");
                // UPDATE_DONE is sent only after both checksums pass; the 500 ms sleep follows a
                // successful reply and comes before the power-cycle message is written.
                s = TakeDeviceOutOfUpdateMode();
                if (s == StatusCode.Ok)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(500);
                    AppendDetailsText("Done updating firmware. ");
                    txtboxDetails.SelectionFont = new Font(txtboxDetails.SelectionFont, FontStyle.Bold);
                    txtboxDetails.SelectionColor = Color.Red;
                    AppendDetailsText("Cycle device power.\n");
                    txtboxDetails.SelectionFont = new Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    txtboxDetails.SelectionColor = Color.Black;
                }
                else
                {
                    ErrorReset("Error occured: " + s);
                    return;
                }

                SetStatusText("Update complete!", AnimStatus.NO_ANIM);
                btnUpdate.Text = "Done";
            }
            catch
            {
                string failMessage = "Firmware Update FAILED, Please disconnect sensor & Exit";
                CenteredMessageBox.Show(failMessage);
            }

           // Reached after success or after the catch block, so Exit flashes and closing is
           // allowed again in both cases.
           btnExit.Enabled = true;
           flashingButton = btnExit;
           timerFlash.Enabled = true;

           updateInProgress = false;
           this.menuStrip.Enabled = true;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Close is cancelled by Updater_FormClosing while updateInProgress is set, so Exit has
            // no effect during an update.
            this.Close();
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            // Toggles the log: the hidden state shrinks the status group to 96 px so that only the
            // bar and the label show. showDetails starts true in Form1_Load, which matches the
            // designer's "Hide Log" text.
            if (showDetails)
            {
                btnDetails.Text = "View Log";
                txtboxDetails.Visible = false;
                grpStatus.Size = new System.Drawing.Size(714, 96);
            }
            else
            {
                btnDetails.Text = "Hide Log";
                txtboxDetails.Visible = true;
                grpStatus.Size = new System.Drawing.Size(714, 324);
            }
            showDetails = !showDetails;
        }

        private void btnNextMarketingPicture_Click(object sender, EventArgs e)
        {
            // Shows the other marketing image, building a new Bitmap from the stored resource
            // stream each time.
            if (usingMarketingPicture1)
            {
                marketingImage = new Bitmap(mp2Stream);
                pictureboxMarketing.Image = marketingImage;
            }
            else
            {
                marketingImage = new Bitmap(mp1Stream);
                pictureboxMarketing.Image = marketingImage;
            }
            usingMarketingPicture1 = !usingMarketingPicture1;

            //Make the change timer have to count 20 sec again if we made the change
            timerMP.Stop();
            timerMP.Start();
        }

        private void timerStatus_Tick(object sender, EventArgs e)
        {
            //Currently takes a step number and puts it in the status message string.
            lblStatus.Text = "(" + currentStep + " of " + TOTAL_STEPS + ")" + lblStatus.Text.Split(')')[1] ;

            if (animStatusText)
            {
                // Strips old dots, appends numStatusDots dots, then advances the count through
                // 0..3. Example: "(2 of 6) Clearing firmware section." with count 2 becomes
                // "…section.." and the count becomes 3.
                lblStatus.Text = lblStatus.Text.TrimEnd('.');
                for (int i = numStatusDots; i > 0; i--)
                {
                    lblStatus.Text += ".";
                }
                numStatusDots = (numStatusDots + 1) % 4;
            }
        }

        private void timerFlash_Tick(object sender, EventArgs e)
        {
            // Runs every 300 ms, switching flashingButton between LimeGreen and
            // defaultButtonColor.
            if (flashOn)
            {
                flashingButton.BackColor = defaultButtonColor;
            }
            else
            {
                flashingButton.BackColor = Color.LimeGreen;
            }
            flashOn = !flashOn;
        }

        private void timerMP_Tick(object sender, EventArgs e)
        {
            // Runs every 20 s while timerMP is enabled and does the same image swap as the
            // next-picture button.
            if (usingMarketingPicture1)
            {
                marketingImage = new Bitmap(mp2Stream);
                pictureboxMarketing.Image = marketingImage;
            }
            else
            {
                marketingImage = new Bitmap(mp1Stream);
                pictureboxMarketing.Image = marketingImage;
            }
            usingMarketingPicture1 = !usingMarketingPicture1;
        }

        //obsolete
        private void timerFillProgressBar_Tick(object sender, EventArgs e)
        {
            progressBar.PerformStep();
        }

        private void SetStatusText(string text, AnimStatus s)
        {
            Console.WriteLine(text);
            // Writes the step prefix and the text at once; the dots come later from
            // timerStatus_Tick, which rewrites the prefix every 500 ms.
            lblStatus.Text = "(" + currentStep + " of " + TOTAL_STEPS + ") " + text;
            if (s == AnimStatus.ANIM)
            {
                animStatusText = true;
            }
            else
            {
                animStatusText = false;
            }
        }

        private void AppendDetailsText(string text)
        {
            // Each log line also goes to the console; moving the caret to the end and scrolling
            // keeps the newest line in view.
            Console.WriteLine(text);
            txtboxDetails.AppendText(text);
            txtboxDetails.SelectionStart = txtboxDetails.Text.Length;
            txtboxDetails.ScrollToCaret();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Close inside Load doesn't return from this method, so the rest of the setup below
            // still runs.
            if (sensorDriver == null)
            {
                MessageBox.Show("Unable to communicate with sensor!");
                this.Close();
            }

            btnUpdate.BackColor = defaultButtonColor;
            btnExit.BackColor = defaultButtonColor;
            btnBrowse.BackColor = defaultButtonColor;
            btnDetails.BackColor = defaultButtonColor;

            // Must run before the model check below, which reads lblModelData; if IDN? fails, the
            // label keeps its designer text.
            UpdateSensorInfoLabels();

            //Prepare image streams
            try
            {
                myAssembly = Assembly.GetExecutingAssembly();
                mp1Stream = myAssembly.GetManifestResourceStream("BBFirmwareUpdater.mp1.bmp");
                mp2Stream = myAssembly.GetManifestResourceStream("BBFirmwareUpdater.mp2.bmp");
                NIStream = myAssembly.GetManifestResourceStream("BBFirmwareUpdater.NI_Filler.bmp");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error accessing resources!", ex.Message);
                this.Close();
            }

            AppendDetailsText((Convert.ToDateTime(DateTime.Now)).ToString("dddd   M/d/yyyy   h:mm tt") + "\n");
            // A model starting with "NI" switches to the alternate branding: a different
            // background, one fixed filler image, no next-picture button and no image rotation.
            // Substring(0, 2) requires a model text of at least two characters.
            if (lblModelData.Text.Substring(0, 2) == "NI")
            {
                this.BackgroundImage = new Bitmap(BBFirmwareUpdater.Properties.Resources.UpdateBackground_NI);
                btnNextMarketingPicture.Enabled = false;
                btnNextMarketingPicture.Visible = false;
                marketingImage = new Bitmap(NIStream);
                pictureboxMarketing.Image = marketingImage;

                updaterTitle = "National Instruments NI USB-568x Firmware Updater";
                this.Text = updaterTitle;
                timerMP.Enabled = false;
            }
            else
            {
                this.BackgroundImage = new Bitmap(BBFirmwareUpdater.Properties.Resources.UpdateBackground_Rendalor);
                btnNextMarketingPicture.Enabled = true;
                btnNextMarketingPicture.Visible = true;
                marketingImage = new Bitmap(mp1Stream);
                pictureboxMarketing.Image = marketingImage;

                updaterTitle = "Rendalor MA24200A Firmware Updater";
                this.Text = updaterTitle;
                timerMP.Enabled = true;
                // The log box passes clicked links to txtboxDetails_LinkClicked, so the download
                // link in this text can be opened from the log.
                AppendDetailsText("To get the latest firmware, click on the following link: \n" + rendalorFirmwareHyperlink +" \n");
                AppendDetailsText("-> Select the sensor model.\n");
                AppendDetailsText("-> Click on the “Library” tab.\n");
                AppendDetailsText("-> The sensor firmware will be under the “Drivers, Software Downloads” heading.\n\n");
            }

            // The Disable Failsafe Mode item is shown only when the device firmware supports
            // quickboot, so revertMode can only be set for such devices.
            if (!QuickbootSupported(lblFirmwareData.Text))
            {
                revertToolStripMenuItem.Visible = false;
            }

            // Initial runtime state: image 1 is showing, Browse flashes first, and dot animation
            // starts with one dot.
            usingMarketingPicture1 = true;
            btnNextMarketingPicture.BackColor = Color.FromArgb(11, 170, 68);
            currentStep = 0;
            updateInProgress = false;
            animStatusText = true;
            showDetails = true;
            flashingButton = btnBrowse;
            timerFlash.Enabled = true;
            numStatusDots = 1;
            flashOn = false;
        }

        //Filename's LAST delimited segment must be: (anything else_)Device_BaseFirmware.Release.Major (ex. I-SH01_ANR_AWS_FW_0.0.10.mcs)
        private bool FilenameFormatRecognized(string filename)
        {
            // Requires only that the last '_' segment ends in ".mcs" and has at least one '.'
            // before it. Example: "A_B_1.2.mcs" gives "1.2", two parts, true; "A_B_12.mcs" gives
            // "12", one part, false.
            string[] temp = filename.Split('_');
            filename = temp[temp.Length - 1];
            if (filename.EndsWith(".mcs"))
            {
                int end = filename.IndexOf(".mcs");
                filename = filename.Substring(0, end);
            }
            else
                return false;
            
            string[] cleanFilename = filename.Split('.');
            if (cleanFilename.Length < 2)
                return false;

            return true;
        }

        private bool QuickbootSupported(string firmwareVersion)
        {
            if (firmwareVersion.StartsWith("UPDATE_ME"))
                return true;

            Console.WriteLine("firmwareVersion = " + firmwareVersion);

            //trim off device name
            int index = firmwareVersion.LastIndexOf('_');
            if (index != -1)
                firmwareVersion = firmwareVersion.Substring(index+1);

            Console.WriteLine("After trim, firmwareVersion = " + firmwareVersion);

            //ex. T0.1.20131218.121014
            //or  1.0.0.0
            string[] firmwareVersionSplit = firmwareVersion.Split('.');
            int release = int.Parse(Regex.Match(firmwareVersionSplit[0], @"\d+").Value);   //should determine if it's release
            int major = int.Parse(Regex.Match(firmwareVersionSplit[1], @"\d+").Value);     //should determine if it supports quick-boot

            if (release >= 1)
                return true;

            return false;
        }

        private void txtboxSelectedFile_MouseEnter(object sender, EventArgs e)
        {
            // The file box can be narrower than the path, so the tooltip shows the full path at
            // once for up to 30 s.
            tooltipSelectedFile = new ToolTip();
            tooltipSelectedFile.Active = true;
            tooltipSelectedFile.IsBalloon = false;
            tooltipSelectedFile.ReshowDelay = 0;
            tooltipSelectedFile.InitialDelay = 0;
            tooltipSelectedFile.AutomaticDelay = 0;
            tooltipSelectedFile.AutoPopDelay = 30000;
            tooltipSelectedFile.UseAnimation = false;
            tooltipSelectedFile.UseFading = false;
            tooltipSelectedFile.Show(txtboxSelectedFile.Text, txtboxSelectedFile, 0);
        }

        private void txtboxSelectedFile_MouseLeave(object sender, EventArgs e)
        {
            tooltipSelectedFile.Dispose();
        }

        /// <summary>
        /// Sends UPDATE_PREPARE and reads the total count, then reads lines until
        /// UPDATE_PREPARE_OK; every other line must be an integer progress count. Example: total 64
        /// and a line "16" give 25%. It returns the last percentage seen, while the bar itself is
        /// set to 100.
        /// </summary>
        private int PrepareDeviceForNewData(int numBytes, uint baseAddress)
        {
            int numBytesPacketized = 0;
            StatusCode status = PrepareDeviceForData(numBytes, baseAddress, ref numBytesPacketized);
            bool doneCheck = false;
            int numUpdateInDeviceToPrepare = 0;
            int percentComplete = 0;
            int previousPercent = 0;
            while (doneCheck == false)
            {
                status = GetSectionBeingPrepared(ref numUpdateInDeviceToPrepare);
                if (status == StatusCode.Preparing_Section)
                {
                    // The float division keeps small ratios from truncating to 0 before the
                    // multiply by 100; the bar is only updated when the whole percent changes.
                    percentComplete = (int)((float)numUpdateInDeviceToPrepare / (float)numBytesPacketized * 100);
                    if (percentComplete != previousPercent)
                    {
                        previousPercent = percentComplete;
                        try
                        {
                            progressBar.Value = percentComplete;
                        }
                        catch (ArgumentException er)
                        {
                            AppendDetailsText(er.Message);
                        }
                    }
                }
                else if (status == StatusCode.Prepare_Done)
                {
                    doneCheck = true;
                }
                Application.DoEvents();
            }
            try
            {
                progressBar.Value = 100;
            }
            catch (ArgumentException e)
            {
                AppendDetailsText(e.Message);
            }
            return percentComplete;
        }

        /// <summary>
        /// Sends data in blocks taken from successive dataBuffers rows, each up to maxBytesPerSend
        /// bytes, and moves the device address by the count sent. Example: 1100 bytes at base
        /// 0x600000 are sent at 6291456 (512), 6291968 (512) and 6292480 (76).
        /// </summary>
        private int SendDeviceNewData(FirmwareFileMcs.DataBuffer data, int maxBytesPerSend)
        {
            bool endFlag = false;
            int index = 0;
            int addressOffset = 0;
            int percentComplete = 0;
            int previousPercent = 0;

            uint baseAddress = data.baseAddress;

            while (endFlag != true)
            {
                //Prepare next burst of data
                int numBytesUpdateThisTime = 0;
                // sendLine is always maxBytesPerSend long; the number of bytes actually filled
                // from the row is passed to SendDataToDevice separately.
                byte[] sendLine = new byte[maxBytesPerSend];
                for (int j = 0; j < maxBytesPerSend; j++)
                {
                    sendLine[j] = data.dataBuffers[index][j];
                    numBytesUpdateThisTime++;
                    addressOffset ++;
                    if (addressOffset >= data.numBytes)
                    {
                        break;
                    }
                }

                //Update sensor on where to write it
                var status = SendDataToDevice(baseAddress, sendLine, numBytesUpdateThisTime);
                baseAddress += (uint)numBytesUpdateThisTime;

                // Returns on the first rejected block without sending the rest. The return value
                // is the percent reached before the failure, and the caller treats below 100 as failure.
                if(status != StatusCode.Ok)
                {
                    AppendDetailsText("ERROR: " + status);
                    return percentComplete;
                }

                // Progress is bytes sent over total: 1024 of 1100 gives 93.
                percentComplete = (int)((float)(addressOffset) / (float)(data.numBytes) * 100);
                if (percentComplete != previousPercent)
                {
                    previousPercent = percentComplete;
                    try
                    {
                        progressBar.Value = percentComplete;
                    }
                    catch (ArgumentException e)
                    {
                        AppendDetailsText(e.Message);
                    }
                }

                //Go to next burst of data or exit if at the end
                if (addressOffset >= data.numBytes)
                {
                    endFlag = true;
                }
                else
                {
                    index = index + 1;
                }

                Application.DoEvents();
            }
            try
            {
                progressBar.Value = 100;
            }
            catch (ArgumentException e)
            {
                AppendDetailsText(e.Message);
            }
            return percentComplete;
        }

        /// <summary>
        /// A two-step handshake: UPDATE must be answered with OK, then the fixed password with
        /// "PASSWORD OK". Both checks search the log string from WriteLineAndReadLine, which holds
        /// the sent command as well as the reply.
        /// </summary>
        public StatusCode PutDeviceIntoUpdateMode()
        {
            StatusCode status = StatusCode.Ok;
            string resultStr = "";
            string responseStr = "";
            try
            {
                //ask sensor to enter update mode
                resultStr = WriteLineAndReadLine("UPDATE\n", ref responseStr);
                if (!resultStr.Contains("OK"))
                {
                    status = StatusCode.Error_Update;
                    return status;
                }
                //send password to sensor
                resultStr = WriteLineAndReadLine("PASSWORD_PLACEHOLDER\n", ref responseStr);
                if (!resultStr.Contains("PASSWORD OK"))
                {
                    status = StatusCode.Error_Update;
                    return status;
                }
            }
            catch
            {
                status = StatusCode.Error_Communication;
            }
            return status;
        }

        /// <summary>
        /// Computes the Adler-32 locally and sends it with the region's address and length in
        /// PERFORM_CRC. The first reply must be an integer count used as the progress total;
        /// anything else returns Error_Update after a message box.
        /// </summary>
        public StatusCode PrepareCheckSum(FirmwareFileMcs.DataBuffer currentDataBuffer, int maxNumByteToSend, ref int numReadToPrepare)
        {
            StatusCode status = StatusCode.Ok;
            string result = "";

            uint checkSum = CalculateChecksum(currentDataBuffer, maxNumByteToSend);
            WriteLine("PERFORM_CRC " + checkSum + "," + currentDataBuffer.baseAddress + "," + currentDataBuffer.numBytes + "\n");

            result = ReadLine();
            try
            {
                status = StatusCode.Ok;
                numReadToPrepare = Convert.ToInt32(result);
            }
            catch (Exception)
            {
                status = StatusCode.Error_Update;
                MessageBox.Show("Prepare CheckSum Error.");
            }
            return status;
        }

        /// <summary>
        /// Each later reply is either the PERFORM_CRC_OK marker or an integer progress count; any
        /// other text gives Error_Update and a message box.
        /// </summary>
        public StatusCode GetNumReadBeingPreparedForCheckSum(ref int numReadBeingPrepared)
        {
            string result = "";
            StatusCode status = StatusCode.Ok;

            result = ReadLine();
            if (result.Contains("PERFORM_CRC_OK"))
            {
                status = StatusCode.CheckSum_Done;
            }
            else
            {
                try
                {
                    status = StatusCode.CheckSum_ReadFlashCount;
                    numReadBeingPrepared = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                    status = StatusCode.Error_Update;
                    MessageBox.Show("CheckSum Read Flash Error .");
                }
            }
            return status;
        }

        /// <summary>
        /// Returns 0 on a failed start or a bad reply, and otherwise returns the last progress
        /// percentage, not the bar's final 100. Example: total 40 and a line "10" give 25%.
        /// </summary>
        private int UpdateCheckSum(FirmwareFileMcs.DataBuffer currentDataBuffer, int maxNumByteToSend)
        {
            int numFlashReadCount = 0;
            StatusCode status = PrepareCheckSum(currentDataBuffer, maxNumByteToSend, ref numFlashReadCount);

            if (status != StatusCode.Ok)
            {
                return 0;
            }

            bool endFlag = false;
            int numSectionBeingPrepared = 0;
            int percentage = 0;
            int prevPercentage = 0;

            while (endFlag == false)
            {
                status = GetNumReadBeingPreparedForCheckSum(ref numSectionBeingPrepared);
                if (status == StatusCode.CheckSum_ReadFlashCount)
                {
                    percentage = (int)((float)numSectionBeingPrepared / (float)(numFlashReadCount) * 100);
                    if (percentage != prevPercentage)
                    {
                        prevPercentage = percentage;
                        try
                        {
                            progressBar.Value = percentage;
                        }
                        catch (ArgumentException e)
                        {
                            AppendDetailsText(e.Message);
                        }
                    }
                }
                else if (status == StatusCode.CheckSum_Done)
                {
                    endFlag = true;
                }
                else if (status == StatusCode.Error_Update)
                {
                    endFlag = true;
                    Application.DoEvents();
                    return 0;
                }
                Application.DoEvents();
            }
            try
            {
                progressBar.Value = 100;
            }
            catch (ArgumentException e)
            {
                AppendDetailsText(e.Message);
            }

            return percentage;
        }

        /// <summary>
        /// Ends update mode with UPDATE_DONE; success needs "OK" somewhere in the log string.
        /// </summary>
        public StatusCode TakeDeviceOutOfUpdateMode()
        {
            StatusCode status = StatusCode.Ok;
            string resultStr = "";
            string responseStr = "";
            //request update to be finished
            resultStr = WriteLineAndReadLine("UPDATE_DONE\n", ref responseStr);
            if (!resultStr.Contains("OK"))
            {
                status = StatusCode.Error_Update;
                return status;
            }

            return status;
        }

        /// <summary>
        /// Sends the region's address and length; the reply must be an integer section count, or
        /// Convert.ToInt32 throws to the caller. The returned status is always Ok.
        /// </summary>
        public StatusCode PrepareDeviceForData(int numBytesTotalUpdate, uint baseAddress, ref int numDeviceSectionsToPrepare)
        {
            StatusCode status = StatusCode.Ok;
            string result = "";
            WriteLine("UPDATE_PREPARE " + baseAddress + "," + numBytesTotalUpdate + "\n");
            result = ReadLine();
            numDeviceSectionsToPrepare = Convert.ToInt32(result);
            return status;
        }

        /// <summary>
        /// Any line that isn't the done marker is parsed as an integer count, so unexpected text
        /// throws here.
        /// </summary>
        public StatusCode GetSectionBeingPrepared(ref int sectionBeingPrepared)
        {
            string result = "";
            StatusCode status = StatusCode.Ok;
            result = ReadLine();
            if (result.Contains("UPDATE_PREPARE_OK"))
            {
                status = StatusCode.Prepare_Done;
            }
            else
            {
                status = StatusCode.Preparing_Section;
                sectionBeingPrepared = Convert.ToInt32(result);
            }
            return status;
        }

        /// <summary>
        /// Standard Adler-32 step. A fresh checksum starts with a = 1 and b = 0, and the result
        /// packs b above a. Example: bytes {1, 2} give a = 4 and b = 6, so the result is
        /// 0x00060004.
        /// </summary>
        public uint Adler32ChecksumAlgorithm(byte[] data, int len, ref uint a, ref uint b)
        {
            for (int index = 0; index < len; index++)
            {
                a = (a + data[index]) % MOD_ADLER;
                b = (b + a) % MOD_ADLER;
            }
            return (b << 16) | a;
        }


        /// <summary>
        /// Sends a header line with the address and byte count, then the raw buffer, and reads one
        /// reply line; a reply containing "OK" means the block was accepted, anything else gives
        /// Error_Send.
        /// </summary>
        public StatusCode SendDataToDevice(uint address, byte[] buffer, int numBytes)
        {
            StatusCode status = StatusCode.Ok;
            string result = "";
            WriteLine("UPDATE_DATA_BLOCK " + address + "," + numBytes + "\n");
            Write(buffer);
            result = ReadLine();
            if (result.Contains("OK"))
            {
                status = StatusCode.Ok;
            }
            else
            {
                status = StatusCode.Error_Send;
            }
            return status;
        }

        /// <summary>
        /// Puts an H:M:S timestamp in front of the reply so it ends up in the log string. ERR and
        /// BAD CMD replies only show a message box; callers still decide success with their own
        /// checks. If the exchange throws, Close is called, but it is cancelled while
        /// updateInProgress is set.
        /// </summary>
        public string WriteLineAndReadLine(string command, ref string responseString)
        {
            string logString = string.Empty;
            try
            {
                responseString = DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second + ",";
                sensorDriver.WriteLine(command);
                responseString += sensorDriver.ReadLine();
            }
            catch (Exception)
            {
                this.Close();
            }
            logString = MakeLogString(command, responseString);


            if (responseString.Contains("ERR"))
            {
                MessageBox.Show("Invalid value.\n");
            }
            else if (responseString.Contains("BAD CMD"))
            {
                MessageBox.Show("Unknown command.");
            }

            return logString;
        }

        /// <summary>
        /// Converts newlines to CRLF for the log box. Example: "UPDATE\n" and "12:3:4,OK" give
        /// "SENT  =&gt; UPDATE\r\nRECVD =&gt; 12:3:4,OK".
        /// </summary>
        public string MakeLogString(string command, string response)
        {
            string returnString = string.Empty;
            command = command.Replace("\n", "\r\n");
            response = response.Replace("\n", "\r\n");
            returnString = "SENT  => " + command + "RECVD => " + response;

            return returnString;
        }

        public void WriteLine(string command)
        {
            try
            {
                // Any exception from the driver reaches the caller, which in the update lands in
                // btnUpdate_Click's catch.
                sensorDriver.WriteLine(command);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public string ReadLine()
        {
            string response = "";
            try
            {
                // On a timeout the form tries to close and an empty string is returned, which
                // fails "OK" checks and makes Convert.ToInt32 throw.
                response = sensorDriver.ReadLine();
            }
            catch (System.TimeoutException)
            {
                this.Close();
            }
            return response;
        }

        public bool Write(byte[] str)
        {
            try
            {
                // Reports success as true and any exception as false instead of throwing.
                sensorDriver.Write(str);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void Updater_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (updateInProgress)
            {
                // Cancelling here blocks every close path, including Exit, WndProc and the
                // auto-close delegate, while an update runs.
                e.Cancel = true;
            }
        }

        private void UpdateSensorInfoLabels()
        {
            //Update labels with info about the connected sensor
            try
            {
                // The IDN? reply is split on commas: field 1 is the model, 2 the serial and 4 the
                // firmware. A reply with fewer than five fields throws before any label changes,
                // and the error is logged.
                bool writeReady = sensorDriver.WriteLine("IDN?");
                if (writeReady)
                {
                    string deviceInfo = sensorDriver.ReadLine();
                    string[] deviceInfoParts = deviceInfo.Split(',');
                    lblFirmwareData.Text = deviceInfoParts[4];
                    lblSerialData.Text = deviceInfoParts[2];
                    lblModelData.Text = deviceInfoParts[1];
                }
                else
                {
                    AppendDetailsText("Write error while trying to get device info (*IDN?).\n");
                }
            }
            catch (Exception e)
            {
                AppendDetailsText("Exception occured while trying to read sensor info: " + e.Message + "\n");
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // currentRevision is rebuilt from the executable's file version each time About opens.
            Versioning();
            CenteredMessageBox.Show(this, updaterTitle + "\n\nVersion " + currentRevision, "About");
        }

        private void revertToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string confirm = "Disabling Failsafe Mode will allow you to install an older"
                + " firmware version  that does not support the firmware update failsafe."
                + " The failsafe allows the sensor to recover if something should"
                + " disrupt the update process.\n\nCAUTION: A disruption of the firmware loading"
                + " process while disabling Failsafe Mode could leave the sensor inoperable."
                + " Should this occur, please contact your local Rendalor service center for assistance.\n"
                + "\nAre you sure you want to disable Failsafe Mode?";

            DialogResult res = CenteredMessageBox.Show(this, confirm, "Confirm", MessageBoxButtons.OKCancel);

            // Only OK turns on revertMode and changes the background; nothing in this form turns
            // it off again.
            if (res == DialogResult.OK)
            {
                revertMode = true;
                this.BackgroundImage = new Bitmap(BBFirmwareUpdater.Properties.Resources.Background_RevertMode);
            }

        }

        private void PutDeviceInRevertMode()
        {
            // Unlike the other replies, this one must equal "OK" exactly; a mismatch only shows a
            // message box.
            WriteLine("REVERT_MODE\n");

            string resp = ReadLine();
            if(!resp.Equals("OK"))
            {
                MessageBox.Show("Sensor doesn't recognize revert mode command!\nMake sure the firmware is greater than T0.5.");
            }
            return;
        }

        private void Versioning()
        {
            Assembly fileInfo = Assembly.GetExecutingAssembly();
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(fileInfo.Location);
            int version_major = myFileVersionInfo.FileMajorPart;
            int version_minor = myFileVersionInfo.FileMinorPart;
            int version_build = myFileVersionInfo.FileBuildPart;

            // type is a constant, so the switch always takes the Trunk case; file version 2.3.45
            // gives "T2.3.45".
            const VersionType type = VersionType.Trunk;
            //describe the version type for the file.
            switch (type)
            {
                case VersionType.Development:
                    currentRevision = "D" + version_major + "." + version_minor + "." + version_build;
                    break;
                case VersionType.Trunk:
                    currentRevision = "T" + version_major + "." + version_minor + "." + version_build;
                    break;
                case VersionType.Release:
                    currentRevision = version_major + "." + version_minor;
                    break;
                default:
                    break;
            }
        }

        private void txtboxDetails_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Passes the clicked link text to Process.Start, which opens it with the shell's
            // default handler.
            ProcessStartInfo sInfo = new ProcessStartInfo(e.LinkText);
            Process.Start(sInfo);
        }
    }
}
