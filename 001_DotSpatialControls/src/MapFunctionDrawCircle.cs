/*
 * Draws a new circle with one left-button drag. The press fixes the center, and moves draw a live
 * preview of the ring, its radius line and a radius label. The release adds a CanvasCircle to the
 * map frame's canvas layer. The new shape is editable and in edit mode, and the map switches to
 * the Canvas function mode so it can be edited at once. Drawed then reports the new shape.
 */
using DotSpatial.Controls.Canvas;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DotSpatial.Controls
{
    /// <summary>
    /// 绘制圆形
    /// </summary>
    public class MapFunctionDrawCircle : MapFunction
    {
        #region Private Variables
        private Point _center;

        private Point _current;

        /// <summary>
        /// Center in map coordinates, taken from the press; the release measures the radius from
        /// it.
        /// </summary>
        private Coordinate _centerPoint;

        private Coordinate _endPoint;
        /// <summary>
        /// True between a left press and its release; only then do moves update _current.
        /// </summary>
        private bool _isDrawing;

        private static readonly Font font = new Font("Arial", 10, System.Drawing.FontStyle.Regular);

        private Pen trackLinePen = new Pen(System.Drawing.Color.Red, 1)
        {
            DashStyle = System.Drawing.Drawing2D.DashStyle.Solid,
        };

        private SolidBrush nodeBrush = new SolidBrush(Color.Red);

        public int ClassificationId { get; set; } = 0;
        #endregion

        #region Constructors

        public MapFunctionDrawCircle(IMap inMap)
            : base(inMap)
        {
            YieldStyle = YieldStyles.LeftButton | YieldStyles.Keyboard;
            Name = "DrawCircle";
        }
        #endregion

        #region events
        /// <summary>
        /// Occurs after a circle has been drawn
        /// </summary>
        public event ShapeHandler Drawed;

        #endregion


        #region Methods
        protected override void OnActivate()
        {
            try
            {
                System.IO.MemoryStream imageStream = new System.IO.MemoryStream(Images.cursorSelect);
                Map.Cursor = new System.Windows.Forms.Cursor(imageStream);
            }
            catch
            {
                Map.Cursor = Cursors.Cross;
            }
            // State from an earlier use is cleared, so no old preview is drawn.
            _centerPoint = null;
            _endPoint = null;
            _center = Point.Empty;
            _current = Point.Empty;
            base.OnActivate();
        }

        protected override void OnDeactivate()
        {
            Map.Invalidate();
            base.OnDeactivate();
        }
        /// <param name="e"></param>
        protected override void OnDraw(MapDrawArgs e)
        {
            #region Center Point
            // _center stays empty until a press, and _current stays empty until the first move
            // after it, so a plain click shows only the center dot.
            if (!_center.IsEmpty)
            {
                e.Graphics.FillEllipse(nodeBrush, new Rectangle(_center.X - 3, _center.Y - 3, 6, 6));
                if (!_current.IsEmpty)
                {
                    Coordinate estimatedCenter = Map.PixelToProj(_center);
                    Coordinate estimatedEnd = Map.PixelToProj(_current);
                    // The preview ring is built around the center in WGS84, and each of its 360
                    // points is projected back to pixels. The distance from GetDist is passed
                    // divided by 1000, so a distance of 2500 goes in as 2.5, while the label shows
                    // 2500.00m.
                    double radius = ALG.Instance.GetDist(estimatedCenter, estimatedEnd, Map.Projection);
                    var estimatedCenterOnWgs84 = ALG.Instance.ReProjectCoordinate(estimatedCenter, Map.Projection, ALG.Instance.Wgs84);
                    List<Coordinate> circleCoordinates = ALG.Instance.GetCirclePoints(estimatedCenterOnWgs84, radius / 1000.0, 360);
                    List<Point> drawPoints = new List<Point>();
                    if (circleCoordinates != null && circleCoordinates.Count > 2)
                    {
                        for (int i = 0; i < circleCoordinates.Count; i++)
                        {
                            var reprojectedCoordinate = ALG.Instance.ReProjectCoordinate(circleCoordinates[i], ALG.Instance.Wgs84, Map.Projection);
                            Point drawPoint = Map.ProjToPixel(reprojectedCoordinate);
                            drawPoints.Add(drawPoint);
                        }
                    }
                    // A ring with fewer than three points is not drawn, but the radius line and
                    // label still are.
                    if (drawPoints.Count > 2)
                    {
                        e.Graphics.DrawPolygon(trackLinePen, drawPoints.ToArray());
                    }
                    double radiusCopy = ALG.Instance.GetDist(estimatedCenter, estimatedEnd, Map.Projection);
                    e.Graphics.DrawLine(trackLinePen, _center, _current);
                    e.Graphics.DrawString(string.Format("{0:0.00}m", radiusCopy),
                                          font,
                                          Brushes.Red,
                                          new PointF(0.5f * (_center.X + _current.X), 0.5f * (_center.Y + _current.Y)));
                }
            }

            #endregion
            base.OnDraw(e);
        }
        /// <param name="e"></param>
        protected override void OnMouseMove(GeoMouseArgs e)
        {
            if (_isDrawing)
            {
                _current = e.Location;
                Map.Invalidate();
            }
            base.OnMouseMove(e);
        }
        /// <param name="e"></param>
        protected override void OnMouseDown(GeoMouseArgs e)
        {

            if (Map == null) Map = e.Map;
            #region for draw with mouse move

            if (e.Button == MouseButtons.Left)
            {
                _isDrawing = true;
                Map.IsBusy = true;
                _center = e.Location;
                _current = Point.Empty;
                // The committed circle uses e.GeographicLocation of the press and release, while
                // the preview converts pixel positions.
                _centerPoint = e.GeographicLocation;
                _endPoint = null;
            }
            Map.Invalidate();
            #endregion
            base.OnMouseDown(e);
        }

        /// <param name="e"></param>
        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (Map == null) Map = e.Map;
            if (e.Button == MouseButtons.Left)
            {
                _isDrawing = false;
                _endPoint = e.GeographicLocation;
                _current = e.Location;

                // AddShape sees EditMode set, so the new circle also becomes the layer's edit
                // shape and the map is refreshed.
                double radius = ALG.Instance.GetDist(_centerPoint, _endPoint, Map.Projection);
                ICanvasShape canvasShape = new CanvasCircle(_centerPoint, radius)
                {
                    Editable = true,
                    EditMode = true,
                    ClassificationId=ClassificationId
                };
                Map.MapFrame.CanvasLayer.AddShape(canvasShape, true);
                Map.IsBusy = false;
                // Switching to Canvas mode hands the new shape to the editing tool.
                if (Map.FunctionMode != FunctionMode.Canvas) Map.FunctionMode = FunctionMode.Canvas;
                Drawed?.Invoke(canvasShape);
            }
            // Runs on release of any mouse button, not only the left one.
            Map.MapFrame.ResumeEvents();
            Map.Invalidate();
            base.OnMouseUp(e);
        }
        #endregion
    }
}
