using System;
using System.Windows.Forms;
using System.Management;

namespace USBPowerMeter
{
    #region Enumerations, Delegates, and structs

    /// <summary>
    /// Explicit values keep the numbering stable if these enums are stored or cast to int.
    /// </summary>
    public enum PowerMeterType { NIPowerMeter = 0, RendalorPowerMeter = 1};

    /// <summary>
    /// type of input measurements that are supported
    /// </summary>
    public enum POWER_MODE { CW_max = 0, Channel_power = 1};

    /// <summary>
    /// types of input units that can be displayed
    /// </summary>
    public enum POWER_UNITS { dBm = 0, nW = 1, uW = 2, mW = 3, Watts = 4 };

    /// <summary>
    ///Number of ranges
    /// </summary>
    public enum PowerRange { TwoPowerRange = 0, ThreePowerRange = 1};

    /// <summary>
    /// Different display modes
    /// </summary>
    public enum ReverseModes{RAVG = 1, RCO, RL, RSWR};

    /// <summary>
    /// For the Sensor, there are two modes
    /// </summary>
    public enum SensorMode { Default = 0, SingleSensor = 1, BasicAverage = Default};

    /// <summary>
    /// Frequency and power are kept as strings, so callers must parse them before doing arithmetic.
    /// </summary>
    public struct POWER_FREQ
    {
        public string freq;
        public string powerIndBm;
    };

    /// <summary>
    /// Delegate for user communication
    /// </summary>
    public delegate System.Collections.Specialized.BitVector32 RequestDelegate(Object requestingObject, System.Collections.Specialized.BitVector32 myFlags);

    /// <summary>
    /// Takes or frees a digital display (Display.AssignAvailableDisplayFlags, Display.ReleaseDisplayFlags)
    /// </summary>
    public delegate System.Collections.Specialized.BitVector32 DisplayDelegate(System.Collections.Specialized.BitVector32 myFlags);

    public enum ModulationType{ NONE = 0, GSM_GPRS_EDGE = 1, WCDMA_HSPA_SINGLE_CARRIER = 2, WCDMA_HSPA_MULTI_CARRIER = 3, ISDB_T = 4, CDMA_IS95_2000_EVDO = 5 };

    public enum VersionType{ Unofficial = 0, Test = 1, Release = 2};

    /// <summary>
    /// Only HIGH is set explicitly; MED and LOW follow as 1 and 2.
    /// </summary>
    public enum RESOLUTION{HIGH = 0, MED, LOW};

    /// <summary>
    /// Frequency units, in the order of the frequency unit combo boxes
    /// </summary>
    public enum FREQ_UNITS { kHz = 0, MHz = 1, GHz = 2 };

    /// <summary>
    /// Acquisition modes of the GS sensor, by the names its ACQMODE? query answers
    /// </summary>
    public enum ACQUISITON_MODE { LOW = 0, HIGH = 1 };

    #endregion
}

namespace GSSensor
{
    public static class Constants
    {
        /// <summary>
        /// Modes of the GS sensor, numbered as GSSetupMenuControl's mode constants
        /// </summary>
        public enum Mode { Continuous = 0, PowerHunter = 1, ChannelMonitor = 2 };
    }
}
