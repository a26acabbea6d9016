namespace Pos.Windows.Eventing
{
    /// <summary>
    /// Defines the functionality provided to handle subscription for client 
    /// state synchronization task success and failure notifications.
    /// </summary>

    public interface ISubscriptionManager
    {
        /// <summary>
        /// Subscribes to client state synchronization task success and failure event notifications.
        /// </summary>

        void Subscribe();

        /// <summary>
        /// Unsubscribes from client state synchronization task success and failure event notifications.
        /// </summary>
        void UnSubscribe();
    }
}
