using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Security;
using System.Windows.Forms;
using DotSpatial.Controls.Header;
using DotSpatial.Data;
using DotSpatial.Data.Forms;
using DotSpatial.Projections;
using DotSpatial.Serialization;
using DotSpatial.Symbology;

namespace DotSpatial.Controls
{
    /// <summary>
    /// Gets the tolerant and strict selection ranges.
    /// </summary>
    public delegate void SelectionChangeEventHandler(ShapeRange tolerant, ShapeRange strict);
    public delegate void ShapeChangedHandler(DotSpatial.Controls.Canvas.ICanvasShape shape);
    /// <summary>
    /// Gets the shape selected before and after a change; either can be null.
    /// </summary>
    public delegate void ShapeSelectionChangedHandler(DotSpatial.Controls.Canvas.ICanvasShape oldShape, DotSpatial.Controls.Canvas.ICanvasShape newShape);
}
