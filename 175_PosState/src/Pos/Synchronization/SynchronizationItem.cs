/*
 * Base for synchronization items read and written through ISerialize, with five derived types
 * named by attributes; the interface methods forward to protected virtual Read and Write, which
 * derived types override.
 */
using Syrator.Foundation;
using System;

namespace Pos.Synchronization
{
    [SerializeDerived(typeof(AddSynchronizationItem))]
    [SerializeDerived(typeof(DeleteSynchronizationItem))]
    [SerializeDerived(typeof(NotifySynchronizationItem))]
    [SerializeDerived(typeof(RequestSynchronizationItem))]
    [SerializeDerived(typeof(UpdateSynchronizationItem))]
    public abstract class SynchronizationItem : ISerialize
    {
        public SynchronizationItemType Type { get; set; }

        protected SynchronizationItem(SynchronizationItemType type)
            => Type = type;

        void ISerialize.Read(IReader reader) => Read(reader);
        void ISerialize.Write(IWriter writer) => Write(writer);

        /// <summary>
        /// The base reads and writes nothing, so Type is not serialized here.
        /// </summary>
        protected virtual void Read(IReader reader)
        { }

        protected virtual void Write(IWriter writer)
        { }
    }
}
