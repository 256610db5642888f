using System.Drawing;
using System.IO;

namespace DotSpatial.Controls
{
    /// <summary>
    /// The cursor files and the marker image embedded from src/Resources. The art is missing: each
    /// is a blank placeholder.
    /// </summary>
    internal static class Images
    {
        internal static readonly byte[] cursorSelect = Read("cursorSelect.cur");

        internal static readonly byte[] move = Read("move.cur");

        internal static readonly byte[] insert = Read("insert.cur");

        internal static readonly Bitmap POI20 = new Bitmap(new MemoryStream(Read("POI20.png")));

        private static byte[] Read(string name)
        {
            using (Stream stream = typeof(Images).Assembly.GetManifestResourceStream(name))
            using (var bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }
}
