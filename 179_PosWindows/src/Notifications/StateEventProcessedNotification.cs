/*
 * Wraps a processed state event so it can be published as a MediatR notification. The constructor
 * sets the event, but it stays publicly settable.
 */
using MediatR;
using Pos.State.Events;

namespace Pos.Windows.Notifications
{
    public class StateEventProcessedNotification : IStateEventProcessedNotification, INotification
    {
        public EventBase EventBase { get; set; }

        public StateEventProcessedNotification(EventBase eventBase)
        {
            EventBase = eventBase;
        }            
    }
}
