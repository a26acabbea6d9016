/*
 * Serializes the given object once, at construction, into a writer taken from BufferManager.
 * Buffer and Length then expose that writer's contents. Release returns the writer and nulls it,
 * so Buffer and Length must not be used after Release.
 */
using Syrator;
using Syrator.Foundation.Serialization;
using System;

namespace Syrator.Foundation.Messages
{

    public abstract class MessageData : IMessageData
    {
        private IWriter _writer;

        public byte[] Buffer {
            get {
                return _writer.Buffer;
            }
        }

        public int Length {
            get {
                return _writer.Length;
            }
        }

        protected MessageData(ISerialize data)
        {
            _writer = BufferManager.AcquireWriter();
            _writer.WriteObject(data);
        }

        public void Release()
        {
            BufferManager.Release(_writer);
            _writer = null;
        }
    }

}
