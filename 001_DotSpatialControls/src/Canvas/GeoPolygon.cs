/*
 * GeoJSON Polygon body holding exactly one ring; each coordinate becomes an [X, Y] pair, and Z is
 * dropped.
 */
using System.Linq;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Controls.Canvas
{
    public class GeoPolygon
    {
        public string type { get; set; }

        public double[][][] coordinates { get; set; }

        public GeoPolygon(Coordinate[] _coordinates)
        {
            type = "Polygon";
            coordinates = new[] { _coordinates.Select(c => new[] { c.X, c.Y }).ToArray() };
        }
    }
}
