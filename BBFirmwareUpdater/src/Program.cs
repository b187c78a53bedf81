using System;
using System.Windows.Forms;

namespace BBFirmwareUpdater
{
    /// <summary>
    /// Holds only an empty entry point; the project's parsing and dialog types live in the other
    /// classes.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
        }
    }
}
