/*
 * Reply payload, serialized once at construction by MessageData.
 */
using Syrator;
using Syrator.Foundation.Serialization;

namespace Syrator.Foundation.Messages
{
    public class ReplyData : MessageData, IReplyData
    {

        public ReplyData(ISerialize data)
            : base(data)
        {
        }

    }

}
