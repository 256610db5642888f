/*
 * GeoJSON Point body with coordinates [x, y]; the lowercase names become the JSON member names.
 */
namespace DotSpatial.Controls.Canvas
{
    public class GeoCircle
    {
        public string type { get; set; }

        public double[] coordinates { get; set; }

        public GeoCircle(double centerX, double centerY)
        {
            type = "Point";
            coordinates = new[] { centerX, centerY };
        }
    }
}
