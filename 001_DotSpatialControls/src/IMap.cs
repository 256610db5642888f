/*
 * The map as a tool sees it: its frame, cursor, busy flag, projection and function mode, a repaint
 * request, and conversion in both directions between client pixels and projected coordinates.
 */
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Projections;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Controls
{
    /// <summary>
    /// The map control as its map functions see it.
    /// </summary>
    public interface IMap
    {
        IMapFrame MapFrame { get; }

        Cursor Cursor { get; set; }

        bool IsBusy { get; set; }

        ProjectionInfo Projection { get; }

        FunctionMode FunctionMode { get; set; }

        Rectangle ClientRectangle { get; }

        void Invalidate();

        Coordinate PixelToProj(Point position);

        Point ProjToPixel(Coordinate location);

        Point PointToClient(Point p);
    }
}
