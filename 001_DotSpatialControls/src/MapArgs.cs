using System;
using System.Drawing;
using DotSpatial.Data;

namespace DotSpatial.Controls
{
    /// <summary>
    /// An extent shown in a client rectangle at one scale on both axes, centred, and the device to
    /// draw it on. A map point (X, Y) is at pixel ((X - MinX) * Dx, (MaxY - Y) * Dy).
    /// </summary>
    public class MapArgs
    {
        public MapArgs(Rectangle clientRectangle, Extent extent, Graphics device)
        {
            Device = device;
            // The largest scale at which the whole extent fits.
            Dx = Dy = Math.Min(clientRectangle.Width / (extent.MaxX - extent.MinX), clientRectangle.Height / (extent.MaxY - extent.MinY));
            MinX = (extent.MinX + extent.MaxX - clientRectangle.Width / Dx) / 2;
            MaxY = (extent.MinY + extent.MaxY + clientRectangle.Height / Dy) / 2;
            GeographicExtents = new Extent(MinX, MaxY - clientRectangle.Height / Dy, MinX + clientRectangle.Width / Dx, MaxY);
        }

        public Graphics Device { get; }

        public double MinX { get; }

        public double MaxY { get; }

        /// <summary>
        /// Pixels per map unit.
        /// </summary>
        public double Dx { get; }

        public double Dy { get; }

        /// <summary>
        /// The whole extent that the client rectangle shows.
        /// </summary>
        public Extent GeographicExtents { get; }
    }
}
