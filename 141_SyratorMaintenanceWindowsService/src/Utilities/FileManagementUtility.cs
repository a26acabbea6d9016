/*
 * Provides the file and folder helpers for the maintenance service's upgrade and patch-reversion
 * work: hashing, finding and checking MSI installers, extracting zip and MSI packages, and
 * restoring or removing patched files. Folder locations come from IAppConfig, except the
 * Maintenance installer folder, which sits under the entry assembly's directory. Installers are
 * recognised by a {terminalType}_{version}.msi file name, and both GetInstallerDetailsFromDisk and
 * RemoveInactiveInstallersFromDisk parse that name. Patch reversion runs ExtractMsiPackage, then
 * RestorePatchFilesFromMsiOrDelete, then DeleteExtractedMsiPackage, and all three build on the
 * path {extraction dir}\{type}\{version}. Many methods log errors and swallow them, so callers
 * often get an empty result, false or "" instead of an exception.
 */
using Syrator.Maintenance.WindowsService.Constants;
using Ionic.Zip;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Models;
using ChinhDo.Transactions;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    /// <summary>
    /// Passes each IFileSystem member straight to the matching static System.IO call, so code
    /// written against IFileSystem can be given a substitute in tests.
    /// </summary>
    public class FileSystemWrapper : IFileSystem
    {
        public DirectoryInfo CreateDirectory(string path) => Directory.CreateDirectory(path);
        public bool DoesFileExist(string path) => File.Exists(path);
        public bool DoesDirectoryExist(string path) => Directory.Exists(path);
        public Stream OpenRead(string path) => File.OpenRead(path);
        public string GetCurrentDirectory() => Directory.GetCurrentDirectory();
    }

    public class FileUtility : IFileUtility
    {
        private readonly IAppConfig _appConfig;
        private static readonly object _lock = new object();
        private readonly ILogger _logger;
        private const int BYTES_TO_READ = 8;

        public FileUtility(ILogger<FileUtility> logger, IAppConfig appConfig)
        {
            _appConfig = appConfig;
            _logger = logger;
        }

        public bool AreEqual(string firstFile, string secondFile)
        {
            // Both files are checked first so that a missing file is never hashed; CalculateHash
            // returns "" for a missing file.
            bool firstExist = File.Exists(firstFile);
            bool secondExist = File.Exists(secondFile);

            if (firstExist != secondExist)
            {
                // One exist and the other does not.
                return false;
            }

            if (!firstExist)
            {
                // Both Dont exist.
                return true;
            }

            // Both files use the default SHA-512 path, so the two hex strings are always built the
            // same way and can be compared with ordinal ==.
            var hash1 = CalculateHash(firstFile);
            var hash2 = CalculateHash(secondFile);

            return (hash1 == hash2);
        }

        public string CalculateHash(string filename, bool isPatchFile = false)
        {
            // A missing file yields "" rather than an exception, so callers cannot tell a missing
            // file from an empty hash result without checking existence themselves.
            if (!File.Exists(filename))
            {
                _logger.LogWarning($"Unable to calculate Hash for {filename}, File does not exist");
                return "";
            }
            HashAlgorithm hashAlgorithm;
            if (isPatchFile)
            {
                // Patch files use SHA-256, which gives 64 hex characters; all other files use
                // SHA-512, which gives 128.
                hashAlgorithm = SHA256.Create();
            }
            else
            {
                hashAlgorithm = SHA512.Create();
            }
            // FileShare.ReadWrite lets the hash be taken while another process still has the file
            // open for writing.
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var hash = hashAlgorithm.ComputeHash(file);
                hashAlgorithm.Clear();
                hashAlgorithm.Dispose();
                // BitConverter gives "AB-01-..."; removing the dashes leaves uppercase hex with no
                // separators, for example bytes 0xAB,0x01 become "AB01".
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        public void CreateUpgradeDirectory(string customDirectoryPath = null)
        {
            // A null argument falls back to the configured install directory. Any failure is
            // logged here and in CreateDirectory, and nothing is thrown to the caller.
            var path = customDirectoryPath ?? GetUpgradeInstallerDirectory();
            try
            {
                CreateDirectory(path);
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Failed to create an upgrade installation directory: {path}", e.Message);
            }
        }

        private void CreateDirectory(string path)
        {
            try
            {
                _logger.LogInformation($"Attempting to create directory: {path}");
                // An existing directory is left as is. Directory.CreateDirectory also creates any
                // missing parent folders, so a nested path can be made in one call.
                if (Directory.Exists(path))
                {
                    return;
                }
                Directory.CreateDirectory(path);
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Error creating directory: {path}", e.Message);
            }

        }

        private void DeleteDirectory(string path)
        {
            try
            {
                _logger.LogInformation($"Attempting to delete directory: {path}");
                // A missing directory is not an error. The recursive delete removes all contents,
                // and any failure, such as a locked file, is only logged.
                if (!Directory.Exists(path))
                {
                    return;
                }
                Directory.Delete(path, true);
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Error deleting directory: {path}", e.Message);
            }
        }

        public void DeleteFile(string filename)
        {
            // Unlike the directory helpers, this has no try/catch, so an IO or access error from
            // File.Delete reaches the caller.
            if (!File.Exists(filename)) return;
            File.Delete(filename);
        }

        public bool TryValidateFileHash(string fileName, string expectedHash)
        {
            // Returns false when the file is missing, without logging.
            if (!File.Exists(fileName))
            {
                return false;
            }

            try
            {
                var calculatedHash = CalculateHash(fileName);
                // Only the exact Environment.NewLine sequence is stripped from the expected value,
                // and the comparison ignores case, so a lowercase hash read from a .sha512 file
                // still matches. A null expectedHash throws inside the try and is reported as
                // false.
                return expectedHash.Replace(Environment.NewLine, "")
                    .Equals(calculatedHash, StringComparison.InvariantCultureIgnoreCase);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex,
                    $"Failed to check hash of file at {fileName} to expected hash");
                return false;
            }
        }

        public bool FileExists(string filename)
        {
            return (File.Exists(filename));
        }

        public string GetCurrentRunningDirectory()
        {
            // Uses the entry assembly's folder, which is the service's own install folder when it
            // runs as the host process.
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        public long GetFileLengthBytes(string fileName)
        {
            // A missing file reports 0, the same as an empty file.
            if (!File.Exists(fileName)) return 0;
            FileInfo fi = new FileInfo(fileName);
            return fi.Length;
        }

        public string GetFileNameWithoutPathAndExtension(string filePath)
        {
            var uri = new Uri(filePath);
            return Path.GetFileNameWithoutExtension(uri.LocalPath);
        }

        public string GetFileProductVersion(string fullFilePath)
        {
            return FileVersionInfo.GetVersionInfo(fullFilePath).ProductVersion;
        }

        public string GetHashFileName(string fileName)
        {
            // Names the hash file that sits beside a download, for example Pos_1.2.msi gives
            // Pos_1.2.msi.sha512, matching the SHA-512 hash CalculateHash makes by default.
            return fileName + ".sha512";
        }

        public string GetLocalBmsMsiPath(string version)
        {
            // The Maintenance installer is kept beside the running service, in its Upgrade
            // subfolder, and not under the configured install directory.
            return Path.Combine(GetBmsUpgradeMsiDirectory(), $"SyratorMaintenanceService_{version}.msi");
        }

        public string GetLocalUpgradeMsiPath(TerminalSoftwareType terminalType, string version)
        {
            if (terminalType == TerminalSoftwareType.Maintenance)
            {
                return GetLocalBmsMsiPath(version);
            }

            // Other terminal types use {install dir}\Upgrade\{type}_{version}.msi, for example
            // Pos_2.1.0.msi, which follows the same name pattern that
            // ValidateInstallerPathsToUpgradeDetails parses.
            return Path.Combine(GetUpgradeInstallerDirectory(), "Upgrade", $"{terminalType}_{version}{".msi"}");
        }

        public List<UpgradeDetails> GetUpgradeDetailsFromDisk(string customDirectoryPath = null)
        {
            var upgradeDetails = new List<UpgradeDetails>();
            try
            {
                // With no custom path, the configured upgrade directory is scanned. Any failure
                // gives an empty list.
                var defaultPath = customDirectoryPath ?? GetUpgradeMsiDirectory();
                upgradeDetails.AddRange(GetInstallerDetailsFromDisk(defaultPath));
                return upgradeDetails;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "FAILED to get Upgrade Details from disk due to an EXCEPTION", e.Message);
                return new List<UpgradeDetails>();
            }
        }

        private List<UpgradeDetails> GetInstallerDetailsFromDisk(string path)
        {
            var upgradeDetails = new List<UpgradeDetails>();

            try
            {
                // A missing directory is created first, so the next check fails only when the path
                // is empty or creation failed; in either case an empty list is returned.
                if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
                {
                    CreateUpgradeDirectory(path);
                }

                if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                {
                    return new List<UpgradeDetails>();
                }

                // Get all msi files from the directory (top only)
                var files = Directory.GetFiles(path, "*.msi", SearchOption.TopDirectoryOnly);

                if (files != null && files.Length > 0)
                {
                    ValidateInstallerPathsToUpgradeDetails(files, ref upgradeDetails);
                }

                return upgradeDetails;
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"FAILED to get Installer Details from disk due to an EXCEPTION, Path: {path}",
                    e.Message);
                return new List<UpgradeDetails>();
            }
        }

        /// <summary>
        /// results is passed by ref but is only added to; every valid installer becomes one entry
        /// marked as already downloaded.
        /// </summary>
        private void ValidateInstallerPathsToUpgradeDetails(string[] paths, ref List<UpgradeDetails> results)
        {
            foreach (var path in paths)
            {
                var file = new FileInfo(path);

                // Zero-byte files are skipped.
                if (file.Length == 0)
                {
                    continue;
                }

                // The name is split on every underscore, so "Pos_1.2_beta" gives three parts and
                // is skipped.
                var fileName = Path.GetFileNameWithoutExtension(path).Split('_');

                // Check filename is in the form {terminalType}_{version}
                if (fileName.Length != 2
                    // Check if the terminalType is both a string and is a valid terminal type
                    || !Enum.TryParse(fileName[0], true, out TerminalSoftwareType terminalType)
                    // Check that version in filename is a valid version
                    || !Version.TryParse(fileName[1], out var version))
                {
                    continue;
                }

                // Version.ToString normalises the version text, for example a file named
                // Pos_01.2.msi is recorded as version "1.2".
                var upgradeDetail = new UpgradeDetails
                {
                    TerminalType = terminalType,
                    Version = version.ToString(),
                    DestinationPath = path,
                    Status = DownloadStatus.DownloadCompleted
                };

                results.Add(upgradeDetail);
            }
        }

        public string GetUpgradeInstallerDirectory()
        {
            return _appConfig.DefaultInstallDirectory;
        }

        public string GetBmsUpgradeMsiDirectory()
        {
            return Path.Combine(GetCurrentRunningDirectory(), "Upgrade");
        }

        public string GetUpgradeMsiDirectory()
        {
            return _appConfig.DefaultUpgradeDirectory;
        }

        public string GetMsiExtractionDirectory()
        {
            return _appConfig.DefaultMsiExtractionDirectory;
        }

        public void MoveFile(string fromDestinationPath, string toDestinationPath)
        {
            File.Move(fromDestinationPath, toDestinationPath);
        }

        public void ClearDirectory(string directoryPath)
        {
            _logger.LogDebug($"Deleting all files and folders from {directoryPath}");

            var directory = new DirectoryInfo(directoryPath);

            foreach (var file in directory.GetFiles())
            {
                file.Delete();
            }

            foreach (var subDirectory in directory.GetDirectories())
            {
                subDirectory.Delete(true);
            }
        }

        public void ExtractFiles(string fromFilesToBeExtractedPath, string directory = null)
        {
            // Set directory name to zip file if a directory to extract to is not specified
            var directoryToBeExtracted = directory ?? Path.ChangeExtension(fromFilesToBeExtractedPath, null);

            _logger.LogInformation($"Extracting {fromFilesToBeExtractedPath} to {directoryToBeExtracted}");

            // An existing target is emptied first, so files from an earlier extraction are not
            // mixed with the new contents.
            if (!Directory.Exists(directoryToBeExtracted))
            {
                Directory.CreateDirectory(directoryToBeExtracted);
            }
            else
            {
                ClearDirectory(directoryToBeExtracted);
            }

            // A trailing separator is added so the prefix test below does not accept a sibling
            // folder; for example C:\dl\pkg2\x does not start with C:\dl\pkg\.
            var extractionRoot = Path.GetFullPath(directoryToBeExtracted)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

            using (ZipFile zip = ZipFile.Read(fromFilesToBeExtractedPath))
            {
                foreach (var entry in zip)
                {
                    var entryPath = Path.GetFullPath(Path.Combine(extractionRoot, entry.FileName));
                    // Each entry's resolved full path must stay under the extraction root,
                    // otherwise extraction stops with InvalidDataException. The check runs entry
                    // by entry, so earlier entries are already written when it throws.
                    if (!entryPath.StartsWith(extractionRoot, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidDataException(
                            $"Zip entry {entry.FileName} in {fromFilesToBeExtractedPath} resolves outside of {directoryToBeExtracted}");
                    }

                    entry.Extract(directoryToBeExtracted);
                }
            }
        }

        public void ExtractMsiPackage(TerminalSoftwareType terminalType, string version)
        {
            // The same {extraction dir}\{type}\{version} path is rebuilt by
            // DeleteExtractedMsiPackage and, with Syrator\Pos added, by
            // RestorePatchFilesFromMsiOrDelete.
            var extractionDirectory = Path.Combine(GetMsiExtractionDirectory(), terminalType.ToString(), version);

            CreateDirectory(extractionDirectory);

            var msiFile = GetLocalUpgradeMsiPath(terminalType, version);

            if (!File.Exists(msiFile))
            {
                throw new Exception($"MSI File does not exist: [{msiFile}]");
            }

            // msiexec /a runs an administrative install, which unpacks the package's files under
            // TARGETDIR without installing the product; /qb shows only basic progress UI.
            var arguments = $"/C msiexec /a \"{msiFile}\" /qb TARGETDIR=\"{extractionDirectory}\"";

            try
            {
                var startInfo = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    Arguments = arguments,
                    WindowStyle = ProcessWindowStyle.Minimized,
                    CreateNoWindow = true,
                    UseShellExecute = false
                };

                var process = new Process {StartInfo = startInfo};
                process.Start();
                // Blocks until cmd.exe, and so the msiexec it starts, has finished; the exit code
                // is not read.
                process.WaitForExit();

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error encountered when extracting msi for patch reversion: {msiFile}");
                throw;
            }
        }

        public void DeleteExtractedMsiPackage(TerminalSoftwareType terminalType, string version)
        {
            var extractionDirectory = Path.Combine(GetMsiExtractionDirectory(), terminalType.ToString(), version);

            try
            {
                _logger.LogInformation("Deleting MSI Extraction Directory");
                DeleteDirectory(extractionDirectory);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error encountered Deleting MSI Extraction Directory: {extractionDirectory}");
            }
        }

        /// <summary>
        /// Each patch file path is relative and starts with a separator. A file that also exists in
        /// the extracted MSI's Syrator\Pos tree is copied back over the install directory, and
        /// other files are deleted. In both cases the Net Final copy is removed. All errors are
        /// logged, never thrown.
        /// </summary>
        public void RestorePatchFilesFromMsiOrDelete(TerminalSoftwareType terminalType, string version, List<string> patchFiles)
        {
            // Holds the copy and delete operations for both loops below.
            var fileManager = new TxFileManager();
            // Only files under the Syrator\Pos branch of the administrative-install tree are
            // compared with the patch files.
            var msiExtractionDirectory = Path.Combine(GetMsiExtractionDirectory(), terminalType.ToString(), version, "Syrator", "Pos");

            try
            {
                _logger.LogInformation($"Comparing patch files not included in other patches to original MSI files from: {msiExtractionDirectory}");
                // Each entry pairs an extracted file's full path with its path relative to the Pos
                // folder, for example "\bin\a.dll".
                var msiFiles = GetMsiExtractedFiles(msiExtractionDirectory);

                List<(string msiFilePath, string patchFilePath)> filesToRestore = new List<(string, string)>();
                List<(string msiFilePath, string patchFilePath)> filesToDelete = new List<(string, string)>();

                foreach (var patchFile in patchFiles)
                {
                    // The match is an exact, case-sensitive string comparison, so a patch path
                    // must use the same leading separator and casing as the extracted tree.
                    var matchFile = msiFiles.FirstOrDefault(x => x.patchFilePath == patchFile);

                    // FirstOrDefault on a tuple list returns (null, null) when nothing matches,
                    // which marks the file for deletion.
                    if (matchFile != (null, null))
                    {
                        filesToRestore.Add(matchFile);
                    }
                    else
                    {
                        filesToDelete.Add((string.Empty, patchFile));
                    }
                }

                if (filesToRestore.Any())
                {
                    _logger.LogInformation($"Found {filesToRestore.Count} files to replace.");
                    try
                    {
                        foreach (var file in filesToRestore)
                        {
                            // The relative path is appended by plain concatenation, so a path such
                            // as "\bin\a.dll" after C:\Pos gives C:\Pos\bin\a.dll.
                            var posFilesPath = _appConfig.DefaultInstallDirectory + file.patchFilePath;
                            var netFinalPath = _appConfig.DefaultPatchNetFinalDirectory + file.patchFilePath;

                            _logger.LogInformation($"Replacing file {posFilesPath} with {file.msiFilePath}.");
                            fileManager.Copy(file.msiFilePath, posFilesPath, true);

                            _logger.LogInformation($"Deleting file {file.patchFilePath} from Net Final folder.");
                            fileManager.Delete(netFinalPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The try wraps the whole loop, so the first failed copy or delete stops
                        // the remaining restores; the deletion pass below still runs.
                        _logger.LogError(ex, "Error encountered when replacing files.");
                    }
                }

                if (filesToDelete.Any())
                {
                    _logger.LogInformation($"Found {filesToDelete.Count} files to delete.");
                    try
                    {
                        foreach (var file in filesToDelete)
                        {
                            var posFilesPath = _appConfig.DefaultInstallDirectory + file.patchFilePath;
                            var netFinalPath = _appConfig.DefaultPatchNetFinalDirectory + file.patchFilePath;

                            _logger.LogInformation($"Deleting patch file {file.patchFilePath} from Net Final folder.");
                            // A failure here is caught only by the outer catch and ends the loop,
                            // while a failure deleting from the POS folder is caught per file so
                            // the loop continues.
                            fileManager.Delete(netFinalPath);

                            try
                            {
                                _logger.LogInformation($"Deleting patch file: {posFilesPath} from POS folder");
                                fileManager.Delete(posFilesPath);
                            }
                            catch (Exception e)
                            {
                                _logger.LogError(e, $"Error encountered when deleting patch file: {posFilesPath} from POS folder");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Error encountered when deleting files.");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error encountered when comparing msi files to patch files for patch reversion.");
            }
        }

        private List<(string msiFilePath, string patchFilePath)> GetMsiExtractedFiles(string msiExtractionDirectory)
        {
            var allFiles = Directory.GetFiles(msiExtractionDirectory, "*", SearchOption.AllDirectories);
            var msiFiles = new List<(string msiFilePath, string patchFilePath)>();

            if (allFiles.Length > 0)
            {
                foreach (var file in allFiles)
                {
                    // Removing the root text leaves a relative path that starts with a separator,
                    // for example ...\Syrator\Pos\bin\a.dll becomes "\bin\a.dll".
                    var relativePath = file.Replace(msiExtractionDirectory, "");

                    msiFiles.Add((file, relativePath));
                }
            }

            return msiFiles;
        }

        public string ReadAllText(string fileName)
        {
            return File.ReadAllText(fileName);
        }

        public void RemoveInactiveInstallersFromDisk(string latestActiveVersion)
        {
            _logger.LogDebug("Attempting to delete inactive installers");

            // An unparsable version stops the method before any file is touched.
            if (!Version.TryParse(latestActiveVersion, out var currentVersion))
            {
                _logger.LogWarning($"Invalid latest active version: {latestActiveVersion}, aborting the deletion");
                return;
            }

            var upgradeDirectory = GetUpgradeMsiDirectory();

            // If the folder is missing it is created and then scanned, so it may give no files.
            if (!Directory.Exists(upgradeDirectory))
            {
                _logger.LogInformation($"Upgrade directory not found. Attempting to create Upgrade directory");
                CreateUpgradeDirectory(upgradeDirectory);
            }

            var files = Directory.GetFiles(upgradeDirectory, "*.msi", SearchOption.TopDirectoryOnly);
            foreach (var path in files)
            {
                var file = new FileInfo(path);

                if (file.Length == 0)
                {
                    continue;
                }

                // Uses the same {terminalType}_{version} name rules as
                // ValidateInstallerPathsToUpgradeDetails; non-matching and zero-byte files are
                // never deleted.
                var fileName = Path.GetFileNameWithoutExtension(path).Split('_');

                // Check filename is in the form {terminalType}_{version}
                if (fileName.Length != 2
                    // Check if the terminalType is both a string and is a valid terminal type
                    || !Enum.TryParse(fileName[0], true, out TerminalSoftwareType _)
                    // Check that version in filename is a valid version
                    || !Version.TryParse(fileName[1], out var version))
                {
                    continue;
                }

                // Only strictly older installers are removed and an equal version is kept. Version
                // also counts missing parts as lower, so 1.2 is older than 1.2.0 and would be
                // deleted.
                if (version.CompareTo(currentVersion) < 0)
                {
                    DeleteFile(path);
                    _logger.LogInformation($"Deleted older {fileName[0]}_{fileName[1]} installer");
                }
            }
        }

        public void WriteAllText(string fileName, string contents)
        {
            File.WriteAllText(fileName, contents);
        }

        public void WriteToFile(string fileName, Stream stream, bool append)
        {
            // Appends only when the file already exists and append is true; otherwise
            // FileMode.Create truncates or creates it. The stream is copied from its current
            // position.
            FileMode mode = File.Exists(fileName) & append ? FileMode.Append : FileMode.Create;

            using (FileStream fileStream = new FileStream(fileName, mode))
            {
                stream.CopyTo(fileStream);
            }
        }

        public bool IsFileBeingUsed(string fileName)
        {
            try
            {
                // A missing file reports false.
                if (File.Exists(fileName) && fileName != null)
                {
                    // Opening for append needs write access, so any failure, whether a lock by
                    // another process, denied access or a read-only file, is reported as in use.
                    using (new FileStream(fileName, FileMode.Append)) { }
                    return false;
                }
            }
            catch
            {
                return true;
            }

            return false;
        }

        public void DeletePatchEmptyFolders(string patchFolderPath)
        {
            // Works bottom-up: each subfolder is cleaned before its own emptiness is checked, so a
            // chain of empty folders is removed from the deepest up. The top folder itself is
            // never deleted.
            foreach (var patchFolderFiles in Directory.GetDirectories(patchFolderPath))
            {
                DeletePatchEmptyFolders(patchFolderFiles);
                if (Directory.GetFiles(patchFolderFiles).Length != 0 ||
                    Directory.GetDirectories(patchFolderFiles).Length != 0) continue;

                // Maps the Net Final folder to the matching install folder by swapping the root
                // prefix, for example D:\NetFinal\bin\x becomes {install dir}\bin\x.
                var posFilesPath = patchFolderFiles.Replace(patchFolderPath, _appConfig.DefaultInstallDirectory);

                try
                {
                    _logger.LogInformation("Deleting empty patch folder: " + posFilesPath + " from POS");
                    // A non-recursive delete fails if the install folder still holds files, and
                    // that failure is ignored, so only folders that are truly empty are removed.
                    Directory.Delete(posFilesPath, false);
                }
                catch (Exception)
                {
                    //do nothing
                }

                try
                {
                    _logger.LogInformation("Deleting empty patch folder: " + patchFolderFiles + " from Net Final");
                    Directory.Delete(patchFolderFiles, false);
                }
                catch (Exception)
                {
                    //do nothing
                }
            }
        }
    }
}
