using System;
using System.Windows.Forms;

namespace USBPowerMeter
{
    static class Program
    {
        /// <summary>
        /// The main entry point: the main window, built from this power meter's traits.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ITraits traits = new PowerMeterTraits();
            if (traits.IsApplicationAlreadyRunning())
            {
                return;
            }
            Application.Run(new MainForm(traits));
        }
    }
}
