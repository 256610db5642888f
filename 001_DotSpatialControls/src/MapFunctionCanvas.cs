/*
 * Lets the user select and edit the shapes of the map frame's canvas layer with the mouse and
 * keyboard, and pans the map when the left button drags over empty space. Mouse moves hit-test the
 * layer's shapes to set its HitShape and the cursor. A left click then makes the hit shape the
 * layer's EditShape, deselects it, or inserts a vertex at a segment midpoint. A press on a node of
 * the edit shape sets nodePressing, and the next move turns it into nodeDragging. Each further
 * move then moves that node until the release raises ShapeModified. Delete removes the selected
 * vertex or the whole edit shape, and Escape deselects.
 */
using DotSpatial.Controls.Canvas;
using DotSpatial.Data;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DotSpatial.Controls
{
    public class MapFunctionCanvas : MapFunction
    {
        #region Private Variables
        /// <summary>
        /// Raised with the previous edit shape and the new one; the new one is null when a click
        /// deselects.
        /// </summary>
        public event ShapeSelectionChangedHandler ShapeSelectionChanged;

        public event ShapeSelectionChangedHandler ShapeUnSelected;

        /// <summary>
        /// Raised with the edit shape after a node drag ends on release, and after Delete removes
        /// one of its vertices.
        /// </summary>
        public event ShapeChangedHandler ShapeModified;

        /// <summary>
        /// Raised with the edit shape just before Delete takes it out of the layer.
        /// </summary>
        public event ShapeChangedHandler ShapeRemoved;

        /// <summary>
        /// Set by the first mouse move after a press on a node. While it is true, moves reposition
        /// that node instead of panning, and the release raises ShapeModified.
        /// </summary>
        private bool nodeDragging = false;
        /// <summary>
        /// True from a left press that lands on a node of the edit shape until the next left
        /// release that ends without panning.
        /// </summary>
        private bool nodePressing = false;
        #region Private variables

        /// <summary>
        /// Pixel where the left button went down. Point.Empty means no press is pending, so moves
        /// do not pan.
        /// </summary>
        private Point _dragStart;
        /// <summary>
        /// The map frame's View at the press. Each drag move offsets this rectangle rather than the
        /// current view, so offsets do not add up from move to move.
        /// </summary>
        private Rectangle _source;
        /// <summary>
        /// True once a move has panned the view. The release then ends the pan instead of treating
        /// the press as a click.
        /// </summary>
        private bool _isdragging;
        private bool _preventDrag;
        /// <summary>
        /// Keeps Map.IsBusy from being set again on every move of one drag; it is cleared when the
        /// pan ends.
        /// </summary>
        private bool _busyset;

        /// <summary>
        /// 图形图层
        /// </summary>
        private MapCanvasLayer canvasLayer = null;

        /// <summary>
        /// Built from embedded image bytes. OnMouseMove shows this one when Contains reports a hit
        /// other than 1 or 2, shows hitNodeCursor for 1 and shows hitMiddleNodeCursor for 2.
        /// </summary>
        private Cursor hitShapeCursor = new Cursor(new System.IO.MemoryStream(Images.cursorSelect));
        private Cursor hitNodeCursor = new Cursor(new System.IO.MemoryStream(Images.move));
        private Cursor hitMiddleNodeCursor = new Cursor(new System.IO.MemoryStream(Images.insert));
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Creates an new instance of MapFunctionCanvas.
        /// </summary>
        public MapFunctionCanvas(IMap inMap)
            : base(inMap)
        {
            Name = "Canvas";

            // The layer is read once here, and the mouse and key handlers below work on this
            // reference.
            canvasLayer = inMap.MapFrame.CanvasLayer;

            YieldStyle = YieldStyles.LeftButton | YieldStyles.Keyboard;
        }

        #endregion

        #region Methods

        protected override void OnActivate()
        {
            base.OnActivate();
        }
        protected override void OnDeactivate()
        {
            // Clearing EditShape takes the shape out of edit mode, resets its selected node and
            // refreshes the map, so no edit handles stay drawn after the tool is switched.
            Map.MapFrame.CanvasLayer.EditShape = null;
            Map.MapFrame.CanvasLayer.HitShape = null;
            base.OnDeactivate();
        }
        /// <param name="e"></param>
        protected override void OnMouseMove(GeoMouseArgs e)
        {
            try
            {
                #region is hit shape or node?
                // After a press on a node, hit-testing is skipped, so HitShape stays fixed for the
                // whole drag.
                if (nodePressing)
                {
                    nodeDragging = true;
                }
                else
                {
                    // Shapes are tested in the layer's enumeration order, and the first one whose
                    // Contains succeeds wins. Every miss before it clears HitShape and the cursor,
                    // so after the loop HitShape is that shape or null.
                    foreach (var shape in canvasLayer.Shapes)
                    {
                        if (!shape.Visible)
                        {
                            // A hidden or non-editable shape counts as a miss, and the shapes
                            // after it are still hit-tested.
                            canvasLayer.HitShape = null; Map.Cursor = Cursors.Default; continue;
                        }
                        if (!shape.Editable)
                        {
                            canvasLayer.HitShape = null; Map.Cursor = Cursors.Default; continue;
                        }

                        int nHit;
                        // nHit tells which part of the shape lies under the pointer and picks the
                        // cursor.
                        if (shape.Contains(e.Location, out nHit))
                        {
                            canvasLayer.HitShape = shape;

                            if (nHit == 1)
                            {
                                Map.Cursor = hitNodeCursor;
                            }
                            else if (nHit == 2)
                            {
                                Map.Cursor = hitMiddleNodeCursor;
                            }
                            else
                            {
                                Map.Cursor = hitShapeCursor;
                            }

                            break;
                        }
                        else
                        {
                            canvasLayer.HitShape = null;
                            Map.Cursor = Cursors.Default;
                        }
                    }
                }
                #endregion

                #region is dragging node?
                // A node drag takes priority over panning: the pan branch below is reached only
                // when no node is being dragged.
                if (nodeDragging)
                {
                    ICanvasShape editShape = canvasLayer.EditShape;
                    if (editShape != null && editShape.EditMode)
                    {
                        UpdateCoordinate(editShape, e.Location);
                    }
                }
                #endregion
                else
                {
                    #region map dragging?
                    if (e.Button == MouseButtons.Left)
                    {
                        // The pointer has not moved from the press point, so there is nothing to
                        // pan.
                        if (_dragStart == e.Location) return;
                        if (_dragStart != Point.Empty && !_preventDrag)
                        {
                            if (!_busyset)
                            {
                                Map.IsBusy = true;
                                _busyset = true;
                            }

                            _isdragging = true;
                            e.Map.MapFrame.IsPanning = true;
                            // Offset of the press point from the cursor. For example, a press at
                            // (100,100) with the cursor at (130,90) gives (-30,10), so the view
                            // moves 30 px left and 10 px down from _source and the map follows the
                            // cursor.
                            Point newDragStart = new Point(_dragStart.X - e.X, _dragStart.Y - e.Y);
                            if (!newDragStart.Equals(new Point(0, 0)))
                            {
                                e.Map.MapFrame.View = new Rectangle(_source.X + newDragStart.X, _source.Y + newDragStart.Y, _source.Width, _source.Height);
                            }
                            Map.Invalidate();
                            // Rendering is cancelled while the view moves; the release calls
                            // ResetExtents for the final view.
                            Map.MapFrame.CancelRendering();
                        }
                    }
                    #endregion
                }
            }
            catch (Exception) { }
            base.OnMouseMove(e);
        }

        /// <param name="e"></param>
        protected override void OnMouseDown(GeoMouseArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    #region is hit node?

                    // A press on a node of the current edit shape selects that node and arms a
                    // node drag. Presses elsewhere only prepare a possible pan.
                    ICanvasShape editShape = canvasLayer.EditShape;
                    if (editShape != null)
                    {
                        int nodeItemSelectedIndex = CanHitNode(editShape, e.Location);
                        if (nodeItemSelectedIndex > -1)
                        {
                            // The map is invalidated only when the selected node actually changes.
                            if (editShape.SelectedNodeIndex != nodeItemSelectedIndex)
                            {
                                editShape.SelectedNodeIndex = nodeItemSelectedIndex;
                                Map.Invalidate();
                            }
                            nodePressing = true;
                        }
                    }

                    // Reset on every left press, so a node drag starts only with a move that
                    // follows this press.
                    nodeDragging = false;
                    #endregion
                }
                catch (Exception) { }

                #region do drag map start?
                // The drag start is recorded even on a node press. OnMouseMove still drags the
                // node, because it checks nodeDragging before panning.
                if (!_preventDrag)
                {
                    _isdragging = false;
                    _dragStart = e.Location;
                    _source = e.Map.MapFrame.View;
                }
                #endregion
            }
            base.OnMouseDown(e);
        }
        /// <param name="e"></param>
        protected override void OnMouseUp(GeoMouseArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    #region not drag mouse?
                    // A release that did not pan is either a click or the end of a node drag.
                    if (!_isdragging)
                    {
                        #region node dragging judgement
                        if (nodeDragging)
                        {
                            ICanvasShape editShape = canvasLayer.EditShape;

                            if (editShape != null && editShape.EditMode)
                            {
                                nodeDragging = false;

                                // Handlers see the coordinates as the last move left them.
                                ShapeModified?.Invoke(editShape);
                            }
                        }
                        #endregion
                        #region node dragging not judgement
                        else
                        {
                            // The HitShape set by the last mouse move decides what the click
                            // selects.
                            ICanvasShape hitShape = canvasLayer.HitShape;

                            if (hitShape != null)
                            {
                                ICanvasShape editShape = canvasLayer.EditShape;


                                // Clicking the shape already being edited either inserts a vertex
                                // at a segment midpoint or, when no node is under the pointer,
                                // deselects it.
                                if (hitShape.Equals(editShape))
                                {
                                    if (hitShape.Type == CanvasShapeType.Polygon || hitShape.Type == CanvasShapeType.PolyLine)
                                    {
                                        #region polygon or polyline
                                        Tuple<CanvasNode, int> insertItem = GetInsertLocation(hitShape, e.Location);

                                        if (insertItem != null)
                                        {
                                            #region insert node
                                            // The midpoint is converted from pixels back to map
                                            // coordinates and inserted after the first vertex of
                                            // its segment, then selected so it can be dragged at
                                            // once. For example, Item2 = 2 puts the new vertex at
                                            // index 3, between the old vertices 2 and 3.
                                            Coordinate insertCoordinate = Map.PixelToProj(insertItem.Item1.Point);

                                            hitShape.Coordinates.Insert(insertItem.Item2 + 1, insertCoordinate);
                                            hitShape.SelectedNodeIndex = insertItem.Item2 + 1;

                                            Map.Invalidate();
                                            #endregion
                                        }
                                        else
                                        {
                                            if (CanHitNode(editShape, e.Location) < 0)
                                            {
                                                ICanvasShape preEditShape = canvasLayer.EditShape;
                                                canvasLayer.EditShape = null;
                                                ShapeSelectionChanged?.Invoke(preEditShape, null);
                                            }
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        if (CanHitNode(editShape, e.Location) < 0)
                                        {
                                            ICanvasShape preEditShape = canvasLayer.EditShape;
                                            canvasLayer.EditShape = null;
                                            ShapeSelectionChanged?.Invoke(preEditShape, null);
                                        }
                                    }
                                }
                                else
                                {
                                    // A different shape was clicked, so it becomes the edit shape
                                    // and the event reports the switch.
                                    ICanvasShape preEditShape = canvasLayer.EditShape;
                                    canvasLayer.EditShape = hitShape;
                                    ShapeSelectionChanged?.Invoke(preEditShape, hitShape);
                                }
                            }
                            else
                            {
                                // Nothing was hit. Here the event fires before EditShape is
                                // cleared, so handlers still see the old shape as the layer's edit
                                // shape.
                                ICanvasShape preEditShape = canvasLayer.EditShape;
                                ShapeSelectionChanged?.Invoke(preEditShape, hitShape);
                                canvasLayer.EditShape = hitShape;
                            }
                        }

                        // Cleared after every release that ends without panning.
                        nodePressing = false;
                        #endregion
                    }
                    #endregion
                    // Ending a pan: panning is switched off and the cached tile image is dropped
                    // under the TileGdi lock. ResetExtents is then called for the new view, and
                    // the busy state is cleared.
                    if (_isdragging)
                    {
                        _preventDrag = true;
                        // We're done dragging
                        e.Handled = true;

                        // No, we're not dragging anymore.
                        _preventDrag = false;
                        _isdragging = false;
                        e.Map.MapFrame.IsPanning = false;

                        lock (MapFrame.TileGdi)
                        {
                            MapFrame.lastTileImage = null;
                        }
                        /*Update tiles*/
                        e.Map.MapFrame.ResetExtents();
                        Map.IsBusy = false;
                        _busyset = false;
                    }
                    // Clearing the press point means the next pan needs a new press.
                    _dragStart = Point.Empty;
                }
                catch (Exception) { }
            }
            base.OnMouseUp(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Delete with no selected node (index -1) removes the whole edit shape. With a
            // selected node, it removes only that vertex from a polygon or polyline, while any
            // other shape type is removed whole.
            if (e.KeyCode == Keys.Delete)
            {
                ICanvasShape editShape = canvasLayer.EditShape;
                if (editShape != null)
                {
                    if (editShape.SelectedNodeIndex == -1)
                    {
                        ShapeRemoved?.Invoke(editShape);
                        canvasLayer.RemoveShape(editShape, true);
                    }
                    else
                    {
                        if (editShape.Type == CanvasShapeType.Polygon || editShape.Type == CanvasShapeType.PolyLine)
                        {
                            // ShapeModified fires after the vertex is removed, so handlers see
                            // the new coordinates.
                            editShape.RemoveCoordinate(editShape.SelectedNodeIndex);
                            ShapeModified?.Invoke(editShape);
                            Map.Invalidate();
                        }
                        else
                        {
                            ShapeRemoved?.Invoke(editShape);
                            canvasLayer.RemoveShape(editShape, true);
                        }
                    }
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Escape drops the edit shape without raising ShapeSelectionChanged.
                if (canvasLayer.EditShape != null)
                {
                    canvasLayer.EditShape = null;
                    Map.Invalidate();
                }
            }
        }
        #region canhitnode
        /// <summary>
        /// node can hit ?
        /// </summary>
        /// <param name="editShape"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private int CanHitNode(ICanvasShape editShape, Point point)
        {
            // Returns the index of the first node whose Contains accepts the pixel point, or -1
            // when none does or the shape has no nodes.
            for (int i = 0; i < editShape.Nodes.Count; i++)
            {
                if (editShape.Nodes[i].Contains(point))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// update coordinate
        /// </summary>
        /// <param name="editShape"></param>
        /// <param name="point"></param>
        private void UpdateCoordinate(ICanvasShape editShape, Point point)
        {
            // The pixel is converted to map coordinates and then applied by shape type. A polygon
            // or polyline moves its selected vertex. A circle moves its center for node 0, or for
            // node 1 takes the distance from the center to the pointer as its new radius. A point
            // moves its only coordinate. Other types are left as they are.
            Coordinate coordinate = Map.PixelToProj(point);

            if (editShape.Type == CanvasShapeType.Polygon || editShape.Type == CanvasShapeType.PolyLine)
            {
                editShape.UpdateCoordinate(editShape.SelectedNodeIndex, coordinate);
                Map.Invalidate();
            }
            else if (editShape.Type == CanvasShapeType.Cirlce)
            {
                if (editShape.SelectedNodeIndex == 0)
                {
                    ((CanvasCircle)editShape).ResetCenter(coordinate);
                    Map.Invalidate();
                }
                else if (editShape.SelectedNodeIndex == 1)
                {
                    // The radius is measured in the map's projection, the same way
                    // MapFunctionDrawCircle measures it when a circle is created.
                    double radius = ALG.Instance.GetDist(((CanvasCircle)editShape).Center, coordinate, Map.Projection);
                    ((CanvasCircle)editShape).ResetRadius(radius);
                    Map.Invalidate();
                }
            }
            else if (editShape.Type == CanvasShapeType.Point)
            {
                editShape.UpdateCoordinate(0, coordinate);
                Map.Invalidate();
            }
        }
        /// <summary>
        /// get id of next node
        /// </summary> 
        /// <param name="polygonShape"></param> 
        /// <returns></returns>
        private Tuple<CanvasNode, int> GetInsertLocation(ICanvasShape polygonShape, Point point)
        {
            // Only segments between consecutive nodes, index i to i+1, are tested. The midpoint
            // uses integer division; for example, nodes (10,20) and (31,40) give (20,30). The
            // first midpoint marker that contains the point is returned with i, or null when none
            // does.
            for (int i = 0; i < polygonShape.Nodes.Count; i++)
            {
                if (i < polygonShape.Nodes.Count - 1)
                {
                    int iPointX = (polygonShape.Nodes[i].Point.X + polygonShape.Nodes[i + 1].Point.X) / 2;
                    int iPointY = (polygonShape.Nodes[i].Point.Y + polygonShape.Nodes[i + 1].Point.Y) / 2;

                    CanvasNode insertNode = new CanvasNode(new Point(iPointX, iPointY), ShapeNodeState.Insert);
                    if (insertNode.Contains(point))
                    {
                        return new Tuple<CanvasNode, int>(insertNode, i);
                    }
                }
            }
            return null;
        }
        #endregion
        #endregion
    }
}
