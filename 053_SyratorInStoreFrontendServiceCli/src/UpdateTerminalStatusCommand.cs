/*
 * Message that pairs a ClientStatus with an integer terminal id and a location Guid.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Terminals;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class UpdateTerminalStatusCommand
    {
        public Guid LocationId { get; set; }

        public ClientStatus Status { get; set; }

        public int TerminalId { get; set; }
    }
}
