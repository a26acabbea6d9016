using System.IO;

namespace Pos.Windows.FileSystem
{
    /// <summary>
    /// Passes the checks on to the static File and Directory APIs.
    /// </summary>
    public class FileSystemWrapper : IFileSystem
    {
        public bool FileExists(string path) => File.Exists(path);

        public bool DirectoryExists(string path) => Directory.Exists(path);
    }
}
