using System.Diagnostics;

namespace Pos.Windows.FileSystem
{
    /// <summary>
    /// Wraps FileVersionInfo.GetVersionInfo so that version reads can be substituted.
    /// </summary>
    public interface IFileVersionInfo
    {
        FileVersionInfo GetVersionInfo(string fileName);
    }
}
