namespace USBPowerMeter
{
    // Command codes travel in MainForm.cmdParam.cmdCode through Qcontroller to the sensor threads
    // (MainForm.PowerSensor18Thread, PowerSensor18EThread, MA24240Thread and PowerSensor4And6Threads), whose CommandManagers switch on PowerSensor's numbering
    // and then report the same code to SettingsStorage.UpdateMyNewSetting. So every code below is
    // the PowerSensor constant of the command it reaches.

    public partial class MainForm
    {
        /// <summary>
        /// Codes of settings reports, as switched on by SettingsStorage.UpdateMyNewSetting. Each is
        /// the PowerSensor code the sensor classes report the setting under.
        /// </summary>
        public enum COMMAND
        {
            MODE = PowerSensor.CHMOD,
            HOLD = PowerSensor.CHOLD,
            APERTURE = PowerSensor.CHAPERT,
            RANGE = PowerSensor.SETRNG,
            TIMESLOT = PowerSensor.TSLTPARAMS,
            SCOPEWIDTH = PowerSensor.SCOPEPARAMS,
            AVGTYPE = PowerSensor.AVGTYP,
            AVERAGES = PowerSensor.AVGCNT,
            AUTOAVGTYPE = PowerSensor.AUTOAVG,
            AUTOAVGSRC = PowerSensor.AUTOAVGSRC,
            AUTOAVGRES = PowerSensor.AUTOAVGRES,
            TRGSRC = PowerSensor.TRGSRC,
            ARMTYPE = PowerSensor.TRGARMTYP,
            TRGLVL = PowerSensor.TRGLVL,
            TRGEDG = PowerSensor.TRGEDG,
            TRGDLY = PowerSensor.TRGDLY,
            TRGNOISE = PowerSensor.TRGNOISE,
            CWDUTY = PowerSensor.CWDUTY,
            RELATIVEMODE = PowerSensor.CWREL,
            OFFSET = PowerSensor.FIXOFF,
            FREQUENCY = PowerSensor.FREQ,
            GATEEN = PowerSensor.GENABLE,
            GATE = PowerSensor.GATEPARAMS,
            UNIT = PowerSensor.UNIT,
            // KILL: the arm type is set (to standby) before the sensor is reset and stopped.
            ARME = PowerSensor.KILL,
            TIMEOUT = PowerSensor.TIMEOUT,
            LAT = PowerSensor.LAT,
            // The offset table on/off switch (PowerSensor4 CMD_FIXEDAVGPOWER).
            OFFSETTABLE = PowerSensor.SETOFFSET,
            FORWARDLOAD = PowerSensor.FORWARD,
            REVERSELOAD = PowerSensor.REVERSE,
            CCDFTHRESHOLD = PowerSensor.CCDFTHRESH,
            VIDEOBW = PowerSensor.VIDEOBW,
            MODTYPE = PowerSensor.MODULATIONGROUP,
            TRGHYST = PowerSensor.TRGHYST,
            ENHMOD = PowerSensor.ENHMOD,
            TRGHOLDDLY = PowerSensor.TRGHOLDDLY,
            STEPDETECT = PowerSensor.STEPDETECT,
            POWERMODE = PowerSensor.PWR_MODE,
            SPAN = PowerSensor.SPAN,
            ACQ_MODE = PowerSensor.ACQMODE,
            RESOLUTION = PowerSensor.RES,
            AMPLIFICATION = PowerSensor.AMP,
            THRESHOLDSTATE = PowerSensor.THRESH_STATE,
            // THRESH carries the GS minimum power (THRESH? and GS_SENSOR.THRESH_PWR).
            MINPOWER = PowerSensor.THRESH,
            PEAKS = PowerSensor.PEAKS,
            PEAKCOUNT = PowerSensor.PEAKCNT,
            // Nothing reports it; the next free number, so it shadows no command.
            THRESHOLD = PowerSensor.PEAKCNT + 1
        };

