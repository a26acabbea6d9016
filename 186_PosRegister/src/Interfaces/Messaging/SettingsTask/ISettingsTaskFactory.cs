/*
 * Generic factory that returns the settings task for a TEntity, which must derive from
 * SettingsObjectBase. The caller supplies the client interface, legacy id, logger, frontend
 * service and logout task, so one factory can build tasks for many entity types.
 */
using InStoreFrontendService.TerminalClient;
using Microsoft.Extensions.Logging;
using Pos.Register.Tasks;
using Pos.Windows;

namespace Pos.Register.Interfaces.Messaging.SettingsTask
{
    public interface ISettingsTaskFactory
    {
        /// <summary>
        /// Retrieves the settings mapping task for a strongly-typed settings model.
        /// </summary>
        ISettingsTask<TEntity> GetTask<TEntity>(IClientInterface clientInterface,
            int legacyId,
            ILogger logger,
            ITerminalInStoreFrontendService terminalInStoreFrontendService,
            ILogoutUserTask logoutUserTask)
            where TEntity : SettingsObjectBase;
    }
}
