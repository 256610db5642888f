/*
 * Exercises the static helpers of reader and the string extension methods for reading text lines,
 * listing directory entries, appending to files, and creating, checking and deleting files and
 * folders, each inside a temporary folder. The tests pin down edge behaviour: a missing file
 * yields an empty list, a missing directory gives null from listFiles but throws from listFolders,
 * and create calls on existing paths leave them untouched.
 */
using System.Collections.Generic;
using System.IO;
using selleRo;
using Xunit;

namespace Tests
{
    public class ReaderTests
    {
        [Fact]
        public void LoadAsciiToStringListKeepsNonBlankLinesUntrimmed()
        {
            using (var temp = new TempFolder())
            {
                // Lines holding only spaces count as blank and are dropped, while kept lines keep
                // their surrounding spaces; passing true also skips the first line, here "head".
                string file = temp.File("lines.txt", "head\n  a \n\n   \nb\n");
                Assert.Equal(new[] { "head", "  a ", "b" }, reader.loadAsciiToStringList(file, false));
                Assert.Equal(new[] { "  a ", "b" }, reader.loadAsciiToStringList(file, true));
                Assert.Empty(reader.loadAsciiToStringList(temp.File("missing.txt"), false));
            }
        }

        [Fact]
        public void ListFoldersAndFiles()
        {
            using (var temp = new TempFolder())
            {
                string folder = Path.Combine(temp.Path, "sub");
                Directory.CreateDirectory(folder);
                string file = temp.File("a.txt", "a");
                Assert.Equal(new[] { folder }, reader.listFolders(temp.Path));
                Assert.Equal(new[] { file }, reader.listFiles(temp.Path));
                string missing = Path.Combine(temp.Path, "missing");
                Assert.Null(reader.listFiles(missing));
                Assert.Throws<DirectoryNotFoundException>(() => reader.listFolders(missing));
            }
        }

        [Fact]
        public void ListAndStringToStreamAppendToTheFileAndReturnThePath()
        {
            using (var temp = new TempFolder())
            {
                string file = temp.File("out.txt");
                // The returned stream holds the file path, not the written text; the text is
                // appended to the file, so both calls together leave "abcd".
                using (var stream = file.listToStream(new List<string> { "a", "b" }))
                    Assert.Equal(file, new StreamReader(stream).ReadToEnd());
                using (var stream = file.stringToStream("cd"))
                    Assert.Equal(file, new StreamReader(stream).ReadToEnd());
                Assert.Equal("abcd", File.ReadAllText(file));
                using (var stream = reader.ReadFileAsStream(file))
                    Assert.Equal("abcd", new StreamReader(stream).ReadToEnd());
            }
        }

        [Fact]
        public void CreateCheckAndDeleteFilesAndFolders()
        {
            using (var temp = new TempFolder())
            {
                string folder = Path.Combine(temp.Path, "a", "b");
                // folderSetup creates both nested levels a and b in one call.
                reader.folderSetup(folder);
                Assert.True(reader.FolderExits(folder));
                string other = Path.Combine(temp.Path, "c");
                Assert.False(reader.FolderExits(other));
                reader.CreateFolder(other);
                // A second CreateFolder on an existing folder must not throw.
                reader.CreateFolder(other);
                Assert.True(reader.FolderExits(other));

                string file = Path.Combine(folder, "f.txt");
                Assert.False(reader.fileExists(file));
                reader.CreateFile(file);
                File.WriteAllText(file, "kept");
                // CreateFile on an existing file keeps its contents instead of truncating them.
                reader.CreateFile(file);
                Assert.Equal("kept", File.ReadAllText(file));
                reader.deleteFile(file);
                Assert.False(reader.fileExists(file));
            }
        }
    }
}
