using System.Drawing;

namespace DotSpatial.Controls
{
    /// <summary>
    /// The surface that map functions draw on, over the map.
    /// </summary>
    public class MapDrawArgs
    {
        public MapDrawArgs(Graphics g)
        {
            Graphics = g;
        }

        public Graphics Graphics { get; }
    }
}
