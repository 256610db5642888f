namespace DotSpatial.Data
{
    /// <summary>
    /// A selected shape, as SelectionChangeEventHandler hands it on.
    /// </summary>
    public class ShapeRange
    {
    }
}
