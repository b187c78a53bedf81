/*
 * Exposes three embedded background bitmaps. Each property reads the assembly's manifest resource
 * named after it and decodes a new Bitmap, so repeated reads return separate objects.
 */
using System.Drawing;

namespace BBFirmwareUpdater.Properties
{
    // The updater's background pictures, embedded beside the marketing pictures.
    internal static class Resources
    {
        internal static Bitmap UpdateBackground_Rendalor { get { return Load("UpdateBackground_Rendalor"); } }

        internal static Bitmap UpdateBackground_NI { get { return Load("UpdateBackground_NI"); } }

        internal static Bitmap Background_RevertMode { get { return Load("Background_RevertMode"); } }

        private static Bitmap Load(string name)
        {
            // The resource name is "BBFirmwareUpdater." plus the property's name plus ".bmp", so
            // an embedded file must keep that pattern.
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("BBFirmwareUpdater." + name + ".bmp"));
        }
    }
}
