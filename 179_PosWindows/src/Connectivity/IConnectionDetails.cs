using System.Collections.Generic;

namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// One connection and the kinds of request it serves.
    /// </summary>
    public interface IConnectionDetails
    {
        IConnectionMonitor ConnectionMonitor { get; }

        IExecuteConnectionRequests ConnectionRunner { get; }

        List<ConnectionPreferences> ConnectionTypes { get; set; }

        IBoundEventProcessor EventProcessor { get; }
    }
}
