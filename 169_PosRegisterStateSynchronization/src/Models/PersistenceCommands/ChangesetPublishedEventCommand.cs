/*
 * Wraps the changeset-published request as an IPersistenceCommand, adding a fixed command type and
 * an Id that PersistedCommandJob uses as the stored record's key.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Settings;
using Pos.Register.StateSynchronization.Constants;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;

namespace Pos.Register.StateSynchronization.Models.PersistenceCommands
{
    public class ChangesetPublishedEventCommand : ChangesetEventPublishedRequest, IPersistenceCommand
    {
        public CommandTypes CommandType => CommandTypes.ChangesetPublishedCommand;

        public Guid Id { get; set; }

        public ChangesetPublishedEventCommand()
        {
            // Each new instance gets a fresh Guid.
            Id = Guid.NewGuid();
        }
    }
}
