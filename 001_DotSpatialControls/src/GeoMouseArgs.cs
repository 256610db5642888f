using System.Windows.Forms;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Controls
{
    /// <summary>
    /// A mouse event of the map, with its map coordinates. A function that sets Handled keeps the
    /// event from the functions after it.
    /// </summary>
    public class GeoMouseArgs : MouseEventArgs
    {
        public GeoMouseArgs(MouseEventArgs e, IMap inMap)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Map = inMap;
            GeographicLocation = inMap.PixelToProj(e.Location);
        }

        public IMap Map { get; }

        public Coordinate GeographicLocation { get; }

        public bool Handled { get; set; }
    }
}
