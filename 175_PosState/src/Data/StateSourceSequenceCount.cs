/*
 * Extends a source/sequence pair with a count. Only the binary form is overridden, so the XML form
 * is inherited and carries just Sequence and Source.
 */
namespace Pos.State.Data
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class StateSourceSequenceCount : StateSourceSequence
    {
        private int _count;

        public StateSourceSequenceCount()
        {
        }

        [JsonConstructor]
        public StateSourceSequenceCount(int source, int sequence, int count)
            : base(source, sequence)
        {
            this._count = count;
        }

        public int Count
        {
            get { return this._count; }
        }

        /// <summary>
        /// The count follows the base fields, so the stream holds sequence, source, count.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._count = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(this._count);
        }
    }
}
