/*
 * Drives map functions through a MapHost with simulated mouse and key input, and checks both the
 * resulting shapes and rendered pictures. The covered cases are drawing a point, circle and
 * polygon, editing a selected polygon with cursor feedback, and panning by dragging the empty map.
 * Before any pan, pixel (x, y) shows coordinate (x / 10, (200 − y) / 10); for example, (300, 50)
 * is (30, 15). Drawings are found by looking for red pixels near expected places.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Controls.Canvas;
using Xunit;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace Tests
{
    public class MapFunctionTests
    {
        /// <summary>
        /// Whether a red pixel lies in the area.
        /// </summary>
        private static bool RedIn(Bitmap picture, Rectangle area)
        {
            // The area must lie inside the bitmap, or GetPixel throws. A pixel counts as red when
            // R > 200 and both G and B are below 80.
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (picture.GetPixel(x, y).R > 200 && picture.GetPixel(x, y).G < 80 && picture.GetPixel(x, y).B < 80) return true;
            return false;
        }

        /// <summary>
        /// Checks a 5 × 5 square centred on p.
        /// </summary>
        private static bool RedNear(Bitmap picture, Point p) => RedIn(picture, new Rectangle(p.X - 2, p.Y - 2, 5, 5));

        [Fact]
        public void DrawPoint()
        {
            using (var host = new MapHost())
            {
                var function = new MapFunctionDrawPoint(host.Map);
                ICanvasShape drawn = null;
                function.Drawed += shape => drawn = shape;
                host.Map.ActivateMapFunction(function);
                // Activating a draw function leaves the function mode at None.
                Assert.Equal(FunctionMode.None, host.Map.FunctionMode);
                // One click finishes a point. The function then raises Drawed, puts the point in
                // edit mode as the layer's edit shape, switches the map to canvas mode and
                // disables itself.
                host.Click(new Point(300, 50));
                var point = Assert.IsType<CanvasPoint>(Assert.Single(host.Map.MapFrame.CanvasLayer.Shapes));
                Assert.Same(point, drawn);
                Assert.True(point.EditMode);
                Assert.Same(point, host.Map.MapFrame.CanvasLayer.EditShape);
                Assert.Equal(FunctionMode.Canvas, host.Map.FunctionMode);
                Assert.False(function.Enabled);
                Assert.Equal(new Coordinate(30, 15), point.Coordinates[0]);
                Assert.False(host.Map.IsBusy);
            }
        }

        [Fact]
        public void DrawCircle()
        {
            using (var host = new MapHost())
            {
                var function = new MapFunctionDrawCircle(host.Map);
                ICanvasShape drawn = null;
                function.Drawed += shape => drawn = shape;
                host.Map.ActivateMapFunction(function);
                // The centre is at (20, 10) and the rim at (25, 10); the radius is their distance
                // in metres.
                host.Down(new Point(200, 100));
                host.Move(new Point(250, 100));
                double radius = ALG.Instance.GetDist(new Coordinate(20, 10), new Coordinate(25, 10), ALG.Instance.Wgs84);
                using (Bitmap preview = host.Picture())
                {
                    // The ring passes north of the centre at the radius, and the radius in metres
                    // is written in red under the middle of the line.
                    Coordinate north = ALG.Instance.GetCirclePoint(new Coordinate(20, 10), radius / 1000, 0);
                    Assert.True(RedNear(preview, host.Map.ProjToPixel(north)));
                    // The ring lies 50 px from the centre, so (200, 80) is inside it, where
                    // nothing red is drawn.
                    Assert.False(RedNear(preview, new Point(200, 80)));
                    Assert.True(RedIn(preview, new Rectangle(252, 103, 48, 12)));
                }
                host.Up(new Point(250, 100));
                var circle = Assert.IsType<CanvasCircle>(Assert.Single(host.Map.MapFrame.CanvasLayer.Shapes));
                Assert.Same(circle, drawn);
                Assert.Equal(new Coordinate(20, 10), circle.Center);
                Assert.Equal(radius, circle.Radius);
                // On mouse up the ring holds 360 points, and point 90 lies at the radius from the
                // centre.
                Assert.Equal(360, circle.Coordinates.Count);
                Assert.False(host.Map.IsBusy);
                Assert.Equal(radius, ALG.Instance.GetDist(circle.Center, circle.Coordinates[90], ALG.Instance.Wgs84), 0);
                Assert.Equal(FunctionMode.Canvas, host.Map.FunctionMode);
            }
        }

        [Fact]
        public void DrawPolygon()
        {
            using (var host = new MapHost())
            {
                var function = new MapFunctionDrawPolygon(host.Map);
                ICanvasShape drawn = null;
                function.Drawed += shape => drawn = shape;
                host.Map.ActivateMapFunction(function);
                // A double click on the first corner closes nothing.
                host.DoubleClick(new Point(100, 150));
                Assert.Empty(host.Map.MapFrame.CanvasLayer.Shapes);
                // Corners at (30, 5) and (35, 18). The right click then drops the last of these,
                // so it is missing from the result.
                host.Click(new Point(300, 150));
                host.Click(new Point(350, 20));
                host.Click(new Point(350, 20), MouseButtons.Right);
                host.Move(new Point(300, 50));
                using (Bitmap growing = host.Picture())
                {
                    // The side's length is written in red above its middle, the area in red at
                    // the centre of the ring closed through the mouse.
                    Assert.True(RedIn(growing, new Rectangle(150, 133, 50, 14)));
                    Assert.True(RedIn(growing, new Rectangle(210, 100, 50, 16)));
                }
                // Nothing joins the layer until the drawing is finished.
                Assert.Empty(host.Map.MapFrame.CanvasLayer.Shapes);
                // The double click adds (30, 15) as the last corner and closes the ring back to
                // the first.
                host.DoubleClick(new Point(300, 50));
                var polygon = Assert.IsType<CanvasPolygon>(Assert.Single(host.Map.MapFrame.CanvasLayer.Shapes));
                Assert.Same(polygon, drawn);
                Assert.Equal(new[] { new Coordinate(10, 5), new Coordinate(30, 5), new Coordinate(30, 15), new Coordinate(10, 5) }, polygon.Coordinates);
                Assert.Equal(FunctionMode.Canvas, host.Map.FunctionMode);
            }
        }

        [Fact]
        public void EditShapes()
        {
            using (var host = new MapHost())
            {
                MapCanvasLayer layer = host.Map.MapFrame.CanvasLayer;
                var canvas = host.Map.MapFunctions.OfType<MapFunctionCanvas>().Single();
                var selections = new List<ICanvasShape>();
                int modified = 0, corners = 0;
                ICanvasShape removed = null;
                canvas.ShapeSelectionChanged += (oldShape, newShape) => selections.Add(newShape);
                canvas.ShapeModified += shape => { modified++; corners = shape.Coordinates.Count; };
                canvas.ShapeRemoved += shape => removed = shape;
                // Pixels (100, 150), (200, 150), (200, 50), (100, 50).
                var polygon = new CanvasPolygon(new List<Coordinate> { new Coordinate(10, 5), new Coordinate(20, 5), new Coordinate(20, 15), new Coordinate(10, 15), new Coordinate(10, 5) }) { Editable = true };
                // A hidden shape before it is passed over.
                layer.AddShape(new CanvasPoint(new Coordinate(35, 2)) { Visible = false }, false);
                layer.AddShape(polygon, false);
                // Canvas mode makes clicks, moves and keys go to the canvas function that raises
                // the events counted above.
                host.Map.FunctionMode = FunctionMode.Canvas;
                host.Map.Refresh();

                // Over the body the cursor changes even before selection.
                host.Move(new Point(150, 100));
                Cursor body = host.Map.Cursor;
                Assert.NotEqual(Cursors.Default, body);
                host.Click(new Point(150, 100));
                Assert.Equal(new[] { polygon }, selections);
                Assert.True(polygon.EditMode);
                host.Move(new Point(200, 150));
                Cursor vertex = host.Map.Cursor;
                host.Move(new Point(150, 150));
                Cursor insert = host.Map.Cursor;
                // Body, corner, side-middle and empty map each show a different cursor.
                Assert.Equal(4, new[] { body, vertex, insert, Cursors.Default }.Distinct().Count());
                host.Move(new Point(300, 100));
                Assert.Equal(Cursors.Default, host.Map.Cursor);

                // Dragging corner (200, 150) to (250, 180) moves (20, 5) to (25, 2) and raises one
                // modification.
                host.Drag(new Point(200, 150), new Point(250, 180));
                Assert.Equal(new Coordinate(25, 2), polygon.Coordinates[1]);
                Assert.Equal(1, modified);

                // The insert handle of the first side, now from (100, 150) to (250, 180).
                host.Click(new Point(175, 165));
                // The inserted corner turns the five-point closed ring into six points.
                Assert.Equal(6, polygon.Coordinates.Count);
                Assert.Equal(host.Map.PixelToProj(new Point(175, 165)), polygon.Coordinates[1]);
                // Delete now takes out the inserted corner, leaving five points, and counts as a
                // second modification.
                host.Key(Keys.Delete);
                Assert.Equal(new[] { new Coordinate(10, 5), new Coordinate(25, 2), new Coordinate(20, 15), new Coordinate(10, 15), new Coordinate(10, 5) }, polygon.Coordinates);
                Assert.Equal(2, modified);
                Assert.Equal(5, corners);

                host.Click(new Point(300, 100));
                // A click on empty map deselects, and the selection event reports null.
                Assert.Equal(new[] { polygon, null }, selections);
                Assert.False(polygon.EditMode);
                host.Click(new Point(150, 100));
                // Escape leaves the shape and clears the edit shape.
                host.Key(Keys.Escape);
                Assert.Null(layer.EditShape);
                host.Click(new Point(150, 100));
                // With the body selected and no corner picked, Delete removes the whole shape.
                host.Key(Keys.Delete);
                Assert.Same(polygon, removed);
                Assert.DoesNotContain(polygon, layer.Shapes);
            }
        }

        [Fact]
        public void PanByDraggingEmptyMap()
        {
            using (var host = new MapHost())
            {
                host.Map.MapFrame.CanvasLayer.AddShape(new CanvasPoint(new Coordinate(5, 5)) { Editable = true }, false);
                host.Map.FunctionMode = FunctionMode.Canvas;
                Coordinate grabbed = host.Map.PixelToProj(new Point(300, 100));
                host.Down(new Point(300, 100));
                // Moving in two steps by (15, 10) each; the view follows during the drag.
                host.Move(new Point(315, 110));
                host.Move(new Point(330, 120));
                using (Bitmap moved = host.Picture())
                {
                    // The point, at pixel (50, 150), is shown where the drag took it.
                    Assert.Equal(Color.White.ToArgb(), moved.GetPixel(50, 150).ToArgb());
                    Assert.NotEqual(Color.White.ToArgb(), moved.GetPixel(80, 170).ToArgb());
                }
                host.Up(new Point(330, 120));
                // After release, the coordinate grabbed at the start lies under the cursor, and
                // the view again matches the client rectangle.
                Assert.Equal(grabbed, host.Map.PixelToProj(new Point(330, 120)));
                Assert.Equal(new Point(80, 170), host.Map.ProjToPixel(new Coordinate(5, 5)));
                Assert.Equal(host.Map.ClientRectangle, host.Map.MapFrame.View);
            }
        }
    }
}
