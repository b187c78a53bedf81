// Stand-in for the outside graph control library: the graph's X and Y axes. An axis keeps its
// range and mode; the graph draws it with its divisions and maps data values to pixels with it.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NationalInstruments.UI
{
    public abstract class Axis : GraphElement
    {
        Range range = new Range(0, 10);
        AxisMode mode = AxisMode.AutoScaleLoose;
        bool autoSpacing = true;
        Color baseLineColor = Color.Black, captionForeColor = Color.Black;
        string caption = "";

        protected Axis()
        {
            MajorDivisions = new ScaleMajorDivisions(this);
            MinorDivisions = new ScaleMinorDivisions(this);
        }

        // True: the graph picks the division interval; false: MajorDivisions.Base and Interval are used.
        public bool AutoSpacing { get { return autoSpacing; } set { Set(ref autoSpacing, value); } }
        public Color BaseLineColor { get { return baseLineColor; } set { Set(ref baseLineColor, value); } }
        public string Caption { get { return caption; } set { Set(ref caption, value ?? ""); } }
        public Color CaptionForeColor { get { return captionForeColor; } set { Set(ref captionForeColor, value); } }
        // Kept only: this stand-in never lets the user change an axis range.
        public ScaleInteractionMode InteractionMode { get; set; }
        public ScaleMajorDivisions MajorDivisions { get; }
        public ScaleMinorDivisions MinorDivisions { get; }
        public object Tag { get; set; }

        // Fixed keeps Range as set; the other modes refit Range to the data of the plots on this axis.
        public AxisMode Mode { get { return mode; } set { mode = value; Graph?.Rescale(); } }
        public Range Range { get { return range; } set { Set(ref range, value ?? throw new ArgumentNullException(nameof(value))); } }

        internal abstract bool Vertical { get; }

        double Span => range.Maximum != range.Minimum ? range.Maximum - range.Minimum : 1;

        internal float ToPixel(double value, Rectangle area)
        {
            double f = (value - range.Minimum) / Span;
            double pixel = Vertical ? area.Bottom - f * area.Height : area.Left + f * area.Width;
            return (float)Math.Max(-1e6, Math.Min(1e6, pixel));
        }

        internal double FromPixel(float pixel, Rectangle area)
        {
            double f = Vertical ? (area.Bottom - pixel) / (double)area.Height : (pixel - area.Left) / (double)area.Width;
            return range.Minimum + f * Span;
        }

        // Sets Range from the lowest and highest data value, as the mode asks.
        internal void Fit(double min, double max)
        {
            if (mode == AxisMode.StripChart)
            {
                // Keeps the span and shows the newest data: 0..60 with data up to 75 becomes 15..75.
                double span = Span;
                min = Math.Max(min, max - span);
                max = min + span;
            }
            else
            {
                if (max - min < 1e-12)
                {
                    min -= 1;
                    max += 1;
                }
                if (mode == AxisMode.AutoScaleLoose)
                {
                    // Widened to whole steps: -57.3..12.4 becomes -60..20.
                    double step = Scaling.NiceStep((max - min) / 10);
                    min = Math.Floor(min / step) * step;
                    max = Math.Ceiling(max / step) * step;
                }
            }
            range = new Range(min, max);
        }

        // The values of the major divisions inside Range.
        internal IEnumerable<double> Ticks()
        {
            double min = Math.Min(range.Minimum, range.Maximum), max = Math.Max(range.Minimum, range.Maximum);
            bool manual = !autoSpacing && MajorDivisions.Interval > 0;
            double step = manual ? MajorDivisions.Interval : Scaling.NiceStep((max - min) / 8);
            double origin = manual ? MajorDivisions.Base : 0;
            double first = origin + Math.Ceiling((min - origin) / step - 1e-9) * step;
            for (int i = 0; i <= 200; i++)
            {
                double value = first + i * step;
                if (value > max + step * 1e-9)
                    yield break;
                yield return Math.Abs(value) < step * 1e-9 ? 0 : value;
            }
        }
    }

    public class XAxis : Axis
    {
        internal override bool Vertical => false;
    }

    public class YAxis : Axis
    {
        internal override bool Vertical => true;
    }

    public class ScaleMajorDivisions : GraphElement
    {
        double @base, interval;
        bool gridVisible, labelVisible = true;
        Color gridColor = Color.DimGray, labelForeColor = Color.Black, tickColor = Color.Black;
        Font labelFont = SystemFonts.DefaultFont;
        FormatString labelFormat = new FormatString(FormatStringMode.Numeric, "G5");

        internal ScaleMajorDivisions(Axis axis) : base(axis) { }

        // A division falls on Base and every Interval from it when AutoSpacing is off and Interval
        // is above 0; otherwise the graph picks the divisions.
        public double Base { get { return @base; } set { Set(ref @base, value); } }
        public double Interval { get { return interval; } set { Set(ref interval, value); } }
        public Color GridColor { get { return gridColor; } set { Set(ref gridColor, value); } }
        public bool GridVisible { get { return gridVisible; } set { Set(ref gridVisible, value); } }
        public Font LabelFont { get { return labelFont; } set { Set(ref labelFont, value ?? SystemFonts.DefaultFont); } }
        public Color LabelForeColor { get { return labelForeColor; } set { Set(ref labelForeColor, value); } }
        public FormatString LabelFormat { get { return labelFormat; } set { Set(ref labelFormat, value ?? throw new ArgumentNullException(nameof(value))); } }
        public bool LabelVisible { get { return labelVisible; } set { Set(ref labelVisible, value); } }
        public Color TickColor { get { return tickColor; } set { Set(ref tickColor, value); } }
    }

    // Kept only: this stand-in draws no minor divisions (the callers only ever turn their grid off).
    public class ScaleMinorDivisions : GraphElement
    {
        internal ScaleMinorDivisions(Axis axis) : base(axis) { }

        public bool GridVisible { get; set; }
    }
}
