/*
 * Event data that pairs a render layer with a render count. ToString formats the layer type, name
 * and count for display.
 */
using System;

namespace DotSpatial.Controls
{
    public class RenderArgs : EventArgs
    {
        public RenderArgs(RenderLayer _layer, int _num)
        {
            renderNum = _num;
            RenderLayer = _layer;
        }

        public int renderNum { get; private set; }

        public RenderLayer RenderLayer { get; private set; }

        public override string ToString()
        {
            // Throws if RenderLayer is null, because it reads its properties.
            return string.Format("type = {0}, name={1}, renders = {2}", RenderLayer.LayerType, RenderLayer.Name, renderNum);
        }
    }
}