        /// <summary>
        /// PowerSensor18E's command codes; its CommandManager mirrors PowerSensor18's literal cases.
        /// </summary>
        public enum CMDS
        {
            CMD_MODE = PowerSensor.CHMOD,
            CMD_HOLD = PowerSensor.CHOLD,
            CMD_APERTURE = PowerSensor.CHAPERT,
            CMD_RANGE = PowerSensor.SETRNG,
            CMD_TSLOTPARAMS = PowerSensor.TSLTPARAMS,
            CMD_SCOPEPARAMS = PowerSensor.SCOPEPARAMS,
            CMD_AVERAGETYPE = PowerSensor.AVGTYP,
            CMD_AVERAGECOUNT = PowerSensor.AVGCNT,
            CMD_AUTOAVG = PowerSensor.AUTOAVG,
            CMD_AUTOAVGSORUCE = PowerSensor.AUTOAVGSRC,
            CMD_AUTOAVGRESOLUTION = PowerSensor.AUTOAVGRES,
            CMD_TRIGGERSOURCE = PowerSensor.TRGSRC,
            CMD_TRIGGERARMTYPE = PowerSensor.TRGARMTYP,
            CMD_TRIGGERLEVEL = PowerSensor.TRGLVL,
            CMD_TRIGGEREDGE = PowerSensor.TRGEDG,
            CMD_TRIGGERDELAY = PowerSensor.TRGDLY,
            CMD_TRIGGERFRAMELEVEL = PowerSensor.TRGFLEV,
            CMD_TRIGGERFRAMEDURATIN = PowerSensor.TRGFTIM,
            CMD_TRIGGERHOLDOFF = PowerSensor.TRGHLDOFF,
            CMD_TRIGGERSETTLEDELAY = PowerSensor.TRGSTLDLY,
            CMD_TRIGGERNOISE = PowerSensor.TRGNOISE,
            CMD_DUTYCYCLE = PowerSensor.CWDUTY,
            CMD_RELATIVENORMAL = PowerSensor.CWREL,
            CMD_OFFSET = PowerSensor.FIXOFF,
            CMD_FREQ = PowerSensor.FREQ,
            CMD_SAVE = PowerSensor.SAVE,
            CMD_RECALL = PowerSensor.RECALL,
            CMD_ZERO = PowerSensor.ZERO,
            // The logging command (doubleParam 0/1, file in stringParam), as MainForm.PowerSensor18EThread code 45.
            CMD_UNIT = PowerSensor.DATALOG,
            CMD_ABORTTRIGGER = PowerSensor.ABORTTRG,
            CMD_GATEENABLE = PowerSensor.GENABLE,
            CMD_GATEPARAMS = PowerSensor.GATEPARAMS,
            CMD_SENSORSTOP = PowerSensor.STOP,
            CMD_SENSORRESET = PowerSensor.RST,
            CMD_GETSETTINGS = PowerSensor.GETALLSETTINGS,
            CMD_UPGRADE = PowerSensor.UPGRADE,
            CMD_UNITSTATE = PowerSensor.UNIT,
            // KILL: arm type, reset, stop; MainForm.PowerSensor18EThread ends the thread on 54.
            CMD_ARMTYPE = PowerSensor.KILL,
            CMD_TIMEOUT = PowerSensor.TIMEOUT,
            CMD_DELETESETTINGS = PowerSensor.DELETE,
            CMD_TRIGGERHYST = PowerSensor.TRGHYST
        };

