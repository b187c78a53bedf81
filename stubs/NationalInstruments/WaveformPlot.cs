// Stand-in for the outside graph control library: one trace of a waveform graph, holding its data
// points and drawn as a line (or as centred steps, optionally filled down to BaseYValue).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace NationalInstruments.UI
{
    public class WaveformPlot : GraphElement
    {
        readonly List<double> xs = new List<double>(), ys = new List<double>();
        double baseYValue;
        PlotFillMode fillMode;
        Color lineColor = Color.Black;
        LineStep lineStep;
        XAxis xAxis;
        YAxis yAxis;

        // The Y value that a ToZero fill reaches down (or up) to.
        public double BaseYValue { get { return baseYValue; } set { Set(ref baseYValue, value); } }
        public PlotFillMode FillMode { get { return fillMode; } set { Set(ref fillMode, value); } }
        public Color LineColor { get { return lineColor; } set { Set(ref lineColor, value); } }
        public LineStep LineStep { get { return lineStep; } set { Set(ref lineStep, value); } }
        // The axes this plot is drawn against; null means the graph's first X or Y axis.
        public XAxis XAxis { get { return xAxis; } set { Set(ref xAxis, value); } }
        public YAxis YAxis { get { return yAxis; } set { Set(ref yAxis, value); } }
        // X of the first point added by WaveformGraph.PlotYAppend to an empty plot.
        public double DefaultStart { get; set; }
        // Most points kept by WaveformGraph.PlotYAppend; older ones are dropped first.
        public int HistoryCapacity { get; set; } = 1000;

        // Its TimingMode Strip makes WaveformGraph.PlotYAppend scroll the trace along a Fixed X axis.
        public AnalogWaveformPlotOptions DefaultWaveformPlotOptions { get; set; }

        // Kept only; this stand-in does not use them.
        public double DefaultIncrement { get; set; } = 1;
        public ColorPrecedence LineColorPrecedence { get; set; }
        public FormatString ToolTipXFormat { get; set; }
        public Color XErrorHighLineColor { get; set; }

        public double[] GetXData() => xs.ToArray();
        public double[] GetYData() => ys.ToArray();

        internal double XAt(int index) => xs[index];
        internal double YAt(int index) => ys[index];

        internal void PlotY(double[] yData, double start, double increment)
        {
            Clear();
            xs.AddRange(Enumerable.Range(0, yData.Length).Select(i => start + i * increment));
            ys.AddRange(yData);
        }

        internal void AppendY(double y, double increment)
        {
            xs.Add(xs.Count == 0 ? DefaultStart : xs[xs.Count - 1] + increment);
            ys.Add(y);
            int excess = xs.Count - Math.Max(1, HistoryCapacity);
            if (excess > 0)
            {
                xs.RemoveRange(0, excess);
                ys.RemoveRange(0, excess);
            }
        }

        internal void Clear() { xs.Clear(); ys.Clear(); }

        // Moves every point by dx along X.
        internal void ShiftX(double dx)
        {
            for (int i = 0; i < xs.Count; i++)
                xs[i] += dx;
        }

        // The index of the point whose X is nearest to x, or -1 when there is no data.
        internal int NearestIndex(double x)
        {
            int best = -1;
            for (int i = 0; i < xs.Count; i++)
                if (best < 0 || Math.Abs(xs[i] - x) < Math.Abs(xs[best] - x))
                    best = i;
            return best;
        }

        internal void Draw(Graphics g, Rectangle area, Axis xAxis, Axis yAxis)
        {
            var points = new List<PointF>();
            for (int i = 0; i < xs.Count; i++)
            {
                if (double.IsNaN(xs[i]) || double.IsNaN(ys[i]))
                    continue;
                float y = yAxis.ToPixel(ys[i], area);
                if (lineStep == LineStep.CenteredXYStep)
                {
                    points.Add(new PointF(xAxis.ToPixel(StepEdge(i), area), y));
                    points.Add(new PointF(xAxis.ToPixel(StepEdge(i + 1), area), y));
                }
                else
                    points.Add(new PointF(xAxis.ToPixel(xs[i], area), y));
            }
            if (points.Count == 0)
                return;
            if (points.Count == 1)
                points.Add(new PointF(points[0].X + 1, points[0].Y));

            if (fillMode == PlotFillMode.ToZero)
            {
                float baseY = yAxis.ToPixel(baseYValue, area);
                var outline = new List<PointF>(points);
                outline.Add(new PointF(points[points.Count - 1].X, baseY));
                outline.Add(new PointF(points[0].X, baseY));
                using (var brush = new SolidBrush(lineColor))
                    g.FillPolygon(brush, outline.ToArray());
            }
            using (var pen = new Pen(lineColor))
                g.DrawLines(pen, points.ToArray());
        }

        // The X where the step of point index-1 ends and the step of point index starts: halfway
        // between the two points, or half a point spacing beyond the first or last point.
        double StepEdge(int index)
        {
            int n = xs.Count;
            if (index == 0)
                return n > 1 ? xs[0] - (xs[1] - xs[0]) / 2 : xs[0];
            if (index == n)
                return n > 1 ? xs[n - 1] + (xs[n - 1] - xs[n - 2]) / 2 : xs[n - 1];
            return (xs[index - 1] + xs[index]) / 2;
        }
    }
}
