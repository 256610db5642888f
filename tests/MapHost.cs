using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Data;
using Xunit;

// Two threads making controls at once crash Mono's Windows Forms in fontconfig: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A shown form that holds a Map showing 10 pixels a degree from (0, 0) to (40, 20), and the
    /// window messages that Windows Forms turns into the map's mouse and key events, each
    /// followed by the paint it asks for.
    /// </summary>
    public sealed class MapHost : IDisposable
    {
        private static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
        private readonly Form _form = new Form { ClientSize = new Size(400, 200) };
        private Point _pointer = new Point(-1, -1);
        private MouseButtons _buttons;

        public MapHost()
        {
            _form.Controls.Add(Map);
            Map.Dock = DockStyle.Fill;
            ((MapFrame)Map.MapFrame).ViewExtents = new Extent(0, 0, 40, 20);
            _form.Show();
            Application.DoEvents();
        }

        public Map Map { get; } = new Map();

        public void Down(Point p, MouseButtons button = MouseButtons.Left)
        {
            Move(p);
            _buttons = button;
            Send(button == MouseButtons.Left ? 0x201 : 0x204, p);
        }

        public void Up(Point p)
        {
            Move(p);
            int msg = _buttons == MouseButtons.Left ? 0x202 : 0x205;
            _buttons = MouseButtons.None;
            Send(msg, p);
        }

        /// <summary>
        /// Moves the pointer, with the buttons that are down; a move that stays put sends nothing.
        /// </summary>
        public void Move(Point p)
        {
            if (p == _pointer) return;
            _pointer = p;
            Send(0x200, p);
        }

        public void Click(Point p, MouseButtons button = MouseButtons.Left)
        {
            Down(p, button);
            Up(p);
        }

        public void DoubleClick(Point p)
        {
            Click(p);
            _buttons = MouseButtons.Left;
            Send(0x203, p);
            Up(p);
        }

        public void Drag(Point from, Point to)
        {
            Down(from);
            Move(new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            Up(to);
        }

        public void Key(Keys key)
        {
            Send(0x100, Point.Empty, (int)key);
            Send(0x101, Point.Empty, (int)key);
        }

        /// <summary>
        /// The map as it paints itself now.
        /// </summary>
        public Bitmap Picture()
        {
            var picture = new Bitmap(Map.Width, Map.Height);
            Map.DrawToBitmap(picture, new Rectangle(Point.Empty, Map.Size));
            return picture;
        }

        public void Dispose() => _form.Dispose();

        /// <summary>
        /// A mouse message carries the buttons that are down, a key message its key.
        /// </summary>
        private void Send(int msg, Point p, int key = 0)
        {
            int wParam = key != 0 ? key : _buttons == MouseButtons.Left ? 1 : _buttons == MouseButtons.Right ? 2 : 0;
            object[] args = { Message.Create(Map.Handle, msg, (IntPtr)wParam, (IntPtr)((p.Y << 16) | (p.X & 0xffff))) };
            WndProc.Invoke(Map, args);
            Application.DoEvents();
        }
    }
}
