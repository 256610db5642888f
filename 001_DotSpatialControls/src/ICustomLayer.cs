/*
 * Map layer that also renders through IFastRender, reporting its custom kind and a busy flag.
 */
using DotSpatial.Data;
using DotSpatial.Symbology;

namespace DotSpatial.Controls
{
    public enum CustomLayerType
    {
        TileLayer,
        Other
    }
    public interface ICustomLayer : IMapLayer, IFastRender
    {
        CustomLayerType CustomLayerType
        {
            get;
        }

        bool IsBusy { get; set; }
    }
}
