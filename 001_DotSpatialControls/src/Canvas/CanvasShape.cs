using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DotSpatial.Data;
using DotSpatial.Projections;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Controls.Canvas
{
    /// <summary>
    /// Shared state and editing for canvas shapes. The coordinate lists are treated as closed
    /// rings.
    /// </summary>
    public abstract class CanvasShape : ICanvasShape
    {
        /// <summary>
        /// Gets or sets the globally unique key that is used to identify shape.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the shape label.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the shape type.
        /// </summary>
        public CanvasShapeType Type { get; set; }

        /// <summary>
        /// Gets or sets coordinate collection.
        /// </summary>
        public List<Coordinate> Coordinates { get; set; } = new List<Coordinate>();

        /// <summary>
        /// Gets spatial extent.
        /// </summary>
        public Extent Extent { get; private set; }

        /// <summary>
        /// Gets or sets the styles.
        /// </summary>
        public CanvasShapeStyles Styles { get; set; } = new CanvasShapeStyles();

        /// <summary>
        /// Gets or sets the classification id.
        /// </summary>
        public long ClassificationId { get; set; } = 0L;

        /// <summary>
        /// Gets or sets the tag id.
        /// </summary>
        public long TagId { get; set; }

        /// <summary>
        /// Gets or sets a useful object to attached it with shape.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Determine shape visible or not.
        /// </summary>
        public bool Visible { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the feature is editable.
        /// </summary>
        public bool Editable { get; set; } = false;

        /// <summary>
        /// Gets or sets edit mode.
        /// </summary>
        public bool EditMode { get; set; }

        /// <summary>
        /// Gets or sets the current feature is hit or not.
        /// </summary>
        public bool Hit { get; set; }

        /// <summary>
        /// -1 means no node is selected.
        /// </summary>
        public int SelectedNodeIndex { get; set; } = -1;

        public List<CanvasNode> Nodes { get; set; } = new List<CanvasNode>();

        public MapCanvasLayer Layer { get; set; }

        public abstract void Draw(MapArgs e);

        public abstract bool Contains(Point position, out int location);

        /// <summary>
        /// Indexes out of range are ignored. Setting the first or last point sets both, so the ring
        /// stays closed.
        /// </summary>
        public void UpdateCoordinate(int index, Coordinate coordinate)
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
                    RecalculateExtent();
                }
            }
        }

        /// <summary>
        /// Fails at 4 coordinates or fewer, because a closed triangle needs 4. Returns true only
        /// when a point was removed.
        /// </summary>
        public bool RemoveCoordinate(int index)
        {
            bool removed = false;
            if (Coordinates.Count > 4)
            {
                if (index > -1 && index < Coordinates.Count)
                {
                    // Removes the shared closing vertex and then closes the ring again. For
                    // example, A,B,C,D,A becomes B,C,D,B.
                    if (index == 0 || index == Coordinates.Count - 1)
                    {
                        Coordinates.RemoveAt(0);
                        Coordinates.RemoveAt(Coordinates.Count - 1);
                        Coordinates.Insert(0, Coordinates[Coordinates.Count - 1]);
                    }
                    else
                    {
                        Coordinates.RemoveAt(index);
                    }
                    removed = true;
                    SelectedNodeIndex = -1;
                    RecalculateExtent();
                }
            }
            return removed;
        }

        public abstract string ToGeoJson(ProjectionInfo targetProjection);

        public virtual void ReProjection(ProjectionInfo targetProjection)
        {
            // Layer must be set; its projection is taken as the source.
            Coordinates = ALG.Instance.ReProjectCoordinates(Coordinates, Layer.Projection, targetProjection);
            RecalculateExtent();
        }

        public virtual void ReProjection(ProjectionInfo sourceProjection, ProjectionInfo targetProjection)
        {
            Coordinates = ALG.Instance.ReProjectCoordinates(Coordinates, sourceProjection,
                targetProjection);
            RecalculateExtent();
        }

        /// <summary>
        /// Equality is by Key only. Key must be non-null when other is not null.
        /// </summary>
        public bool Equals(ICanvasShape other)
        {
            if (other == null) return false;
            return Key.Equals(other.Key);
        }

        public abstract ICanvasShape Copy();

        public override string ToString()
        {
            return $"key={Key}, tagid={TagId}, label={Label}, type={Type}, eidtMode={EditMode}";
        }

        public void Recover(ICanvasShape fromShape, bool refresh)
        {
            if (fromShape != null)
            {
                fromShape.ClassificationId = ClassificationId;
                fromShape.Visible = Visible;
                fromShape.Tag = Tag;
                fromShape.TagId = TagId;
                fromShape.EditMode = EditMode;
                fromShape.Editable = Editable;
                Layer.ReplaceShape(Key, fromShape, refresh);
            }
        }

        /// <summary>
        /// With no coordinates, the previous Extent is left as it was, and it may be null.
        /// </summary>
        protected virtual void RecalculateExtent()
        {
            if (Coordinates?.Count > 0)
            {
                double minx = Coordinates.Select(p => p.X).Min();
                double maxx = Coordinates.Select(p => p.X).Max();
                double miny = Coordinates.Select(p => p.Y).Min();
                double maxy = Coordinates.Select(p => p.Y).Max();
                Extent = new Extent(minx, miny, maxx, maxy);
            }
        }

        protected abstract void RecalculateNodes(MapArgs e);
    }
}
