/*
 * Holds one set of the meter's current settings as public mutable fields with initial defaults. It
 * has no methods and no validation, so any code holding an instance can change any field, and
 * every holder of the same object sees the change.
 */
using System;

namespace USBPowerMeter
{
    public class ActiveSettings
    {
        public Int16 selectedTab = 0;
        public Int16 mode = 0;
        public int tsltnum = 8;
        public double tsltwdth = 10;
        public double tsltexs = 0;
        public double tsltexe = 0;
        public double aperture = 20;
        public double cwduty = (100.0);
        public double period = 20;
        public int numScopePoints = 200;
        public int relative = 0;
        public int averages = 1;
        public int avgType = 0;
        /// <summary>
        /// The SolvaRel enum values are cast to int, so these fields keep raw integers. Code that
        /// compares or assigns them must use the same casts, and nothing stops an out-of-range
        /// integer from being stored.
        /// </summary>
        public int autoAvgRes = (int)SolvaRel.AUTOAVGRES.AUTOAVGRES_LOW;
        public int autoAvgType = 0;
        public int autoAvgSrc = (int)SolvaRel.AUTOAVGSRC.AUTOAVGSRC_INTERNAL;
        public bool gateEnable = false;
        public double gatestart = 0;
        public double gateend = 20;
        public double fencestart = 0;
        public double fenceend = 0;
        public double frequency = 0.01;
        public int range = 0;
        public double offset = 0;
        /// <summary>
        /// With no initializer this starts at 0, as do enhMod, unit and the other int and double
        /// fields below that have no default.
        /// </summary>
        public int trgsrc;
        public double trgdly = 0;
        public double trgholddly = 0;
        public double trglvl = 0;
        public int trgedg = 0;
        public double trghyst = 0;
        public int enhMod;
        public int unit;
        public int timeout = 10;
        public int armtyp = (int)SolvaRel.ARMTYPE.ARM_EXT;
        public int trgnoise = 1;
        public int stepDetect = 1;
        public bool hold = false;
        public bool offsettable = false;

        public int lat = 1;
        public int iForwardMode;
        public int iReverseMode;
        public int iPowerMode;
        public int iVideoBW;
        public double dCCDFThreshold = 30;
        public int modType;
        public double span = 0.001;
        public double cmSpan = 1.0;
        public int powerMode;
        /// <summary>
        /// Unlike the int-coded fields above, these unit, mode and resolution fields are typed
        /// enums, so they can only be assigned values of their enum types.
        /// </summary>
        public FREQ_UNITS freqUnits = FREQ_UNITS.GHz;
        public FREQ_UNITS spanUnits = FREQ_UNITS.MHz;
        public ACQUISITON_MODE acquisitionMode = ACQUISITON_MODE.HIGH;

        public RESOLUTION resolution = RESOLUTION.LOW;
        public RESOLUTION PHresolution = RESOLUTION.LOW;

        public RESOLUTION CMresolution = RESOLUTION.LOW;

        public int amplification;

        public double startFreq = 34; // in GHz
        public double stopFreq = 36; // in GHz
        public FREQ_UNITS startFreqUnits = FREQ_UNITS.GHz;
        public FREQ_UNITS stopFreqUnits = FREQ_UNITS.GHz;

        /// <summary>
        /// Starts as null, not as an empty string, so readers must check for null before using it.
        /// </summary>
        public string peaks;
        public int peakcount;

        public int powerUnit;
        public int threshState;
        public double minPower;
    }
}
