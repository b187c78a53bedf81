// Stand-in for the outside graph control library: small value types and the enums its callers use.
using System;
using System.Globalization;

namespace NationalInstruments.UI
{
    public enum AxisMode { Fixed, AutoScaleExact, AutoScaleLoose, StripChart }
    public enum ScaleInteractionMode { FixedRange }
    [Flags] public enum GraphInteractionModes { None = 0, DragCursor = 1 }
    public enum Border { None, Solid }
    public enum FormatStringMode { Numeric, DateTime }
    public enum CursorCrosshairMode { Normal, Off }
    public enum CursorSnapMode { SnapToPoint, FreeMove }
    public enum XYCursorLabelDisplay { ValueOnly, None }
    public enum LineStyle { Solid, Dot, Dash }
    public enum PointStyle { None, Cross, SolidTriangleDown, SolidTriangleRight }
    public enum LineStep { None, CenteredXYStep }
    public enum PlotFillMode { NoFill, ToZero }
    public enum ColorPrecedence { UserDefinedColor }
    public enum AnalogWaveformPlotDisplayMode { Line }
    public enum AnalogWaveformPlotScaleMode { Raw }
    public enum AnalogWaveformPlotTimingMode { Strip }

    // An axis range; the graph draws values from Minimum to Maximum.
    public class Range
    {
        public Range(double minimum, double maximum) { Minimum = minimum; Maximum = maximum; }
        public double Minimum { get; }
        public double Maximum { get; }
    }

    // How numbers are turned into label text: Numeric uses double.ToString(format), DateTime reads
    // the value as seconds and formats it as a time of day, e.g. 75 with "m:ss" gives "1:15".
    public class FormatString
    {
        readonly FormatStringMode mode;
        readonly string format;

        public FormatString(FormatStringMode mode, string format) { this.mode = mode; this.format = format; }

        internal string FormatDouble(double value)
        {
            try
            {
                if (mode == FormatStringMode.DateTime)
                    return new DateTime(0).AddSeconds(value).ToString(format, CultureInfo.CurrentCulture);
                return value.ToString(format, CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException)
            {
                return value.ToString("G4", CultureInfo.CurrentCulture);
            }
        }
    }

    // Kept with the plot; only TimingMode Strip is used (by WaveformGraph.PlotYAppend).
    public class AnalogWaveformPlotOptions
    {
        public AnalogWaveformPlotOptions(AnalogWaveformPlotDisplayMode displayMode, AnalogWaveformPlotScaleMode scaleMode, AnalogWaveformPlotTimingMode timingMode)
        {
            DisplayMode = displayMode; ScaleMode = scaleMode; TimingMode = timingMode;
        }

        public AnalogWaveformPlotDisplayMode DisplayMode { get; }
        public AnalogWaveformPlotScaleMode ScaleMode { get; }
        public AnalogWaveformPlotTimingMode TimingMode { get; }
    }
}
