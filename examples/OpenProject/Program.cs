using System;
using DotSpatial.XML;

// Opens the project file named on the command line.
class Program
{
    static int Main(string[] args)
    {
        try
        {
            new ProjectFile().Open(args[0]);
            Console.WriteLine("Opened " + args[0]);
            return 0;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error: " + ex.Message);
            return 1;
        }
    }
}
