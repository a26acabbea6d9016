/*
 * Base for order records keyed by an int Id with a Deleted flag, giving them binary and XML
 * serialization plus equality. The explicit interface members forward to the protected virtual
 * Read and Write. Subclasses override those, call base first, and add their own fields after
 * Deleted and Id, in the same order on both the read and the write side.
 */
namespace Pos.State.Ordering
{
    using Syrator;
    using Syrator.Foundation;
    using Syrator.Foundation.Serialization;
    using System;

    public abstract class ObjectBaseInt32 :
        ISerialize,
        IXmlSerialize,
        IEquatable<ObjectBaseInt32>
    {
        protected ObjectBaseInt32()
        {
        }

        protected ObjectBaseInt32(int id)
        {
            Id = id;
        }

        [Newtonsoft.Json.JsonConstructor]
        protected ObjectBaseInt32(bool deleted, int id)
        {
            Deleted = deleted;
            Id = id;
        }

        [XmlSerializeDefault("false")]
        public bool Deleted
        {
            get;
            set;
        }

        public int Id
        {
            get;
            set;
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IReader reader)
        {
            Deleted = reader.ReadBoolean();
            Id = reader.ReadInt32();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteBoolean(Deleted);
            writer.WriteInt32(Id);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IXmlReader reader)
        {
            // A missing Deleted element reads as false, and a missing Id keeps the current value.
            Deleted = reader.ReadBoolean("Deleted", false);
            Id = reader.ReadInt32("Id", Id);
        }

        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteBoolean("Deleted", Deleted, false);
            writer.WriteInt32("Id", Id);
        }


        /// <summary>
        /// Compares only Id and Deleted; a null other makes the lifted Id comparison false, so the
        /// result is false.
        /// </summary>
        public bool Equals(ObjectBaseInt32 other)
        {
            return other?.Id == Id && other?.Deleted == Deleted;
        }
    }
}
