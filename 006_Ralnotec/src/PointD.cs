namespace Ralnotec
{
    /// <summary>
    /// A point with double coordinates.
    /// </summary>
    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// The point shifted by dx, dy; this point is not changed.
        /// </summary>
        public PointD Move(double dx, double dy)
        {
            return new PointD(X + dx, Y + dy);
        }
    }
}
