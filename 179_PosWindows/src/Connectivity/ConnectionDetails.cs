/*
 * Holds one connection's event processor and the list of connection preferences it serves. The
 * monitor and runner are read from the processor's current connection on every access, so they
 * follow whatever connection the processor holds at that moment.
 */
using System.Collections.Generic;

namespace Pos.Windows.Connectivity
{
    public class ConnectionDetails : IConnectionDetails
    {
        public IConnectionMonitor ConnectionMonitor => this.EventProcessor.Connection;
        public IExecuteConnectionRequests ConnectionRunner => this.EventProcessor.Connection;
        public List<ConnectionPreferences> ConnectionTypes { get; set; }
        public IBoundEventProcessor EventProcessor { get; }

        public ConnectionDetails(IBoundEventProcessor boundEventProcessor)
        {
            this.EventProcessor = boundEventProcessor;
            // Starts empty, so this connection serves no preference until ConnectionManager fills
            // the list.
            this.ConnectionTypes = new List<ConnectionPreferences>();
        }
    }
}
