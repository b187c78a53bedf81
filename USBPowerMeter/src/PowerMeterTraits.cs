using System.Diagnostics;

namespace USBPowerMeter
{
    /// <summary>
    /// The traits of this power meter: its caption, the sensors it finds (vendor ID, product IDs
    /// and models, matched by FindSensors and FindUSBSensors) and the windows it offers.
    /// </summary>
    public class PowerMeterTraits : ITraits
    {
        public string GetCompanyCaption()
        {
            return "USB Power Meter";
        }

        public PowerMeterType GetPowerMeterType()
        {
            return PowerMeterType.RendalorPowerMeter;
        }

        public bool IsSummaryWindowSupported()
        {
            return true;
        }

        public bool IsArrowDisplaySupported()
        {
            return true;
        }

        public string[] GetSensorVIDList()
        {
            // The vendor ID in the GS driver's device path (GSSensorUsbDriver.Find)
            return new string[] { "VID_0B5B" };
        }

        public string[] GetSensorPIDList()
        {
            return new string[] { "PID_FFCB", "PID_FFCE", "PID_FFCF", "PID_FFC9", "PID_FFCC", "PID_FF80", "PID_FF8B", "PID_FF81",
                                  "PID_FF82", "PID_FF85", "PID_FF86", "PID_FF87", "PID_FF88", "PID_FF89", "PID_FF8A" };
        }

        public string[] GetSensorModelList()
        {
            return new string[] { "MA24108A", "MA24118A", "MA24126A", "MA24104A", "MA24106A", "MA24105A", "MA24103A", "MA24240A",
                                  "MA24208A", "MA24218A", "MA24330A", "MA24340A", "MA24350A", "NI USB-5683", "NI USB-5684" };
        }

        public bool IsApplicationAlreadyRunning()
        {
            Process current = Process.GetCurrentProcess();
            return Process.GetProcessesByName(current.ProcessName).Length > 1;
        }
    }
}
