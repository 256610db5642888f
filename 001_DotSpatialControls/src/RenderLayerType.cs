/*
 * Nine kinds of render layer, from point through heat map.
 */
namespace DotSpatial.Controls
{
    public enum RenderLayerType
    {
        Point,
        Line,
        Region,
        Label,
        Raster,
        Image,
        Tile,
        Wms,
        HeatMap
    }
}
