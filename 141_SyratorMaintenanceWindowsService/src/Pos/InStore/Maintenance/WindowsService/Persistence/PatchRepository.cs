using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using Syrator.Extensions.Logging;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.Maintenance.WindowsService.Models;
using Syrator.Maintenance.WindowsService.Utilities;
using ChinhDo.Transactions;
using Microsoft.Extensions.Logging;
using Pos.InStore.Maintenance.WindowsService.CustomEvents;
using Pos.InStore.Maintenance.WindowsService.Models;
using Pos.InStore.Maintenance.WindowsService.Utilities;

namespace Pos.InStore.Maintenance.WindowsService.Persistence
{
    /// <summary>
    /// Helper class for performing operations on file system.
    /// </summary>
    public class PatchRepository : IPatchRepository
    {
        #region Attributes

        /// <summary>
        /// The lock object for locking instances when calling a method at the same time.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Represents the patch update needed file path.
        /// </summary>
        private const string PatchingNeededFlagFilename = "PatchingNeeded.txt";

        /// <summary>
        /// Represents the flag file indicating that an immediate patching is needed on the terminals.
        /// </summary>
        private const string PatchingNeededImmediatelyFlagFilename = "PatchingNeededImmediately.txt";

        /// <summary>
        /// Represents the flag file indicating that the Upgrade Service has received an ACK for the Patch Request 
        /// and therefore the terminal can safely make new patches avaialbility request.
        /// </summary>
        private const string PatchRequestACKFlagFilename = "PatchRequest_ACK.txt";

        /// <summary>
        /// Represents the flag file indicating that a patch has been reverted.
        /// </summary>
        private const string PatchRevertedFlagFilename = "PatchReverted.txt";

        /// <summary>
        /// The app config.
        /// </summary>
        private readonly IAppConfig _appConfig;

        /// <summary>
        /// The file util.
        /// </summary>
        private readonly IFileUtility _fileUtility;

        /// <summary>
        /// Represents the ILogger.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The application file validator.
        /// </summary>
        private readonly IFileValidator _fileValidator;

        /// <summary>
        /// Raises an event when verification of the patch files fails.
        /// </summary>
        public event EventHandler<PatchVerificationFailedEventArgs> PatchVerificationFailed;

        /// <summary>
        /// Patches to be reverted.
        /// </summary>
        private List<PatchReverted> _RevertedPatchIds = new List<PatchReverted>();

        #endregion Attributes

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="PatchRepository"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="appConfig">The appConfig.</param>
        /// <param name="fileUtility">The file utility.</param>
        public PatchRepository(ILogger<PatchRepository> logger, IAppConfig appConfig, IFileUtility fileUtility, IFileValidator fileValidator)
        {
            _appConfig = appConfig;
            _logger = logger;
            _fileUtility = fileUtility;
            _fileValidator = fileValidator;
        }

        #endregion Constructor

        #region IPatchRepository Members

