using Syrator;
using Syrator.Foundation.Serialization;

namespace Syrator.Foundation.Messages
{
    /// <summary> Serialized data to be sent as an event with an event raise. </summary>

    public class EventData : MessageData, IEventData
    {

        /// <summary>
        /// The data is serialized at construction, so later changes to the source object are not
        /// sent.
        /// </summary>
        public EventData(ISerialize data)
            : base(data)
        {
        }

    }

}
