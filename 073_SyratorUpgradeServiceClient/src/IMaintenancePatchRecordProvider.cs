/*
 * Declares listing a system's patch records and upserting one, with the same signatures as two of
 * IPatchRecordProvider's members.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public interface IMaintenancePatchRecordProvider
    {
        Task<IList<PatchRecord>> GetRecordsAsync(Guid correlationId, string systemId);
        Task<PatchRecord> UpsertRecordAsync(Guid correlationId, PatchRecord record);
    }
}
