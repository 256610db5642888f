using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace selleRo
{
    public static class reader{

        /// <summary>
        /// A newline delimited file to a list
        /// </summary>
        public static List<string> loadAsciiToStringList(string inputFile, bool ignoreFirstLine)
        {
            List<string> lines = new List<string>();
            try
            {
                // The two blocks are exclusive on ignoreFirstLine, so the file is read at most
                // once per call.
                if (File.Exists(inputFile) && !ignoreFirstLine)
                {
                    foreach (var item in File.ReadAllLines(inputFile))
                    {
                        // Lines made only of whitespace are dropped, but kept lines are added
                        // untrimmed.
                        if (item.Trim().Length > 0)
                        {
                            lines.Add(item);
                        }
                    }
                }
                // A missing file yields an empty list, not null; null means the read threw.
                if (File.Exists(inputFile))
                {
                    if (ignoreFirstLine)
                    {
                        // Skip(1) drops the first line even when it is blank, before any
                        // filtering.
                        foreach (var item in File.ReadAllLines(inputFile).Skip(1))
                        {
                            if (item.Trim().Length > 0)
                            {
                                lines.Add(item);
                            }
                        }
                    }
                }
                return lines;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Lists folders at a given path
        /// </summary>
        public static List<string> listFolders(string path)
        {
            // Unlike listFiles, errors here propagate to the caller instead of becoming null.
            return Directory.GetDirectories(path).ToList();
        }

        /// <summary>
        /// Lists files at a given path
        /// </summary>
        public static List<string> listFiles(string path)
        {
            try
            {
                // Null signals a failure such as a missing folder; an empty folder gives an empty
                // list.
                return Directory.EnumerateFiles(path).ToList();
            }
            catch (System.Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// opens a file as a stream
        /// </summary>
        public static Stream ReadFileAsStream(string path)
        {
            return File.OpenRead(path);
        }

        /// <summary>
        /// Takes a string path and a list of data and produces a stream
        /// </summary>
        public static Stream listToStream(this string str, List<string> data)
        {
            // The returned stream holds the path text itself, not the file contents; the file is
            // written separately below, and the caller owns and must dispose the stream.
            Stream outputStream = new MemoryStream();
            StreamWriter sw = new StreamWriter(outputStream);
            sw.Write(str);
            sw.Flush();
            outputStream.Position = 0;

            foreach (var item in data)
            {
                // The file is reopened once per item and items are appended with no separator, so
                // ["a","b"] adds "ab"; a missing file is created first.
                using (StreamWriter sw2 = File.AppendText(str))
                {
                    sw2.Write(item);
                    sw2.Flush();

                }
            }

            return outputStream;
        }

        /// <summary>
        /// Takes a string path and a string with data and produces a stream
        /// </summary>
        public static Stream stringToStream(this string str, string data)
        {
            Stream outputStream = new MemoryStream();
            StreamWriter sw = new StreamWriter(outputStream);
            sw.Write(str);
            sw.Flush();
            outputStream.Position = 0;


            // Appends to the file at the path, creating it if absent; the returned stream still
            // holds only the path text.
            using (StreamWriter sw2 = File.AppendText(str))
            {
                sw2.Write(data);
                sw2.Flush();

            }


            return outputStream;
        }

        /// <summary>
        /// Takes a string and sets up a folderpath
        /// </summary>
        public static void folderSetup(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// deletes a file
        /// </summary>
        public static void deleteFile(string path)
        {
            File.Delete(path);
        }
        /// <summary>
        /// Checks if file exists
        /// </summary>
        public static bool fileExists(string path)
        {
            if (File.Exists(path))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if a folder exists
        /// </summary>
        public static bool FolderExits(string path)
        {
            if (Directory.Exists(path)){
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a folder.
        /// </summary>
        public static void CreateFolder(string path)
        {
            // Directory.CreateDirectory already tolerates an existing folder, so this check only
            // skips the call.
            if(!Directory.Exists(path)){
                Directory.CreateDirectory(path);
            }
        }
        
        /// <summary>
        /// Creates a file.
        /// </summary>
        public static void CreateFile(string path)
        {
            if(!File.Exists(path))
            {
                // Dispose releases the handle that File.Create opens, so the new empty file can be
                // used right away.
                File.Create(path).Dispose();
            }
        }
    }
}
