/*
 * Shared label font and node settings: sizes and colors for plain, edit and insert nodes, with
 * sizes stored as bytes.
 */
using System.Drawing;

namespace DotSpatial.Controls.Canvas
{
    public class CanvasStyles
    {
        public Font LabelFont { get; set; } = new Font("Times New Roman", 10F, FontStyle.Bold);

        public byte NodeSize { get; set; } = 3;

        public byte EditNodeSize { get; set; } = 6;

        public byte InsertNodeSize { get; set; } = 3;

        public Color NodeColor { get; set; } = Color.Red;

        public Color EditNodeColor { get; set; } = Color.Black;

        public Color InsertNodeColor { get; set; } = Color.Black;
    }
}
