/*
 * Draws a single map coordinate either as a bitmap or as a styled ellipse, with an optional label.
 * Draw rebuilds the one screen node from the coordinate, and Contains reuses that node. Until the
 * point has been drawn once, Contains therefore returns false. Pixel offsets shift the image and
 * the label but not the node handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Controls.Canvas
{
    public class CanvasPoint : CanvasShape
    {
        public CanvasPoint(Coordinate coordinate, Bitmap image = null, int offsetX = 0, int offsetY = 0)
        {
            Coordinates = new List<Coordinate>() { coordinate };
            OffsetX = offsetX;
            OffsetY = offsetY;
            Image = image;
            Type = CanvasShapeType.Point;
            // The extent is computed at once, because this shape's only coordinate is set here.
            RecalculateExtent();
        }

        public Bitmap Image { get; set; }

        public int OffsetX { get; set; }

        public int OffsetY { get; set; }

        /// <summary>
        /// A body hit returns true with location -1. Only a hit on the node handle in edit mode
        /// sets location to 0.
        /// </summary>
        public override bool Contains(Point position, out int location)
        {
            location = -1;
            var ret = false;
            // Nodes is filled only by Draw through RecalculateNodes, so an undrawn point never
            // hits.
            if (Nodes.Count > 0)
            {
                Rectangle bound = new Rectangle(0, 0, 0, 0);
                if (Image != null)
                {
                    // The image is centred on the node, then shifted. A node at (50,40) with a
                    // 20x10 image and offset (5,0) gives the rectangle (45,35,20,10).
                    bound = new Rectangle(Nodes[0].Point.X - (Image.Width / 2) + OffsetX,
                                Nodes[0].Point.Y - (Image.Height / 2) + OffsetY,
                                Image.Width,
                                Image.Height);
                }
                else
                {
                    // Without an image, the hit box matches the drawn ellipse bounds: Styles.Size
                    // on each side of the node.
                    bound = new Rectangle(Nodes[0].Point.X - Styles.Size, Nodes[0].Point.Y - Styles.Size, 2 * Styles.Size, 2 * Styles.Size);
                }

                if (bound.Contains(position))
                {
                    ret = true;
                }

                if (!ret && EditMode)
                {
                    if (Nodes[0].GetBound().Contains(position))
                    {
                        ret = true;
                        location = 0;
                    }
                }
            }

            return ret;
        }

        public override void Draw(MapArgs e)
        {
            // Nodes are rebuilt first, because everything below reads Nodes[0].
            RecalculateNodes(e);
            if (Image != null)
            {
                e.Device.DrawImage(Image, Nodes[0].Point.X - (Image.Width / 2) + OffsetX, Nodes[0].Point.Y - (Image.Height / 2) + OffsetY);
            }
            else
            {
                var bounds = new Rectangle(Nodes[0].Point.X - Styles.Size, Nodes[0].Point.Y - Styles.Size, 2 * Styles.Size, 2 * Styles.Size);
                using (var myBrush = new SolidBrush(Styles.FillColor))
                {
                    e.Device.FillEllipse(myBrush, bounds);
                }

                var color = EditMode ? Styles.EditStrokeColor : Styles.StrokeColor;
                using (Pen p = new Pen(color, Styles.StrokeWidth))
                {
                    e.Device.DrawEllipse(p, bounds);
                }
            }

            if (EditMode)
            {
                // Any selected index marks the single node as Hit, since there is only one node.
                if (SelectedNodeIndex > -1)
                {
                    Nodes[0].State = ShapeNodeState.Hit;
                }

                Nodes[0].Draw(e.Device);
            }

            if (!string.IsNullOrEmpty(Label))
            {
                // The label sits 10 px below the node, shifted by the same offsets as the image.
                e.Device.DrawString(Label.Trim(), Layer.LabelFont, Brushes.Black, Nodes[0].Point.X + OffsetX, Nodes[0].Point.Y + 10 + OffsetY);
            }
        }

        public override string ToGeoJson(ProjectionInfo targetProjection)
        {
            // GeoJSON export is not supported for points.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The coordinate and the node list are copied; Image and Styles are shared.
        /// </summary>
        public override ICanvasShape Copy()
        {
            return new CanvasPoint(new Coordinate(Coordinates[0].X, Coordinates[0].Y), Image, OffsetX, OffsetY)
            {
                ClassificationId = ClassificationId,
                Layer = Layer,
                Label = Label,
                Key = Key,
                Image = Image,
                Hit = Hit,
                Editable = Editable,
                EditMode = EditMode,
                Nodes = new List<CanvasNode>(Nodes),
                OffsetX = OffsetX,
                OffsetY = OffsetY,
                SelectedNodeIndex = SelectedNodeIndex,
                Styles = Styles,
                Tag = Tag,
                TagId = TagId,
                Type = Type,
                Visible = Visible,
            };
        }

        protected override void RecalculateNodes(MapArgs e)
        {
            Nodes.Clear();
            var point = new Point
            {
                X = System.Convert.ToInt32((Coordinates[0].X - e.MinX) * e.Dx),
                Y = System.Convert.ToInt32((e.MaxY - Coordinates[0].Y) * e.Dy)
            };

            Nodes.Add(new CanvasNode(point, EditMode ? ShapeNodeState.Edit : ShapeNodeState.Normal));
        }
    }
}
