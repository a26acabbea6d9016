/*
 * File operations behind upgrades and patches: hashing and hash checks, finding and clearing the
 * upgrade MSI directories, reading upgrade details from disk, moving, writing and extracting
 * files, and extracting, restoring and deleting MSI package contents for each terminal type and
 * version.
 */
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Models;
using System.Collections.Generic;
using System.IO;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IFileUtility
    {
        string CalculateHash(string filename, bool isPatchFile = false);

        /// <summary>
        /// Passing null, the default, leaves the target directory to the implementation.
        /// </summary>
        void CreateUpgradeDirectory(string customDirectoryPath = null);

        void ClearDirectory(string directoryPath);

        void DeleteFile(string filename);

        /// <summary>
        /// Try pattern: the result tells whether the file's hash equals expectedHash.
        /// </summary>
        bool TryValidateFileHash(string fileName, string expectedHash);

        bool FileExists(string filename);

        long GetFileLengthBytes(string fileName);

        string GetFileNameWithoutPathAndExtension(string filePath);

        string GetFileProductVersion(string fullFilePath);

        string GetHashFileName(string fileName);

        string GetLocalUpgradeMsiPath(TerminalSoftwareType terminalType, string version);

        string GetUpgradeMsiDirectory();

        string GetBmsUpgradeMsiDirectory();

        bool AreEqual(string fileName1, string fileName2);

        /// <summary>
        /// Passing null, the default, reads from the implementation's own directory.
        /// </summary>
        List<UpgradeDetails> GetUpgradeDetailsFromDisk(string customDirectoryPath = null);

        void MoveFile(string fromDestinationPath, string toDestinationPath);

        void ExtractFiles(string fromFilesToBeExtractedPath, string directory = null);

        string ReadAllText(string fileName);

        void RemoveInactiveInstallersFromDisk(string latestActiveVersion);

        void WriteAllText(string fileName, string contents);

        /// <summary>
        /// The append flag picks between adding to the end of an existing file and replacing it.
        /// </summary>
        void WriteToFile(string fileName, Stream data, bool append);

        bool IsFileBeingUsed(string fileName);

        void ExtractMsiPackage(TerminalSoftwareType terminalType, string version);

        void DeleteExtractedMsiPackage(TerminalSoftwareType terminalType, string version);

        /// <summary>
        /// Takes the list of patch file names to restore from the extracted MSI.
        /// </summary>
        void RestorePatchFilesFromMsiOrDelete(TerminalSoftwareType terminalType, string version, List<string> files);

        void DeletePatchEmptyFolders(string patchFolderPath);
    }
}