        /// <summary>
        /// Codes PowerSensor18Usb/Gs report the settings they read under (to SettingsStorage) and
        /// send to PowerSensor18.CommandManager; the PowerSensor code of each query.
        /// </summary>
        public enum Command
        {
            MODE = PowerSensor.CHMOD,
            // Reported with the CHAPERT? answer, stored as the aperture.
            SLT1MIN = PowerSensor.CHAPERT,
            SET_ATTN = PowerSensor.SETRNG,
            SLTPARAMS = PowerSensor.TSLTPARAMS,
            SCOPEPARAMS = PowerSensor.SCOPEPARAMS,
            AVG_TYPE = PowerSensor.AVGTYP,
            AVG_COUNT = PowerSensor.AVGCNT,
            AUTOAVG = PowerSensor.AUTOAVG,
            AUTOAVG_RES = PowerSensor.AUTOAVGRES,
            TRG_SOURCE = PowerSensor.TRGSRC,
            TRGARMTYP = PowerSensor.TRGARMTYP,
            TRGLVL = PowerSensor.TRGLVL,
            TRGEDG = PowerSensor.TRGEDG,
            TRGDLY = PowerSensor.TRGDLY,
            TRG_MIN_PEAK = PowerSensor.TRGNOISE,
            CW_DUTY = PowerSensor.CWDUTY,
            CWREL_MODE = PowerSensor.CWREL,
            OFFSET = PowerSensor.FIXOFF,
            FREQ = PowerSensor.FREQ,
            GATE_ENABLE = PowerSensor.GENABLE,
            GATEPARAMS = PowerSensor.GATEPARAMS,
            SET_UNIT = PowerSensor.UNIT,
            SET_TIMEOUT = PowerSensor.TIMEOUT,
            TRGHYST = PowerSensor.TRGHYST,
            ENH_MOD = PowerSensor.ENHMOD,
            TRGHOLDDLY = PowerSensor.TRGHOLDDLY,
            STEPDETECT = PowerSensor.STEPDETECT,
            PWR_MODE = PowerSensor.PWR_MODE,
            SPAN = PowerSensor.SPAN,
            ACQMODE = PowerSensor.ACQMODE,
            RES = PowerSensor.RES,
            AMP = PowerSensor.AMP,
            THRESHSTATE = PowerSensor.THRESH_STATE,
            THRESH = PowerSensor.THRESH,
            PEAKS = PowerSensor.PEAKS,
            PEAKCNT = PowerSensor.PEAKCNT
        };

        /// <summary>
        /// Channel modes (CHMOD) of PowerSensor18E, as the setup menu numbers them.
        /// </summary>
        public enum MODES { CONT = 0, TSLOT = 1, SCOPE = 2 };

        /// <summary>
        /// GS sensor modes as stored in ActiveSettings.mode, the GSSetupMenuControl mode constants.
        /// </summary>
        public enum MODE
        {
            MEASURE_CW = GSSetupMenuControl.CONTINUOUS_MODE,
            MEASURE_CR = GSSetupMenuControl.POWER_HUNTER_MODE,
            MEASURE_CM = GSSetupMenuControl.CHANNEL_MONITOR_MODE
        };

        /// <summary>
        /// GS power unit index (ActiveSettings.powerUnit, the GS unit combos): POWER_UNITS.
        /// </summary>
        public enum PowerUnit
        {
            DBM_INDEX = (int)POWER_UNITS.dBm,
            NANOWATTS_INDEX = (int)POWER_UNITS.nW,
            MICROWATTS_INDEX = (int)POWER_UNITS.uW,
            MILLIWATTS_INDEX = (int)POWER_UNITS.mW,
            W_INDEX = (int)POWER_UNITS.Watts
        };

        /// <summary>
        /// Bits of the sensor status word, as MainForm.PowerSensor18Thread decodes them (1, 2, 4, 8, 16).
        /// </summary>
        public enum ERROR_STATUS
        {
            NORMAL = 0,
            TEMP_CHANGE_10C = 1,
            TEMP_OVER_RANGE = 2,
            ZEROING_RANGE1_ERROR = 4,
            ZEROING_RANGE2_ERROR = 8,
            RANGE1_OVER_RANGE = 16
        };

        /// <summary>
        /// Display unit (iUnit), in the order of the setup menu's unit combo: dBm, uW, mW, W.
        /// </summary>
        public enum READING_UNITS { dB = 0, uW = 1, mW = 2, W = 3 };

        /// <summary>
        /// Trigger source 0, the free-running source under which power is polled (MainForm.PowerSensor18Thread and
        /// MainForm.PowerSensor18EThread test trgsrc != 0).
        /// </summary>
        public enum TRIGGER_SOURCE { TRIGGER_INTERNAL = 0 };

