/*
 * Checks reprojection and projection parsing against fixed expectations: WGS84 longitude/latitude
 * points into Mercator and UTM targets, rejection of unsupported Proj4 options with the offending
 * token named in the message, ESRI string round trips and equality, and the Quartic Authalic
 * formulas forward and back.
 */
using System;
using DotSpatial.Projections;
using Xunit;

namespace Tests
{
    public class ProjectionTests
    {
        private const string Wgs84 = "+proj=longlat +datum=WGS84 +no_defs";

        private const string QuarticAuthalic = "PROJCS[\"World_Quartic_Authalic\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\"," +
            "SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]]," +
            "PROJECTION[\"Quartic_Authalic\"],PARAMETER[\"False_Easting\",0],PARAMETER[\"False_Northing\",0]," +
            "PARAMETER[\"Central_Meridian\",0],UNIT[\"Meter\",1]]";

        /// <summary>
        /// Each row gives a longitude/latitude input, a Proj4 target and the expected
        /// easting/northing, compared to two decimal places; the zone 33 row at longitude 15,
        /// latitude 0 lies on that zone's central meridian and the equator, hence exactly 500000,
        /// 0.
        /// </summary>
        [Theory]
        [InlineData(10, 50, "+proj=merc +a=6378137 +b=6378137 +lat_ts=0 +lon_0=0 +x_0=0 +y_0=0 +k=1 +units=m +nadgrids=@null +wktext +no_defs", 1113194.91, 6446275.84)]
        [InlineData(15, 0, "+proj=utm +zone=33 +datum=WGS84 +units=m +no_defs", 500000, 0)]
        [InlineData(10, -50, "+proj=utm +zone=32 +south +datum=WGS84 +units=m +no_defs", 571666.45, 4460890.18)]
        [InlineData(10, 50, "+proj=merc +lat_ts=40 +ellps=WGS84", 853938.57, 4919853.64)]
        [InlineData(16, 45, "+proj=utm +zone=33 +ellps=intl +units=m +no_defs", 578818.96, 4983529.51)]
        public void ReprojectPointsFromWgs84(double x, double y, string target, double expectedX, double expectedY)
        {
            double[] input = { x, y };
            double[] result = CalbedexDotSpatialUtilities.ReprojectPoints(input, Wgs84, target);
            Assert.Equal(expectedX, result[0], 2);
            Assert.Equal(expectedY, result[1], 2);
            // The input must stay unchanged, so this ReprojectPoints returns a separate result
            // instead of reprojecting in place.
            Assert.Equal(new[] { x, y }, input);
        }

        [Fact]
        public void UnsupportedProj4IsAnErrorThatNamesIt()
        {
            // Each unsupported case is checked separately: the projection name, the ellipsoid and
            // the datum shift parameter must each appear in its message.
            var error = Assert.Throws<NotSupportedException>(() => ProjectionInfo.FromProj4String("+proj=lcc +lat_1=33 +datum=WGS84"));
            Assert.Contains("lcc", error.Message);
            Assert.Contains("airy", Assert.Throws<NotSupportedException>(() => ProjectionInfo.FromProj4String("+proj=utm +zone=33 +ellps=airy")).Message);
            Assert.Contains("towgs84", Assert.Throws<NotSupportedException>(() => ProjectionInfo.FromProj4String("+proj=utm +zone=33 +towgs84=-87,-98,-121")).Message);
        }

        [Fact]
        public void EsriStringRoundTripAndEquality()
        {
            ProjectionInfo wgs84 = KnownCoordinateSystems.Geographic.World.WGS1984;
            Assert.True(wgs84.IsLatLon);
            // Equal compares separately built instances, so equality must hold by value, whether
            // parsed from ESRI or Proj4 text.
            Assert.Equal(wgs84, ProjectionInfo.FromEsriString(wgs84.ToEsriString()));
            Assert.Equal(wgs84, ProjectionInfo.FromProj4String(Wgs84));
            ProjectionInfo utm = ProjectionInfo.FromProj4String("+proj=utm +zone=33 +datum=WGS84");
            Assert.False(utm.IsLatLon);
            Assert.Equal(utm, ProjectionInfo.FromProj4String("+proj=utm +zone=33 +datum=WGS84"));
            Assert.NotEqual(utm, ProjectionInfo.FromProj4String("+proj=utm +zone=34 +datum=WGS84"));
            Assert.NotEqual(wgs84, utm);
        }

        [Fact]
        public void QuarticAuthalicForwardAndInverse()
        {
            ProjectionInfo quartic = ProjectionInfo.FromEsriString(QuarticAuthalic);
            Assert.Equal(quartic, ProjectionInfo.FromEsriString(quartic.ToEsriString()));
            Assert.Equal(1, quartic.Unit.Meters);
            double[] xy = { 30, 60 };
            // This call overwrites xy in place, as the asserts below read the projected values
            // from the same array.
            Reproject.ReprojectPoints(xy, new double[1], KnownCoordinateSystems.Geographic.World.WGS1984, quartic, 0, 1);
            // x = R λ cos φ / cos(φ/2), y = 2 R sin(φ/2)
            Assert.Equal(6378137 * Math.PI / 6 * 0.5 / Math.Cos(Math.PI / 6), xy[0], 3);
            // Worked example: λ = 30° = π/6 and φ = 60° give cos φ = 0.5 and sin(φ/2) = sin 30° =
            // 0.5, so x = R·π/6·0.5/cos(π/6) and y = 2R·0.5 = R.
            Assert.Equal(2 * 6378137 * 0.5, xy[1], 3);
            Reproject.ReprojectPoints(xy, new double[1], quartic, KnownCoordinateSystems.Geographic.World.WGS1984, 0, 1);
            // The inverse must restore the original degrees to nine decimals.
            Assert.Equal(30, xy[0], 9);
            Assert.Equal(60, xy[1], 9);
        }
    }
}
