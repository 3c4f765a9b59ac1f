using System;
using System.Collections;
using System.Drawing;

namespace Peldetix.Library.CE.Controls.ChartControl
{
    /// <summary>
    /// Darstellungsart einer Datenreihe.
    /// </summary>
    public enum ChartType
    {
        /// <summary>Punkte mit Verbindungslinie, wenn ShowSeriesLine gesetzt ist.</summary>
        Common,
        Scatter,
        Scatter_with_line,
        Bar,
        Pie,

        // Namen der Firmwares: Linie über den X-Werten der Punkte.
        Line = Common,
        CHART_LINEAR = Common,
        XLine = Scatter_with_line
    }

    /// <summary>
    /// Form der Punkte; die Varianten mit F sind hohl gezeichnet (Kreis: umgekehrt).
    /// Empty und None zeichnen keinen Punkt.
    /// </summary>
    public enum ScatterShape
    {
        None,
        Empty,
        Circle,
        CircleF,
        Square,
        SquareF,
        Triangle,
        TriangleF,
        Diamond,
        DiamondF,
        /// <summary>Kreuz (x).</summary>
        Cross,

        NOTHING = None,
        CIRCLE = Circle,
        diamond = Diamond,
        xcros = Cross
    }

    /// <summary>
    /// Lage der Legende.
    /// </summary>
    public enum Position
    {
        None,
        Top,
        Bottom,
        Left,
        Right,

        NONE = None,
        TOP = Top,
        BOTTOM = Bottom,
        LEFT = Left,
        RIGHT = Right
    }

    /// <summary>
    /// Eine Datenreihe: die Punkte (PointObject; null = Lücke) mit Beschriftung, Farbe, Art und Punktform.
    /// </summary>
    public class Series : ArrayList
    {
        public string SeriesLabel;
        public Color SeriesColor = Color.Empty;
        public ChartType ChartType;
        public ScatterShape SeriesScatterShape = ScatterShape.Circle;
        public bool ShowSeriesLine = true;
        public bool ShowXLabel = true;
        public bool ShowLegend = true;

        /// <summary>
        /// Grösse der Punktform in Pixeln um den Punkt (Breite 2 * n + 1); 0 = nach der Schrift.
        /// </summary>
        public int ScatterShapeSize;

        private float _xAxisMax;
        private bool _hasXAxisMax;

        /// <summary>
        /// Ende der X-Achse für diese Reihe. Gesetzt streckt es die Achse des Charts bis dorthin;
        /// ungesetzt ist es der grösste X-Wert der Punkte.
        /// </summary>
        public float XAxisMax
        {
            get
            {
                if (_hasXAxisMax)
                    return _xAxisMax;
                float max = 0;
                foreach (PointObject po in this)
                    if (po != null && po.labelValue > max)
                        max = po.labelValue;
                return max;
            }
            set
            {
                _xAxisMax = value;
                _hasXAxisMax = true;
            }
        }

        internal bool HasXAxisMax
        {
            get { return _hasXAxisMax; }
        }

        public Series(string label, ChartType chartType)
        {
            SeriesLabel = label;
            ChartType = chartType;
        }

        public Series(string label, Color color, ChartType chartType, ScatterShape shape)
            : this(label, chartType)
        {
            SeriesColor = color;
            SeriesScatterShape = shape;
        }

        /// <summary>
        /// Punkt (x, y); die Beschriftung der X-Achse ist x.
        /// </summary>
        public void AddXY(double x, double y)
        {
            AddXY(y, x, x.ToString());
        }

        /// <summary>
        /// Punkt mit dem Wert y an der Stelle x und der Beschriftung label.
        /// </summary>
        public void AddXY(double y, double x, string label)
        {
            PointObject po = new PointObject();
            po.val = (float)y;
            po.labelValue = (float)x;
            po.label = label;
            Add(po);
        }

