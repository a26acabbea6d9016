/*
 * Declares what every persistence command carries: settable Id and LocationId, plus a read-only
 * CommandTypes value.
 */
using Pos.Register.StateSynchronization.Constants;
using System;

namespace Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands
{
    public interface IPersistenceCommand
    {
        Guid Id { get; set; }
        Guid LocationId { get; set; }
        CommandTypes CommandType { get; }
    }
}
