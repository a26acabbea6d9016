/*
 * Small file-system abstraction for existence checks, directory creation, the current directory
 * and read streams; the caller disposes the stream that OpenRead returns.
 */
using System.IO;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IFileSystem
    {
        bool DoesFileExist(string path);

        bool DoesDirectoryExist(string path);

        DirectoryInfo CreateDirectory(string path);

        string GetCurrentDirectory();

        Stream OpenRead(string path);
    }
}
