/*
 * Places a point on the map. A left press shows a marker under the pointer, and moves while the
 * button is held drag the marker. The release adds an editable CanvasPoint at the release location
 * to the canvas layer. The map then switches to Canvas mode, where the new point is the edit
 * shape, and Drawed reports it.
 */
using DotSpatial.Controls.Canvas;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DotSpatial.Controls
{
    /// <summary>
    /// 填充点
    /// </summary>
    public class MapFunctionDrawPoint : MapFunction
    {
        #region Private Variables
        /// <summary>
        /// 当前点的位置
        /// </summary>
        private Point _point;

        private Coordinate _coordinate;

        private bool _isDrawing;

        public int ClassificationId { get; set; } = 0;

        #endregion


        #region Constructors

        public MapFunctionDrawPoint(IMap inMap)
            : base(inMap)
        {
            YieldStyle = YieldStyles.LeftButton | YieldStyles.Keyboard;
            Name = "DrawPoint";
        }
        #endregion

        #region events
        /// <summary>
        /// Occurs after a point has been drawn
        /// </summary>
        public event ShapeHandler Drawed;

        #endregion


        /// <summary>
        /// Occur while the Function is enabling
        /// </summary>
        protected override void OnActivate()
        {
            try
            {
                // The cursor is built from embedded image bytes; if that fails, the cross cursor
                // is used.
                System.IO.MemoryStream imageStream = new System.IO.MemoryStream(Images.cursorSelect);
                Map.Cursor = new System.Windows.Forms.Cursor(imageStream);
            }
            catch
            {
                Map.Cursor = Cursors.Cross;
            }
            // Clearing _point hides any marker left from an earlier use.
            _coordinate = null;
            _point = Point.Empty;
            base.OnActivate();
        }

        /// <summary>
        /// Occur while the Function is disabling
        /// </summary>
        protected override void OnDeactivate()
        {
            Map.Invalidate();
            base.OnDeactivate();
        }
        /// <param name="e"></param>
        protected override void OnDraw(MapDrawArgs e)
        {

            if (!_point.IsEmpty)
            {
                // With a button image set, the POI20 image is drawn with its bottom edge centered
                // on the point; for example, a 20 by 20 image at (100,100) is drawn from (90,80).
                // Otherwise a 4 px red circle is drawn around the point.
                if (ButtonImage != null)
                {
                    e.Graphics.DrawImage(Images.POI20, _point.X - Images.POI20.Width / 2, _point.Y - Images.POI20.Height);
                }
                else
                {
                    e.Graphics.DrawEllipse(Pens.Red, _point.X - 2, _point.Y - 2, 4, 4);
                }
            }

            base.OnDraw(e);
        }
        /// <param name="e"></param>
        protected override void OnMouseMove(GeoMouseArgs e)
        {
            if (_isDrawing)
            {
                _point = e.Location;
                Map.Invalidate();
            }
            base.OnMouseMove(e);
        }
        /// <param name="e"></param>
        protected override void OnMouseDown(GeoMouseArgs e)
        {
            if (Map == null) Map = e.Map;
            if (e.Button == MouseButtons.Left)
            {
                _isDrawing = true;
                // IsBusy is set on press and cleared on release.
                Map.IsBusy = true;
                _point = e.Location;
                Map.Invalidate();
            }
            base.OnMouseDown(e);
        }

        /// <param name="e"></param>
        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (Map == null) Map = e.Map;
            if (e.Button == MouseButtons.Left)
            {
                _isDrawing = false;
                // The point is taken from the release location, not the press, so dragging before
                // the release moves where it lands.
                _coordinate = e.GeographicLocation;
                _point = e.Location;

                ICanvasShape canvasShape = new CanvasPoint(_coordinate,null, 0, 0)
                {
                    Editable = true,
                    EditMode = true,
                    ClassificationId = ClassificationId
                };
                // Because EditMode is set, AddShape also makes the point the layer's edit shape
                // and refreshes the map.
                Map.MapFrame.CanvasLayer.AddShape(canvasShape, true);
                Map.IsBusy = false;
                if (Map.FunctionMode != FunctionMode.Canvas) Map.FunctionMode = FunctionMode.Canvas;
                Drawed?.Invoke(canvasShape);
            }
            // Runs on release of any mouse button, not only the left one.
            Map.Invalidate();
            base.OnMouseUp(e);
        }
    }
}
