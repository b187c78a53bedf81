/*
 * Handles the list-mode panel and the single-sensor settings of the setup control. List mode picks
 * a list file and an output file, then sends the sensor a fixed run of commands through
 * Qcontroller. Each command is built in the shared issueCmd and queued for currentSensorID, and
 * events are raised so the main form and the list table follow along. Single-sensor settings are
 * read from the controls into a SingleSensorDisplaySettings object, written back into the
 * controls, and saved to or loaded from JSON files through Serializer. Control changes reach the
 * sensor through ApplyMA24105AChanges.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace USBPowerMeter
{
    public partial class SetupMenuControl : UserControl
    {
        /* Select the file to load and store the path into the backing field. This should
         * also populate the text box to make it easy to see what we selected, plus allow
         * manual editing.
         */
        private void btnBrowseListFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFile= new OpenFileDialog();
            openFile.Filter = "Comma-separated values files (*.csv;*.txt)|*.csv;*.txt|All files (*.*)|*.*";
            openFile.Title = "Browse for list file";
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                // The chosen path goes to ListFileName, which txtListFile_TextChanged also reads
                // to decide whether Load is enabled.
                ListFileName = openFile.FileName;

                // Show the end of the string in a truncated textbox.
                txtListFile.SelectionStart = ListFileName.Length;
                txtListFile.SelectionLength = 0;
                txtListFile.ScrollToCaret();
            }
        }

        private void btnBrowseOutputFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "Comma-separated values files (*.csv;*.txt)|*.csv;*.txt|All files (*.*)|*.*";
            saveFile.Title = "Browse for output file";
            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                // Only OK replaces OutputFileName; cancelling the dialog keeps the earlier path.
                OutputFileName = saveFile.FileName;

                // Show the end of the string in a truncated textbox.
                txtOutputFile.SelectionStart = OutputFileName.Length;
                txtOutputFile.SelectionLength = 0;
                txtOutputFile.ScrollToCaret();
            }
        }

        /* Does the actual loading of the settings, and then updates the display. */
        private void btnLoadList_Click(object sender, EventArgs e)
        {
            // Both buttons are disabled while the commands are queued; Load comes back at the end,
            // but this method never turns Start back on.
            btnLoadList.Enabled = false;
            btnListStart.Enabled = false;
            listDone = false;
            /* Force off averaging and offset. We only want Max and Absolute.        
             */
            //  Turn off averaging
           


            issueCmd.cmdCode = 20;
            // issueCmd is one shared object and each step sets only some of its fields, so any
            // field not set keeps the value from the step before; for example the cmdCode 23 step
            // still carries integerParam 2 from the cmdCode 19 step.
            issueCmd.integerParam = 3;
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);



            issueCmd.cmdCode = 20;
            issueCmd.integerParam = 3;
            
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            //  Turn off continuous trigger mode

            issueCmd.cmdCode = 19;
            issueCmd.integerParam = 2;
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            //  Turn off continuous measure

            issueCmd.cmdCode = 23;
            issueCmd.doubleParam = 0.0;
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            
            //  This is needed after last command to turn off continuous measure
            
            
            issueCmd.cmdCode = 74;
            issueCmd.doubleParam = 0.0;
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            /* Set homegrown triggering with readback matching list file. */
            issueCmd.cmdCode = 22;
            // The selected index of the trigger-edge box is sent as the parameter; with nothing
            // selected it is -1, and that value is sent as is.
            issueCmd.integerParam = cmbListTriggerEdge.SelectedIndex;
            /* No specific review of success -- this just has to work. */
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            /* Do the load itself, and refresh. */
  
            issueCmd.cmdCode = 75;
            // Command 75 carries the list file path in stringParam, and integerParam and
            // doubleParam are reset to zero rather than keeping values from earlier steps.
            issueCmd.integerParam = 0;
            issueCmd.doubleParam = (double)0.0;
            issueCmd.stringParam = ListFileName;

            // The main form is told about the load command, passed as the sender, before the
            // command is queued for the sensor.
            UpgradeMainFormEvent(issueCmd, EventArgs.Empty);

            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            // The list table event is raised only after the load command has been queued.
            LoadListTableEvent(this, EventArgs.Empty);

            btnLoadList.Enabled = true;
        }

        /* Saves the accumulated list, which is stored in a file. */
        private void btnSaveResults_Click(object sender, EventArgs e)
        {
            // Handlers of SaveListTableEvent run synchronously, so the button stays disabled for
            // the whole save and comes back once they return.
            btnSaveResults.Enabled = false;

            SaveListTableEvent(this, EventArgs.Empty);

            btnSaveResults.Enabled = true;
        }

        /* Enable the load button only if the list file exists. */
        private void txtListFile_TextChanged(object sender, EventArgs e)
        {
            btnLoadList.Enabled = false;
            try
            {
                // The check uses ListFileName, not the text box; a path the FileInfo constructor
                // rejects throws, and the empty catch leaves Load disabled.
                FileInfo myFileInfo = new FileInfo(ListFileName);
                if (myFileInfo.Exists)
                {
                    btnLoadList.Enabled = true;
                }
            }
            catch
            {
                // Don't care.
            }
        }

        /* Only allow the save button being enabled if all the requirements
         * are met. */
        private void txtOutputFile_TextChanged(object sender, EventArgs e)
        {
            UpdateSaveButtonEnabled();
        }

        #region Run/Abort Controls

        /// <summary>
        /// Zeroing in list mode goes through the same handler as the main Zero button, with this
        /// button as sender.
        /// </summary>
        private void btnListZero_Click(object sender, EventArgs e)
        {
            //  Zero the sensor
            btnZero_Click(sender, e);
        }

        private void btnListStart_Click(object sender, EventArgs e)
        {
            // Command 76 is sent with whatever integer, double and string values issueCmd still
            // holds, such as the list file path from the last load; the main form hears of it
            // before the sensor queue does.
            listDone = false;
            issueCmd.cmdCode = 76;
            UpgradeMainFormEvent(issueCmd, EventArgs.Empty);

            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);
            
            btnListStart.Enabled = false;
        }

        private void btnListAbort_Click(object sender, EventArgs e)
        {
            // Like load and start, abort clears listDone, and command 77 likewise keeps the other
            // fields of issueCmd from earlier steps.
            listDone = false;
            issueCmd.cmdCode = 77;
            Qcontroller.EnqueueToSensor(currentSensorID, issueCmd);

            btnListAbort.Visible = false;
        }
        #endregion Run/Abort Controls

        private void label33_Click(object sender, EventArgs e)
        {

        }

        public void ApplySingleSensorSettings()
        {
            // Settings are applied only in single-sensor mode; UpdateSettingsFromMain below calls
            // ApplyMA24105AChanges without this check.
            if (DisplayMode == SensorMode.SingleSensor)
            {
                ApplyMA24105AChanges();
            }
        }
        #region  Save/Read Settings
       
        public SingleSensorDisplaySettings GetSingleSensorSettings()
        {
            // The object is returned even when reading fails, holding every field filled before
            // the first failing conversion.
            SingleSensorDisplaySettings singleSensorDisplaySettings = new SingleSensorDisplaySettings();
            try
            {

                singleSensorDisplaySettings.ModelName = MainForm.SensorModel;
                singleSensorDisplaySettings.ForwardPower = cmbFPower.Text;
                singleSensorDisplaySettings.ReversePower = cmbRPower.Text;
                singleSensorDisplaySettings.Unit = cmbArrowUnits.Text;
                singleSensorDisplaySettings.RelativeMode = cmbRelativeMode.Text;
                singleSensorDisplaySettings.Frequency = Convert.ToDouble(tbxFrequency.Text);
                singleSensorDisplaySettings.Averages = Convert.ToInt32(tbxNumAverages.Text);
                singleSensorDisplaySettings.Offset = Convert.ToDouble(txtOffset.Text);
                singleSensorDisplaySettings.DutyCycle = Convert.ToDouble(tbxDutyCycle.Text);
                singleSensorDisplaySettings.VideoBW = cmbBW.Text;
                singleSensorDisplaySettings.ModulationType = cmbModulation.Text;
                singleSensorDisplaySettings.Range = cmbRange.Text;
                singleSensorDisplaySettings.Threshold= Convert.ToDouble(txtThreshold.Text);
       
            }
            catch (Exception)
            {
            }

            return singleSensorDisplaySettings;


        }

        public void UpdateSavedSettings(SingleSensorDisplaySettings singleSensorDisplaySettings)
        {
            try
            {
                // A null object does nothing, and a null string leaves its combo box on its
                // current selection.
                if (singleSensorDisplaySettings != null)
                {
                    if (singleSensorDisplaySettings.ForwardPower != null)
                        cmbFPower.SelectedItem = singleSensorDisplaySettings.ForwardPower;
                    if (singleSensorDisplaySettings.ReversePower != null)
                        cmbRPower.SelectedItem = singleSensorDisplaySettings.ReversePower;
                    if (singleSensorDisplaySettings.Unit != null)
                        cmbArrowUnits.SelectedItem = singleSensorDisplaySettings.Unit;
                    if (singleSensorDisplaySettings.VideoBW != null)
                        cmbBW.SelectedItem = singleSensorDisplaySettings.VideoBW;
                    if (singleSensorDisplaySettings.RelativeMode != null)
                        cmbRelativeMode.SelectedItem = singleSensorDisplaySettings.RelativeMode;
                    if (singleSensorDisplaySettings.ModulationType != null)
                        cmbModulation.SelectedItem = singleSensorDisplaySettings.ModulationType;
                    if (singleSensorDisplaySettings.Range != null)
                        cmbRange.SelectedItem = singleSensorDisplaySettings.Range;

                    // The numeric fields are always written back, using the current culture just
                    // as GetSingleSensorSettings does when reading them.
                    tbxDutyCycle.Text = Convert.ToString(singleSensorDisplaySettings.DutyCycle);
                    tbxFrequency.Text = Convert.ToString(singleSensorDisplaySettings.Frequency);
                    tbxNumAverages.Text = Convert.ToString(singleSensorDisplaySettings.Averages);
                    txtOffset.Text = Convert.ToString(singleSensorDisplaySettings.Offset);
                    txtThreshold.Text = Convert.ToString(singleSensorDisplaySettings.Threshold);
                
                }
            }
            catch (Exception)
            {
            }
        }
        public void UpdateSettingsFromSettingsPanel()
        {
            ApplySingleSensorSettings();

        }
        public void UpdateSettingsFromMain()
        { 
            ApplyMA24105AChanges();
        }


        /// <summary>
        /// A failed save is passed on; the callers report it.
        /// </summary>
        public void SerializeSettings(string filePath)
        {
            // The settings are taken from the controls at save time, so from the first box that
            // fails to convert onward, the saved fields hold defaults.
            SingleSensorDisplaySettings singleSensorDisplaySettings = GetSingleSensorSettings();  
            Serializer<SingleSensorDisplaySettings> mySerializer = new Serializer<SingleSensorDisplaySettings>();
            string serializedValue = mySerializer.SerializeToJson(singleSensorDisplaySettings);
            // File.WriteAllText replaces any existing file at the path.
            File.WriteAllText(filePath, serializedValue);
        }

        public SingleSensorDisplaySettings DeserializeSettings(string filePath)
        {

            Serializer<SingleSensorDisplaySettings> mySerializer = new Serializer<SingleSensorDisplaySettings>();
            // The path is passed straight to the serializer; UpdateSavedSettings accepts its
            // result and does nothing when it is null.
            SingleSensorDisplaySettings singleSensorDisplaySettings = mySerializer.DeSerializeFromJson(filePath);
            return singleSensorDisplaySettings;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, and only when it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
