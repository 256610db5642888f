/*
 * Implements the Quartic Authalic projection as a ProjNET MapProjection on a sphere of radius
 * _semiMajor. RadiansToMeters maps longitude and latitude in radians to x and y, and
 * MetersToRadians inverts it. Inverse builds a partner projection from the same parameters.
 */
using System;
using System.Collections.Generic;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Projections;
using ProjNet.CoordinateSystems.Transformations;

namespace DotSpatial.Projections
{
    /// <summary>
    /// The Quartic Authalic equal-area projection, on the sphere of the datum's semi-major axis.
    /// </summary>
    internal class QuarticAuthalic : MapProjection
    {
        public QuarticAuthalic(IEnumerable<ProjectionParameter> parameters)
            : this(parameters, null)
        {
        }

        private QuarticAuthalic(IEnumerable<ProjectionParameter> parameters, QuarticAuthalic inverse)
            : base(parameters, inverse)
        {
        }

        public override MathTransform Inverse()
        {
            // Built on first request and cached. The new instance is given this one as its own
            // inverse, so inverting twice returns the original.
            if (_inverse == null) _inverse = new QuarticAuthalic(_Parameters.ToProjectionParameter(), this);
            return _inverse;
        }

        protected override void RadiansToMeters(ref double lon, ref double lat)
        {
            // On the equator cos(lat)/cos(lat/2) is 1, so x = R × (lon − central_meridian). The y
            // value is computed from the original latitude before it is overwritten.
            double x = _semiMajor * (lon - central_meridian) * Math.Cos(lat) / Math.Cos(lat / 2);
            lat = 2 * _semiMajor * Math.Sin(lat / 2);
            lon = x;
        }

        protected override void MetersToRadians(ref double x, ref double y)
        {
            // Asin needs |y| ≤ 2R; a y outside that range gives NaN.
            double lat = 2 * Math.Asin(y / (2 * _semiMajor));
            x = central_meridian + x * Math.Cos(lat / 2) / (_semiMajor * Math.Cos(lat));
            y = lat;
        }
    }
}
