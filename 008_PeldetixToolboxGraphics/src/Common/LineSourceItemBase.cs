namespace Peldetix.Toolbox.Graphics.Common
{
    /// <summary>
    /// One point of a line series: X of the axis type, Y as double and a Tag for the item the
    /// point stands for (tracker and selection).
    /// </summary>
    public abstract class LineSourceItemBase<TX, TTag>
    {
        protected LineSourceItemBase(TX x, double y)
        {
            X = x;
            Y = y;
        }

        public TX X { get; set; }

        public double Y { get; set; }

        public TTag Tag { get; set; }
    }
}
