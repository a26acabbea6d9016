/*
 * Declares posting one terminal's combined terminal and BMS status, addressed by location and
 * terminal number, and returning a HealthCheckStatus.
 */
using System;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client.TerminalAndBmsStatus
{
    public interface ITerminalAndBmsStatusProvider
    {
        Task<HealthCheckStatus> UpsertTerminalAndBmsStatusAsync(Guid correlationId, Guid locationId, int terminalNumber,
            Common.Models.TerminalAndBmsStatus status);
    }
}
