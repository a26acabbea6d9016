/*
 * Declares patch operations: listing a system's patch records, fetching one patch's details,
 * upserting a record, posting a terminal's patch status, and building that same status update as a
 * command.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public interface IPatchRecordProvider
    {
        /// <summary>
        /// Unlike the other members, this one takes no correlation id.
        /// </summary>
        MaintenanceServiceCommand<PatchStatusUpdate> CreatePatchStatusUpdateCommand(string systemId, Guid locationId,
	        int terminalNumber, long patchId, PatchStatusType status, string statusDetails);

        Task<IList<PatchRecord>> GetRecordsAsync(Guid correlationId, string systemId);

        Task<PatchDetailsRecord> GetPatchDetailsRecordAsync(Guid correlationId, string systemId, long patchId);

        Task<PatchRecord> UpsertRecordAsync(Guid correlationId, PatchRecord record);

        Task<PatchStatusUpdate> UpdateTerminalPatchStatusAsync(Guid correlationId, PatchStatusRecord record);
    }
}