        /// <summary>
        /// AUTOAVG state: 1 is auto averaging (MainForm.PowerSensor18Thread shows "AutoAvg" for iAutoAveragetype 1).
        /// </summary>
        public enum AVERAGING_MODE { AVERAGING_MANUAL = 0, AVERAGING_AUTO = 1 };

        /// <summary>
        /// settingsParam.gate value for plain average power, as the multi display reads it.
        /// </summary>
        public enum GATE_MODE { GATE_AVERAGE = 2 };

        /// <summary>
        /// Trigger source 0 (code 19) means continuous polling, as in MainForm.PowerSensor18Thread.
        /// </summary>
        public enum SENSOR_MODES { CONTINUOUS = 0 };

        /// <summary>
        /// Channel mode 0, the mode MainForm.PowerSensor18Thread and PowerSensor18EThread apply the relative offset to the graph in.
        /// </summary>
        public enum OPERATING_MODE { EXTERNAL_MODE = 0 };

        // PowerSensor6's command codes (its CommandManager cases), sent by the setup menu as
        // sensorCommand values and by the menus as Common/CommandCode values.
        public const uint ACCUM = PowerSensor.CHOLD;                       // hold: 1 stops polling
        public const uint AVERAGE = PowerSensor.AVGCNT;
        public const uint START = PowerSensor.STOP;                        // the case sends STOP
        public const uint WIDE = PowerSensor.LAT;
        public const uint SET_FREQ = PowerSensor.FREQ;
        public const uint SET_FIXEDOFFSET = PowerSensor.FIXOFF;
        public const uint DATA_LOGGING_MODE = PowerSensor.DATALOG;
        public const uint UNIT = PowerSensor.UNIT;
        public const uint UPGRADE_FIRM = PowerSensor.UPGRADE;
        public const uint SET_RELMODE = PowerSensor.CWREL;
        public const uint RESET_CHAN = PowerSensor.ZERO;
        public const uint LOAD_OFF_TABLE = PowerSensor.OFFTBL;
        public const uint INST_SAVE_RECALL_RESTORE_STATE = PowerSensor.RECALL;
        public const uint OFFSETTABLEFLAG = PowerSensor.SETOFFSET;
    }

    /// <summary>
    /// Commands of the GS setup menu, received by PowerSensor18.CommandManager (GS sensors run
    /// through MainForm.PowerSensor18Thread), so each is the PowerSensor code of the command it stands for.
    /// </summary>
    public enum GS_SENSOR
    {
        // Sent with the GS mode number (0 CW, 1 power hunter, 2 channel monitor): channel mode.
        ZERO_SENSOR = PowerSensor.CHMOD,
        AC_SELECT_MODE = PowerSensor.CHMOD,
        HOLD = PowerSensor.CHOLD,
        // Arm type 3 (standby), as the other menus send before zeroing.
        SET_STOP_STATE = PowerSensor.TRGARMTYP,
        REL_MODE = PowerSensor.CWREL,
        OFFSET = PowerSensor.FIXOFF,
        CENTER_FREQ = PowerSensor.FREQ,
        AVERAGES = PowerSensor.AVGCNT,
        RESET_SENSOR_ZEROING = PowerSensor.ZERO,
        POWERMODE = PowerSensor.PWR_MODE,
        SPAN = PowerSensor.SPAN,
        RESOLUTION = PowerSensor.RES,
        AMPLIFY = PowerSensor.AMP,
        SET_THRESH_STATE = PowerSensor.THRESH_STATE,
        THRESH_PWR = PowerSensor.THRESH,
        // Peak count: 1 for CW ("Normal Start"), 6 for power hunter.
        START = PowerSensor.PEAKCNT,
        POWER_HUNTER_MODE = PowerSensor.PEAKCNT
    };

