/*
 * Base class for sensor types that fixes the integer command codes and the acquisition and
 * resolution strings shared by all subclasses. It keeps a liveness flag and requires each subclass
 * to report its model name.
 */
namespace USBPowerMeter
{
    public abstract class PowerSensor
    {
        /// <summary>
        /// The command codes run from 1 to 87 with each value used once, so a new code would take
        /// 88. Because they are const, their values are copied into any code that uses them at
        /// compile time, so changing one means rebuilding that code too.
        /// </summary>
        public const int CHMOD = 1;
        public const int CHOLD = 2;
        public const int CHAPERT = 3;
        public const int BUFFLEN = 4;
        public const int AUTORNG = 5;
        public const int SETRNG = 6;
        public const int TWKRNG = 7;
        public const int CHRES = 8;

        /// <summary>
        /// From here on, the values no longer match the MessageCodesController table for the same
        /// names: AVGTYP is 11 here and 15 there.
        /// </summary>
        public const int TSLTPARAMS = 9;
        public const int SCOPEPARAMS = 10;         

        public const int AVGTYP = 11;
        public const int AUTOAVGMOD = 12;
        public const int AVGCNT = 13;
        public const int TRCCNT = 14;
        public const int AUTOAVG = 15;
        public const int AUTOAVGSRC = 16;
        public const int AUTOAVGRES = 17;
        public const int AUTOAVGSNR = 18;

        public const int TRGSRC = 19;
        public const int TRGARMTYP = 20;
        public const int TRGLVL = 21;
        public const int TRGEDG = 22;
        public const int TRGDLY = 23;
        public const int TRGFLEV = 24;
        public const int TRGFTIM = 25;
        public const int TRGHLDOFF = 26;
        public const int TRGSTLDLY = 27;
        public const int TRGNOISE = 28;
        public const int TRGNOISEALG = 29;

        public const int CWDUTY = 30;
        public const int CWREL = 31;
        public const int FIXOFF = 32;
        public const int FREQ = 33;

        public const int CFCAL = 34;
        public const int CHUNIT = 35;
        public const int OFFTBL = 36;
        public const int CFTBLNUM = 37;

        public const int TRGSWLVL = 38;
        public const int SAVE = 39;
        public const int RECALL = 40;

        public const int EAVG = 41;
        public const int PAGEREAD = 42;
        public const int PAGEWRITE = 43;
        public const int ZERO = 44;
        public const int DATALOG = 45;
        public const int ABORTTRG = 46;

        public const int GENABLE = 47;
        public const int GATEPARAMS = 48;
        public const int STOP = 49;
        public const int RST = 50;
        public const int GETALLSETTINGS = 51;
        public const int UPGRADE = 52;
        public const int UNIT = 53;
        public const int KILL = 54;
        public const int TIMEOUT = 55;
        public const int DELETE = 56;
        public const int LAT = 57;
        public const int GETOFFSET = 58;
        public const int SETOFFSET = 59;
        public const int CLEARTBL = 60;
        public const int FORWARD = 61;
        public const int REVERSE = 62;
        public const int PWRMODE = 63;
        public const int PWRALL = 64;

        public const int CCDFPERIOD = 65;
        public const int CCDFTHRESH = 66;

        public const int PEPPERIOD = 67;

        public const int BURSTWIDTH = 68;
        public const int BURSTPERIOD = 69;

        public const int VIDEOBW = 70;
        public const int MODULATIONGROUP = 71;

        public const int TRGHYST = 72;
        public const int ENHMOD = 73;
        public const int TRGHOLDDLY = 74;

        public const int LOADLIST = 75;
        public const int LISTSTART = 76;
        public const int LISTABORT = 77;

        public const int STEPDETECT = 78;

        public const int PWR_MODE = 79;

        public const int SPAN = 80;
        public const int ACQMODE = 81;
        public const int RES = 82;
        public const int AMP = 83;

        public const int THRESH_STATE = 84;
        public const int THRESH = 85;

        public const int PEAKS = 86;
        public const int PEAKCNT = 87;

        public const string ACQ_FAST = "FAST";
        public const string ACQ_MED = "MED";
        public const string ACQ_SLOW = "SLOW";
        public const string RES_LOW = "FAST";
        public const string RES_MED = "MED";
        public const string RES_HIGH = "HIGH";

        /// <summary>
        /// Liveness flag that is true from construction until a caller sets it; the property reads
        /// and writes the field with no locking or checks.
        /// </summary>
        private bool imAlive = true;
        public bool IsAlive
        {
            get { return imAlive; }
            set { imAlive = value; }
        }

        /// <summary>
        /// Each concrete sensor class must supply its model name; this class itself never calls it.
        /// </summary>
        public abstract string GetModelName();
    }
}
