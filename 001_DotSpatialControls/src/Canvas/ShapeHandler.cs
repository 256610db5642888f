/*
 * Callback that receives the single canvas shape concerned.
 */
namespace DotSpatial.Controls.Canvas
{
    public delegate void ShapeHandler(ICanvasShape shape);
}
