using System;

namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// Runs requests on one connection to a service host.
    /// </summary>
    public interface IExecuteConnectionRequests : IConnectionMonitor
    {
        void Connect();

        /// <summary>
        /// Runs the request; a connection failure is handled and reported by returning false.
        /// </summary>
        bool ExecuteAndHandleConnectionErrors(Action requestAction);

        void ExecuteOnThisConnection(Action requestedAction);
    }
}