        /// <summary>
        /// Punkt (t, y) ohne Beschriftung der X-Achse (z. B. Zeit in s).
        /// </summary>
        public void AddTY(float t, float y)
        {
            PointObject po = new PointObject();
            po.val = y;
            po.labelValue = t;
            po.label = null;
            Add(po);
        }

        /// <summary>
        /// Punkt (t, y) mit der Beschriftung label auf der X-Achse (z. B. Achsenteilung).
        /// </summary>
        public void AddTYY(float t, float y, string label)
        {
            AddXY(y, t, label);
        }
    }

    /// <summary>
    /// Zeichnet die Punktformen der Scatter-Reihen.
    /// </summary>
    internal static class Scatter
    {
        internal static void DrawCircle(Graphics g, int x, int y, int size, Color color, bool border, bool filled)
        {
            Rectangle r = new Rectangle(x - size / 2, y - size / 2, size, size);
            if (filled)
                g.FillEllipse(new SolidBrush(color), r);
            else
                g.DrawEllipse(new Pen(color), r);
            if (border && filled)
                g.DrawEllipse(new Pen(Color.Black), r);
        }

        internal static void DrawSquare(Graphics g, int x, int y, int size, Color color, bool border, bool filled)
        {
            Rectangle r = new Rectangle(x - size / 2, y - size / 2, size, size);
            if (filled)
                g.FillRectangle(new SolidBrush(color), r);
            else
                g.DrawRectangle(new Pen(color), r);
            if (border && filled)
                g.DrawRectangle(new Pen(Color.Black), r);
        }

        internal static void DrawTriangle(Graphics g, int x, int y, int size, Color color, bool border, bool filled)
        {
            Point[] pts = new Point[] {
                new Point(x, y - size / 2),
                new Point(x + size / 2, y + size / 2),
                new Point(x - size / 2, y + size / 2) };
            if (filled)
                g.FillPolygon(new SolidBrush(color), pts);
            else
                g.DrawPolygon(new Pen(color), pts);
            if (border && filled)
                g.DrawPolygon(new Pen(Color.Black), pts);
        }

        internal static void DrawDiamond(Graphics g, int x, int y, int size, Color color, bool border, bool filled)
        {
            Point[] pts = new Point[] {
                new Point(x, y - size / 2),
                new Point(x + size / 2, y),
                new Point(x, y + size / 2),
                new Point(x - size / 2, y) };
            if (filled)
                g.FillPolygon(new SolidBrush(color), pts);
            else
                g.DrawPolygon(new Pen(color), pts);
            if (border && filled)
                g.DrawPolygon(new Pen(Color.Black), pts);
        }

        internal static void DrawCross(Graphics g, int x, int y, int size, Color color)
        {
            using (Pen p = new Pen(color))
            {
                g.DrawLine(p, x - size / 2, y - size / 2, x + size / 2, y + size / 2);
                g.DrawLine(p, x - size / 2, y + size / 2, x + size / 2, y - size / 2);
            }
        }

        /// <summary>
        /// Zeichnet die Form der Reihe am Punkt (x, y).
        /// </summary>
        internal static void Draw(Graphics g, ScatterShape shape, int x, int y, int size, Color color, bool border)
        {
            switch (shape)
            {
                case ScatterShape.Circle: DrawCircle(g, x, y, size, color, border, false); break;
                case ScatterShape.CircleF: DrawCircle(g, x, y, size, color, border, true); break;
                case ScatterShape.Square: DrawSquare(g, x, y, size, color, border, true); break;
                case ScatterShape.SquareF: DrawSquare(g, x, y, size, color, border, false); break;
                case ScatterShape.Triangle: DrawTriangle(g, x, y, size, color, border, true); break;
                case ScatterShape.TriangleF: DrawTriangle(g, x, y, size, color, border, false); break;
                case ScatterShape.Diamond: DrawDiamond(g, x, y, size, color, border, true); break;
                case ScatterShape.DiamondF: DrawDiamond(g, x, y, size, color, border, false); break;
                case ScatterShape.Cross: DrawCross(g, x, y, size, color); break;
            }
        }
    }
}
