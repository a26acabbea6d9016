using System;

namespace Pos.InStoreClientService.Hosting.Sessioning
{
    /// <summary>
    /// A connection of a terminal or host to this service, from its begin to its end; Name is the
    /// address it connected from.
    /// </summary>
    public class Session
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid LocationId { get; set; }

        public short TerminalNumber { get; set; }

        public int TerminalId { get; set; }

        public string MachineId { get; set; }

        public Version Version { get; set; }

        public SessionStatus Status { get; set; }
    }
}
