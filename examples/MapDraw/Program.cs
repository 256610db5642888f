/*
 * Wires a map and a tool strip into a form. Each draw button builds a fresh draw function,
 * subscribes Print to its Drawed event and activates it. Edit only switches the map to canvas
 * mode, where the map's own canvas function raises the selection, modification and removal events
 * hooked here before the form runs.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Controls;
using DotSpatial.Controls.Canvas;
using DotSpatial.Projections;

// A form with the Map: Point, Circle and Polygon draw a shape, Edit selects, edits, deletes (Delete key) and pans.
// Each shape drawn, selected, modified or removed is printed.
class Program
{
    [STAThread]
    static void Main()
    {
        var map = new Map { Dock = DockStyle.Fill };
        var tools = new ToolStrip();
        tools.Items.Add("Point", null, (s, e) =>
        {
            // A new function per click, so earlier handlers never pile up on one instance.
            var function = new MapFunctionDrawPoint(map);
            function.Drawed += shape => Print("drawn", shape);
            map.ActivateMapFunction(function);
        });
        tools.Items.Add("Circle", null, (s, e) =>
        {
            var function = new MapFunctionDrawCircle(map);
            function.Drawed += shape => Print("drawn", shape);
            map.ActivateMapFunction(function);
        });
        tools.Items.Add("Polygon", null, (s, e) =>
        {
            var function = new MapFunctionDrawPolygon(map);
            function.Drawed += shape => Print("drawn", shape);
            map.ActivateMapFunction(function);
        });
        tools.Items.Add("Edit", null, (s, e) => map.FunctionMode = FunctionMode.Canvas);

        // Single throws unless the map holds exactly one canvas function.
        MapFunctionCanvas canvas = map.MapFunctions.OfType<MapFunctionCanvas>().Single();
        // On deselection the new shape is null, so the shape just left is printed instead.
        canvas.ShapeSelectionChanged += (oldShape, newShape) => Print(newShape != null ? "selected" : "unselected", newShape ?? oldShape);
        canvas.ShapeModified += shape => Print("modified", shape);
        canvas.ShapeRemoved += shape => Print("removed", shape);

        var form = new Form { Text = "MapDraw", Width = 800, Height = 500 };
        // Adding the map before the strip lets the strip take its edge first and the map fill what
        // remains.
        form.Controls.Add(map);
        form.Controls.Add(tools);
        Application.Run(form);
    }

    static void Print(string what, ICanvasShape shape)
    {
        if (shape == null)
        {
            Console.WriteLine(what + " none");
            return;
        }
        // Points get no GeoJSON. Other shapes are written in WGS 84 whatever the map's projection.
        string geoJson = shape.Type == CanvasShapeType.Point ? "" : " " + shape.ToGeoJson(KnownCoordinateSystems.Geographic.World.WGS1984);
        Console.WriteLine(what + " " + shape.Key + " " + shape.Type + geoJson);
    }
}
