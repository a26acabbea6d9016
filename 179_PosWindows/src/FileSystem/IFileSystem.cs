namespace Pos.Windows.FileSystem
{
    /// <summary>
    /// The file checks the maintenance service (BMS) client and its upgrade task make, behind an
    /// interface so they can be substituted.
    /// </summary>
    public interface IFileSystem
    {
        bool FileExists(string path);

        bool DirectoryExists(string path);
    }
}
