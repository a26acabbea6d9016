/*
 * Shared by Request and Heartbeat. It holds one message ID byte that is written first and read
 * first. Request extends this by calling the base Read and Write before handling its own fields,
 * while Heartbeat adds nothing to it.
 */
using Syrator.Foundation.Serialization;

namespace Syrator.Foundation.Messages
{
    /// <summary> Base class for a Request and Heartbeat. </summary>

    internal abstract class RequestBase : Message
    {

        //! Serialized:

        private byte                _messageId;

        internal byte MessageId {
            get {
                return _messageId;
            }
            set {
                _messageId = value;
            }
        }

        protected RequestBase(MessageType type)
            : base(type)
        {
        }

        protected override void Read(IReader reader)
        {
            _messageId = reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            writer.WriteByte(_messageId);
        }
    }

}
