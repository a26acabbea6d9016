/*
 * Base for every message type. It fixes the MessageType at construction and routes the ISerialize
 * calls to the abstract Read and Write that subclasses implement. The type itself is not written
 * by these methods. DataWriter, DataReader, Source and Destination are plain settable slots that
 * nothing in this class reads.
 */
using Syrator.Foundation.Serialization;
using System;
using System.Runtime;

namespace Syrator.Foundation.Messages
{

    /// <summary> A message passed between a client and server, between brokers, etc. </summary>

    internal abstract class Message : ISerialize
    {

        private readonly MessageType        _type;

        internal IWriter DataWriter { get; set; }

        internal IReader DataReader { get; set; }

        internal IMessageSource Source { get; set; }

        internal IMessageSource Destination { get; set; }

        internal MessageType Type {
            get {
                return _type;
            }
        }

        protected internal Message( MessageType type )
        {
            _type = type;
        }

        protected abstract void Read( IReader reader );

        protected abstract void Write( IWriter writer );

        void ISerialize.Read( IReader reader )
        {
            Read(reader);
        }

        void ISerialize.Write( IWriter writer )
        {
            Write(writer);
        }
    }

}
