/*
 * Abstract polyline base. It stores the given list by reference and sets the PolyLine type, but
 * computes no Extent.
 */
using DotSpatial.Projections;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using System;
using System.Collections.Generic;

namespace DotSpatial.Controls.Canvas
{
    public abstract class CanvasPolyline : CanvasShape
    {
        public CanvasPolyline(List<Coordinate> coordinates)
        {
            Coordinates = coordinates;
            Type = CanvasShapeType.PolyLine;
        }
    }
}
