// ReSharper disable once CheckNamespace

namespace DotSpatial.Projections
{
    public class CalbedexDotSpatialUtilities
    {
        /// <summary>
        /// Reprojects a single x,y point between two PROJ.4 definitions; only input[0] and input[1]
        /// are read.
        /// </summary>
        public static double[] ReprojectPoints(double[] input, string src, string target)
        {
            ProjectionInfo srcPrj = ProjectionInfo.FromProj4String(src);
            ProjectionInfo targetPrj = ProjectionInfo.FromProj4String(target);

            // The point is copied because ReprojectPoints overwrites its xy array, which leaves
            // the caller's input unchanged.
            double[] result = new[]{input[0], input[1]};
            double[] z = new double[1];
            // A z of zero, start 0 and count z.Length (1) convert exactly one point.
            Reproject.ReprojectPoints(result, z, srcPrj, targetPrj, 0, z.Length);
            return result;
        }
    }
}
