/*
 * Declares an empty tracking layer type with no fields or behavior.
 */
namespace DotSpatial.Controls
{
    public class MapTrackingLayer
    {
        public MapTrackingLayer()
        {

        }
    }
}
