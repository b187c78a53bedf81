// Stand-in for the outside graph control library: a cursor on a graph, drawn as crosshair lines
// through its position with an optional point marker and value label. Every change of its position
// (by code or by dragging it with the mouse) raises AfterMove.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NationalInstruments.UI
{
    public delegate void AfterMoveXYCursorEventHandler(object sender, AfterMoveXYCursorEventArgs e);

    public class AfterMoveXYCursorEventArgs : EventArgs
    {
        public AfterMoveXYCursorEventArgs(double xPosition, double yPosition) { XPosition = xPosition; YPosition = yPosition; }

        public double XPosition { get; }
        public double YPosition { get; }
    }

    public class XYCursor : GraphElement, ISupportInitialize
    {
        double x, y;
        bool initializing, labelVisible, visible = true;
        Color color = Color.White, labelForeColor = Color.White;
        CursorCrosshairMode horizontalCrosshairMode, verticalCrosshairMode;
        XYCursorLabelDisplay labelDisplay;
        FormatString labelXFormat = new FormatString(FormatStringMode.Numeric, "G5"), labelYFormat = new FormatString(FormatStringMode.Numeric, "G5");
        LineStyle lineStyle;
        WaveformPlot plot;
        Size pointSize = new Size(8, 8);
        PointStyle pointStyle;
        CursorSnapMode snapMode;

        public event AfterMoveXYCursorEventHandler AfterMove;

        public Color Color { get { return color; } set { Set(ref color, value); } }
        // Normal draws the line across the whole plot area; Off draws none.
        public CursorCrosshairMode HorizontalCrosshairMode { get { return horizontalCrosshairMode; } set { Set(ref horizontalCrosshairMode, value); } }
        public CursorCrosshairMode VerticalCrosshairMode { get { return verticalCrosshairMode; } set { Set(ref verticalCrosshairMode, value); } }
        public XYCursorLabelDisplay LabelDisplay { get { return labelDisplay; } set { Set(ref labelDisplay, value); } }
        public Color LabelForeColor { get { return labelForeColor; } set { Set(ref labelForeColor, value); } }
        public bool LabelVisible { get { return labelVisible; } set { Set(ref labelVisible, value); } }
        public FormatString LabelXFormat { get { return labelXFormat; } set { Set(ref labelXFormat, value ?? throw new ArgumentNullException(nameof(value))); } }
        public FormatString LabelYFormat { get { return labelYFormat; } set { Set(ref labelYFormat, value ?? throw new ArgumentNullException(nameof(value))); } }
        public LineStyle LineStyle { get { return lineStyle; } set { Set(ref lineStyle, value); } }
        public Size PointSize { get { return pointSize; } set { Set(ref pointSize, value); } }
        public PointStyle PointStyle { get { return pointStyle; } set { Set(ref pointStyle, value); } }
        public bool Visible { get { return visible; } set { Set(ref visible, value); } }
        public object Tag { get; set; }
        // Kept only: the crosshair lines always span the plot area here.
        public float HorizontalCrosshairLength { get; set; }
        public float VerticalCrosshairLength { get; set; }

        // The plot whose axes place the cursor and whose points it snaps to.
        public WaveformPlot Plot { get { return plot; } set { plot = value; FollowPlot(); Graph?.Invalidate(); } }

        // SnapToPoint: YPosition is the plot's value at the point nearest XPosition, and dragging
        // moves the cursor from point to point. FreeMove: the position is exactly what is set.
        public CursorSnapMode SnapMode { get { return snapMode; } set { snapMode = value; FollowPlot(); Graph?.Invalidate(); } }
        public double XPosition { get { return x; } set { MoveTo(value, y); } }
        public double YPosition { get { return y; } set { MoveTo(x, value); } }

        public void BeginInit() => initializing = true;
        public void EndInit() => initializing = false;

        void MoveTo(double newX, double newY)
        {
            double oldX = x, oldY = y;
            x = newX;
            y = newY;
            FollowPlot();
            if (x == oldX && y == oldY)
                return;
            Graph?.Invalidate();
            if (!initializing)
                AfterMove?.Invoke(this, new AfterMoveXYCursorEventArgs(x, y));
        }

        // For a snapping cursor, takes YPosition from the plot's point nearest XPosition.
        internal void FollowPlot()
        {
            int index = snapMode == CursorSnapMode.SnapToPoint && plot != null ? plot.NearestIndex(x) : -1;
            if (index >= 0)
                y = plot.YAt(index);
        }

        // Moves the cursor for a mouse drag to (dataX, dataY); moveX/moveY tell which lines were grabbed.
        internal void DragTo(double dataX, double dataY, bool moveX, bool moveY)
        {
            int index = snapMode == CursorSnapMode.SnapToPoint && plot != null ? plot.NearestIndex(dataX) : -1;
            if (index >= 0)
                MoveTo(plot.XAt(index), y);
            else
                MoveTo(moveX ? dataX : x, moveY ? dataY : y);
        }

        internal void Draw(Graphics g, Rectangle area, Axis xAxis, Axis yAxis, Font font)
        {
            float px = xAxis.ToPixel(x, area), py = yAxis.ToPixel(y, area);
            using (var pen = new Pen(color))
            using (var brush = new SolidBrush(color))
            {
                pen.DashStyle = lineStyle == LineStyle.Dot ? DashStyle.Dot : lineStyle == LineStyle.Dash ? DashStyle.Dash : DashStyle.Solid;
                if (verticalCrosshairMode == CursorCrosshairMode.Normal)
                    g.DrawLine(pen, px, area.Top, px, area.Bottom);
                if (horizontalCrosshairMode == CursorCrosshairMode.Normal)
                    g.DrawLine(pen, area.Left, py, area.Right, py);

                pen.DashStyle = DashStyle.Solid;
                float w = pointSize.Width / 2f, h = pointSize.Height / 2f;
                if (pointStyle == PointStyle.Cross)
                {
                    g.DrawLine(pen, px - w, py, px + w, py);
                    g.DrawLine(pen, px, py - h, px, py + h);
                }
                else if (pointStyle == PointStyle.SolidTriangleDown)
                    g.FillPolygon(brush, new[] { new PointF(px - w, py - h), new PointF(px + w, py - h), new PointF(px, py + h) });
                else if (pointStyle == PointStyle.SolidTriangleRight)
                    g.FillPolygon(brush, new[] { new PointF(px - w, py - h), new PointF(px - w, py + h), new PointF(px + w, py) });
            }
            if (labelVisible && labelDisplay == XYCursorLabelDisplay.ValueOnly)
            {
                string text = labelXFormat.FormatDouble(x) + ", " + labelYFormat.FormatDouble(y);
                using (var brush = new SolidBrush(labelForeColor))
                    g.DrawString(text, font, brush, px + 4, py - font.Height - 2);
            }
        }
    }
}
