namespace DotSpatial.Projections
{
    /// <summary>
    /// A unit of length, as metres per unit.
    /// </summary>
    public class LinearUnit
    {
        public LinearUnit(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }
    }
}
