/*
 * Declares fetching a system's stack topology; StackTopologyProvider implements it with a single
 * GET.
 */
using System;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models.StackTopologyUI;

namespace Syrator.UpgradeService.Client
{
    public interface IStackTopologyProvider
    {
        Task<StackTopology> GetStackTopologyAsync(Guid correlationId, string systemId);
    }
}
