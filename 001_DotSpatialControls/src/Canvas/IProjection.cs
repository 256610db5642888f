using DotSpatial.Projections;

namespace DotSpatial.Controls.Canvas
{
    /// <summary>
    /// Projection interface.
    /// </summary>
    public interface IProjection
    {
        /// <summary>
        /// Gets shape re-projection.
        /// </summary>
        /// <param name="targetProjection">Target projection.</param>
        void ReProjection(ProjectionInfo targetProjection);

        /// <summary>
        /// Gets shape re-projection.
        /// </summary>
        /// <param name="sourceProjection">Source projection will be re-projected into target projection.</param>
        /// <param name="targetProjection">Target projection.</param>
        void ReProjection(ProjectionInfo sourceProjection, ProjectionInfo targetProjection);
    }
}
