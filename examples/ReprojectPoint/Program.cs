using System;
using System.Globalization;
using DotSpatial.Projections;

// ReprojectPoint <x> <y> <source proj4> <target proj4>: prints the point in the target system.
class Program
{
    static void Main(string[] args)
    {
        double[] xy = { double.Parse(args[0], CultureInfo.InvariantCulture), double.Parse(args[1], CultureInfo.InvariantCulture) };
        double[] result = CalbedexDotSpatialUtilities.ReprojectPoints(xy, args[2], args[3]);
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1:0.00}", result[0], result[1]));
    }
}
