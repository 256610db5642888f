using DotSpatial.Projections;

namespace DotSpatial.Data
{
    /// <summary>
    /// Something held in a projection that can be reprojected to another.
    /// </summary>
    public interface IReproject
    {
        bool CanReproject { get; }

        ProjectionInfo Projection { get; set; }

        string ProjectionString { get; set; }

        void Reproject(ProjectionInfo targetProjection);
    }
}
