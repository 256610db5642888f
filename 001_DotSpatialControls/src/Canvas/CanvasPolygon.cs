/*
 * Represents a closed polygon on the map canvas. It is stored as map coordinates and turned into
 * pixel nodes each time it is drawn. Draw first calls RecalculateNodes to rebuild Nodes for the
 * current view, then fills and outlines the shape and, in edit mode, draws vertex and midpoint
 * insert handles. Contains tests against those same pixel nodes, so it reflects the last draw.
 * ResetCoordinate keeps the first and last coordinates equal and refreshes Extent, which Contains
 * uses as a quick filter. ToGeoJson writes the ring, reprojected if needed, as a one-feature
 * GeoJSON FeatureCollection.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Projections;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using Newtonsoft.Json;

namespace DotSpatial.Controls.Canvas
{
    public class CanvasPolygon : CanvasShape
    {
        public CanvasPolygon(List<Coordinate> coordinates)
        {
            Coordinates = coordinates;
            Type = CanvasShapeType.Polygon;
            // Contains reads Extent for its quick rejection, so Extent must exist from the start.
            // The list is kept by reference, so later changes the caller makes to it change this
            // shape.
            RecalculateExtent();
        }

        /// <summary>
        /// Tests in order: vertex handles (location 1), then midpoint insert handles (location 2),
        /// both only in edit mode, then the polygon body (location 0). The first match wins, so a
        /// point over a vertex inside the polygon reports 1.
        /// </summary>
        public override bool Contains(Point position, out int location)
        {
            location = -1;
            bool isContain = false;
            // The pixel is turned into map units for the body test, while the handle tests stay in
            // pixels.
            Coordinate coord = Layer.MapFrame.PixelToProj(position);
            if (EditMode)
            {
                foreach (CanvasNode node in Nodes)
                {
                    if (node.GetBound().Contains(position))
                    {
                        isContain = true;
                        location = 1;
                        break;
                    }
                }

                if (!isContain)
                {
                    for (int ix = 0; ix < Nodes.Count; ix++)
                    {
                        // The last node has no successor, so there is no insert handle after it.
                        // Handles sit only between index i and i+1.
                        if (ix < Nodes.Count - 1)
                        {
                            // Integer midpoint of two consecutive nodes. For example, nodes (0,0)
                            // and (21,10) give (10,5), and the 10-by-10 box then covers x 5 to 14
                            // and y 0 to 9.
                            int cx = (Nodes[ix].Point.X + Nodes[ix + 1].Point.X) / 2;
                            int cy = (Nodes[ix].Point.Y + Nodes[ix + 1].Point.Y) / 2;
                            Rectangle insertRect = new Rectangle(cx - 5, cy - 5, 10, 10);
                            if (insertRect.Contains(position))
                            {
                                isContain = true;
                                location = 2;
                                break;
                            }
                        }
                    }
                }
            }

            // The bounding box is a cheap check before the full polygon test. location becomes 0
            // whenever the box check passes; the returned bool carries the polygon test's answer.
            if (!isContain && Extent.Contains(coord))
            {
                isContain = ALG.Instance.PointInPolygon(Coordinates.ToArray(), coord);
                location = 0;
            }

            return isContain;
        }

        /// <summary>
        /// RecalculateNodes must run first: it rebuilds Nodes in pixels for this view, and both the
        /// drawing below and later Contains calls rely on them.
        /// </summary>
        public override void Draw(MapArgs e)
        {
            RecalculateNodes(e);
            // Two or fewer nodes enclose no area, so nothing is drawn, not even the label.
            if (Nodes?.Count > 2)
            {
                Point[] nodesArray = Nodes.Select(n => n.Point).ToArray();
                // The fill's alpha comes from Styles.Transparency and replaces whatever alpha
                // FillColor carries.
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(Styles.Transparency, Styles.FillColor)))
                {
                    e.Device.FillPolygon(brush, nodesArray);
                }
                using (Pen pen = new Pen(EditMode ? Styles.EditStrokeColor : Styles.StrokeColor, Styles.StrokeWidth) { DashStyle = Styles.DashStyle })
                {
                    e.Device.DrawPolygon(pen, nodesArray);
                }

                for (int i = 0; i < Nodes.Count; i++)
                {
                    // States set here last only for this draw, because RecalculateNodes recreates
                    // every node as Edit or Normal on the next draw.
                    if (EditMode)
                    {
                        //first point or last point.
                        if (SelectedNodeIndex == 0 || SelectedNodeIndex == Nodes.Count - 1)
                        {
                            //always show these two points.
                            Nodes[0].State = ShapeNodeState.Hit;
                            Nodes[Nodes.Count - 1].State = ShapeNodeState.Hit;
                        }
                        else if (SelectedNodeIndex == i)
                        {
                            Nodes[i].State = ShapeNodeState.Hit;
                        }

                        Nodes[i].Draw(e.Device);

                        if (i < Nodes.Count - 1)
                        {
                            // The same integer midpoint that Contains tests, so the drawn insert
                            // handle and its hit box stay in step.
                            int cx = (Nodes[i].Point.X + Nodes[i + 1].Point.X) / 2;
                            int cy = (Nodes[i].Point.Y + Nodes[i + 1].Point.Y) / 2;
                            CanvasNode cn = new CanvasNode(new Point(cx, cy), ShapeNodeState.Insert);
                            cn.Draw(e.Device);
                        }
                    }
                    else
                    {
                        Nodes[i].Draw(e.Device);
                    }
                }

                //draw label
                if (!string.IsNullOrEmpty(Label))
                {
                    // The label is placed at the point ALG.Instance.CenterOfGravityPoint gives for
                    // the pixel nodes. It is trimmed and drawn in black with the layer's label
                    // font.
                    Point loc = ALG.Instance.CenterOfGravityPoint(nodesArray);
                    e.Device.DrawString(Label.Trim(), Layer.LabelFont, Brushes.Black, loc);
                }
            }
        }

        public override string ToGeoJson(ProjectionInfo targetProjection)
        {
            // Reprojection goes into a local array only; unlike ReProjection, this method does not
            // reassign the shape's Coordinates.
            Coordinate[] newCoordinates = Coordinates.ToArray();
            if (!Layer.Projection.Equals(targetProjection))
            {
                //we should project it.
                newCoordinates = ALG.Instance.ReProjectCoordinates(Coordinates, Layer.Projection,
                    targetProjection).ToArray();
            } 
            // Builds one Feature whose Polygon geometry is a single ring of [x, y] pairs in
            // coordinate order.
            GeoPolygon polygon = new GeoPolygon(newCoordinates);
            GeoFeature feature = new GeoFeature(polygon);
            GeoFeatureCollection fc = new GeoFeatureCollection(new GeoFeature[] {feature});
            // Properties are left out of the output when empty, because of
            // ShouldSerializeproperties.
            return JsonConvert.SerializeObject(fc);
        }

        /// <summary>
        /// Coordinates are deep copied and Nodes is a new list, but Styles and Layer are shared
        /// with the source shape.
        /// </summary>
        public override ICanvasShape Copy()
        {
            List<Coordinate> newCoordinates = new List<Coordinate>();
            foreach (Coordinate coordinate in Coordinates)
            {
                // Only X and Y are carried over, so any Z value of the source coordinate is not
                // copied.
                newCoordinates.Add(new Coordinate(coordinate.X, coordinate.Y));
            }
            return new CanvasPolygon(newCoordinates)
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
                Visible = Visible
            };
        }

        /// <summary>
        /// Moves one vertex. Index 0 and the last index are the same point of the closed ring, so
        /// either one updates both: with 5 coordinates, index 4 sets [0] and [4]. An index out of
        /// range changes no coordinate, but Extent is still recalculated.
        /// </summary>
        public void ResetCoordinate(int index, Coordinate coordinate)
        {
            if (Coordinates != null)
            {
                if (index > -1 && index < Coordinates.Count)
                {
                    if (index == 0 || index == Coordinates.Count - 1)
                    {
                        Coordinates[0] = coordinate;
                        Coordinates[Coordinates.Count - 1] = coordinate;
                    }
                    else
                    {
                        Coordinates[index] = coordinate;
                    }
                }
                RecalculateExtent();
            }
        }

        /// <summary>
        /// Map units become pixels here. X grows from MinX, and Y is measured down from MaxY
        /// because screen Y runs downward. With MinX 100, MaxY 50 and Dx and Dy both 2, the
        /// coordinate (110, 40) becomes (20, 20).
        /// </summary>
        protected override void RecalculateNodes(MapArgs e)
        {
            Nodes.Clear();
            Point[] points = new Point[Coordinates.Count];
            for (int i = 0; i < Coordinates.Count; i++)
            {
                points[i] = new Point()
                {
                    X = Convert.ToInt32((Coordinates[i].X - e.MinX) * e.Dx),
                    Y = Convert.ToInt32((e.MaxY - Coordinates[i].Y) * e.Dy)
                };
                Nodes.Add(new CanvasNode(points[i], EditMode ? ShapeNodeState.Edit : ShapeNodeState.Normal));
            }
        }
    }
}
