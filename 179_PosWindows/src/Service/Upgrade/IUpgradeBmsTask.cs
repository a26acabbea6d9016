/*
 * Declares a contract with a read-only IsExecuting flag and a TryExecute method that takes a
 * location id, terminal, update and status providers, a status record and a message.
 */
using System;
using System.Net.Http;
using Syrator.UpgradeService.Client;
using Syrator.UpgradeService.Client.TerminalAndBmsStatus;
using Syrator.UpgradeService.Common.Models;
using Pos.Clients;

namespace Pos.Windows.Service.Upgrade
{
    public interface IUpgradeBmsTask
    {
        bool IsExecuting { get; }
        /// <summary>
        /// The HttpClient and WebProxy parameters default to null, so callers may omit them.
        /// </summary>
        void TryExecute(Guid locationId, Terminal terminal, IUpdateProvider updateProvider,
            ITerminalAndBmsStatusProvider terminalAndBmsStatusProvider, StatusUpdateResult upgradeAndPatchRecord,
            string additionalMessage, HttpClient clientProxy = null, System.Net.WebProxy webProxy = null);
    }
}
