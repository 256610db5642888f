/*
 * GeoJSON Feature wrapper. The type is always "Feature", and a null properties argument becomes an
 * empty dictionary.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace DotSpatial.Controls.Canvas
{
    public class GeoFeature
    {
        public string type { get; set; }

        public object geometry { get; set; }

        public Dictionary<string, object> properties { get; set; }

        public GeoFeature(object _geometry, Dictionary<string, object> _properties = null)
        {
            type = "Feature";
            geometry = _geometry;
            properties = _properties ?? new Dictionary<string, object>();
        }

        /// <summary>
        /// By Json.NET's ShouldSerialize convention, an empty dictionary leaves properties out of
        /// the output.
        /// </summary>
        public bool ShouldSerializeproperties()
        {
            return properties.Count > 0;
        }
    }
}
