/*
 * Declares reading the latest upgrade record or all upgrade records for a system, and upserting
 * one record; the signatures match IUpgradeRecordProvider's.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public interface IMaintenanceUpgradeRecordProvider
    {
        Task<UpgradeRecord> GetLatestUpgradeRecordAsync(Guid correlationId, string systemId);
        Task<IList<UpgradeRecord>> GetRecordsAsync(Guid correlationId, string systemId);
        Task<UpgradeRecord> UpsertRecordAsync(Guid correlationId, UpgradeRecord record);
    }
}
