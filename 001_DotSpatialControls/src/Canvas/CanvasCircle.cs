/*
 * Draws a circle on the map canvas and hit-tests it. The circle is stored as a centre in the
 * layer's projection plus a radius that the code treats as metres, since it divides by 1000 and
 * labels the result "km". RecalculateCoordinates builds an approximating ring in WGS84 and
 * projects it into Coordinates and the extent. Draw turns that ring into pixels, then rebuilds two
 * screen nodes: the centre, and a handle on the ring. Contains reads those nodes and the extent,
 * so it reflects the state left by the last Draw and the last ring rebuild.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using Newtonsoft.Json;

namespace DotSpatial.Controls.Canvas
{
    public class CanvasCircle : CanvasShape
    {
        /// <summary>
        /// Number of ring vertices passed to GetCirclePoints. It takes effect only on the next
        /// RecalculateCoordinates call.
        /// </summary>
        public int PointNums { get; set; } = 360;

        public CanvasCircle(Coordinate center, double radius)
        {
            Center = center;
            Radius = radius;
            // The constructor builds no ring, so Coordinates stays as the base left it until
            // ResetCenter, ResetRadius or RecalculateCoordinates runs.
            Type = CanvasShapeType.Cirlce;
        }

        public Coordinate Center { get; private set; }

        public double Radius { get; private set; }

        /// <summary>
        /// The out value is 1 when an edit node is hit, 0 when the point lies inside the circle,
        /// and -1 otherwise.
        /// </summary>
        public override bool Contains(Point position, out int location)
        {
            location = -1;
            var isContain = false;
            // The screen position is converted to map units so it can be compared with the extent
            // and the circle.
            var tp = Layer.MapFrame.PixelToProj(position);
            // ⭑ 编辑顶点
            if (EditMode)
            {
                //编辑状态判断点是否在顶点上，呈红色标记
                foreach (var node in Nodes)
                {
                    if (node.GetBound().Contains(position))
                    {
                        isContain = true;
                        location = 1;
                        break;
                    }
                }
            }

            // The extent test is a cheap bounding-box check that runs before the exact
            // PointInCircle test. Node hits take priority over it.
            if (!isContain && Extent.Contains(tp))
            {
                isContain = ALG.Instance.PointInCircle(Center, Radius, tp, Layer.Projection);
                location = isContain ? 0 : -1;
            }

            return isContain;
        }

        public override void Draw(MapArgs e)
        {
            var points = ApproximatePoints(e);
            // FillPolygon needs at least three vertices, so an empty or degenerate ring draws
            // nothing at all, not even nodes or labels.
            if (points != null && points.Length > 2)
            {
                using (var myBrush = new SolidBrush(Color.FromArgb(Styles.Transparency, Styles.FillColor)))
                {
                    e.Device.FillPolygon(myBrush, points);
                }

                var color = EditMode ? Styles.EditStrokeColor : Styles.StrokeColor;
                using (var p = new Pen(color, Styles.StrokeWidth) { DashStyle = Styles.DashStyle })
                {
                    e.Device.DrawPolygon(p, points);
                }

                // Nodes are rebuilt on every draw from the current Center and Radius, so a Hit
                // state set below lasts only until the next draw.
                RecalculateNodes(e);
                if (Nodes != null)
                {
                    if (EditMode)
                    {
                        for (int i = 0; i < Nodes.Count; i++)
                        {
                            if (SelectedNodeIndex == i)
                            {
                                Nodes[i].State = ShapeNodeState.Hit;
                            }

                            Nodes[i].Draw(e.Device);
                        }
                    }
                    else
                    {
                        // Outside edit mode only the centre node is drawn.
                        Nodes[0].Draw(e.Device);
                    }

                    if (!string.IsNullOrEmpty(Label))
                    {
                        e.Device.DrawString(Label.Trim(), Layer.LabelFont, Brushes.Black, Nodes[0].Point.X, Nodes[0].Point.Y + 10);
                    }

                    if (EditMode)
                    {

                        // Radius 2500 gives "2.50 km", placed at the midpoint between the centre
                        // and the ring handle, 15 px higher.
                        e.Device.DrawString((Radius / 1000).ToString("f2") + " km", Layer.LabelFont, Brushes.Black, (Nodes[0].Point.X + Nodes[1].Point.X) / 2, (Nodes[0].Point.Y + Nodes[1].Point.Y) / 2 - 15);
                        using (Pen nodePen = new Pen(Color.Black) { DashStyle = DashStyle.Dash })
                        {
                            e.Device.DrawLine(nodePen, Nodes[0].Point, Nodes[1].Point);
                        }
                    }
                }
            }
        }

        public override string ToGeoJson(ProjectionInfo targetProjection)
        {
            double lon = Center.X;
            double lat = Center.Y;
            // The centre is reprojected only when the target differs. The radius goes out in
            // kilometres.
            if (!Layer.Projection.Equals(targetProjection))
            {
                // 需要反投影为WGS84
                var tempcoor = ALG.Instance.ReProjectCoordinate(Center, Layer.Projection, targetProjection);
                lon = tempcoor.X;
                lat = tempcoor.Y;
            }

            var geometry = new GeoCircle(lon, lat);
            var dic = new Dictionary<string, object> { { "radius", Radius / 1000} };
            var feature = new GeoFeature(geometry, dic);
            var collection = new GeoFeatureCollection(new[] { feature });
            return JsonConvert.SerializeObject(collection);
        }
        /// <summary>
        /// Styles, Layer and the Center instance are shared with the original, Nodes is a new
        /// list, and Coordinates is not carried over.
        /// </summary>
        public override ICanvasShape Copy()
        {
            return new CanvasCircle(new Coordinate(Center.X, Center.Y), Radius)
            {
                ClassificationId = ClassificationId,
                Layer = Layer,
                Label = Label,
                Key = Key,
                Hit = Hit,
                Editable = Editable,
                EditMode = EditMode,
                Nodes = new List<CanvasNode>(Nodes),
                SelectedNodeIndex = SelectedNodeIndex,
                Styles = Styles,
                Tag = Tag,
                TagId = TagId,
                Type = Type,
                Visible = Visible,

                Center = Center,
                PointNums = PointNums,
                Radius = Radius,
            };
        }

        /// <summary>
        /// The ring is rebuilt right away so that Coordinates and the extent used by Contains
        /// follow the new centre.
        /// </summary>
        public void ResetCenter(Coordinate center)
        {
            Center = center;
            RecalculateCoordinates();
        }

        public void ResetRadius(double radius)
        {
            Radius = radius;
            RecalculateCoordinates();
        }

        /// <summary>
        /// The ring is built in WGS84 so the radius is a ground distance, then projected to prj.
        /// Throws when both prj and Layer.Projection are null.
        /// </summary>
        public void RecalculateCoordinates(ProjectionInfo prj = null)
        {
            if (prj == null) prj = Layer.Projection;
            if (prj == null) throw new Exception("Projection info is null.");
            // Center is always read as being in Layer.Projection, whatever prj is.
            var center = ALG.Instance.ReProjectCoordinate(Center, Layer.Projection, ALG.Instance.Wgs84);
            var points = ALG.Instance.GetCirclePoints(center, Radius / 1000d, PointNums);
            // Existing vertices are discarded, so repeated calls never pile up rings.
            Coordinates.Clear();
            for (var i = 0; i < points.Count; i++)
            {
                Coordinates.Add(ALG.Instance.ReProjectCoordinate(points[i], ALG.Instance.Wgs84, prj));
            }

            // The extent is refreshed last so that it covers the new ring.
            RecalculateExtent();
        }

        public override void ReProjection(ProjectionInfo targetProjection)
        {
            // Center is held apart from the ring vertices, so it is converted here before the base
            // call handles the rest.
            Center = ALG.Instance.ReProjectCoordinate(Center, Layer.Projection, targetProjection);
            base.ReProjection(targetProjection);
        }

        protected override void RecalculateNodes(MapArgs e)
        {
            Nodes.Clear();
            // Map to pixel: x = (X - MinX) * Dx, and y is flipped as (MaxY - Y) * Dy. For example,
            // MinX 100, Dx 2 and X 110 give x 20.
            var point = new Point
            {
                X = Convert.ToInt32((Center.X - e.MinX) * e.Dx),
                Y = Convert.ToInt32((e.MaxY - Center.Y) * e.Dy)
            };

            Nodes.Add(new CanvasNode(point, EditMode ? ShapeNodeState.Edit : ShapeNodeState.Normal));
            var lineCenter = ALG.Instance.ReProjectCoordinate(Center, Layer.Projection, ALG.Instance.Wgs84);
            // The ring point for 90 becomes the second node, used as the radius handle and as the
            // end of the dashed line.
            var temp = ALG.Instance.GetCirclePoint(lineCenter, Radius / 1000d, 90);
            var temp2 = ALG.Instance.ReProjectCoordinate(temp, ALG.Instance.Wgs84, Layer.Projection);
            var linePoint = new Point
            {
                X = Convert.ToInt32((temp2.X - e.MinX) * e.Dx),
                Y = Convert.ToInt32((e.MaxY - temp2.Y) * e.Dy)
            };

            Nodes.Add(new CanvasNode(linePoint, EditMode ? ShapeNodeState.Edit : ShapeNodeState.Normal));
        }

        private Point[] ApproximatePoints(MapArgs e)
        {
            // One pixel point per ring vertex. With no vertices the array is empty and Draw skips
            // drawing.
            var points = new Point[Coordinates.Count];
            for (var i = 0; i < Coordinates.Count; i++)
            {
                points[i] = new Point
                {
                    X = Convert.ToInt32((Coordinates[i].X - e.MinX) * e.Dx),
                    Y = Convert.ToInt32((e.MaxY - Coordinates[i].Y) * e.Dy)
                };
            }

            return points;
        }
    }
}
