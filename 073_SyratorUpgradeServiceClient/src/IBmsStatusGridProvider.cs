/*
 * Declares reading a system's BMS status grid as a list of rows, with an offset and a limit that
 * are both nullable and default to null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Common.Models;
using Syrator.WebServices.Client;

namespace Syrator.UpgradeService.Client
{
    public interface IBmsStatusGridProvider
    {
        Task<List<BmsStatusRow>> GetBmsStatusGridAsync(Guid correlationId, string systemId, int? offset = null,
            int? limit = null);
    }
}
