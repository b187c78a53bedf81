/*
 * Asks the user to pick a firmware file for a sensor model and checks the bare file name against
 * the names that model accepts. VerifyFile chooses a .hex or .bin filter from the model, opens the
 * dialog through GetRecallPathName, and passes the picked name to FileNameFits. A cancelled dialog
 * gives false, and so does any exception, after an error message box is shown.
 */
using System;
using System.Windows.Forms;

namespace USBPowerMeter
{    
    class FileVerifier
    {
        private OpenFileDialog fileDialog;

        public FileVerifier()
        {
            fileDialog = new OpenFileDialog();
        }

        public bool VerifyFile(string model)
        {
            bool status = false;
            try
            {
                string fileName = "";
                bool dialogStatus = false;

                // Three models get a .hex filter and every other model gets a .bin filter,
                // including a model FileNameFits does not list, in which case the result is false.
                if(model == "MA24106A" || model == "MA24104A" || model == "NI USB-5680")
                    dialogStatus = this.GetRecallPathName("Select a .hex file of " + model, "(Firmware Files)(" + model + ".hex)|*.hex", out fileName);
                else
                    dialogStatus = this.GetRecallPathName("Select a .bin file of " + model, "(Firmware Files)(" + model + ".bin)|*.bin", out fileName);

                if (dialogStatus == true)
                    status = FileNameFits(model, fileName);
            }
            catch (Exception e)
            {
                ShowUnsuccesfullRecall("Recall Unsuccessful." + e);
            }
            return status;
        }

        /// <summary>
        /// The file-name rule: whether the bare name of the picked file is a firmware file of the model.
        /// </summary>
        internal static bool FileNameFits(string model, string fileName)
        {
            bool status = false;
            // Matching is exact and case-sensitive on the bare name. A model in the .bin group
            // accepts only model + ".bin" or model + "v2.1.bin", and any model outside the three
            // groups returns false.
            if (model == "MA24106A" || model == "NI USB-5680")
            {
                if (fileName == model + ".hex" || fileName == "MA24106A-v1.02.hex")
                    status = true;
            }
            else if (model == "MA24104A")
            {
                if (fileName == model + ".hex" || fileName == "MA24104A-v1.01.hex")
                    status = true;
            }
            else if (model == "MA24103A" 
                || model == "MA24105A" 
                || model == "MA24108A" 
                || model == "MA24118A" 
                || model == "MA24126A" || model == "NI USB-5681")
            {
                if (fileName == model + ".bin" || fileName == model + "v2.1.bin")
                    status = true;
            }
            else
                status = false;
            return status;
        }

        private bool GetRecallPathName(string title, string filterStr, out string fileName)
        {
            bool bRes = true;
            fileName = "";
            // If an exception is caught before the dialog opens, bRes stays true while fileName
            // stays empty, and FileNameFits then rejects the empty name.
            try
            {
                fileDialog.Title = title;
                fileDialog.InitialDirectory = this.DataPath;
                fileDialog.Filter = filterStr;
                fileDialog.FilterIndex = 2;
                fileDialog.RestoreDirectory = true;

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // SafeFileName is the chosen file's name without its directory, which is the
                    // form FileNameFits compares.
                    fileName = fileDialog.SafeFileName;
                }
                else
                {
                    bRes = false;
                }
            }
            catch (Exception)
            {
            }
            return bRes;
        }

        private void ShowUnsuccesfullRecall(string infoStr)
        {
            MessageBox.Show(infoStr, "Recall Unsuccessful!",
            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ShowSuccesfullRecall(string infoStr)
        {
            MessageBox.Show(infoStr, "Recall Success.",
            MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private string DataPath
        {
            get
            {
                return Application.StartupPath;
            }
        }
    }
}
