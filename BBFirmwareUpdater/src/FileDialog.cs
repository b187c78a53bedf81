using System;
using System.Linq;
using System.Windows.Forms;

namespace BBFirmwareUpdater
{
    public class FileDialog
    {
        // Summary:
        // Default data path is the current folder
        public FileDialog()
        {
            path = Application.StartupPath;
            fileFilter = "";
        }

        // Summary:
        // Initialize the file dialog
        // Parameters:
        // fileFilter:
        // File browser filter
        public FileDialog(string fileFilter)
        {
            path = Application.StartupPath;
            this.fileFilter = fileFilter;
        }

        string filename;
        string path;
        string fileFilter;
        string fullPathAndFilename;
        OpenFileDialog openFileDialog;

        // Summary:
        // Get full path and filename from dialog
        // Returns:
        // Full path and filename
        public string GetPathAndFilename()
        {
            // A new dialog each call, starting in the folder of the last picked file, or the
            // startup folder at first.
            openFileDialog = new OpenFileDialog();

            openFileDialog.InitialDirectory = path;
            openFileDialog.Filter = fileFilter;

            DialogResult result = openFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                fullPathAndFilename = openFileDialog.FileName;

                // Splits at the last backslash; path keeps the trailing backslash so the next
                // dialog opens in that folder.
                filename = fullPathAndFilename.Substring(fullPathAndFilename.LastIndexOf("\\") + 1);
                path = fullPathAndFilename.Substring(0, fullPathAndFilename.LastIndexOf("\\") + 1);
            }

            // On cancel the previous selection is returned unchanged.
            return fullPathAndFilename;
        }

        // Summary:
        // Get filename is the only filename
        // Returns:
        // Filename
        public string Filename
        {
            get
            {
                return filename;
            }
        }
    }
}
