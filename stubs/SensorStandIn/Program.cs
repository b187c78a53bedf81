// Stand-in for the sensor hardware: there are no RF power sensors on these machines, so this one
// program plays one or more of them, and the program's own transport code talks to it unchanged.
//
// Usage: mono SensorStandIn.exe [options] SENSOR...
//   SENSOR = kind:family:model:serial:firmware[:PID_xxxx[:level dBm]]   (empty fields take defaults)
//     kind    serial  line protocol on a free TCP port, bridged to a pseudo-terminal by socat:
//                     <link-dir>/standin-COM-<serial> (the name holds "COM": CreatePowerSensor18Thread
//                     takes a port name without it for a USB one). LF line ends.
//             usb     line protocol on a free TCP port, reached through the BBSensorDriver stand-in. LF.
//             tcp     the network sensor (PowerSensor18E): 127.0.0.1:23 (--tcp-port). CR line ends.
//             gs      GsScpiServer (SCPI) on 127.0.0.1:59001 (--gs-port).
//     A serial, usb or tcp sensor serves one connection at a time, as a device in use does: a
//     connection made while its client is still connected is closed at once.
//     family  PS18 (PowerSensor18/18E/18Usb, also the MA24240 loop), PS6, PS4, GS; empty = from kind/PID
//             (serial: PID_FFC9/FFCC -> PS6, PID_FF80/FF8B -> PS4, others PS18).
//     PID     default: serial PS18 PID_FFCB, PS6 PID_FFC9, PS4 PID_FF80; usb PID_FF82; gs PID_FF86; tcp PID_0000.
//   e.g. serial:PS18:MA24118A:SN1001:1.2.3:PID_FFCB  usb:PS18:MA24218A:SN2001:1.2.3  tcp::MA24118A:SN4001:1.2.3
//   Options: --list=PATH (env SENSOR_STANDIN_LIST, default /tmp/sensor-standin.list), --vid=VID_xxxx
//   (env SENSOR_STANDIN_VID, default VID_0B5B), --tcp-port=N, --gs-port=N, --link-dir=DIR (/tmp),
//   --level=DBM (default input level, -10), --control=FIFO (control lines from a FIFO, made if missing).
//
// Sensor list file (rewritten atomically whenever the set changes, deleted on quit): one line per
// sensor, TAB separated: kind model serial firmware vid pid endpoint (endpoint = 127.0.0.1:<port>,
// or the pty link path for kind serial). A serial sensor sent UPGRADE restarts into its loader: its
// pty goes away (ending the program's connection) and comes back at the same path, listed as kind
// "upgrade" with an 8th field, the name its port shows in WMI: Rendalor Sensor Upgrade Driver. It
// stays so until re-plugged (remove SERIAL, add SENSOR).
//
// Control lines (stdin, the control FIFO, or StandIn.Execute): level SERIAL|all DBM; remove SERIAL;
// add SENSOR; list; flash SERIAL BASE N [FILE] (the Adler-32 of the N bytes of flash at BASE, which
// the firmware update wrote; FILE gets the bytes); quit.
//
// Line protocol (one reply line per command unless said otherwise; numbers use '.'):
//   IDN?              Rendalor,<model>,<serial>,M<serial>,<firmware>  (UPDATE_ME_<firmware> after UPGRADE)
//   PWR?              power in dBm "0.00" (W when CHUNIT 1); PS4: "forward,reverse" after FORWARD/REVERSE modes
//   PWRALL            (PS4) avg fwd, crest factor, burst avg, PEP, avg reverse, refl. coeff, return loss, VSWR
//   RDBUF             "$,v1,...,vn,$" in mW: CHMOD 1 TSLTPARAMS[0] slots, CHMOD 2 SCOPEPARAMS[1] points;
//                     CHMOD 2 + GENABLE 1: "$,gate,$" (FULLBUF 1: "$,v1..vn,$,gate"); CHMOD 3: list results or OK
//   GATEVALUES?       gate average dBm,gate peak dBm        STATUS? 0    TMP? temperature    IDNFPGA? <firmware>
//   NAME value        any other setting: stored, answers OK; NAME? answers the stored value or its default
//   CWREL 1           relative: readings minus the reading at that moment; CWREL 0 absolute
//   START             OK (PS4: no reply)   STOP HAT LAT ABT CHOLD ZERO: OK    UPGRADE: no reply (serial: loader, above)
//   RST               defaults back, OK;  SAVE n / RECALL n (ERR when slot n is empty) / DELETE: OK
//   LOADLIST len OK; READY? READY; then raw 512-byte blocks (USB only) each OK; READY? READY;
//   LISTSTART         OK, results (comma separated dBm, one per list row) come later by RDBUF or unasked;
//   LISTABORT         Aborted!
//   Triggered data:   with TRGSRC 1 and TRGARMTYP 0/1/2 and level >= TRGLVL, a reading (CHMOD 0) or
//                     buffer is sent unasked every 250 ms while idle (once for single arm).
//   Firmware update (Updater.cs): UPDATE OK; <password> PASSWORD OK; REVERT_MODE OK;
//   UPDATE_PREPARE base,n -> count, 1..count, UPDATE_PREPARE_OK; UPDATE_DATA_BLOCK addr,n + 512 raw
//   bytes -> OK; PERFORM_CRC adler,base,n -> steps, 1..steps, PERFORM_CRC_OK (on a mismatch:
//   steps, PERFORM_CRC_ERR <Adler-32 of what was received>); UPDATE_DONE OK.
// Readings: level - 0.05 dB/GHz * FREQ + FIXOFF + ripple/noise averaged over AVGCNT samples.
using System;
using System.Threading;

namespace SensorStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: SensorStandIn.exe [--list=PATH] [--vid=VID_xxxx] [--tcp-port=N] [--gs-port=N] [--link-dir=DIR] [--level=DBM] [--control=FIFO] kind:family:model:serial:firmware[:PID_xxxx[:level]]...");
                return 2;
            }
            var standIn = new StandIn();
            try
            {
                standIn.Start(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("SensorStandIn: " + e.Message);
                standIn.Stop();
                return 1;
            }
            foreach (Sensor s in standIn.Sensors)
                Console.WriteLine(s.Kind + " " + s.Family + " " + s.Model + " " + s.Serial + " " + s.Pid + " at " + s.Endpoint);
            Console.WriteLine("list file " + standIn.ListPath + "; control lines: level SERIAL|all DBM, remove SERIAL, add SPEC, list, flash SERIAL BASE N [FILE], quit");
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)   // stdin at EOF (background start): no more lines
                    Console.WriteLine(standIn.Execute(line));
            }) { IsBackground = true, Name = "stdin" }.Start();
            AppDomain.CurrentDomain.ProcessExit += (o, e) => standIn.Stop();
            standIn.Stopped.WaitOne();
            Environment.Exit(0);   // do not wait for threads still blocked in accept or read
            return 0;
        }
    }
}