    /// <summary>
    /// Setup menu commands for the MA24106A/MA24105A/MA24103A/MA24240A sensors (PowerSensor6,
    /// PowerSensor4, PowerSensor18): the PowerSensor code each of them handles.
    /// </summary>
    public enum sensorCommand
    {
        SET_HOLD = PowerSensor.CHOLD,
        SET_APERTURE_TIME = PowerSensor.CHAPERT,
        SET_RANGE = PowerSensor.SETRNG,
        SET_AVERAGE_TYPE = PowerSensor.AVGTYP,
        SET_AVERAGES_AND_UPDATE = PowerSensor.AVGCNT,
        SET_AUTO_AVG_TYPE = PowerSensor.AUTOAVG,
        SET_AUTO_AVG_RESOLUTION = PowerSensor.AUTOAVGRES,
        SET_ARM_TYPE_AND_UPDATE = PowerSensor.TRGARMTYP,
        SET_DUTY_CYCLE = PowerSensor.CWDUTY,
        SET_RELATIVE_AND_UPDARE = PowerSensor.CWREL,
        SET_FIXED_OFFSET_AND_UPDATE = PowerSensor.FIXOFF,
        SET_FREQUENCY_AND_UPDATE = PowerSensor.FREQ,
        FREQUENCY_OFFSET_ZERO = PowerSensor.ZERO,
        SET_UNIT = PowerSensor.UNIT,
        SET_LAT_AND_UPDATE = PowerSensor.LAT,
        SET_FORWARD_MODEAND_UPDATE = PowerSensor.FORWARD,
        SET_REVERSE_MODEAND_UPDATE = PowerSensor.REVERSE,
        // The CCDF threshold (stored as dCCDFThreshold).
        SET_THRESHOLD = PowerSensor.CCDFTHRESH,
        SET_VIDEO_BW_AND_UPDATE = PowerSensor.VIDEOBW,
        SET_MOD_TYPE = PowerSensor.MODULATIONGROUP
    };

    /// <summary>
    /// Menu commands of MainForm.GraphUpgradeAndDiscovery, handled by the sensor threads' CommandManagers.
    /// </summary>
    public enum CommandCode
    {
        // Arm type (with FirmwareUpdateMode.Application = standby): MainForm.PowerSensor18Thread starts the BB
        // updater once arm is standby.
        Restart = PowerSensor.TRGARMTYP,
        ZeroSensor = PowerSensor.ZERO,
        EnteringUpgradeMode = PowerSensor.UPGRADE,
        // KILL: standby, reset and stop, and the sensor thread ends (the form waits for that).
        ExitUpgradeMode = PowerSensor.KILL
    };

    /// <summary>
    /// Argument of CommandCode.Restart: arm type 3 (standby), the state MainForm.PowerSensor18Thread waits for before
    /// starting the BB firmware updater.
    /// </summary>
    public enum FirmwareUpdateMode { Application = 3 };

    /// <summary>
    /// Summary window streaming on/off: PowerSensor4's CMD_POWERALL (PWRALL).
    /// </summary>
    public enum SensorCommand { SummaryState = PowerSensor.PWRALL };

    /// <summary>
    /// GS views, the GSSetupMenuControl mode constants.
    /// </summary>
    public enum GSViewMode
    {
        PowerHunter = GSSetupMenuControl.POWER_HUNTER_MODE,
        ChannelMonitor = GSSetupMenuControl.CHANNEL_MONITOR_MODE
    };

    /// <summary>
    /// SetupMenuControl.AutoAverageType: 0 (averaging combo index 0) is a fixed average count.
    /// </summary>
    public enum keyAutoAvgSetting { FixedAverage = 0 };