        /// <summary>
        /// Deletes all PatchingsNeeded files if they exists
        /// </summary>
        public bool TryDeletePatchingNeededFiles()
        {
            _logger.LogInformation($"Deleting all patching needed files");

            try
            {
                lock (_lock)
                {
                    // Every enum value is visited. Values without their own case in
                    // GetPatchingNeededFilePath fall back to the normal flag file, so the same
                    // path can come up twice. The existence check makes the second visit a no-op.
                    foreach (var patchType in Enum.GetValues(typeof(PatchMessageType)))
                    {
                        var patchFilePath = GetPatchingNeededFilePath((PatchMessageType)patchType);

                        if (File.Exists(patchFilePath))
                        {
                            _logger.LogInformation($"Deleting {patchType} File");
                            File.Delete(patchFilePath);
                        }
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error deleting all patching needed files");
            }

            return false;
        }

        /// <summary>
        /// Generates a unique temporary filename by appending a timestamp and a suffix.
        /// The format of the temporary filename is: "originalFilename.yyMMddhhmmsspatching".
        /// </summary>
        /// <param name="originalFilename">The original filename.</param>
        /// <returns>The generated temporary filename.</returns>
        private string GenerateTempFilename(string originalFilename)
        {
            // The timestamp uses hh, which is a 12-hour clock. The name ends in "patching", so
            // temp files can be told apart from real install files.
            return $"{originalFilename}.{DateTime.Now:yyMMddhhmmss}patching";
        }

        /// <summary>
        /// Applies patches and updates files.
        /// </summary>
        /// <param name="posVersion">The POS version.</param>
        /// <param name="patchIds">The patch IDs (app/files).</param>
        /// <param name="revertedPatchIds">The patch IDs reverted.</param>
        /// <param name="message">The status message.</param>
        /// <returns>A boolean indicating if patching is successful.</returns>
        public bool TryApplyPatches(string posVersion, out long[] patchIds, out long[] revertedPatchIds, out string message)
        {
            // The lock is static, so it is shared by every instance. Monitor locks are reentrant,
            // so nested calls on this thread, such as CreatePatchingNeededFile calling
            // TryDeletePatchingNeededFiles, do not block.
            lock (_lock)
            {
                patchIds = new long[] { };
                revertedPatchIds = new long[] { };
                message = "";

                List<(string posFile, string tempFile)> files;

                try
                {
                    // Patches match the POS version only on major, minor and build, so revision
                    // differences are ignored. A file name whose version does not parse makes
                    // Version.Parse throw, and the catch below reports it.
                    var patches = GetPatchDetailsFromDisk().Where(i => VersionExtension.AreMajorMinorAndBuildEqual(Version.Parse(i.Version), Version.Parse(posVersion))).ToList();

                    if (patches.Count == 0)
                    {
                        message = "No local Patch files found for POS Version " + posVersion + ".";
                        _logger.LogError(message);

                        return false;
                    }

                    var patchesWithCorrectSign = GetSignedPatches(patches);

                    revertedPatchIds = _RevertedPatchIds.Select(x => x.PatchId).ToArray();

                    // Reverted ids are taken out of the applied list, but RegenerateNetFinal still
                    // gets every signed patch. RevertPatches needs the reverted patches' files to
                    // know which paths to restore.
                    patchIds = patchesWithCorrectSign.Select(i => i.PatchId).Except(revertedPatchIds).ToArray();

                    _logger.LogInformation($"Applying {patchIds.Length} patches and {revertedPatchIds.Length} reverted patches.");

                    // netFinal is rebuilt completely before anything touches the install folder.
                    // If this step throws, the method returns false and the installed files are
                    // left as they were.
                    RegenerateNetFinal(patchesWithCorrectSign);
                }
                catch (Exception e)
                {
                    message = "Error Regenerating netFinal applying patches: " +
                        string.Join(",", patchIds) +
                        ". Reverting patches: " +
                        string.Join(",", revertedPatchIds) +
                        ". Exception: " +
                        e.Message +
                        ".";
                    _logger.LogError(e, message);
                    return false;
                }

                var fileMgr = new TxFileManager();
                var defaultNetFinalPath = _appConfig.DefaultPatchNetFinalDirectory;
                var defaultInstallPath = _appConfig.DefaultInstallDirectory;
                files = new List<(string posFile, string tempFile)>();

                try
                {
                    // The transaction timeout is set to eight minutes to cover large installs. All
                    // file work inside the scope has to finish within that time.
                    var transactionOptions = new TransactionOptions
                    {
                        Timeout = TimeSpan.FromMinutes(8)
                    };

                    List<string> filesToRetry = new List<string>();

                    using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
                    {
                        // Each netFinal file is paired with its install path by swapping the root
                        // folder in the path. For example, a file under the netFinal root at
                        // sub\a.dll maps to the same sub\a.dll under the install root.
                        List<(string netFinalFile, string posFile)> filePairs = Directory.GetFiles(defaultNetFinalPath, "*", SearchOption.AllDirectories)
                            .Select(netFinalFile => (netFinalFile, netFinalFile.Replace(defaultNetFinalPath, defaultInstallPath)))
                            .ToList();

                        // check for files in destination folder that need to be deleted
                        foreach (var filePair in filePairs)
                        {
                            string posFile = filePair.posFile;

                            // An existing installed file is moved aside to a temp name rather than
                            // overwritten. The move goes through TxFileManager inside the scope,
                            // so it takes part in the transaction.
                            if (File.Exists(posFile))
                            {
                                string tempName = GenerateTempFilename(posFile);
                                fileMgr.Move(posFile, tempName);
                                // Every renamed file is recorded so its temp copy can be deleted
                                // after the new files are in place.
                                files.Add((posFile, tempName));
                                _logger.LogInformation("renaming " + tempName);
                            }
                        }

                        // create directories as needed
                        foreach (var dir in Directory.GetDirectories(defaultNetFinalPath, "*", SearchOption.AllDirectories))
                        {
                            var posDir = dir.Replace(defaultNetFinalPath, defaultInstallPath);
                            if (!fileMgr.DirectoryExists(posDir))
                            {
                                _logger.LogInformation("Creating directory {dir}", posDir);
                                fileMgr.CreateDirectory(posDir);
                            }
                        }

                        // copy all of the files
                        foreach (var filePair in filePairs.Where(tuple => !_fileUtility.AreEqual(tuple.netFinalFile, tuple.posFile)))
                        {
                            var netFinalFile = filePair.netFinalFile;
                            var posFile = filePair.posFile;
                            _logger.LogInformation("Copying {netFinalFile} to {posFile}.", netFinalFile, posFile);

                            fileMgr.Copy(netFinalFile, posFile, true);
                        }

                        // Delete the temporary files after copying
                        foreach (var filePair in files)
                        {
                            _logger.LogInformation("Deleting temp file " + filePair.tempFile);
                            // A temp file that cannot be deleted, for example because it is still
                            // in use, does not fail the transaction. It is queued for the
                            // background retry instead.
                            try
                            {
                                fileMgr.Delete(filePair.tempFile);
                            }
                            catch (Exception)
                            {
                                _logger.LogWarning("Error deleting " + filePair.tempFile);
                                filesToRetry.Add(filePair.tempFile);
                            }
                        }

                        // Complete commits the moves, directory creations and copies made through
                        // fileMgr. Leaving the scope without it rolls them back.
                        transaction.Complete();
                    }

                    // Retry to delete files after TransactionScope
                    Task.Run(async () =>
                    {
                        int retryInterval = 15000;

                        while (filesToRetry.Count > 0)
                        {
                            try
                            {
                                await Task.Delay(retryInterval);

                                // RemoveAll drops each file that is now deleted. Files that fail
                                // stay in the list for the next pass.
                                filesToRetry.RemoveAll(file =>
                                {
                                    try
                                    {
                                        fileMgr.Delete(file);
                                        _logger.LogInformation("Successfully deleted temp file " + file + " on retry.");
                                        return true;
                                    }
                                    catch (Exception e)
                                    {
                                        _logger.LogError(e, "Failed to delete temp file " + file + " on retry. Will retry again.");
                                        return false;
                                    }
                                });

                                if (filesToRetry.Count > 0)
                                {
                                    _logger.LogInformation($"Retrying to delete {filesToRetry.Count} remaining temp files.");
                                }
                            }
                            catch (Exception ex)
                            {
                                _logger.LogError(ex, "Error during retry for deleting temp files.");
                            }
                        }
                    });

                    _logger.LogInformation($"Completed Applying {patchIds.Length} patches: {string.Join(",", patchIds)}. Reverted {revertedPatchIds.Length} patches: {string.Join(",", revertedPatchIds)}.");
                }
                catch (Exception e)
                {
                    // The message uses whatever patch ids were computed before the failure, so
                    // these may be the empty arrays set at the top of the method.
                    message = "Error applying patches: " + string.Join(",", patchIds) + ". " + (revertedPatchIds?.Any() == true ? "Reverting patches: " + string.Join(",", revertedPatchIds) + ". " : "") + "Exception: " + e.Message + ".";
                    _logger.LogError(e, message);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Triggers an event to signify a PatachVerificationFailure.
        /// </summary>
        /// <param name="patchId">the patch id.</param>
        /// <param name="message">The message.</param>
        private void OnPatchVerificationFailed(long patchId, string message)
        {
            var eventInfo = new PatchVerificationFailedEventArgs(patchId, message);

            PatchVerificationFailed?.Invoke(this, eventInfo);
        }

        /// <summary>
        /// Verifies that the POS files are the same as the netFinal directory.
        /// </summary>
        /// <returns>If netFinal is different from the POS's installed files.</returns>
        private bool AreTerminalFilesDifferentFromNetTotal()
        {
            var files = Directory.GetFiles(_appConfig.DefaultPatchNetFinalDirectory, "*", SearchOption.AllDirectories).Select(netFinalFile => (netFinalFile, netFinalFile.Replace(_appConfig.DefaultPatchNetFinalDirectory, _appConfig.DefaultInstallDirectory))).ToList();

            foreach (var (netFinalFile, posFile) in files)
            {
                _logger.LogDebug("Verifying {posFile}", posFile);
                if (!_fileUtility.AreEqual(netFinalFile, posFile))
                {
                    return true;
                }

                _logger.LogDebug("{posFile} is up to date.", posFile);
            }

            return false;
        }

        /// <summary>
        /// Creates a file <see cref="PatchMessageType"/> which indicates that patching is required.
        /// </summary>
        /// <param name="patchType">Type of the patch required whether patching or ACK is required.</param>
        public void CreatePatchingNeededFile(PatchMessageType patchType)
        {
            // The immediate flag takes precedence. A normal flag is not created while an immediate
            // one exists.
            if (patchType == PatchMessageType.PatchingNeeded && VerifyPatchingNeededFile(PatchMessageType.PatchingNeededImmediately)) return;
            // Creating the immediate flag while a normal flag exists first clears every flag file.
            // That includes the ACK flag.
            if (patchType == PatchMessageType.PatchingNeededImmediately && VerifyPatchingNeededFile(PatchMessageType.PatchingNeeded)) TryDeletePatchingNeededFiles();

            var path = GetPatchingNeededFilePath(patchType);

            if (!File.Exists(path))
            {
                _logger.LogInformation($"Creating {patchType}", path);

                var file = File.Create(path);

                try
                {
                    file.Dispose();
                }
                catch (Exception e)
                {
                    _logger.LogError(e, $"Error disposing patch needed file of type: {patchType} at path: {path}");
                }
            }
        }

        /// <summary>
        /// Creates a <see cref="PatchRevertedFlagFilename"/> file if one does not exist.
        /// </summary>
        /// <param name="localPatchPath">The local patch path.</param>
        public bool CreatePatchRevertedFile(string localPatchPath)
        {
            var path = Path.Combine(localPatchPath, PatchRevertedFlagFilename);

            if (File.Exists(path)) return false;

            _logger.LogInformation("Creating " + path, path);

            File.Create(path).Close();

            return true;
        }

        /// <summary>
        /// Checks if a  <see cref="PatchRevertedFlagFilename"/> file exists at the path specified.
        /// </summary>
        /// <param name="localPatchPath">The local patch path.</param>
        public bool DoesPatchingRevertedFileExist(string localPatchPath)
        {
            return File.Exists(Path.Combine(localPatchPath, PatchRevertedFlagFilename));
        }

        public void DeletePatch(string filename)
        {
            lock (_lock)
            {
                var fileManager = new TxFileManager();
                // A patch's extracted folder sits beside the .exe, named like the file without
                // ".exe".
                var patchDir = filename.Replace(".exe", "");

                using (TransactionScope transaction = new TransactionScope())
                {
                    try
                    {
                        fileManager.Delete(filename);

                        if (fileManager.DirectoryExists(patchDir))
                        {
                            fileManager.DeleteDirectory(patchDir);
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Failed to delete directory: " + patchDir, ex.Message);
                    }

                    // Complete runs even after a logged failure. Whatever deletes succeeded before
                    // the exception are therefore committed, not rolled back.
                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// Gets the local patch destination file path.
        /// </summary>
        /// <param name="patchName">Name of the patch.</param>
        /// <param name="patchId">The patch identifier.</param>
        /// <param name="posVersion">The POS version.</param>
        /// <param name="fileHash">The patch file hash.</param>
        /// <returns>The local patch destination file path.</returns>
        public string GetLocalPatchFilePath(string patchName, long patchId, string posVersion, out string fileHash)
        {
            // patchName must be an absolute URI, or the Uri constructor throws. The file name
            // without its extension becomes the hash.
            Uri uri = new Uri(patchName);
            fileHash = Path.GetFileNameWithoutExtension(uri.LocalPath);
            // This name is the format ValidatePatchPathsToUpgradeDetails parses back. For example,
            // "3.2.1_ab_cd_42.exe" gives version "3.2.1", name "ab_cd" and id 42.
            return Path.Combine(_appConfig.DefaultPatchDirectory, $"{posVersion}_{fileHash}_{patchId}{".exe"}");
        }

        /// <summary>
        /// Gets the patch details from available files in the patch directory.
        /// </summary>
        /// <param name="customPath">The custom path to check for patches.</param>
        /// <returns>list of valid upgrade details from patch files.</returns>
        public List<UpgradeDetails> GetPatchDetailsFromDisk(string customPath = null)
        {
            var patchDirectory = customPath ?? _appConfig.DefaultPatchDirectory;

            var results = new List<UpgradeDetails>();

            lock (_lock)
            {
                try
                {
                    // if directory path is not string.empty or null but it doesn't exists
                    if (!string.IsNullOrEmpty(patchDirectory) && !Directory.Exists(patchDirectory))
                    {
                        _fileUtility.CreateUpgradeDirectory(patchDirectory);
                        // early return
                        return new List<UpgradeDetails>();
                    }

                    // A null or empty path gives an empty list rather than an exception.
                    if (string.IsNullOrEmpty(patchDirectory) || !Directory.Exists(patchDirectory))
                    {
                        return new List<UpgradeDetails>();
                    }

                    var patches = Directory.GetFiles(patchDirectory, "*.exe", SearchOption.TopDirectoryOnly);

                    if (patches.Length > 0)
                    {
                        ValidatePatchPathsToUpgradeDetails(patches, ref results);
                    }

                    return results;
                }
                catch (Exception ex)
                {
                    // Any failure reading the folder is logged and reported as "no patches", not
                    // thrown.
                    _logger.LogError(ex, $"Failed to get Patch Details from disk, Path: {patchDirectory}", ex.Message);

                    return new List<UpgradeDetails>();
                }
            }
        }

        /// <summary>
        /// Get the path of the patching file for the right terminal process to consume.
        /// </summary>
        /// <param name="patchType">The patch type.</param>
        /// <returns>A string with the filepath.</returns>
        private static string GetPatchingNeededFilePath(PatchMessageType patchType)
        {
            var path = AppConfigurationManager.GetApplicationDirectory();

            string filename;

            switch (patchType)
            {
                case PatchMessageType.PatchingNeededImmediately:
                    filename = PatchingNeededImmediatelyFlagFilename;
                    break;

                case PatchMessageType.PatchRequest_ACK:
                    filename = PatchRequestACKFlagFilename;
                    break;

                default:
                    filename = PatchingNeededFlagFilename;
                    break;
            }
            return Path.Combine(path, filename);
        }

        /// <summary>
        /// Moves a patch file from one directory to another.
        /// </summary>
        /// <param name="fromDestinationPath">From file path.</param>
        /// <param name="toDestinationPath">To file path.</param>
        /// <param name="createPatchingNeededFile">If true we create a create patching needed file.</param>
        /// <param name="patchType">The patch type</param>
        public void MovePatchFile(string fromDestinationPath, string toDestinationPath, bool createPatchingNeededFile, PatchMessageType patchType)
        {
            lock (_lock)
            {
                _logger.LogInformation(
                    "Moving Patching file from " +
                    fromDestinationPath +
                    " to " +
                    toDestinationPath +
                    "," +
                    $" createPatchingNeededFile: {createPatchingNeededFile}" +
                    (createPatchingNeededFile ? "Type: " + patchType.ToString() : "") +
                    ".");

                var fileManager = new TxFileManager();

                // The move is transactional. The flag is written by CreatePatchingNeededFile
                // through File.Create, not through fileManager.
                using (TransactionScope transaction = new TransactionScope())
                {
                    fileManager.Move(fromDestinationPath, toDestinationPath);

                    if (createPatchingNeededFile)
                    {
                        CreatePatchingNeededFile(patchType);
                    }
                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// A patch that fails the signature check is left out and the failure event is raised. The
        /// returned list keeps the input order.
        /// </summary>
        public List<UpgradeDetails> GetSignedPatches(List<UpgradeDetails> patches)
        {
            var patchesWithCorrectSign = new List<UpgradeDetails>();

            foreach (var item in patches)
            {
                if (!_fileValidator.IsFileCodeSigned(item.DestinationPath))
                {
                    var message = "Signature verification failed for " + item.DestinationPath + ".";
                    OnPatchVerificationFailed(item.PatchId, message);
                }
                else
                {
                    patchesWithCorrectSign.Add(item);
                }
            }

            return patchesWithCorrectSign;
        }

        public void RegenerateNetFinal(List<UpgradeDetails> patches)
        {
            _logger.LogInformation($"Generating net final for {string.Join(",", patches.Select(i => i.PatchId))}.");

            var netFinalFullPath = _appConfig.DefaultPatchNetFinalDirectory;
            // netFinal is emptied on every run, so it only ever holds the output of this merge.
            if (!Directory.Exists(netFinalFullPath))
            {
                Directory.CreateDirectory(netFinalFullPath);
            }
            else
            {
                _fileUtility.ClearDirectory(netFinalFullPath);
            }

            var allPatchFiles = new List<PatchFiles>();

            // Every patch is extracted before any copying starts.
            foreach (var patch in patches)
            {
                _fileUtility.ExtractFiles(patch.DestinationPath);
            }

            // Patches are copied in ascending id order, so a later patch overwrites files from
            // earlier ones. The patch with the highest id wins for a shared path.
            foreach (var patch in patches.OrderBy(x => x.PatchId))
            {
                var patchLocalExtractedDirectory = patch.DestinationPath.Replace(".exe", "");

                _logger.LogInformation("Copying patch contents: " + patchLocalExtractedDirectory + " to Net Final Folder: " + netFinalFullPath);

                foreach (string dirPath in Directory.GetDirectories(patchLocalExtractedDirectory, "*", SearchOption.AllDirectories))
                {
                    string folder = dirPath.Replace(patchLocalExtractedDirectory, netFinalFullPath);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                }

                foreach (string newPath in Directory.GetFiles(patchLocalExtractedDirectory, "*.*", SearchOption.AllDirectories))
                {
                    string file = newPath.Replace(patchLocalExtractedDirectory, netFinalFullPath);
                    // The relative path is the destination with the netFinal root removed.
                    // RevertPatches matches files across patches on this value.
                    PatchFiles patchedFile = new PatchFiles(patch.PatchId, newPath, file, file.Replace(netFinalFullPath, ""));
                    allPatchFiles.Add(patchedFile);
                    File.Copy(newPath, file, true);
                }
            }

            var revertedPatchIds = _RevertedPatchIds.Select(x => x.PatchId).ToList();

            if (revertedPatchIds.Count > 0)
            {
                RevertPatches(revertedPatchIds, allPatchFiles, patches);
            }
        }

        /// <summary>
        /// Adds a reverted patch Id to the collection.
        /// If the patch Id already exists then it does nothing.
        /// </summary>
        /// <param name="patchId">The patchId to be added</param>
        public void AddRevertedPatchId(long patchId, bool isReversionImmediate, bool hasBeenProcessed)
        {
            // Duplicates are ignored. This keeps the ToDictionary call in SetPatchIdAsReverted
            // from hitting a repeated key.
            if (_RevertedPatchIds.All(x => x.PatchId != patchId))
            {
                _RevertedPatchIds.Add(new PatchReverted(patchId, isReversionImmediate, hasBeenProcessed));
            }
        }

        /// <summary>
        /// Sets the status of a specific patchId as reverted.
        /// </summary>
        /// <param name="patchId">Patch id to modify</param>
        public void SetPatchIdAsReverted(long patchId)
        {
            if (_RevertedPatchIds.ToDictionary(x => x.PatchId).TryGetValue(patchId, out var patchReversion))
            {
                patchReversion.HasBeenProcessed = true;
            }
        }

        public bool IsAnyPatchPendingToReversion()
        {
            return _RevertedPatchIds.Any(x => !x.HasBeenProcessed);
        }

        public bool IsAnyPatchPendingImmediateReversion()
        {
            return _RevertedPatchIds.Any(x => !x.HasBeenProcessed && x.IsReversionImmediate);
        }

        /// <summary>
        /// Reverts the given patches in the net final folder.
        /// </summary>
        /// <param name="revertedPatchIds">RevertedPatchIds Collection</param>
        /// <param name="allPatchFiles">All PatchFiles from the patches in the ACK</param>
        /// <param name="patches">Patches from the ACK</param>
        private void RevertPatches(List<long> revertedPatchIds, List<PatchFiles> allPatchFiles, List<UpgradeDetails> patches)
        {
            // Reverts run newest first, so a revert of an older patch sees the state after newer
            // ones were undone.
            revertedPatchIds.Sort();
            revertedPatchIds.Reverse();

            var appVersion = new Version(_appConfig.TerminalInformation.Version);
            var patchVersion = $"{appVersion.Major}.{appVersion.Minor}.{appVersion.Build}";

            _fileUtility.ExtractMsiPackage(_appConfig.TerminalInformation.TerminalType, patchVersion);

            foreach (var patchId in revertedPatchIds)
            {
                _logger.LogInformation(string.Format("Reverting Patch Id: {0}", patchId));

                List<string> filesToBeRestored = new List<string>();

                foreach (var patchFile in allPatchFiles.Where(x => x.PatchId == patchId).ToList())
                {
                    // A file also shipped by a newer patch that is not being reverted is left
                    // alone, because that newer copy already sits in netFinal.
                    if (allPatchFiles.Any(x => x.PatchId > patchId && !revertedPatchIds.Contains(x.PatchId) && x.RelativePath == patchFile.RelativePath))
                    {
                        _logger.LogInformation(string.Format("Reversion for file: {0} was skip because it is included in a newer patch", patchFile));
                    }
                    else
                    {
                        // Otherwise the file from the nearest older patch with the same relative
                        // path is copied back over it.
                        var fileFromPreviousPatch = allPatchFiles.OrderByDescending(x => x.PatchId).FirstOrDefault(x => x.PatchId < patchId && x.RelativePath == patchFile.RelativePath);

                        if (fileFromPreviousPatch != null)
                        {
                            _logger.LogInformation(string.Format("File: {0} is reverted by file on contained in patch Id: {1}", patchFile.DestinationFilePath, fileFromPreviousPatch.PatchId));
                            File.Copy(fileFromPreviousPatch.SourceFilePath, fileFromPreviousPatch.DestinationFilePath, true);
                        }
                        else
                        {
                            // Files no older patch supplies go back to the MSI version, or are
                            // deleted if the MSI lacks them.
                            filesToBeRestored.Add(patchFile.RelativePath);
                        }
                    }
                }

                if (filesToBeRestored.Any())
                {
                    _fileUtility.RestorePatchFilesFromMsiOrDelete(_appConfig.TerminalInformation.TerminalType, patchVersion, filesToBeRestored);
                }

                // SingleOrDefault throws if two patches share this id. No flag is written when the
                // reverted patch is not among the given patches.
                var patch = patches.SingleOrDefault(x => x.PatchId == patchId);

                if (patch != null)
                {
                    var patchLocalPath = patch.DestinationPath.Replace(".exe", "");
                    CreatePatchRevertedFile(patchLocalPath);
                }

                // The patch is marked processed even if some of its files were skipped, so it no
                // longer counts as pending.
                SetPatchIdAsReverted(patchId);
            }

            _logger.LogInformation("Deleting empty patch folders");
            // Removing files can leave empty folders, and these are cleared here.
            _fileUtility.DeletePatchEmptyFolders(_appConfig.DefaultPatchNetFinalDirectory);

            _fileUtility.DeleteExtractedMsiPackage(_appConfig.TerminalInformation.TerminalType, patchVersion);
        }

        /// <summary>
        /// Removes patches that are no longer active on the central office.
        /// </summary>
        /// <param name="activePatches">active patches</param>
        public void RemoveInactivePatches(List<UpgradeDetails> activePatches)
        {
            lock (_lock)
            {
                if (!Directory.Exists(_appConfig.DefaultPatchDirectory))
                {
                    Directory.CreateDirectory(_appConfig.DefaultPatchDirectory);
                }

                // Every top-level file in the patch folder is compared, not just .exe files, so
                // any file that is not an active patch's path gets removed. The paths are compared
                // as plain strings, so the casing and form of DestinationPath have to match what
                // Directory.GetFiles returns.
                List<string> patchesToRemove = Directory.GetFiles(_appConfig.DefaultPatchDirectory, "*", SearchOption.TopDirectoryOnly).ToList().
                                             Except(activePatches.Select(x => x.DestinationPath)).ToList();

                if (patchesToRemove.Any())
                {
                    _logger.LogDebug("Removing inactive patches from: " + _appConfig.DefaultPatchDirectory);

                    foreach (var patch in patchesToRemove)
                    {
                        _logger.LogInformation("Removing patch: " + patch);

                        try
                        {
                            // A failure on one patch is logged and the loop goes on to the rest.
                            DeletePatch(patch);
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex, "Error deleting {Patch}", patch);
                        }
                    }

                    _logger.LogDebug("Completed removing inactive patches from: " + _appConfig.DefaultPatchDirectory);

                    return;
                }

                _logger.LogDebug("No inactive patches to remove.");
            }
        }

        /// <summary>
        /// Validate file paths to upgrade detail.
        /// </summary>
        /// <param name="paths">The file paths.</param>
        /// <param name="results">The upgrade information.</param>
        private void ValidatePatchPathsToUpgradeDetails(string[] paths, ref List<UpgradeDetails> results)
        {
            foreach (var file in paths)
            {
                FileInfo fileInfo = new FileInfo(file);

                // Zero-length files are skipped, so an empty placeholder never counts as a patch.
                if (fileInfo.Length == 0) continue;

                var filename = Path.GetFileNameWithoutExtension(file);
                var filenameTokens = filename.Split('_');

                // At least three underscore-separated tokens are needed: the version, a name, and
                // a numeric id at the end.
                if (filenameTokens.Length < 3 || !long.TryParse(filenameTokens[filenameTokens.Length - 1], out var patchId)) continue;

                var patchFileVersion = filenameTokens[0];
                UpgradeDetails upgradeDetail;

                if (!Version.TryParse(patchFileVersion, out _))
                {
                    _logger.LogWarning(patchFileVersion + " is not a valid Version.");
                    continue;
                }

                upgradeDetail = new UpgradeDetails
                {
                    PatchFileName = string.Join("_", filenameTokens.Skip(1).Take(filenameTokens.Length - 2)),
                    PatchId = patchId,
                    DestinationPath = file,
                    Version = patchFileVersion,
                    Status = DownloadStatus.DownloadCompleted,
                };

                results.Add(upgradeDetail);
            }
        }

        /// <summary>
        /// verifies the files on the central office are different from the terminal and created patching needed file when detected.
        /// </summary>
        /// <param name="patchType">The type of the patch message.</param>
        public void VerifyTerminalFilesAndCreatePatchingNeededFile(PatchMessageType patchType)
        {
            lock (_lock)
            {
                if (!Directory.Exists(_appConfig.DefaultPatchNetFinalDirectory))
                {
                    _logger.LogInformation("{Folder} does not exist.", _appConfig.DefaultPatchNetFinalDirectory);
                    return;
                }

                // Files are compared one by one, stopping at the first difference. The flag is
                // only written when at least one file differs.
                if (AreTerminalFilesDifferentFromNetTotal())
                {
                    CreatePatchingNeededFile(patchType);
                }
                else
                {
                    _logger.LogInformation("No patching needed for the Terminal.");
                }
            }
        }

        /// <summary>
        /// Checks if the patching needed file of the given type exists.
        /// </summary>
        /// <param name="patchType">The patch type.</param>
        /// <returns>A boolean indicating if the patching need file exist.</returns>
        public bool VerifyPatchingNeededFile(PatchMessageType patchType)
        {
            var patchFilePath = GetPatchingNeededFilePath(patchType);
            try
            {
                // An exception while checking is treated as the flag being absent.
                if (File.Exists(patchFilePath)) return true;
            }
            catch
            {
                return false;
            }
            return false;
        }

        #endregion IPatchRepository Members
    }
}
