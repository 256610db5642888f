/*
 * Per-shape drawing settings with defaults: a blue fill, a cornflower blue stroke, a yellow stroke
 * in edit mode, and a solid 3-pixel line.
 */
using System.Drawing;

namespace DotSpatial.Controls.Canvas
{
    public class CanvasShapeStyles
    {
        public int Size { get; set; } = 5;

        /// <summary>
        /// CanvasPolygon.Draw uses this as the fill's alpha, overriding the alpha of FillColor.
        /// </summary>
        public byte Transparency { get; set; } = 50;

        public Color FillColor { get; set; } = Color.FromArgb(50, Color.Blue);

        public Color StrokeColor { get; set; } = Color.CornflowerBlue;

        public Color EditStrokeColor { get; set; } = Color.Yellow;

        public int StrokeWidth { get; set; } = 3;

        public System.Drawing.Drawing2D.DashStyle DashStyle { get; set; } = System.Drawing.Drawing2D.DashStyle.Solid;
    }
}
