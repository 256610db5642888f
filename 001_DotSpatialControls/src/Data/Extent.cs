using System;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace DotSpatial.Data
{
    /// <summary>
    /// A rectangle in map units. A NaN bound makes it empty.
    /// </summary>
    public class Extent
    {
        public Extent(double xMin, double yMin, double xMax, double yMax)
        {
            MinX = xMin;
            MinY = yMin;
            MaxX = xMax;
            MaxY = yMax;
        }

        public double MinX { get; set; }

        public double MinY { get; set; }

        public double MaxX { get; set; }

        public double MaxY { get; set; }

        public bool IsEmpty()
        {
            return double.IsNaN(MinX) || double.IsNaN(MinY) || double.IsNaN(MaxX) || double.IsNaN(MaxY);
        }

        public void ExpandToInclude(Extent ext)
        {
            MinX = Math.Min(MinX, ext.MinX);
            MinY = Math.Min(MinY, ext.MinY);
            MaxX = Math.Max(MaxX, ext.MaxX);
            MaxY = Math.Max(MaxY, ext.MaxY);
        }

        /// <summary>
        /// True when the two share any point, their edges included.
        /// </summary>
        public bool Intersects(Extent ext)
        {
            return ext.MinX <= MaxX && ext.MaxX >= MinX && ext.MinY <= MaxY && ext.MaxY >= MinY;
        }

        /// <summary>
        /// True when the coordinate lies inside or on the edge.
        /// </summary>
        public bool Contains(Coordinate c)
        {
            return c.X >= MinX && c.X <= MaxX && c.Y >= MinY && c.Y <= MaxY;
        }
    }
}
