namespace DotSpatial.XML
{
    /// <summary>
    /// The map extent kept in a project file.
    /// </summary>
    public class SerializeExtent
    {
    }
}
