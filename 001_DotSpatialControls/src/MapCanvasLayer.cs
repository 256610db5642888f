using DotSpatial.Controls.Canvas;
using DotSpatial.Data;
using DotSpatial.Projections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DotSpatial.Controls
{
    /// <summary>
    /// Overlay layer of temporary shapes keyed by string. It holds no projection of its own and
    /// forwards Projection and ProjectionString to its map frame, so MapFrame must implement
    /// IReproject.
    /// </summary>
    public class MapCanvasLayer : IReproject
    {
        #region Fields
        /// <summary>
        /// Keys are unique. Adding a key already present throws from Dictionary.Add.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, ICanvasShape> shapes = null;
        private ICanvasShape editShape = null;
        private ICanvasShape hitShape = null;

        #endregion
        #region Properties

        /// <summary>
        /// 标签字体
        /// </summary>
        public Font LabelFont { get; set; } = new Font("Times New Roman", 10, FontStyle.Bold);

        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        public bool EllipsoidDraw { get; set; } = true;
        #endregion


        /// <param name="frame"></param>
        public MapCanvasLayer(IMapFrame frame)
        {
            this.MapFrame = frame;
            shapes = new Dictionary<string, ICanvasShape>();
        }
        //------------------------------------IReproject--------------------------
        ///<summary>
        /// Gets a boolean that is true if this class has been configured to reproject an underlying shapefile
        /// representation as the shapefile changes.
        /// </summary>
        public bool CanReproject
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the projection of this MapArgs class used when reprojecting shapefiles
        /// being drawn directly to this surface.
        /// </summary>
        public ProjectionInfo Projection
        {
            // Throws InvalidCastException if the map frame does not implement IReproject.
            get { return ((IReproject)MapFrame).Projection; }
            set { ((IReproject)MapFrame).Projection = value; }
        }

        /// <summary>
        /// Gets or sets the Proj4 string for this spatial reference
        /// </summary>
        public string ProjectionString
        {
            get { return ((IReproject)MapFrame).ProjectionString; }
            set { ((IReproject)MapFrame).ProjectionString = value; }
        }

        /// <summary>
        /// map frame
        /// </summary>
        public IMapFrame MapFrame { get; set; }

        /// <summary>
        /// ICanvasShape，值集合
        /// </summary>
        public IEnumerable<ICanvasShape> Shapes
        {
            get
            {
                // This is a live view of the dictionary values, so adding or removing shapes while
                // enumerating it throws.
                return shapes.Values;
            }
        }
        /// <summary>
        /// 当前编辑标识
        /// </summary>
        public ICanvasShape EditShape
        {
            // At most one shape is in edit mode at a time. The setter clears EditMode and the
            // selected node of the previous shape before it marks the new one.
            get { return editShape; }
            set
            {
                if (editShape != null)
                {
                    editShape.EditMode = false;
                    editShape.SelectedNodeIndex = -1;
                }

                editShape = value;
                if (editShape != null)
                {
                    editShape.EditMode = true;
                }
                // Refreshes on every assignment, including assigning null or the same shape.
                this.Refresh();
            }
        }
        /// <summary>
        /// 当前命中标识
        /// </summary>
        public ICanvasShape HitShape
        {
            get { return hitShape; }
            set
            {
                // Only the current hit shape carries Hit = true. Unlike EditShape, this setter
                // does not repaint.
                if (hitShape != null)
                {
                    hitShape.Hit = false;
                }
                hitShape = value;
                if (hitShape != null) hitShape.Hit = true;
            }
        }
        public Extent Extent
        {
            get
            {
                // Starts as an all-NaN extent, which counts as empty, so the first shape replaces
                // it rather than being merged with NaN. With no shapes the NaN extent is returned
                // unchanged.
                Extent result = new Extent(double.NaN, double.NaN, double.NaN, double.NaN);
                foreach (ICanvasShape shape in Shapes)
                {
                    if (result.IsEmpty())
                    {
                        // A copy of the first shape's Extent, so that growing it leaves the
                        // shape's own extent as it is.
                        result = new Extent(shape.Extent.MinX, shape.Extent.MinY, shape.Extent.MaxX, shape.Extent.MaxY);
                    }
                    else
                    {
                        result.ExpandToInclude(shape.Extent);
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// 添加shape
        /// </summary>
        /// <param name="key"></param>
        /// <param name="shape"></param>
        /// <param name="refresh"></param>
        public void AddShape(string key, ICanvasShape shape, bool refresh)
        {
            // Add runs first so a duplicate key throws before the shape's Key or Layer is changed.
            shapes.Add(key, shape);
            shape.Key = key;
            shape.Layer = this;
            // Circles are given their outline coordinates from centre and radius here, after Layer
            // has been set.
            if (shape.Type == CanvasShapeType.Cirlce)
            {
                ((CanvasCircle)shape).RecalculateCoordinates(null);
            }
            // A shape added in edit mode takes over editing, and the previous edit shape leaves
            // edit mode.
            if (shape.EditMode) EditShape = shape;
            if (refresh) Refresh();
        }
        /// <summary>
        /// 增加canvasShape
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="refresh"></param>
        /// <returns></returns>
        public string AddShape(ICanvasShape shape, bool refresh)
        {
            // Uses a fresh GUID so the key never collides with existing entries.
            string key = Guid.NewGuid().ToString();
            AddShape(key, shape, refresh);
            return key;
        }
        /// <summary>
        /// 替换ICanvasShape
        /// </summary>
        /// <param name="key"></param>
        /// <param name="shape"></param>
        /// <param name="refresh"></param>
        /// <returns></returns>
        public bool ReplaceShape(string key, ICanvasShape shape, bool refresh)
        {
            bool result = false;
            // An unknown key leaves the layer unchanged and returns false. The replaced shape
            // keeps its own Key and Layer values.
            if (shapes.ContainsKey(key))
            {
                shapes[key] = shape;
                shape.Key = key;
                result = true;
                shape.Layer = this;
                if (shape.Type == CanvasShapeType.Cirlce)
                {
                    ((CanvasCircle)shape).RecalculateCoordinates(null);
                }
                if (shape.EditMode) EditShape = shape;
                // The replaced shape no longer stays the edit or hit shape.
                else if (EditShape != null && EditShape.Key.Equals(key)) EditShape = null;
                if (HitShape != null && HitShape.Key.Equals(key) && HitShape != shape) HitShape = null;
                if (refresh) Refresh();
            }
            return result;
        }
        /// <summary>
        /// 移除ICanvasShape
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="refresh"></param>
        /// <returns></returns>
        public bool RemoveShape(ICanvasShape shape, bool refresh)
        {
            return RemoveShape(shape.Key, refresh);
        }
        /// <summary>
        /// 移除ICanvasShape
        /// </summary>
        /// <param name="key"></param>
        /// <param name="refresh"></param>
        /// <returns></returns>
        public bool RemoveShape(string key, bool refresh)
        {
            bool result = false;
            if (shapes.ContainsKey(key))
            {
                // The edit and hit shapes are released before removal, so neither points at a shape
                // that is no longer in the layer.
                if (EditShape != null && EditShape.Key.Equals(key))
                {
                    EditShape = null;
                }
                if (HitShape != null && HitShape.Key.Equals(key)) HitShape = null;
                result = shapes.Remove(key);
                if (refresh) Refresh();
            }
            return result;
        }
        /// <summary>
        /// 查找ICanvasShape
        /// </summary>
        /// <param name="key">主键</param>
        /// <returns></returns>
        public ICanvasShape Find(string key)
        {
            // Throws KeyNotFoundException for an unknown key instead of returning null.
            return shapes[key];
        }
        /// <summary>
        /// 根据classificationId+TagId ID查找shape
        /// </summary>
        /// <param name="classificationId"></param>
        /// <param name="tagId"></param>
        /// <returns></returns>
        public IEnumerable<ICanvasShape> Find(long classificationId, long tagId)
        {
            // Filtering is lazy and runs over the live dictionary each time the result is
            // enumerated.
            return shapes.Values.Where(s => s.ClassificationId.Equals(classificationId) && s.TagId.Equals(tagId));
        }
        /// <summary>
        /// 根据classificationId ID查找shape
        /// </summary>
        /// <param name="classificationId">分类ID</param>
        /// <returns></returns>
        public IEnumerable<ICanvasShape> Find(long classificationId)
        {
            return shapes.Values.Where(s => s.ClassificationId.Equals(classificationId));
        }
        /// <summary>
        /// 清空图层
        /// </summary>
        public void Clear()
        {
            // Clearing an already empty layer does nothing and does not repaint.
            if (shapes.Count > 0)
            {
                shapes.Clear();
                HitShape = null;
                EditShape = null;
                Refresh();
            }
        }
        /// <summary>
        /// 重投影图层
        /// </summary>
        /// <param name="targetProjection"></param>
        public void Reproject(ProjectionInfo targetProjection)
        {
            foreach (ICanvasShape shape in shapes.Values)
            {
                shape.ReProjection(targetProjection);
            }
        }
        /// <summary>
        /// 绘制ICanvasShape，面,圆,矩形
        /// </summary>
        /// <param name="e"></param>
        public void DrawRegions(MapArgs e)
        {
            // Draw order is regions, then polylines, then points, so points and lines stay on top
            // of filled areas. Only visible shapes whose extent meets the view are drawn.
            IEnumerable<ICanvasShape> regionShapes = shapes.Values.Where(s => s.Type.Equals(CanvasShapeType.Polygon) || s.Type.Equals(CanvasShapeType.Cirlce) || s.Type.Equals(CanvasShapeType.Rectangle));
            foreach (ICanvasShape regionShape in regionShapes)
            {
                if (regionShape.Visible && e.GeographicExtents.Intersects(regionShape.Extent)) regionShape.Draw(e);
            }

            IEnumerable<ICanvasShape> polyLineShapes = shapes.Values.Where(s => s.Type.Equals(CanvasShapeType.PolyLine));
            foreach (ICanvasShape polyLineShape in polyLineShapes)
            {
                if (polyLineShape.Visible && e.GeographicExtents.Intersects(polyLineShape.Extent)) polyLineShape.Draw(e);
            }

            IEnumerable<ICanvasShape> pointShapes = shapes.Values.Where(s => s.Type.Equals(CanvasShapeType.Point));
            foreach (ICanvasShape pointShape in pointShapes)
            {
                if (pointShape.Visible && e.GeographicExtents.Intersects(pointShape.Extent)) pointShape.Draw(e);
            }

        }
        public void Refresh()
        {
            // Invalidate only queues a repaint. With no parent control nothing is drawn.
            if (MapFrame.Parent != null)
                MapFrame.Parent.Invalidate();
        }
    }
}
