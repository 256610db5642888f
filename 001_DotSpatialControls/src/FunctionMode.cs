namespace DotSpatial.Controls
{
    /// <summary>
    /// Canvas while the map's MapFunctionCanvas is active, None while another function is.
    /// </summary>
    public enum FunctionMode
    {
        None,
        Canvas
    }
}
