using Syrator.Maintenance.WindowsService.Constants;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    /// <summary>
    /// Checks a file before use: that it exists, is code-signed and not locked, and matches the
    /// expected terminal type and version.
    /// </summary>
    public interface IFileValidator
    {
        bool FileExists(string filePath);
        bool IsFileCodeSigned(string filePath);
        bool IsFileLocked(string filePath);
        bool IsMatchingTerminalType(string filePath, TerminalSoftwareType terminalType);
        bool IsMatchingVersion(string filePath, string version);
    }
}