    public static class BBCommands
    {
        /// <summary>
        /// Setup menu commands for the PowerSensor18/18E sensors: the PowerSensor code each reaches.
        /// BB_SetMode and BB_Offset_Delta go only to MainForm's UpgradeMainFormEvent handler
        /// (cases 1 and 21).
        /// </summary>
        public enum BBCmdType
        {
            BB_SetMode = PowerSensor.CHMOD,
            BB_HOLD = PowerSensor.CHOLD,
            BB_Aperture_NewValue = PowerSensor.CHAPERT,
            BB_Range = PowerSensor.SETRNG,
            BB_Slot_TPeriod = PowerSensor.TSLTPARAMS,
            BB_Scope_PeriodPoint = PowerSensor.SCOPEPARAMS,
            BB_AVERAGETYPE = PowerSensor.AVGTYP,
            BB_AVERAGE = PowerSensor.AVGCNT,
            BB_AUTO_AVERAGETYPE = PowerSensor.AUTOAVG,
            BB_ResolScal_AutoAverageRef = PowerSensor.AUTOAVGSRC,
            BB_ResolutionScale = PowerSensor.AUTOAVGRES,
            BB_ARM = PowerSensor.TRGARMTYP,
            // The handler moves the trigger level by the offset change.
            BB_Offset_Delta = PowerSensor.TRGLVL,
            BB_CWDUTYCYCLE = PowerSensor.CWDUTY,
            BB_RELMODE = PowerSensor.CWREL,
            BB_Offset_NewValue = PowerSensor.FIXOFF,
            BB_Freq_NewValue = PowerSensor.FREQ,
            BB_Gate = PowerSensor.GENABLE,
            BB_Gate_FenceWindow = PowerSensor.GATEPARAMS,
            BB_SENSER_UNITS = PowerSensor.UNIT
        };
    }

    public static class TabFormCommands
    {
        /// <summary>
        /// PowerSensor4's command codes: the PowerSensor code its menus and MainForm.PowerSensor4And6Threads'
        /// thread loop (0x02, 0x0D, 0x1F, 0x21, 0x24, 0x2C, 0x2D, 0x34, 0x3B, 0x3D, 0x3E) use.
        /// </summary>
        public enum CommandCodes
        {
            // Hold: 1 stops power requests.
            CMD_POWER_SEND = PowerSensor.CHOLD,
            CMD_SETRANGE = PowerSensor.SETRNG,
            CMD_AVERAGES = PowerSensor.AVGCNT,
            CMD_CWDUTY = PowerSensor.CWDUTY,
            CMD_REL_MODE = PowerSensor.CWREL,
            CMD_OFFSET = PowerSensor.FIXOFF,
            CMD_FREQ = PowerSensor.FREQ,
            CMD_APPLY_OFFSET_TABLE = PowerSensor.OFFTBL,
            CMD_ZERO = PowerSensor.ZERO,
            CMD_SETLOGGING = PowerSensor.DATALOG,
            // Answers OK only; gate enable is the nearest PowerSensor command.
            CMD_GATEAVERAGING = PowerSensor.GENABLE,
            CMD_RESET = PowerSensor.RST,
            CMD_FW_UPDATE = PowerSensor.UPGRADE,
            CMD_SETUNITS = PowerSensor.UNIT,
            CMD_QUERYLAT = PowerSensor.LAT,
            // Offset table on/off.
            CMD_FIXEDAVGPOWER = PowerSensor.SETOFFSET,
            CMD_GO_FORWARD = PowerSensor.FORWARD,
            CMD_GO_REVERSE = PowerSensor.REVERSE,
            CMD_PWRMODE = PowerSensor.PWRMODE,
            CMD_POWERALL = PowerSensor.PWRALL,
            CMD_CCDFPERIOD = PowerSensor.CCDFPERIOD,
            CMD_CCDFTHRESH = PowerSensor.CCDFTHRESH,
            CMD_PEPPERIOD = PowerSensor.PEPPERIOD,
            CMD_BURSTWIDTH = PowerSensor.BURSTWIDTH,
            CMD_BURSTPERIOD = PowerSensor.BURSTPERIOD,
            CMD_VIDEOBW = PowerSensor.VIDEOBW,
            CMD_MODGROUP = PowerSensor.MODULATIONGROUP
        };
    }

    public static class DataControl
    {
        /// <summary>
        /// Stop goes out as the arm type of code 20 (3 = standby); Default and Single go only to the
        /// UpgradeMainFormEvent handler's case 1 as graph modes: Default from the continuous-type
        /// setups (0, time), Single from the scope setups (2, scope).
        /// </summary>
        public enum SampleMode { Default = 0, Single = 2, Stop = 3 };

