/*
 * GeoJSON FeatureCollection body: a fixed "FeatureCollection" type and the given features array.
 */
namespace DotSpatial.Controls.Canvas
{
    public class GeoFeatureCollection
    {
        public string type { get; set; }

        public GeoFeature[] features { get; set; }

        public GeoFeatureCollection(GeoFeature[] _features)
        {
            type = "FeatureCollection";
            features = _features;
        }
    }
}
