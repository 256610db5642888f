using System;
using selleRo;

// ListFiles <text file> <folder> [--skip-first]: the file's lines, then the folder's folders and files.
class Program
{
    static void Main(string[] args)
    {
        bool skipFirst = args.Length > 2 && args[2] == "--skip-first";
        foreach (string line in reader.loadAsciiToStringList(args[0], skipFirst))
            Console.WriteLine(line);
        foreach (string folder in reader.listFolders(args[1]))
            Console.WriteLine("folder: " + folder);
        foreach (string file in reader.listFiles(args[1]))
            Console.WriteLine("file: " + file);
    }
}
