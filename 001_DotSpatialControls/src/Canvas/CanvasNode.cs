/*
 * A square or round screen-space handle for a shape vertex. Its size and colour depend on its
 * state, and the position is fixed at construction.
 */
using System.Drawing;

namespace DotSpatial.Controls.Canvas
{
    public class CanvasNode
    {
        private Point _point;
        /// <summary>
        /// Half-width in pixels for Normal and Insert nodes. Edit and Hit nodes use double this
        /// value.
        /// </summary>
        private readonly int size = 3;

        public CanvasNode(Point point, ShapeNodeState state)
        {
            _point = point;
            State = state;
        }

        public Point Point => _point;

        public ShapeNodeState State { get; set; }

        public Rectangle GetBound()
        {
            // Normal or Insert gives a 6x6 box around the point, and Edit or Hit gives a 12x12
            // box.
            var tempSize = State == ShapeNodeState.Normal ? size : State == ShapeNodeState.Insert ? size : 2 * size;
            return new Rectangle(_point.X - tempSize, _point.Y - tempSize, 2 * tempSize, 2 * tempSize);
        }

        public bool Contains(Point point)
        {
            // A fixed ±6 px open window, independent of state and of GetBound.
            return point.X > _point.X - 6 && point.X < _point.X + 6 && point.Y > _point.Y - 6 && point.Y < _point.Y + 6;
        }

        public void Draw(Graphics g)
        {
            var color = Color.Red;
            int lineWidth = 1;
            // The colour defaults to red at width 1 for Normal. Hit keeps red but doubles the line
            // width.
            if (State == ShapeNodeState.Edit)
            {
                color = Color.Black;
            }
            else if (State == ShapeNodeState.Insert)
            {
                color = Color.OrangeRed;
            }
            else if (State == ShapeNodeState.Hit)
            {
                color = Color.Red;
                lineWidth = 2;
            }

            using (var p = new Pen(color, lineWidth))
            {
                // Insert nodes are drawn as circles. Every other state is drawn as a square with a
                // white fill.
                if (State == ShapeNodeState.Insert)
                {
                    g.FillEllipse(Brushes.White, GetBound());
                    g.DrawEllipse(p, GetBound());
                }
                else
                {
                    g.FillRectangle(Brushes.White, GetBound());
                    g.DrawRectangle(p, GetBound());
                }
            }
        }

        public override string ToString()
        {
            return $"x={_point.X}, y={_point.Y}";
        }
    }
}
