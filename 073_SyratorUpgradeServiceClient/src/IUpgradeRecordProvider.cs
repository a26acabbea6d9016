/*
 * Declares reading a system's latest upgrade record or all of its records, and upserting a record;
 * UpgradeRecordProvider implements it over HTTP.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public interface IUpgradeRecordProvider 
    {
        Task<UpgradeRecord> GetLatestUpgradeRecordAsync(Guid correlationId, string systemId);
        Task<IList<UpgradeRecord>> GetRecordsAsync(Guid correlationId, string systemId);
        Task<UpgradeRecord> UpsertRecordAsync(Guid correlationId, UpgradeRecord record);
    }
}
