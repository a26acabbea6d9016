using MediatR;
using Pos.State.Events;

namespace Pos.Windows.Notifications
{
    /// <summary>
    /// Provides a notification an incoming event from the POS state has been processed.
    /// </summary>
    public interface IStateEventProcessedNotification : INotification
    {
        /// <summary>
        /// The incoming event from the POS state.
        /// </summary>
        EventBase EventBase { get; set; }
    }
}
