/*
 * An immutable record of one deferred event, holding its ID, target and payload.
 * ServiceCallContext creates one per queued event and replays them in queue order.
 */
using Syrator.Foundation.Messages;

namespace Syrator.Foundation.Services
{

    /// <summary>
    /// A saved event.  Stores the event's ID and data.
    /// </summary>

    internal class QueuedEvent
    {

        private readonly IEventData      _data;

        private readonly byte            _id;

        private readonly EventTarget     _target;

        internal IEventData Data {
            get {
                return _data;
            }
        }

        internal byte Id {
            get {
                return _id;
            }
        }

        internal EventTarget Target {
            get {
                return _target;
            }
        }


        internal QueuedEvent(byte id, EventTarget target, IEventData data)
        {
            _id = id;
            _target = target;
            _data = data;
        }
    }

}
