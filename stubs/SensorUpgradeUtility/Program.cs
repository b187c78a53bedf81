// Stand-in for SensorUpgradeUtility.exe, the vendor's own program that writes new firmware into a
// sensor (other than the BB sensors) that the power meter has put into upgrade mode; it does not
// exist on these machines. FirmwareLoader starts it from the program's folder, without arguments,
// from the dialog that names the port of the sensor in upgrade mode; nothing waits for it or reads
// its result. This one finds the sensors in upgrade mode in the sensor stand-in's list file (env
// SENSOR_STANDIN_LIST, default /tmp/sensor-standin.list; lines of kind "upgrade"), prints them and
// shows them until OK. It depends on nothing outside the framework: Mono starts it from a path
// ending "net48\SensorUpgradeUtility.exe", so it would not find the program's assemblies. It writes
// no firmware: as the program's messages say, the sensor is then re-plugged (sensor stand-in
// control lines "remove SERIAL" and "add SPEC").
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SensorUpgradeUtility
{
    static class Program
    {
        [STAThread]
        static int Main()
        {
            string list = Environment.GetEnvironmentVariable("SENSOR_STANDIN_LIST");
            if (string.IsNullOrEmpty(list))
                list = "/tmp/sensor-standin.list";
            var found = new List<string>();
            foreach (string line in File.Exists(list) ? File.ReadAllLines(list) : new string[0])
            {
                string[] f = line.Split('\t');   // kind model serial firmware vid pid port name
                if (f.Length >= 8 && f[0] == "upgrade")
                    found.Add(f[1] + " " + f[2] + " on " + f[6] + " (" + f[7] + ")");
            }
            string text = found.Count == 0 ? "No sensor in upgrade mode was found." : "Sensor in upgrade mode: " + string.Join(", ", found);
            Console.WriteLine("SensorUpgradeUtility (stand-in): " + text);
            MessageBox.Show(text + "\n\nThis is a stand-in for the sensor upgrade utility: it writes no firmware.", "Sensor Upgrade Utility (stand-in)");
            return found.Count == 0 ? 1 : 0;
        }
    }
}
