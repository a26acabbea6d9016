/*
 * Wraps the update-future-date-order message as an IPersistenceCommand, adding a fixed command
 * type and an Id that PersistedCommandJob uses as the stored record's key.
 */
using System;
using Syrator.InStoreFrontendService.ClientService.Messages;
using Pos.Register.StateSynchronization.Constants;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;

namespace Pos.Register.StateSynchronization.Models.PersistenceCommands
{
    public class UpdateFutureDateOrderInStoreCommand : UpdateFutureDateOrderCommand, IPersistenceCommand
    {
        public CommandTypes CommandType => CommandTypes.UpdateFutureDateOrderCommand;

        public Guid Id { get; set; }

        public UpdateFutureDateOrderInStoreCommand()
        {
            // Each new instance gets a fresh Guid.
            Id = Guid.NewGuid();
        }
    }
}
