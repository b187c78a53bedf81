namespace USBPowerMeter
{
    /// <summary>
    /// Supplies vendor-specific settings, so one build can present different captions, sensor lists
    /// and window layouts.
    /// </summary>
    public interface ITraits
    {
        /// <summary>
        /// Gets all information you need to create the caption for this application
        /// </summary>
        string GetCompanyCaption();
         
        /// <summary>
        /// Function tells the program which type of sensor to create
        /// </summary>
        PowerMeterType GetPowerMeterType();

        /// <summary>
        /// Determines whether to show the top menu and LCD Options or not
        /// </summary>
        bool IsSummaryWindowSupported();

        /// <summary>
        /// Determines whether there are arrow buttons for each display or
        /// universal arrow buttons for one display or none at all
        /// </summary>
        bool IsArrowDisplaySupported();

         /// <summary>
        /// Get list of sensor vendor IDs
        /// </summary>
        string[] GetSensorVIDList();
        
         /// <summary>
        /// Get list of sensor PIDs
        /// </summary>
        string[] GetSensorPIDList();
        
        /// <summary>
        /// Returns the list of supported sensor powers
        /// </summary>
        string[] GetSensorModelList();

        /// <summary>
        /// Make sure multiple runnings of the app aren't present
        /// </summary>
        bool IsApplicationAlreadyRunning();

    }
}
