namespace DotSpatial.Controls
{
    /// <summary>
    /// A layer of the map.
    /// </summary>
    public interface IMapLayer
    {
    }
}
