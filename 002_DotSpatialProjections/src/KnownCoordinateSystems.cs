namespace DotSpatial.Projections
{
    /// <summary>
    /// Coordinate systems known by name.
    /// </summary>
    public static class KnownCoordinateSystems
    {
        public static class Geographic
        {
            public static class World
            {
                /// <summary>
                /// WGS 84 longitude and latitude in degrees.
                /// </summary>
                public static readonly ProjectionInfo WGS1984 = ProjectionInfo.FromEsriString(
                    "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]]," +
                    "PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]]");
            }
        }
    }
}
