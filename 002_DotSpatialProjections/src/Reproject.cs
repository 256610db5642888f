using ProjNet.CoordinateSystems.Transformations;

namespace DotSpatial.Projections
{
    /// <summary>
    /// Converts coordinates between two coordinate systems.
    /// </summary>
    public static class Reproject
    {
        /// <summary>
        /// Converts numPoints interleaved x,y pairs of xy in place, from the pair at startIndex.
        /// The heights in z are left as they are.
        /// </summary>
        public static void ReprojectPoints(double[] xy, double[] z, ProjectionInfo source, ProjectionInfo dest, int startIndex, int numPoints)
        {
            MathTransform transform = new CoordinateTransformationFactory().CreateFromCoordinateSystems(source.System, dest.System).MathTransform;
            for (int i = startIndex; i < startIndex + numPoints; i++)
            {
                transform.Transform(ref xy[2 * i], ref xy[2 * i + 1]);
            }
        }
    }
}
