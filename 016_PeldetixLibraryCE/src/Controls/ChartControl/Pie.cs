/*
 * Draws pie charts onto the owning chart's graphics: each Pie-type series contributes the value of
 * its first point, and DrawSeries turns its share of the total into consecutive angle ranges that
 * DrawSegment fills as polygons approximating an ellipse sector.
 */
using System;
using System.Drawing;

namespace Peldetix.Library.CE.Controls.ChartControl
{
	internal class Pie
	{
		private Chart chart;

		internal Pie(Chart parent)
		{
			chart = parent;
		}

		/// <summary>
		/// sweepAngle is the end angle, not a width; the polygon starts at the centre and walks the
		/// arc in intPieResolution - 2 equal steps, so resolution 10 over 0 to 90 degrees gives
		/// steps of 11.25 degrees.
		/// </summary>
		private void DrawSegment(Color color, int x, int y, int width, int height,
			double startAngle, double sweepAngle, int intPieResolution, bool border)
		{
			double[] pX = new double[intPieResolution];
			double[] pY = new double[intPieResolution];
			double stepSize = (sweepAngle - startAngle) / (intPieResolution - 2);
			double theta = startAngle;
			Region reg = new Region();

			for (int i = 0; i <= (intPieResolution - 2); i++)
			{
				double angle = theta * Math.PI / 180;
				// Screen y grows downward, so rising angles run clockwise from the three o'clock
				// position.
				pX[i] = (x + (Math.Cos(angle) * (width / 2)));
				pY[i] = (y + (Math.Sin(angle) * (height / 2)));
				theta += stepSize;
			}

			pX[intPieResolution - 1] = (x + (Math.Cos(sweepAngle * Math.PI / 180) * (width / 2)));
			pY[intPieResolution - 1] = (y + (Math.Sin(sweepAngle * Math.PI / 180) * (height / 2)));

			Point[] pts = new Point[intPieResolution];
			pts[0] = new Point(x, y);

			for (int i = 1; i <= (intPieResolution - 1); i++)
			{
				pts[i] = new Point((int)pX[i - 1], (int)pY[i - 1]);
			}

			// draw the pie
			chart.m_graphics.FillPolygon(new SolidBrush(color), pts);

			if (border == true)
			{
				chart.m_graphics.DrawPolygon(new Pen(Color.Black), pts);
			}
		}

		internal void DrawSeries(SeriesContainer sc)
		{
			// size of new rect based on quadrant
			int x = chart.chartArea.canvasRect.X + (chart.chartArea.canvasRect.Width / 2);
			int y = chart.chartArea.canvasRect.Y + (chart.chartArea.canvasRect.Height / 2);
			int h = chart.chartArea.canvasRect.Height;
			int w = chart.chartArea.canvasRect.Width;

			// Both sides take the smaller canvas dimension, keeping the pie circular.
			if (chart.chartArea.canvasRect.Height > chart.chartArea.canvasRect.Width)
			{
				h = chart.chartArea.canvasRect.Width;
			}
			else
			{
				w = chart.chartArea.canvasRect.Height;
			}
			double startAngle = 0;
			double sweepAngle = 0;
			double percentage = 0;

			double totalValue = 0;

			foreach (Series se in chart.seriesContainer)
			{
				if (se.ChartType == ChartType.Pie)
				{
					totalValue = totalValue + ((PointObject)se[0]).val;
				}
			}

			for (int j = 0, ic = 0; j < chart.seriesContainer.Count; j++)
			{
				if (chart.seriesContainer[j].ChartType == ChartType.Pie)
				{
					// Only series without their own colour consume the next palette entry, so ic
					// advances independently of j.
					Color seriesColor = chart.seriesContainer[j].SeriesColor == Color.Empty ? Chart.color[ic++] : chart.seriesContainer[j].SeriesColor;

					percentage = (((PointObject)chart.seriesContainer[j][0]).val / totalValue) * 100;
					// Percent times 3.6 gives degrees, added to the running start: values 30 and
					// 10 give end angles 270 and then 360.
					sweepAngle = startAngle + percentage * 3.6;
					DrawSegment(seriesColor, x, y, w, h, startAngle, sweepAngle, chart.chartAttr.ChartPieSegmentResolution,
						chart.chartAttr.ChartShowBorder);
					startAngle = sweepAngle;
				}
			}
		}
	}
}
