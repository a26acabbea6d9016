/*
 * A list of StateSourceSequenceCount values with binary serialization only: an Int32 count
 * followed by each element. It has no XML form.
 */
namespace Pos.State.Data
{
    using System.Collections.Generic;
    using Syrator.Foundation;

    public class StateSourceSequenceCounts : List<StateSourceSequenceCount>, ISerialize
    {
        /// <summary>
        /// Items are appended after any already present. The Capacity assignment throws if the
        /// count is negative or below the current Count.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            this.Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var sourceSequence = reader.ReadObject<StateSourceSequenceCount>();
                this.Add(sourceSequence);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var sourceSequence in this)
            {
                writer.WriteObject(sourceSequence);
            }
        }
    }
}
