/*
 * Lets the user draw a polygon on the map by clicking its corners. Each left mouse-up adds the
 * click's geographic coordinate, and a right mouse-up drops the newest corner. A left double-click
 * with at least three distinct corners closes the ring, adds it to the canvas layer as an editable
 * polygon, raises Drawed and starts a fresh list. Mouse moves record the cursor position and
 * repaint the map. OnDraw then paints the corners, segment lengths, a rubber-band line to the
 * cursor, the closing edge and a translucent fill. The _drawing and _upIsDoubleClick flags carry
 * state between the mouse-down, double-click and mouse-up handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Controls.Canvas;
using DotSpatial.Symbology;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Controls
{
    public class MapFunctionDrawPolygon : MapFunction
    {
        /// <summary>
        /// Corners in map projection units, in click order. The list is null after unloading while
        /// enabled, and it is replaced by an empty list after each finished polygon.
        /// </summary>
        private List<Coordinate> _coordinates;
        /// <summary>
        /// Last cursor position in client pixels. Point.Empty means no position is known yet, and
        /// while it is empty OnDraw draws no lines to the cursor.
        /// </summary>
        private Point _mousePosition;
        private Pen trackLinePen = new Pen(Color.Red, 1.0f) { DashStyle = DashStyle.Solid };
        private Brush fillBrush = new SolidBrush(Color.FromArgb(20, Color.Blue));
        private SolidBrush nodeBrush = new SolidBrush(Color.Red);
        private Font stringFont = new Font("Times New Roman", 11);
        private Brush redBrush = new SolidBrush(Color.Red);
        /// <summary>
        /// Set by a left double-click so that the mouse-up which follows adds no corner; the next
        /// left mouse-down clears it.
        /// </summary>
        private bool _upIsDoubleClick = false;
        /// <summary>
        /// False only from finishing a polygon until the next left mouse-down; OnDraw and
        /// OnMouseMove paint nothing while it is false.
        /// </summary>
        private bool _drawing = true;


        /// <summary>
        /// Copied onto each CanvasPolygon this function creates.
        /// </summary>
        public int ClassificationId { get; set; } = 0;

        public MapFunctionDrawPolygon(IMap map)
            : base(map)
        {
            YieldStyle = YieldStyles.LeftButton | YieldStyles.RightButton;
            Name = "DrawPolygon";

        }

        public event Canvas.ShapeHandler Drawed;

        protected override void OnActivate()
        {
            // Each activation starts with an empty corner list, discarding any unfinished polygon.
            _coordinates = new List<Coordinate>();
            try
            {
                // If the embedded image cannot be turned into a cursor, the catch falls back to
                // the cross cursor.
                MemoryStream ms = new MemoryStream (Images.cursorSelect);
                Map.Cursor = new Cursor(ms);
            }
            catch
            {
                Map.Cursor = Cursors.Cross;
            }
            base.OnActivate();
        }

        protected override void OnDeactivate()
        {
            Map.Invalidate();
            base.OnDeactivate();
        }

        protected override void OnDraw(MapDrawArgs e)
        {
            // Lines to the cursor are drawn only while the cursor lies inside the map's client
            // area.
            Point mousePos = Map.PointToClient(Control.MousePosition);
            bool draw = Map.ClientRectangle.Contains(mousePos);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            
            if (_drawing && _coordinates != null)
                if (_coordinates.Count > 0)
                {
                    List<Point> points = new List<Point>();
                    //Draw nodes
                    foreach (var coordinate in _coordinates)
                    {
                        // Corners are kept in projection units and converted to pixels on every
                        // draw, so they follow pans and zooms.
                        var ptPath = Map.ProjToPixel(coordinate);
                        points.Add(ptPath);
                        e.Graphics.FillEllipse(nodeBrush, new Rectangle(ptPath.X - 3, ptPath.Y - 3, 6, 6));
                    }

                    // Draw lines
                    if (points.Count > 1)
                    {
                        // Open polyline through the corners in click order; the closing edge to
                        // the cursor and the first corner is drawn further down.
                        e.Graphics.DrawLines(trackLinePen, points.ToArray());
                        // Draw distances
                        for (int i = 1; i < _coordinates.Count; i++)
                        {
                            Coordinate cord1 = _coordinates[i - 1];
                            Coordinate cord2 = _coordinates[i];
                            double distMeters = ALG.Instance.GetDist(cord1, cord2, Map.Projection);
                            Point ptPath1 = Map.ProjToPixel(cord1);
                            Point ptPath2 = Map.ProjToPixel(cord2);
                            ALG.Instance.DrawDistanceString(e.Graphics, distMeters, ptPath1, ptPath2, redBrush, stringFont, 1, "m", "f2");
                        }

                        // Draw area

                        List<Coordinate> areaCoord = _coordinates.ToList();
                        // The cursor counts as a provisional last corner, so with corners A and B
                        // and the cursor at C the area is that of triangle ABC.
                        Coordinate cordMouse = Map.PixelToProj(_mousePosition);
                        areaCoord.Add(cordMouse);
                        double area = ALG.Instance.GetArea(areaCoord, Map.Projection);
                        List<Point> path = points.ToList();
                        path.Add(_mousePosition);
                        // The area label sits at the centre of the same pixel polygon, with the
                        // cursor included.
                        PointF center = ALG.Instance.CenterOfGravityPoint(path.ToArray());
                        ALG.Instance.DrawAreaString(e.Graphics, area, center, redBrush, stringFont, 1e-06, "km²", "#,###.##");
                    }

                    if (draw && !_mousePosition.IsEmpty)
                    {
                        // No rubber-band segment is drawn while the cursor sits exactly on the
                        // last corner's pixel.
                        if (!points[points.Count - 1].Equals(_mousePosition))
                        {
                            e.Graphics.DrawLine(trackLinePen, points[points.Count - 1], _mousePosition);
                            Coordinate cord1 = Map.PixelToProj(_mousePosition);
                            Coordinate cord2 = _coordinates[_coordinates.Count - 1];
                            double distMeters = ALG.Instance.GetDist(cord1, cord2, Map.Projection);
                            Point ptPath1 = Map.ProjToPixel(cord1);
                            Point ptPath2 = Map.ProjToPixel(cord2);
                            ALG.Instance.DrawDistanceString(e.Graphics, distMeters, ptPath1, ptPath2, redBrush, stringFont, 1, "m", "f2");
                        }

                        // With two or more corners, the edge from the cursor back to the first
                        // corner closes the preview and the whole ring is filled.
                        if (points.Count > 1)
                        {
                            e.Graphics.DrawLine(trackLinePen, points[0], _mousePosition);
                            Coordinate cord1 = Map.PixelToProj(_mousePosition);
                            Coordinate cord2 = _coordinates[0];
                            double distMeters = ALG.Instance.GetDist(cord1, cord2, Map.Projection);
                            Point ptPath1 = Map.ProjToPixel(cord1);
                            Point ptPath2 = Map.ProjToPixel(cord2);
                            ALG.Instance.DrawDistanceString(e.Graphics, distMeters, ptPath1, ptPath2, redBrush, stringFont, 1, "m", "f2");
                            // Corner pixels followed by the cursor; three corners give a
                            // four-point array.
                            Point[] pointsArr = new Point[points.Count + 1];
                            points.ToArray().CopyTo(pointsArr, 0);
                            pointsArr[points.Count] = _mousePosition;
                            e.Graphics.FillPolygon(fillBrush, pointsArr);
                        }
                    }
                }
            
            base.OnDraw(e);
        }

        protected override void OnMouseMove(GeoMouseArgs e)
        {
            // Moves before the first corner are ignored, so _mousePosition stays empty until a
            // corner exists.
            if (_coordinates == null || _coordinates.Count == 0)
            {
                return;
            }

            if (_coordinates.Count > 0 && _drawing)
            {
                List<Point> points = _coordinates.Select(coord => Map.ProjToPixel(coord)).ToList();
                // On the first move after a corner is placed, the stored position is seeded from
                // this event.
                if (_mousePosition.IsEmpty)
                    _mousePosition = e.Location;
                Rectangle oldRect = Symbology.SymbologyGlobal.GetRectangle(_mousePosition, points[points.Count - 1]);
                Rectangle newRect = Symbology.SymbologyGlobal.GetRectangle(e.Location, points[points.Count - 1]);
                Rectangle.Union(newRect, oldRect).Inflate(20, 20);
                // The whole map is repainted on every move.
                Map.Invalidate();
            }

            _mousePosition = e.Location;

            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(GeoMouseArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A fresh left press makes the next left mouse-up a normal click again and resumes
                // drawing after a finished polygon.
                _upIsDoubleClick = false;
                _drawing = true;
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {   // remove last point
                // A right-click removes the newest corner but never the first, so at least one
                // corner stays.
                if (_coordinates != null && _coordinates.Count > 1)
                {
                    _coordinates.RemoveAt(_coordinates.Count - 1);
                }
            } if (e.Button == System.Windows.Forms.MouseButtons.Left && !_upIsDoubleClick)
            {
                // add new point
                if (_coordinates == null)
                {
                    // Recreates the list if OnUnload set it to null.
                    _coordinates = new List<Coordinate>();
                }

                // Stores the clicked geographic location as the newest corner; this is skipped
                // when the mouse-up ends a double-click.
                _coordinates.Add(e.GeographicLocation);
                Map.Invalidate();
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseDoubleClick(GeoMouseArgs e)
        {
            // Distinct compares coordinates, so repeated clicks on one spot count once; clicks at
            // A, A, B give 2, and the polygon stays open.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && _coordinates.Distinct().Count() < 3)
            {
                // Fewer than three distinct corners make no polygon: drawing goes on, and the
                // mouse-up that follows adds no corner.
                _upIsDoubleClick = true;
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                _drawing = false;
                _upIsDoubleClick = true;
                // Repeats the first corner at the end, closing the ring before it is handed to
                // CanvasPolygon.
                _coordinates.Add(_coordinates[0]);
                ICanvasShape polygon = new CanvasPolygon(_coordinates) { Editable = true, EditMode = true, ClassificationId = ClassificationId };
                Map.MapFrame.CanvasLayer.AddShape(polygon, true);
                // Switches the map to canvas mode after adding the shape, unless it is already in
                // that mode.
                if (Map.FunctionMode != FunctionMode.Canvas)
                    Map.FunctionMode = FunctionMode.Canvas;
                Drawed?.Invoke(polygon);
                // A new list is made rather than clearing the old one, because the old one was
                // passed to CanvasPolygon. The cursor position is reset so the next polygon starts
                // with no rubber-band lines.
                _coordinates = new List<Coordinate>();
                _mousePosition = Point.Empty;
                Map.Invalidate();
            }
            base.OnMouseDoubleClick(e);
            // Clears the map's busy flag after every double-click, whether or not a polygon was
            // finished.
            Map.IsBusy = false;
        }

        protected override void OnUnload()
        {
            // Drops the corner list only when enabled; the next left mouse-up recreates it.
            if (Enabled)
            {
                _coordinates = null;
            }
            Map.Invalidate();
        }
    }
}
