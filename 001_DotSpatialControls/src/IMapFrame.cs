using System.Drawing;
using System.Windows.Forms;

namespace DotSpatial.Controls
{
    /// <summary>
    /// The frame of a map: its view, its canvas layer and the control that shows it.
    /// </summary>
    public interface IMapFrame : IProj
    {
        MapCanvasLayer CanvasLayer { get; }

        bool IsPanning { get; set; }

        /// <summary>
        /// The rectangle of the picture shown in the control; panning shifts it.
        /// </summary>
        Rectangle View { get; set; }

        Control Parent { get; }

        /// <summary>
        /// Moves the view extent by the shift of View, then sets View back on the control.
        /// </summary>
        void ResetExtents();

        void CancelRendering();

        void ResumeEvents();
    }
}
