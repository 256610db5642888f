using System;
using System.Drawing;

namespace DotSpatial.Symbology
{
    public static class SymbologyGlobal
    {
        /// <summary>
        /// The rectangle that has the two points as opposite corners.
        /// </summary>
        public static Rectangle GetRectangle(Point a, Point b)
        {
            return new Rectangle(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
        }
    }
}
