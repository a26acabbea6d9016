using Syrator.Foundation;

namespace Pos.State
{
    /// <summary>
    ///  Interface for kitchen queue list view. Used in both Java and dotNet to keep interchangeable. IKitchenViewState is
    ///  literally serialized same in both java and dotnet in syber.
    /// </summary>
    public interface IKitchenViewState
        : ISerialize
    {
        /// <summary>
        ///     The KitchenViewId
        /// </summary>
        int KitchenViewId { get; }

        /// <summary>
        ///     Whether to keep this queue at the end of the day. Not used in Java.
        /// </summary>
        bool PersistAtEndOfDay { get; set; }

        /// <summary>
        ///     The QueueId
        /// </summary>
        int QueueId { get; }

        /// <summary>
        ///     Gets or sets the queue id to show the items from, rather than the queue id itself, if it has been rerouted.
        /// </summary>
        int QueueIdRerouted { get; set; }

        /// <summary>
        ///     Gets in effect queue id
        /// </summary>
        int QueueIdInEffect { get; }
    }
}
