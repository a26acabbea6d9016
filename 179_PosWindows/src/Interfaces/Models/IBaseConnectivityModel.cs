using System;
using Pos.Windows.Connectivity;
using Pos.Windows.Enums;

namespace Pos.Windows.Interfaces.Models
{
    /// <summary>
    /// Defines the members for controlling the connection to the back end services.
    /// </summary>
    public interface IBaseConnectivityModel
    {
        /// <summary>
        /// An event that gets raised if the connection state has changed.
        /// </summary>
        event EventHandler<EventArgs> ConnectionChanged;

        /// <summary>
        /// Establishes the client-to-server connection.
        /// </summary>
        void Connect();

        /// <summary>
        /// Sets the status and image for client to server connected.
        /// </summary>
        void Connection_Connected(object sender, EventArgs e);

        /// <summary>
        /// Sets the status and image for client to server failed.
        /// </summary>
        void Connection_ConnectionFailed(object sender, ConnectionFailedEventArgs e);

        /// <summary>
        /// Sets the status and image for client to server disconnected.
        /// </summary>
        void Connection_Disconnected(object sender, EventArgs e);
        /// <summary>
        /// Same failure data as the synchronization task failure event.
        /// </summary>
        void HandleClientSynchronizationTaskFailed(string taskName, ClientSynchronizationTaskFailureReasons failureReason, string details);
    }

    /// <summary>
    /// A filter on orders by lane or destination.
    /// </summary>
    public interface IOrderFilter
    {
        /// <summary>
        /// Id of the lane or destination; FilterType says which.
        /// </summary>
        int Id { get; set; }
        /// <summary>
        /// Decides which kind of id Id holds.
        /// </summary>
        OrderFilterType FilterType { get; set; }

        /// <summary>
        /// Returns a text description of the filter.
        /// </summary>
        string FilterLabel { get; }

        /// <summary>
        /// Returns true if the order matches the filter.
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        bool DoesOrderMatchFilter(IOrder order);
    }
}
