/*
 * A named render layer and its type, with both values set in the constructor and open to change
 * afterwards.
 */
namespace DotSpatial.Controls
{
    public class RenderLayer
    {
        public RenderLayer(string name, RenderLayerType type)
        {
            Name = name;
            LayerType = type;
        }

        public string Name { get; set; }
        public RenderLayerType LayerType { get; set; }
    }
}
