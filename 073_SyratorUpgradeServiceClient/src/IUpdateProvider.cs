/*
 * Declares queries for updates newer than a given version, either for one product type or for
 * terminal and BMS versions together.
 */
using System;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public interface IUpdateProvider
    {
        Task<StatusUpdateResult> GetLatestUpdateSinceVersionAsync(Guid correlationId, Guid locationId, ProductType productType,
            string version, string systemId = null);
        /// <summary>
        /// When omitted, groupId defaults to the empty Guid.
        /// </summary>
        Task<LatestUpgradesAndActivePatches> GetLatestAllUpdatesSinceVersionAsync(Guid correlationId, Guid locationId,
            ProductType requestor, string sinceVersionTerminal, string sinceVersionBms,
            string systemId = null, Guid groupId = new Guid());
    }
}
