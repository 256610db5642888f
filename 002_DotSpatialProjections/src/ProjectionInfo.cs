/*
 * Builds coordinate systems either by parsing ESRI WKT with ProjNET's factory or by turning a
 * small set of proj4 parameters into ProjNET projection parameters. It can write a system back as
 * ESRI WKT in a form FromEsriString reads. Equality compares the ProjNET definitions. The static
 * constructor registers the Quartic Authalic projection before any system is built, so WKT that
 * names it can be read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Projections;

namespace DotSpatial.Projections
{
    /// <summary>
    /// A coordinate system read from a proj4 string or from ESRI WKT, held as a ProjNET system.
    /// Two are equal when their definitions are.
    /// </summary>
    public class ProjectionInfo
    {
        /// <summary>
        /// Shared by every parse and build below.
        /// </summary>
        private static readonly CoordinateSystemFactory Factory = new CoordinateSystemFactory();

        /// <summary>
        /// The semi-major and semi-minor axes of the ellipsoids that +ellps names, besides WGS84.
        /// </summary>
        private static readonly Dictionary<string, double[]> Ellipsoids = new Dictionary<string, double[]>
        {
            { "GRS80", new[] { 6378137, 6378137 * (1 - 1 / 298.257222101) } },
            { "WGS72", new[] { 6378135, 6378135 * (1 - 1 / 298.26) } },
            { "intl", new[] { 6378388, 6378388 * (1 - 1 / 297.0) } },
            { "krass", new[] { 6378245, 6378245 * (1 - 1 / 298.3) } },
            { "clrk66", new[] { 6378206.4, 6356583.8 } },
            { "bessel", new[] { 6377397.155, 6377397.155 * (1 - 1 / 299.1528128) } }
        };

        static ProjectionInfo()
        {
            // Runs once, before the first use of the class, so WKT naming this projection resolves
            // to QuarticAuthalic.
            ProjectionsRegistry.Register("Quartic_Authalic", typeof(QuarticAuthalic));
        }

        private ProjectionInfo(CoordinateSystem system)
        {
            System = system;
        }

        internal CoordinateSystem System { get; }

        public bool IsLatLon => System is GeographicCoordinateSystem;

        /// <summary>
        /// The metres per unit of a projected system; 1 for a geographic one.
        /// </summary>
        public LinearUnit Unit => new LinearUnit((System as ProjectedCoordinateSystem)?.LinearUnit.MetersPerUnit ?? 1);

        public static ProjectionInfo FromEsriString(string esriString)
        {
            return new ProjectionInfo(Factory.CreateFromWkt(esriString));
        }

        /// <summary>
        /// The system as ESRI WKT, which FromEsriString reads back.
        /// </summary>
        public string ToEsriString()
        {
            var projected = System as ProjectedCoordinateSystem;
            // A geographic system has no projected wrapper and is cast directly; any other kind of
            // system makes the cast throw InvalidCastException.
            GeographicCoordinateSystem geographic = projected?.GeographicCoordinateSystem ?? (GeographicCoordinateSystem)System;
            Ellipsoid ellipsoid = geographic.HorizontalDatum.Ellipsoid;
            // The invariant culture keeps '.' as the decimal separator, and the "R" format writes
            // each double so that it parses back to the same value. The spheroid is written as
            // semi-major axis and inverse flattening.
            string esri = string.Format(CultureInfo.InvariantCulture, "GEOGCS[\"{0}\",DATUM[\"{1}\",SPHEROID[\"{2}\",{3:R},{4:R}]],PRIMEM[\"{5}\",{6:R}],UNIT[\"{7}\",{8:R}]]",
                geographic.Name, geographic.HorizontalDatum.Name, ellipsoid.Name, ellipsoid.SemiMajorAxis, ellipsoid.InverseFlattening,
                geographic.PrimeMeridian.Name, geographic.PrimeMeridian.Longitude, geographic.AngularUnit.Name, geographic.AngularUnit.RadiansPerUnit);
            if (projected == null) return esri;
            // A projected system wraps the GEOGCS text. Its parameters and linear unit follow, and
            // the closing bracket is added with the unit.
            esri = "PROJCS[\"" + projected.Name + "\"," + esri + ",PROJECTION[\"" + projected.Projection.ClassName + "\"]";
            for (int i = 0; i < projected.Projection.NumParameters; i++)
            {
                ProjectionParameter parameter = projected.Projection.GetParameter(i);
                esri += string.Format(CultureInfo.InvariantCulture, ",PARAMETER[\"{0}\",{1:R}]", parameter.Name, parameter.Value);
            }
            return esri + string.Format(CultureInfo.InvariantCulture, ",UNIT[\"{0}\",{1:R}]]", projected.LinearUnit.Name, projected.LinearUnit.MetersPerUnit);
        }

        /// <summary>
        /// Reads +proj=longlat (latlong), merc, tmerc and utm on WGS 84, or on the ellipsoid of +a
        /// and +b or of a name in Ellipsoids, which is then used for the projection only, with no datum shift.
        /// </summary>
        public static ProjectionInfo FromProj4String(string proj4String)
        {
            var p = new Dictionary<string, string>();
            // For example, "+proj=merc" becomes key "proj" with value "merc", and "+no_defs"
            // becomes key "no_defs" with a null value. A repeated key keeps its last value, and
            // keys read nowhere below, such as nadgrids, are ignored.
            foreach (string token in proj4String.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = token.TrimStart('+').Split(new[] { '=' }, 2);
                p[pair[0]] = pair.Length > 1 ? pair[1] : null;
            }
            // A missing key yields the default. A key given without '=' holds null, which
            // double.Parse rejects with an exception.
            double Get(string key, double value) => p.TryGetValue(key, out string s) ? double.Parse(s, CultureInfo.InvariantCulture) : value;

            var wgs84 = (GeographicCoordinateSystem)KnownCoordinateSystems.Geographic.World.WGS1984.System;
            double[] axes = { wgs84.HorizontalDatum.Ellipsoid.SemiMajorAxis, wgs84.HorizontalDatum.Ellipsoid.SemiMinorAxis };
            // When +ellps is absent or WGS84, the lookup never runs and axes keeps the WGS 84
            // values. A name outside Ellipsoids throws.
            if (p.TryGetValue("ellps", out string ellps) && ellps != "WGS84" && !Ellipsoids.TryGetValue(ellps, out axes)) throw new NotSupportedException("+ellps=" + ellps + " is not supported.");
            if (p.TryGetValue("datum", out string datum) && datum != "WGS84") throw new NotSupportedException("+datum=" + datum + " is not supported.");
            // A shift is allowed only when every component is zero, as in "0,0,0".
            if (p.TryGetValue("towgs84", out string shift) && Array.Exists(shift.Split(','), v => double.Parse(v, CultureInfo.InvariantCulture) != 0)) throw new NotSupportedException("+towgs84=" + shift + " is not supported.");
            if (p.TryGetValue("units", out string units) && units != "m") throw new NotSupportedException("+units=" + units + " is not supported.");

            p.TryGetValue("proj", out string proj);
            // A geographic system is always WGS 84; +a, +b and the other parameters are ignored.
            if (proj == "longlat" || proj == "latlong") return new ProjectionInfo(wgs84);

            double a = Get("a", axes[0]);
            // With +a alone the ellipsoid becomes a sphere (b = a). Otherwise b comes from +b or
            // from the ellipsoid's own value.
            double b = Get("b", p.ContainsKey("a") ? a : axes[1]);
            // +k wins over +k_0; with neither the scale is 1.
            double k = Get("k", Get("k_0", 1));
            double lon0 = Get("lon_0", 0);
            double y0 = Get("y_0", 0);
            string className = "Transverse_Mercator";
            if (proj == "merc")
            {
                className = "Mercator_1SP";
                // For example, +a=+b=6378137 with +lat_ts=0 gives k = cos 0 / √(1 − 0) = 1.
                double latTs = Get("lat_ts", 0) * Math.PI / 180;
                // The scale on the true-scale latitude, as proj4 takes it.
                if (p.ContainsKey("lat_ts")) k = Math.Cos(latTs) / Math.Sqrt(1 - (1 - b * b / (a * a)) * Math.Sin(latTs) * Math.Sin(latTs));
            }
            else if (proj == "utm")
            {
                // Zone 31 gives 31 × 6 − 183 = 3° as the central meridian. A missing zone gives
                // −183°.
                lon0 = Get("zone", 0) * 6 - 183;
                k = 0.9996;
                // UTM ignores +y_0, +k and +x_0. +south sets a false northing of 10 000 000 m.
                y0 = p.ContainsKey("south") ? 10000000 : 0;
                p["x_0"] = "500000";
            }
            else if (proj != "tmerc")
            {
                // A missing +proj also lands here, with an empty name in the message.
                throw new NotSupportedException("+proj=" + proj + " is not supported.");
            }

            var parameters = new List<ProjectionParameter>
            {
                new ProjectionParameter("latitude_of_origin", proj == "merc" ? 0 : Get("lat_0", 0)),
                new ProjectionParameter("central_meridian", lon0),
                new ProjectionParameter("scale_factor", k),
                new ProjectionParameter("false_easting", Get("x_0", 0)),
                new ProjectionParameter("false_northing", y0),
                new ProjectionParameter("semi_major", a),
                new ProjectionParameter("semi_minor", b)
            };
            // The proj4 string itself serves as the name of both the projection and the system.
            IProjection projection = Factory.CreateProjection(proj4String, className, parameters);
            ProjectedCoordinateSystem system = Factory.CreateProjectedCoordinateSystem(proj4String, wgs84, projection, ProjNet.CoordinateSystems.LinearUnit.Metre,
                new AxisInfo("East", AxisOrientationEnum.East), new AxisInfo("North", AxisOrientationEnum.North));
            // The factory leaves the datum unset, and ProjNET's equality reads it.
            system.HorizontalDatum = wgs84.HorizontalDatum;
            return new ProjectionInfo(system);
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a ProjectionInfo, including null, is unequal.
            return obj is ProjectionInfo other && System.EqualParams(other.System);
        }

        public override int GetHashCode()
        {
            // Hashes only whether the system is geographic, so every projected system shares one
            // hash value.
            return IsLatLon.GetHashCode();
        }
    }
}
