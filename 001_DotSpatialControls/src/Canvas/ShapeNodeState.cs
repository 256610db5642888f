/*
 * Node drawing states with power-of-two values, set by canvas shapes.
 */
namespace DotSpatial.Controls.Canvas
{
    public enum ShapeNodeState
    {
        Normal = 1,
        Edit = 2,
        Insert = 4,
        Hit = 8
    }
}
