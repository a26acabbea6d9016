/*
 * Declares upserting a location topology record and reading records one page at a time, bounded by
 * a maximum count and a pagination token.
 */
using System;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public interface ILocationTopologyProvider
    {
        Task<LocationTopologyRecord> UpsertRecordAsync(Guid correlationId, LocationTopologyRecord record);
        Task<LocationTopologyRecordPage> GetRecordsAsync(Guid correlationId, int maxResults,
            string paginationToken);
    }
}
