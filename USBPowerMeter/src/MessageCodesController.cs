/*
 * Holds a private table of integer command codes numbered 1 to 46, plus sample-count bounds of 1
 * and 65000; the constructor does nothing.
 */
using System.Linq;
using System.Timers;

namespace USBPowerMeter
{
    class MessageCodesController
    {
        //Define message codes for different commands
        //every command that is sent from the app to the device
        //will have these codes associated with it.

        const int MAX_SAMPLES = 65000;
        const int MIN_SAMPLES = 1;

        const int CHMOD = 1;
        const int CHOLD = 2;
        const int CHAPERT = 3;
        const int BUFFLEN = 4;
        const int AUTORNG = 5;
        const int SETRNG = 6;
        const int TWKRNG = 7;
        const int CHRES = 8;

        /// <summary>
        /// PowerSensor has two codes at 9 and 10, but this table has six at 9 to 14, so shared
        /// names differ in value. AVGTYP is 15 here and 11 there, a gap of four up to TRGNOISE.
        /// From CWDUTY on the gap is three, because PowerSensor adds TRGNOISEALG.
        /// </summary>
        const int TSLTNUM = 9;
        const int TSLTWDTH = 10;
        const int TSLTEXS = 11;
        const int TSLTEXE = 12;
        const int COLPRD = 13;
        const int TIMSTP = 14;

        const int AVGTYP = 15;
        const int AUTOAVGMOD = 16;
        const int AVGCNT = 17;
        const int TRCCNT = 18;
        const int AUTOAVG = 19;
        const int AUTOAVGSRC = 20;
        const int AUTOAVGRES = 21;
        const int AUTOAVGSNR = 22;

        const int TRGSRC = 23;
        const int TRGARMTYP = 24;
        const int TRGLVL = 25;
        const int TRGEDG = 26;
        const int TRGDLY = 27;
        const int TRGFLEV = 28;
        const int TRGFTIM = 29;
        const int TRGHLDOFF = 30;
        const int TRGSTLDLY = 31;
        const int TRGNOISE = 32;

        const int CWDUTY = 33;
        const int CWREL = 34;
        const int FIXOFF = 35;
        const int FREQ = 36;

        const int CFCAL = 37;
        const int CHUNIT = 38;
        const int OFFTBL = 39;
        const int CFTBLNUM = 40;

        const int TRGSWLVL = 41;
        const int SAVE = 42;
        const int RECALL = 43;

        const int EAVG = 44;

        const int PAGEREAD = 45;
        const int PAGEWRITE = 46;

        public MessageCodesController()
        {
        }

    }
}
