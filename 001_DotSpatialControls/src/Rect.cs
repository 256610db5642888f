/*
 * Holds a rectangle's edges as plain public fields, next to the Rectangle they came from. Changing
 * the fields later does not update Rectangle.
 */
using System.Drawing;

namespace DotSpatial.Controls
{
    public struct Rect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rectangle Rectangle { get; private set; }

        public Rect(Rectangle r)
        {
            Left = r.Left;
            Top = r.Top;
            // Bottom and Right are the exclusive edges, that is Y + Height and X + Width.
            Bottom = r.Bottom;
            Right = r.Right;
            Rectangle = r;
        }
    }
}
