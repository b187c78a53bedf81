/*
 * Launches an upgrade utility from the application folder with the "runas" verb, so Windows asks
 * for elevation. It first shows a USB 2.0 notice when a MainForm flag reports a particular device
 * connected. A missing file or a declined elevation prompt raises an exception, which is shown in
 * a message box.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using System.Management;
using USBPowerMeter;


namespace USBPowerMeter
{
    class FirmwareLoader
    {
        public void LoadFirmware()
        {
            try
            {
                if (MainForm.IsRendalorDeviceConnected)
                {
                    MessageBox.Show("Please note that firmware upgrade utility does not work on ports marked as SS(Super speed USB 3.0).\nFirmware can be upgraded only using USB 2.0 port.");
                }
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WorkingDirectory = System.Environment.CurrentDirectory;
                startInfo.FileName = Application.StartupPath + "\\SensorUpgradeUtility.exe";
                // show UAC elevation dialog
                startInfo.Verb = "runas";
                Process.Start(startInfo);
            }
            catch (Exception e)
            {
                MessageBox.Show("Upgrade utility not found/access denied! " + e.ToString());
            }
        }
    }
}
