/*
 * Passes a file name straight to FileVersionInfo.GetVersionInfo behind IFileVersionInfo.
 */
using System.Diagnostics;

namespace Pos.Windows.FileSystem
{
    public class FileVersionInfoWrapper : IFileVersionInfo
    {
        public FileVersionInfo GetVersionInfo(string fileName) => FileVersionInfo.GetVersionInfo(fileName);
    }
}
