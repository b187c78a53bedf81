using System;
using System.Collections.Generic;
using System.Management;

namespace USBPowerMeter
{
    /// <summary>
    /// One serial port of the machine: its name ("COM5") and the description of the device on it
    /// ("Rendalor Sensor Upgrade Driver"). GetCOMPortsInfo lists them from WMI.
    /// </summary>
    public class COMPortInfo
    {
        // The device class of serial ports, the same query FindSensors makes.
        private const string PORTS_QUERY = "SELECT * FROM Win32_PnPEntity WHERE ClassGuid=\"{4d36e978-e325-11ce-bfc1-08002be10318}\"";

        public COMPortInfo(string name, string description)
        {
            this.Name = name;
            this.Description = description;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Lists the serial ports. A device's WMI name reads "description (port)", for example
        /// "USB Serial Port (COM5)", and is split there; a name without parentheses is kept whole
        /// as both the name and the description. WMI errors are left to the caller.
        /// </summary>
        public static List<COMPortInfo> GetCOMPortsInfo()
        {
            List<COMPortInfo> ports = new List<COMPortInfo>();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", PORTS_QUERY);
            foreach (ManagementObject device in searcher.Get())
            {
                object value = device["Name"];
                if (value == null)
                {
                    continue;
                }

                string deviceName = value.ToString();
                int open = deviceName.LastIndexOf('(');
                int close = deviceName.LastIndexOf(')');
                if (open >= 0 && close > open)
                {
                    ports.Add(new COMPortInfo(deviceName.Substring(open + 1, close - open - 1), deviceName.Substring(0, open).Trim()));
                }
                else
                {
                    ports.Add(new COMPortInfo(deviceName, deviceName));
                }
            }
            return ports;
        }
    }
}
