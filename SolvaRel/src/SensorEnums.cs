namespace SolvaRel
{
    /// <summary>
    /// Trigger arm type (TRGARMTYP): 3 is standby, where the host arms the sensor. It is the
    /// sensor's power-on answer (GSSensorUsbDriverSimulator TRGARMTYP? = 3) and the arm type the
    /// program parks the sensor in (SettingsStorage ARME, SetupMenuControl "armtyp != 3").
    /// </summary>
    public enum ARMTYPE { ARM_EXT = 3 };

    /// <summary>
    /// Auto-average source (AUTOAVGSRC): the sensor takes 1 to 16384 and answers 1 at power-on;
    /// the setup menu rejects values below 1.
    /// </summary>
    public enum AUTOAVGSRC { AUTOAVGSRC_INTERNAL = 1 };

    /// <summary>
    /// Auto-average resolution (AUTOAVGRES 0..3), numbered fine to coarse like the GS resolution
    /// (0 HIGH, 1 MED, 2 LOW); 2 is also the sensor's power-on answer.
    /// </summary>
    public enum AUTOAVGRES { AUTOAVGRES_LOW = 2 };
}
