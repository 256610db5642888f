using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// A fresh folder under the system temp folder, deleted with its contents on Dispose.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());

        public TempFolder() { Directory.CreateDirectory(Path); }

        public string File(string name, string text = null)
        {
            string path = System.IO.Path.Combine(Path, name);
            if (text != null) System.IO.File.WriteAllText(path, text);
            return path;
        }

        public void Dispose() { Directory.Delete(Path, true); }
    }
}
