/*
 * A reply message: a message ID byte, a boolean exception flag, the exception when the flag is
 * set, then the raw reply payload with no length prefix. Read consumes only the ID, the flag and
 * the exception, and leaves any payload in the reader. Each constructor sets either the reply data
 * or the exception, so a reply built here carries one or the other.
 */
using Syrator.Foundation.Serialization;
using System;

namespace Syrator.Foundation.Messages
{
    /// <summary> A message representing a request reply sent to/from a client/server, etc. </summary>

    internal class Reply : Message
    {

        private Exception           _exception;
        private byte                _messageId;

        private readonly IReplyData  _replyData;

        internal IReplyData ReplyData {
            get {
                return _replyData;
            }
        }

        internal Reply()
            : base(MessageType.Reply)
        {
        }

        internal Reply(IReplyData replyData)
            : this()
        {
            _replyData = replyData;
        }

        /// <summary>
        /// Constructor used in the failure case where an exception occurred.
        /// </summary>
        internal Reply(Exception exception)
            : this()
        {
            _exception = exception;
        }

        internal Exception Exception {
            get {
                return _exception;
            }
        }

        /// <summary>
        /// The only settable serialized field, so the ID can be stamped after the reply is built.
        /// </summary>
        internal byte MessageId {
            get {
                return _messageId;
            }
            set {
                _messageId = value;
            }
        }


        protected override void Read(IReader reader)
        {
            _messageId = reader.ReadByte();
            // The flag lets a reader know whether an exception follows before it tries to read
            // one.
            bool hasException = reader.ReadBoolean();
            if (hasException)
            {
                // Without the flag set, _exception stays null.
                _exception = reader.ReadException();
            }
        }
        
        
        protected override void Write(IWriter writer)
        {
            writer.WriteByte(_messageId);

            bool hasException = _exception != null;
            writer.WriteBoolean(hasException);
            if (hasException)
            {
                writer.WriteException(_exception);
            }

            // When there is both no exception and no data, the message ends after the ID and the
            // flag.
            if (_replyData != null)
            {
                writer.WriteByteArray(_replyData.Buffer, 0, _replyData.Length, WriteOptions.NoLength);
            }
        }
    }

}