        /// <summary>
        /// Argument of AUTOAVGSRC (code 16): the sensor takes 1 and up; the menu then shows 1.
        /// </summary>
        public enum Averaging { Computed = 1 };

        /// <summary>
        /// Argument of code 19 (trigger source / handler case 19): 0 continuous (trigger menu off),
        /// 1 normal (trigger menu on), 2 list mode (forwards the trigger source).
        /// </summary>
        public enum AveragingReset { Default = 0, Auto = 1, Forced = 2 };
    }

    public static class Common
    {
        /// <summary>
        /// Commands of MainForm.MenuEvents's menus: the PowerSensor code each reaches in the sensor threads
        /// (the offset table ones in PowerSensor4/6).
        /// </summary>
        public enum PM_CommandCode
        {
            CMD_ZeroSensor = PowerSensor.ZERO,
            CMD_SetOffsetTable = PowerSensor.OFFTBL,
            // Sent with 3 ahead of the reset and the delete: arm type 3 (standby), as the
            // save/recall dialog sends code 20 with 3 ahead of its save or recall.
            CMD_SetACTIVE_SETTING_ID = PowerSensor.TRGARMTYP,
            // Sent with 0: the recall of setup 0, which the sensor threads send as RST and then
            // reread every setting ("Reset successful!").
            CMD_RestartSensor = PowerSensor.RECALL,
            CMD_SetSensorTimeout = PowerSensor.TIMEOUT,
            CMD_DeleteAllUserSavedSettings = PowerSensor.DELETE,
            CMD_GetOffsetTable = PowerSensor.GETOFFSET,
            CMD_OffsetDisable = PowerSensor.SETOFFSET,
            CMD_SetModulationLevel = PowerSensor.ENHMOD,
            CMD_SetStepDetect = PowerSensor.STEPDETECT
        };

        /// <summary>
        /// Offset table switch: MainForm.PowerSensor4And6Threads shows "enabled" for 1.
        /// </summary>
        public enum OffsetStatus { OFSSTAT_OFF = 0, OFSSTAT_ON = 1 };

        /// <summary>
        /// Argument of the zero command; no sensor class reads it.
        /// </summary>
        public enum ZeroActionMode { ZERO_START = 1 };

        /// <summary>
        /// ENHMOD state: 1 ("alternate" level) is shown as "Enh Mod: ON" by MainForm.PowerSensor18Thread.
        /// </summary>
        public enum ModulationLevel { MOD_EXCLUE = 0, MOD_NOTEXCLUE = 1 };
    }

    public static class Constants
    {
        /// <summary>
        /// Trigger menu commands, received by the PowerSensor18/18E CommandManagers.
        /// </summary>
        public enum eCommands
        {
            SET_TRIGGER_TYPE = PowerSensor.TRGSRC,
            ARM_TRIGGER = PowerSensor.TRGARMTYP,
            SET_TRIGGER_LEVEL = PowerSensor.TRGLVL,
            SET_TRIGGER_EDGE = PowerSensor.TRGEDG,
            SET_TRIGGER_DELAY = PowerSensor.TRGDLY,
            SET_TRIGGER_NOISE = PowerSensor.TRGNOISE,
            SET_TRIGGER_HYSTERESIS = PowerSensor.TRGHYST,
            // Stored as trgholddly, which the menu compares against.
            SET_TRIGGER_HOLDOFF = PowerSensor.TRGHOLDDLY
        };

        /// <summary>
        /// Arm type 3, TriggerMenuControl.ARM_STANDBY.
        /// </summary>
        public enum ARM_TYPE { ARM_STANDBY = 3 };

        /// <summary>
        /// Channel modes as the setup menu numbers them (0 continuous, 1 time slot, 2 scope).
        /// </summary>
        public enum MEAS_MODE { MEAS_NORMAL = 0, MEAS_SCALAR = 1, MEAS_SCOPE = 2 };

        /// <summary>
        /// Filler integerParam of the double-valued trigger commands; no receiver reads it.
        /// </summary>
        public const int TRIGGER_OFFSET = 0;
    }
}
