// Stand-in for the outside graph control library: a number helper shared by the axes.
using System;

namespace NationalInstruments
{
    internal static class Scaling
    {
        // The 1, 2 or 5 times a power of ten that is nearest above raw, e.g. 0.37 gives 0.5.
        public static double NiceStep(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw))
                return 1;
            double power = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / power;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * power;
        }
    }
}
