using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Controls
{
    /// <summary>
    /// Gets the tolerant and strict selection ranges.
    /// </summary>
    public delegate void SelectionChangeEventHandler(ShapeRange tolerant, ShapeRange strict);
    public delegate void ShapeChangedHandler(DotSpatial.Controls.Canvas.ICanvasShape shape);
    /// <summary>
    /// Gets the shape selected before and after a change; either can be null.
    /// </summary>
    public delegate void ShapeSelectionChangedHandler(DotSpatial.Controls.Canvas.ICanvasShape oldShape, DotSpatial.Controls.Canvas.ICanvasShape newShape);

    /// <summary>
    /// A map control: it shows its MapFrame's view, draws the canvas layer's shapes and hands the
    /// mouse and key events and the drawing to its active map functions.
    /// </summary>
    public class Map : UserControl, IMap
    {
        private readonly MapFrame _mapFrame;
        private readonly MapFunctionCanvas _canvasFunction;
        private FunctionMode _functionMode;

        /// <summary>
        /// Shows the world in WGS 84 longitude and latitude.
        /// </summary>
        public Map()
        {
            _mapFrame = new MapFrame(this, new Extent(-180, -90, 180, 90));
            _canvasFunction = new MapFunctionCanvas(this);
            MapFunctions.Add(_canvasFunction);
            BackColor = Color.White;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public IMapFrame MapFrame => _mapFrame;

        public bool IsBusy { get; set; }

        public ProjectionInfo Projection => _mapFrame.Projection;

        /// <summary>
        /// The map functions, its MapFunctionCanvas first. ActivateMapFunction adds one that is
        /// not here yet.
        /// </summary>
        public List<MapFunction> MapFunctions { get; } = new List<MapFunction>();

        /// <summary>
        /// Canvas while the MapFunctionCanvas is active; setting Canvas activates it.
        /// </summary>
        public FunctionMode FunctionMode
        {
            get { return _functionMode; }
            set
            {
                if (value == FunctionMode.Canvas) ActivateMapFunction(_canvasFunction);
                else _functionMode = value;
            }
        }

        /// <summary>
        /// Activates the function, first deactivating the active ones that share a YieldStyles
        /// flag with it.
        /// </summary>
        public void ActivateMapFunction(MapFunction function)
        {
            if (!MapFunctions.Contains(function)) MapFunctions.Add(function);
            foreach (MapFunction other in MapFunctions.Where(f => f != function && f.Enabled && (f.YieldStyle & function.YieldStyle) != 0).ToList())
            {
                other.Deactivate();
            }
            function.Activate();
            _functionMode = function == _canvasFunction ? FunctionMode.Canvas : FunctionMode.None;
        }

        public Coordinate PixelToProj(Point position)
        {
            return _mapFrame.PixelToProj(position);
        }

        public Point ProjToPixel(Coordinate location)
        {
            return _mapFrame.ProjToPixel(location);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // While panning, the picture is drawn moved with the mouse.
            e.Graphics.TranslateTransform(-_mapFrame.View.X, -_mapFrame.View.Y);
            _mapFrame.CanvasLayer.DrawRegions(_mapFrame.GetMapArgs(e.Graphics));
            e.Graphics.ResetTransform();
            var drawArgs = new MapDrawArgs(e.Graphics);
            foreach (MapFunction function in ActiveFunctions()) function.Draw(drawArgs);
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Focus brings the key events to the map functions.
            Focus();
            Send(e, (function, args) => function.DoMouseDown(args));
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Send(e, (function, args) => function.DoMouseMove(args));
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Send(e, (function, args) => function.DoMouseUp(args));
            base.OnMouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            Send(e, (function, args) => function.DoMouseDoubleClick(args));
            base.OnMouseDoubleClick(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            foreach (MapFunction function in ActiveFunctions()) function.DoKeyUp(e);
            base.OnKeyUp(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (MapFunction function in MapFunctions) function.Unload();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The functions active when an event comes: one activated while it is handled waits for
        /// the next event.
        /// </summary>
        private List<MapFunction> ActiveFunctions()
        {
            return MapFunctions.Where(f => f.Enabled).ToList();
        }

        private void Send(MouseEventArgs e, Action<MapFunction, GeoMouseArgs> handle)
        {
            var args = new GeoMouseArgs(e, this);
            foreach (MapFunction function in ActiveFunctions())
            {
                handle(function, args);
                if (args.Handled) break;
            }
        }
    }
}
