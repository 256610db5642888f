using System;
using System.Drawing;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Projections;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Controls
{
    /// <summary>
    /// The view of a map control: the extent it shows, in its projection, and its canvas layer.
    /// </summary>
    public class MapFrame : IMapFrame, IReproject
    {
        /// <summary>
        /// Locked while the last tile image is swapped.
        /// </summary>
        public static readonly object TileGdi = new object();

        public static Image lastTileImage;

        private string _projectionString = "+proj=longlat +datum=WGS84 +no_defs";

        public MapFrame(Control parent, Extent viewExtents)
        {
            Parent = parent;
            ViewExtents = viewExtents;
            View = parent.ClientRectangle;
            CanvasLayer = new MapCanvasLayer(this);
        }

        public Control Parent { get; }

        public MapCanvasLayer CanvasLayer { get; }

        /// <summary>
        /// The extent to show; the control shows it whole, at one scale on both axes.
        /// </summary>
        public Extent ViewExtents { get; set; }

        public Rectangle View { get; set; }

        public bool IsPanning { get; set; }

        public bool CanReproject => true;

        public ProjectionInfo Projection { get; set; } = KnownCoordinateSystems.Geographic.World.WGS1984;

        /// <summary>
        /// The proj4 string of the projection; setting it sets Projection.
        /// </summary>
        public string ProjectionString
        {
            get { return _projectionString; }
            set
            {
                Projection = ProjectionInfo.FromProj4String(value);
                _projectionString = value;
            }
        }

        /// <summary>
        /// The view and the device to draw it on.
        /// </summary>
        public MapArgs GetMapArgs(Graphics device)
        {
            return new MapArgs(Parent.ClientRectangle, ViewExtents, device);
        }

        public Coordinate PixelToProj(Point position)
        {
            MapArgs args = GetMapArgs(null);
            return new Coordinate(args.MinX + position.X / args.Dx, args.MaxY - position.Y / args.Dy);
        }

        public Point ProjToPixel(Coordinate location)
        {
            MapArgs args = GetMapArgs(null);
            return new Point(Convert.ToInt32((location.X - args.MinX) * args.Dx), Convert.ToInt32((args.MaxY - location.Y) * args.Dy));
        }

        public void ResetExtents()
        {
            MapArgs args = GetMapArgs(null);
            double dx = View.X / args.Dx;
            double dy = View.Y / args.Dy;
            ViewExtents = new Extent(ViewExtents.MinX + dx, ViewExtents.MinY - dy, ViewExtents.MaxX + dx, ViewExtents.MaxY - dy);
            View = Parent.ClientRectangle;
            Parent.Invalidate();
        }

        /// <summary>
        /// Reprojects the view extent and the canvas shapes, then takes the target projection.
        /// The view extent goes first, so that a view the target can't hold changes nothing.
        /// </summary>
        public void Reproject(ProjectionInfo targetProjection)
        {
            Coordinate min = Canvas.ALG.Instance.ReProjectCoordinate(new Coordinate(ViewExtents.MinX, ViewExtents.MinY), Projection, targetProjection);
            Coordinate max = Canvas.ALG.Instance.ReProjectCoordinate(new Coordinate(ViewExtents.MaxX, ViewExtents.MaxY), Projection, targetProjection);
            CanvasLayer.Reproject(targetProjection);
            ViewExtents = new Extent(min.X, min.Y, max.X, max.Y);
            Projection = targetProjection;
        }

        public void CancelRendering()
        {
            // The map has no tile or background rendering to cancel.
        }

        public void ResumeEvents()
        {
            // The map has no tile or background rendering whose events were suspended.
        }
    }
}
