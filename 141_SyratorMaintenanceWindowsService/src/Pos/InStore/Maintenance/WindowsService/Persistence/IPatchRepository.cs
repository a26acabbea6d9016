/*
 * Manages patch files on disk and the state around them. It locates, moves, verifies signatures of
 * and deletes patch files, and removes inactive ones. It also regenerates the final patch set and
 * keeps marker files for patching-needed and reverted states. Reverted patch ids are recorded with
 * flags that the two IsAnyPatchPending queries ask about.
 */
using Pos.InStore.Maintenance.WindowsService.CustomEvents;
using System;
using System.Collections.Generic;
using Syrator.Maintenance.WindowsService.Constants;
using Syrator.Maintenance.WindowsService.Models;

namespace Pos.InStore.Maintenance.WindowsService.Persistence
{
    public interface IPatchRepository
    {
        event EventHandler<PatchVerificationFailedEventArgs> PatchVerificationFailed;
        bool TryDeletePatchingNeededFiles();
        /// <summary>
        /// Reports applied and reverted patch ids and an optional message through out parameters;
        /// the boolean tells whether applying succeeded.
        /// </summary>
        bool TryApplyPatches(string posVersion, out long[] patchIds, out long[] revertedPatchIds, out string? message);
        void DeletePatch(string filename);
        List<UpgradeDetails> GetSignedPatches(List<UpgradeDetails> patches);
        /// <summary>
        /// Also returns the parsed file name as an out value, which may be null.
        /// </summary>
        string GetLocalPatchFilePath(string patchName, long patchId, string posVersion, out string? parsedFileName);
        List<UpgradeDetails> GetPatchDetailsFromDisk(string? customPath = null);
        void MovePatchFile(string fromDestinationPath, string toDestinationPath, bool createPatchingNeededFile, PatchMessageType patchType);
        void VerifyTerminalFilesAndCreatePatchingNeededFile(PatchMessageType patchType);
        bool VerifyPatchingNeededFile(PatchMessageType patchType);
        void CreatePatchingNeededFile(PatchMessageType patchType);
        bool CreatePatchRevertedFile(string localPatchPath);
        bool DoesPatchingRevertedFileExist(string localPatchPath);
        void RemoveInactivePatches(List<UpgradeDetails> activePatches);
        void RegenerateNetFinal(List<UpgradeDetails> patches);
        /// <summary>
        /// Stores the id together with whether the reversion is immediate and whether it has been
        /// processed.
        /// </summary>
        void AddRevertedPatchId(long patchId, bool isReversionImmediate, bool hasBeenProcessed);
        void SetPatchIdAsReverted(long patchId);
        bool IsAnyPatchPendingToReversion();
        bool IsAnyPatchPendingImmediateReversion();
    }
}
