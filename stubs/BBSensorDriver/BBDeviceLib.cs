// Stand-in for the outside BB device library (BBDeviceLib): only the two enums the program checks
// the sensor's answers against (PowerSensor18Usb/PowerSensor18Gs GetAllSettings).
namespace BBDeviceLib
{
    /// <summary>
    /// Channel mode as the sensor answers CHMOD? (0, 1 or 2, the three values PowerSensor18 accepts).
    /// </summary>
    public enum MODE { CONTROL = 0, MONITOR = 1, PARAMETERIZE_FLASH = 2 };

    /// <summary>
    /// Power mode as the sensor answers PWRMODE?: 0 peak (CW max), 1 average (channel power), as
    /// SolvaRel's GSSensorUsbDriver maps them; 2 is peak-to-average.
    /// </summary>
    public enum POWER_MODE { PEAK = 0, AVG = 1, PEAK_TO_AVG = 2 };
}
