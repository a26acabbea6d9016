/*
 * Whole-file existence check, read and write operations by path, used by the export and
 * key-storage services.
 */
namespace Syrator.SDFMaintenanceUtility.Core.Services
{
    public interface IFileService
    {
        bool Exists(string filename);
        byte[] ReadAllBytes(string filename);
        string ReadAllText(string filename);
        void WriteAllBytes(string filename, byte[] content);
        void WriteAllText(string filename, string content);
    }
}
