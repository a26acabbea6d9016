/*
 * File-system and file-name helpers used by the download and install code: hashing, copying or
 * moving single files and whitelisted sets, creating and deleting paths, parsing version and patch
 * file names, and writing text or streams to disk.
 */
using System.IO;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface IFileUtility
    {
        /// <summary>
        /// The download task passes true for patches, whose expected hash is their file name, and
        /// false for packages checked against a downloaded hash file.
        /// </summary>
        string CalculateHash(string path, bool isPatch);

        bool CheckIfMovePathIsValid(string srcPath, string destPath);

        void CopyFile(string sourcePath, string destinationPath, bool overwrite);

        bool CopyFiles(string sourcePath, string destinationPath, string[] whiteList);

        bool CreateDirectory(string directoryPath);

        bool DeleteDirectory(string directoryPath, bool ignoreNonExisting);

        bool DeleteFile(string filePath, bool ignoreNonExisting);

        bool DirectoryExists(string directoryPath);

        bool FileExists(string filePath);

        string GetEnviromentDirectoryPath(string directoryName);

        string GetFileName(string url);

        string GetFileNameWithoutPathAndExtension(string url);

        string GetFileNameWithoutPath(string url);

        string GetFileNameWithoutExtension(string url);

        long GetFileLengthBytes(string filePath);

        int GetVersionNumericComponentFromFileName(string fileName);

        bool IsValidVersionFileName(string fileName);

        bool IsValidPatchFileName(string fileName);

        void MoveFile(string sourcePath, string destinationPath);

        bool MoveFiles(string sourcePath, string destinationPath, string[] whiteList);

        bool WriteToFile(string filePath, string text);

        /// <summary>
        /// The download task passes append true once a 206 response has been seen, so resumed
        /// chunks extend the temporary file instead of replacing it.
        /// </summary>
        bool WriteToFile(string filePath, Stream readStream, bool append);

        /// <summary>
        /// Given a package's absolute URL, the download task treats the result as the URL of the
        /// text file holding the expected hash.
        /// </summary>
        string GetHashFileName(string fileName);
    }
}
