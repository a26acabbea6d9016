/*
 * Defines the OfflineUpdated event, which carries no data of its own.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class OfflineUpdateEvent : EventBase
    {
            public OfflineUpdateEvent() : base(Event.OfflineUpdated, true)
            {
               
            }

    }

}
