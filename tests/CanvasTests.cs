/*
 * Exercises the map's canvas layer inside a MapHost. The tests cover keyed and classified lookup,
 * replacement and removal and their effect on the edit shape, and the layer extent. They also
 * cover drawing order and visibility filtering, reprojection of shapes and view as one step,
 * GeoJSON output, copy and recover, and ALG's distance, circle, area and point-in-polygon rules.
 * Coordinates start in the map's geographic system; WebMercator is the target used throughout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DotSpatial.Controls;
using DotSpatial.Controls.Canvas;
using DotSpatial.Data;
using DotSpatial.Projections;
using Newtonsoft.Json.Linq;
using Xunit;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace Tests
{
    public class CanvasTests
    {
        /// <summary>
        /// A sphere of 6378137 m with lat_ts 0, so k is 1; the last three tokens are ignored by the
        /// parser. At the equator 10° of longitude becomes 6378137 × 10 × π/180 ≈ 1113194.91 m, the
        /// value asserted below.
        /// </summary>
        private static readonly ProjectionInfo WebMercator = ProjectionInfo.FromProj4String("+proj=merc +a=6378137 +b=6378137 +lat_ts=0 +lon_0=0 +x_0=0 +y_0=0 +k=1 +units=m +nadgrids=@null +wktext +no_defs");

        /// <summary>
        /// A closed ring of five coordinates running counterclockwise from (x, y), with the last
        /// repeating the first.
        /// </summary>
        private static CanvasPolygon Square(double x, double y, double size)
        {
            return new CanvasPolygon(new List<Coordinate> { new Coordinate(x, y), new Coordinate(x + size, y), new Coordinate(x + size, y + size), new Coordinate(x, y + size), new Coordinate(x, y) });
        }

        /// <summary>
        /// Shapes that note when they are drawn.
        /// </summary>
        private sealed class DrawnPolygon : CanvasPolygon
        {
            private readonly List<ICanvasShape> _drawn;

            /// <summary>
            /// A unit square whose lower-left corner is at (x, 5).
            /// </summary>
            public DrawnPolygon(List<ICanvasShape> drawn, double x) : base(Square(x, 5, 1).Coordinates) { _drawn = drawn; }

            public override void Draw(MapArgs e) => _drawn.Add(this);
        }

        private sealed class DrawnPoint : CanvasPoint
        {
            private readonly List<ICanvasShape> _drawn;

            public DrawnPoint(List<ICanvasShape> drawn, double x) : base(new Coordinate(x, 5)) { _drawn = drawn; }

            public override void Draw(MapArgs e) => _drawn.Add(this);
        }

        private sealed class DrawnLine : CanvasPolyline
        {
            private readonly List<ICanvasShape> _drawn;

            public DrawnLine(List<ICanvasShape> drawn) : base(new List<Coordinate> { new Coordinate(1, 1), new Coordinate(2, 2) })
            {
                _drawn = drawn;
                // Computes the extent (1, 1)–(2, 2) from the two coordinates. The members that
                // throw below make any call to them during drawing raise an exception.
                RecalculateExtent();
            }

            public override void Draw(MapArgs e) => _drawn.Add(this);

            public override bool Contains(Point position, out int location) => throw new NotSupportedException();

            public override string ToGeoJson(ProjectionInfo targetProjection) => throw new NotSupportedException();

            public override ICanvasShape Copy() => throw new NotSupportedException();

            protected override void RecalculateNodes(MapArgs e) => throw new NotSupportedException();
        }

        [Fact]
        public void LayerAddReplaceRemoveFindAndClear()
        {
            using (var host = new MapHost())
            {
                MapCanvasLayer layer = host.Map.MapFrame.CanvasLayer;
                CanvasPolygon first = Square(0, 0, 1);
                // An explicit key is used as given, and the layer becomes the shape's owner.
                layer.AddShape("first", first, true);
                Assert.Same(layer, first.Layer);
                Assert.Same(first, layer.Find("first"));
                // A duplicate key throws and leaves the first shape in place.
                Assert.Throws<ArgumentException>(() => layer.AddShape("first", Square(1, 1, 1), false));
                Assert.Same(first, layer.Find("first"));
                CanvasPolygon second = Square(2, 2, 1);
                second.ClassificationId = 7;
                second.TagId = 3;
                // Without a key, the layer makes a GUID string, returns it and stores it on the
                // shape.
                string key = layer.AddShape(second, false);
                Assert.True(Guid.TryParse(key, out Guid _));
                Assert.Equal(key, second.Key);
                Assert.Equal(new[] { second }, layer.Find(7));
                // Lookup by classification alone, then by classification and tag; a tag that
                // matches nothing gives an empty result rather than an exception.
                Assert.Equal(new[] { second }, layer.Find(7, 3));
                Assert.Empty(layer.Find(7, 4));
                Assert.Throws<KeyNotFoundException>(() => layer.Find("missing"));

                CanvasPolygon replacement = Square(5, 5, 1);
                // A replacement already in edit mode becomes the layer's edit shape.
                replacement.EditMode = true;
                Assert.True(layer.ReplaceShape("first", replacement, false));
                Assert.False(layer.ReplaceShape("missing", Square(5, 5, 1), false));
                Assert.Same(replacement, layer.Find("first"));
                Assert.Same(replacement, layer.EditShape);
                // Replacing the edit shape with another clears EditShape and turns the old shape's
                // edit mode off.
                Assert.True(layer.ReplaceShape("first", first, false));
                Assert.Null(layer.EditShape);
                Assert.False(replacement.EditMode);
                layer.EditShape = first;
                // Removing the edit shape also clears EditShape, and a second removal by key finds
                // nothing and returns false.
                Assert.True(layer.RemoveShape(first, false));
                Assert.Null(layer.EditShape);
                Assert.False(layer.RemoveShape("first", false));

                layer.Clear();
                Assert.Empty(layer.Shapes);
            }
        }

        [Fact]
        public void LayerExtentLeavesTheShapesExtents()
        {
            using (var host = new MapHost())
            {
                MapCanvasLayer layer = host.Map.MapFrame.CanvasLayer;
                Assert.True(layer.Extent.IsEmpty());
                CanvasPolygon first = Square(0, 0, 1);
                layer.AddShape(first, false);
                // Squares (0, 0, 1) and (4, −2, 1) give a layer extent of (0, −2)–(5, 1). Each
                // shape keeps its own extent.
                layer.AddShape(Square(4, -2, 1), false);
                Extent extent = layer.Extent;
                Assert.Equal(new[] { 0.0, -2, 5, 1 }, new[] { extent.MinX, extent.MinY, extent.MaxX, extent.MaxY });
                Assert.Equal(new[] { 0.0, 0, 1, 1 }, new[] { first.Extent.MinX, first.Extent.MinY, first.Extent.MaxX, first.Extent.MaxY });
            }
        }

        [Fact]
        public void LayerDrawsRegionsThenLinesThenPointsThatAreVisibleInTheView()
        {
            using (var host = new MapHost())
            {
                MapCanvasLayer layer = host.Map.MapFrame.CanvasLayer;
                var drawn = new List<ICanvasShape>();
                var point = new DrawnPoint(drawn, 3);
                var line = new DrawnLine(drawn);
                var polygon = new DrawnPolygon(drawn, 1);
                layer.AddShape(point, false);
                // The point at x = 60 lies outside the view and the hidden polygon is invisible,
                // so neither is drawn.
                layer.AddShape(new DrawnPoint(drawn, 60), false);
                layer.AddShape(line, false);
                layer.AddShape(new DrawnPolygon(drawn, 2) { Visible = false }, false);
                layer.AddShape(polygon, false);
                // Rendering a picture triggers the drawing; only the recorded order is checked.
                host.Picture().Dispose();
                // Regions, then lines, then points, whatever order they were added in.
                Assert.Equal(new ICanvasShape[] { polygon, line, point }, drawn);
            }
        }

        [Fact]
        public void LayerReprojectsItsShapes()
        {
            using (var host = new MapHost())
            {
                MapCanvasLayer layer = host.Map.MapFrame.CanvasLayer;
                CanvasPolygon polygon = Square(0, 0, 10);
                var circle = new CanvasCircle(new Coordinate(10, 0), 1000);
                layer.AddShape(polygon, false);
                layer.AddShape(circle, false);
                // Builds the ring in the target system without reprojecting the circle. With
                // precision 0, the first ring point's easting rounds to the centre's 1113194.91.
                circle.RecalculateCoordinates(WebMercator);
                Assert.Equal(1113194.91, circle.Coordinates[0].X, 0);
                // Rebuilds the ring in the layer's own system before the real reprojection.
                circle.RecalculateCoordinates();
                layer.Reproject(WebMercator);
                // Corner (10, 0) moves to 1113194.91 east on the equator; the circle's centre and
                // the polygon's extent follow.
                Assert.Equal(1113194.91, polygon.Coordinates[1].X, 2);
                Assert.Equal(0, polygon.Coordinates[1].Y, 2);
                Assert.Equal(1113194.91, circle.Center.X, 2);
                Assert.Equal(1113194.91, polygon.Extent.MaxX, 2);
            }
        }

        [Fact]
        public void FrameReprojectsTheViewAndShapesOrNothing()
        {
            using (var host = new MapHost())
            {
                var frame = (MapFrame)host.Map.MapFrame;
                CanvasPolygon polygon = Square(0, 0, 1);
                frame.CanvasLayer.AddShape(polygon, false);
                frame.ViewExtents = new Extent(-180, -90, 180, 90);
                // Latitudes of ±90° have no Mercator northing, so reprojection throws. Shapes,
                // view and projection all stay as they were.
                Assert.ThrowsAny<Exception>(() => frame.Reproject(WebMercator));
                Assert.Equal(1, polygon.Coordinates[1].X);
                Assert.Equal(-180, frame.ViewExtents.MinX);
                Assert.True(frame.Projection.IsLatLon);

                frame.ViewExtents = new Extent(-40, -20, 40, 60);
                frame.Reproject(WebMercator);
                Assert.Equal(111319.49, polygon.Coordinates[1].X, 2);
                // −40° gives −40 × π/180 × 6378137 ≈ −4452779.63, and 60° gives R × ln tan(45° +
                // 30°) ≈ 8399737.89.
                Assert.Equal(-4452779.63, frame.ViewExtents.MinX, 2);
                Assert.Equal(8399737.89, frame.ViewExtents.MaxY, 2);
                Assert.Equal(WebMercator, frame.Projection);
            }
        }

        [Fact]
        public void GeoJsonOfPolygonAndCircle()
        {
            using (var host = new MapHost())
            {
                CanvasPolygon polygon = Square(0, 0, 10);
                var circle = new CanvasCircle(new Coordinate(10, 0), 2500);
                host.Map.MapFrame.CanvasLayer.AddShape(polygon, false);
                host.Map.MapFrame.CanvasLayer.AddShape(circle, false);

                // A collection with one feature; a polygon carries null properties. Index [0][2]
                // is the third corner of the outer ring, (10, 10).
                JObject json = JObject.Parse(polygon.ToGeoJson(host.Map.Projection));
                Assert.Equal("FeatureCollection", (string)json["type"]);
                JToken feature = Assert.Single(json["features"]);
                Assert.Equal("Feature", (string)feature["type"]);
                Assert.Null(feature["properties"]);
                Assert.Equal("Polygon", (string)feature["geometry"]["type"]);
                Assert.Equal(new[] { 10.0, 10 }, feature["geometry"]["coordinates"][0][2].ToObject<double[]>());
                json = JObject.Parse(polygon.ToGeoJson(WebMercator));
                Assert.Equal(1113194.91, (double)json["features"][0]["geometry"]["coordinates"][0][1][0], 2);
                // Writing GeoJSON in another system leaves the shape's own coordinates unchanged.
                Assert.Equal(new Coordinate(10, 0), polygon.Coordinates[1]);

                json = JObject.Parse(circle.ToGeoJson(host.Map.Projection));
                Assert.Equal("Point", (string)json["features"][0]["geometry"]["type"]);
                Assert.Equal(new[] { 10.0, 0 }, json["features"][0]["geometry"]["coordinates"].ToObject<double[]>());
                // A circle is written as its centre point, with a radius property of 2.5 for the
                // 2500 given.
                Assert.Equal(2.5, (double)json["features"][0]["properties"]["radius"]);
                json = JObject.Parse(circle.ToGeoJson(WebMercator));
                Assert.Equal(1113194.91, (double)json["features"][0]["geometry"]["coordinates"][0], 2);
            }
        }

        [Fact]
        public void CopyKeepsItsOwnCoordinatesAndRecoverPutsItBack()
        {
            using (var host = new MapHost())
            {
                CanvasPolygon polygon = Square(0, 0, 10);
                polygon.TagId = 4;
                string key = host.Map.MapFrame.CanvasLayer.AddShape(polygon, false);
                ICanvasShape copy = polygon.Copy();
                // The copy's coordinates are separate objects, so changing them leaves the
                // original alone; the key is shared.
                copy.Coordinates[1].X = 20;
                Assert.Equal(10, polygon.Coordinates[1].X);
                Assert.Equal(key, copy.Key);

                ICanvasShape changed = Square(1, 1, 1);
                // The changed shape takes the original's place in the layer under the same key,
                // and inherits its tag.
                polygon.Recover(changed, false);
                Assert.Same(changed, host.Map.MapFrame.CanvasLayer.Find(key));
                Assert.Equal(4, changed.TagId);
                Assert.Equal(key, changed.Key);
            }
        }

        [Fact]
        public void AlgRules()
        {
            ALG alg = ALG.Instance;
            ProjectionInfo wgs84 = alg.Wgs84;
            // One degree of the equator on the sphere of 6378.137 km, in metres.
            Assert.Equal(111319.4908, alg.GetDist(new Coordinate(0, 0), new Coordinate(1, 0), wgs84), 4);
            // Along the equator the Mercator easting of 111319.4908 m measures the same distance.
            Assert.Equal(111319.4908, alg.GetDist(new Coordinate(0, 0), new Coordinate(111319.4908, 0), WebMercator), 3);
            // With no projection the distance is planar: a 3-4-5 triangle gives 5.
            Assert.Equal(5, alg.GetDist(new Coordinate(0, 0), new Coordinate(3, 4), null));

            // The radius is given in kilometres, and each of the 36 ring points lies 100 000 m
            // from the centre.
            List<Coordinate> ring = alg.GetCirclePoints(new Coordinate(10, 50), 100, 36);
            Assert.Equal(36, ring.Count);
            Assert.All(ring, c => Assert.Equal(100000, alg.GetDist(new Coordinate(10, 50), c, wgs84), 0));
            // PointInCircle takes its radius in metres. A ring point lies within 100 001 m but not
            // within 99 999 m.
            Assert.True(alg.PointInCircle(new Coordinate(10, 50), 100001, ring[5], wgs84));
            Assert.False(alg.PointInCircle(new Coordinate(10, 50), 99999, ring[5], wgs84));

            var cell = new List<Coordinate> { new Coordinate(0, 0), new Coordinate(1, 0), new Coordinate(1, 1), new Coordinate(0, 1) };
            // A 1° × 1° cell at the equator covers about 12391 km². The open four-corner list is
            // not closed or changed by the call.
            Assert.Equal(12391, alg.GetArea(cell, wgs84) / 1e6, 0);
            Assert.Equal(4, cell.Count);

            Coordinate[] square = Square(0, 0, 10).Coordinates.ToArray();
            Assert.True(alg.PointInPolygon(square, new Coordinate(5, 5)));
            Assert.False(alg.PointInPolygon(square, new Coordinate(15, 5)));
            // A point on the edge x = 10 counts as outside.
            Assert.False(alg.PointInPolygon(square, new Coordinate(10, 5)));

            // The centre of gravity of the square's corners is its middle, (1, 1).
            Assert.Equal(new Point(1, 1), alg.CenterOfGravityPoint(new[] { new Point(0, 0), new Point(2, 0), new Point(2, 2), new Point(0, 2) }));
        }
    }
}
