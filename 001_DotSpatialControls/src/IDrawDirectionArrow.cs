/*
 * Internal contract for drawing direction arrows along point lists, switched on by a flag.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DotSpatial.Controls
{
    internal interface IDrawDirectionArrow
    {
        bool DrawDirectionArrow { get; set; }

        int ArrowTolerance { get; set; }

        void DrawDirectionArrows(Graphics g, List<Point[]> pointList, int arrowLength, Pen arrowPen);
    }
}
