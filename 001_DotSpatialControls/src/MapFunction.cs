/*
 * Base of a map tool. The public Do… methods, Draw and Unload only forward to protected virtual
 * hooks, which do nothing here, so a tool overrides just the events it handles. Activate and
 * Deactivate set Enabled before calling their hook, so the hook already sees the new state. The
 * map decides which tool gets which call.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DotSpatial.Controls
{
    /// <summary>
    /// A tool of the map. The map activates it, hands it the mouse and key events and the
    /// drawing while it is enabled, and unloads it when the map is disposed.
    /// </summary>
    public class MapFunction
    {
        /// <summary>
        /// The map is only stored; nothing in this class reads it.
        /// </summary>
        public MapFunction(IMap inMap)
        {
            Map = inMap;
        }

        public IMap Map { get; set; }

        public string Name { get; set; }

        public YieldStyles YieldStyle { get; set; }

        /// <summary>
        /// Only Activate and Deactivate change this.
        /// </summary>
        public bool Enabled { get; private set; }

        public Image ButtonImage { get; set; }

        public void Activate()
        {
            Enabled = true;
            OnActivate();
        }

        public void Deactivate()
        {
            Enabled = false;
            OnDeactivate();
        }

        public void DoMouseDown(GeoMouseArgs e) => OnMouseDown(e);

        public void DoMouseMove(GeoMouseArgs e) => OnMouseMove(e);

        public void DoMouseUp(GeoMouseArgs e) => OnMouseUp(e);

        public void DoMouseDoubleClick(GeoMouseArgs e) => OnMouseDoubleClick(e);

        public void DoKeyUp(KeyEventArgs e) => OnKeyUp(e);

        public void Draw(MapDrawArgs e) => OnDraw(e);

        public void Unload() => OnUnload();

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }

        protected virtual void OnMouseDown(GeoMouseArgs e)
        {
        }

        protected virtual void OnMouseMove(GeoMouseArgs e)
        {
        }

        protected virtual void OnMouseUp(GeoMouseArgs e)
        {
        }

        protected virtual void OnMouseDoubleClick(GeoMouseArgs e)
        {
        }

        protected virtual void OnKeyUp(KeyEventArgs e)
        {
        }

        protected virtual void OnDraw(MapDrawArgs e)
        {
        }

        protected virtual void OnUnload()
        {
        }
    }
}
