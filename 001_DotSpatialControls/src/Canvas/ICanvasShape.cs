using System;
using System.Collections.Generic;
using DotSpatial.Data;
using DotSpatial.Projections;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Controls.Canvas
{
    /// <summary>
    /// Canvas shape type.
    /// </summary>
    public enum CanvasShapeType
    {
        /// <summary>
        /// PolyLine is set to 2, so Point is 0, Polygon 3, Cirlce 4 and Rectangle 5; changing the
        /// order changes stored values.
        /// </summary>
        Point,
        PolyLine = 2,
        Polygon,
        Cirlce,
        Rectangle
    }

    /// <summary>
    /// Map canvas shape interface.
    /// </summary>
    public interface ICanvasShape : IProjection, IEquatable<ICanvasShape>
    {
        /// <summary>
        /// Gets or sets the globally unique key used to identify the shape.
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// Gets or sets the shape label.
        /// </summary>
        string Label { get; set; }

        /// <summary>
        /// Gets canvas shape type.
        /// </summary>
        CanvasShapeType Type { get; }

        /// <summary>
        /// Gets coordinate collection.
        /// </summary>
        List<Coordinate> Coordinates { get; }

        /// <summary>
        /// Gets spatial extent.
        /// </summary>
        Extent Extent { get; }

        /// <summary>
        /// Gets or sets styles of the drawn object.
        /// </summary>
        CanvasShapeStyles Styles { get; set; }

        /// <summary>
        /// Gets or sets the classification id for shape.
        /// </summary>
        long ClassificationId { get; set; }

        /// <summary>
        /// Gets or sets the tag id.
        /// </summary>
        long TagId { get; set; }

        /// <summary>
        /// Gets or sets the object useful for users that can do special stuff with the shape.
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not this shape is visible.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not this shape is editable or not. Default value is false.
        /// </summary>
        bool Editable { get; set; }

        /// <summary>
        /// Gets or set edit mode for shape.
        /// </summary>
        bool EditMode { get; set; }

        /// <summary>
        /// Gets or sets if the shape is currently hit or not.
        /// </summary>
        bool Hit { get; set; }

        /// <summary>
        /// Gets or sets the current vertices were hit.
        /// </summary>
        int SelectedNodeIndex { get; set; }

        /// <summary>
        /// Gets or sets wrapper map vertice nodes.
        /// </summary>
        List<CanvasNode> Nodes { get; set; }

        /// <summary>
        /// Gets or sets the canvas layer.
        /// </summary>
        MapCanvasLayer Layer { get; set; }

        /// <summary>
        /// Draw current canvas shape on graphic device.
        /// </summary>
        /// <param name="e">Map arguments.</param>
        void Draw(MapArgs e);

        /// <summary>
        /// Determines whether the specified point is contained.
        /// </summary>
        /// <param name="position">Window position.</param>
        /// <param name="location">Marked which part the window location over or contains if it's over. -1: none, 0: body, 1: vertex, 2: insert node.</param>
        bool Contains(System.Drawing.Point position, out int location);

        /// <summary>
        /// Update coordinate at index.
        /// </summary>
        /// <param name="index">Coordinate index.</param>
        /// <param name="coordinate">Coordinate.</param>
        void UpdateCoordinate(int index, Coordinate coordinate);

        /// <summary>
        /// Remove coordinate from list at index.
        /// </summary>
        /// <param name="index">Coordinate index.</param>
        /// <returns>True: remove sucessfully.</returns>
        bool RemoveCoordinate(int index);

        /// <summary>
        /// Builds a GeoJSON FeatureCollection string in the target projection.
        /// </summary>
        string ToGeoJson(ProjectionInfo targetProjection);

        /// <summary>
        /// Makes a new shape with its own coordinate objects.
        /// </summary>
        ICanvasShape Copy();

        /// <summary>
        /// Copies state from this shape onto fromShape, then puts fromShape into the layer under
        /// this shape's Key.
        /// </summary>
        void Recover(ICanvasShape fromShape, bool refresh);
    }
}
