using System.Drawing;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Controls
{
    /// <summary>
    /// Converts a pixel of the map control to map coordinates.
    /// </summary>
    public interface IProj
    {
        Coordinate PixelToProj(Point position);
    }
}
