using System.Drawing;

namespace USBPowerMeter.Properties
{
    // The program's pictures, embedded from the Resources folder.
    internal static class Resources
    {
        internal static Bitmap rendalor_logo12
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("USBPowerMeter.rendalor_logo12.bmp")); }
        }
    }
}
