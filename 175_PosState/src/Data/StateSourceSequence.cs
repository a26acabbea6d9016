/*
 * Holds a source number and a sequence number and serializes them in binary and XML. The explicit
 * interface methods only forward to protected virtual Read and Write overloads. A subclass can
 * therefore extend either format by overriding those overloads and calling the base first.
 */
namespace Pos.State.Data
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    public class StateSourceSequence : ISerialize, IXmlSerialize
    {
        private int _sequence;

        private int _source;

        /// <summary>
        /// The parameterless constructor leaves both values at zero until a Read fills them.
        /// </summary>
        public StateSourceSequence()
        {
        }

        [JsonConstructor]
        public StateSourceSequence(int source, int sequence)
        {
            this._source = source;
            this._sequence = sequence;
        }

        public int Sequence
        {
            get { return this._sequence; }
        }

        public int Source
        {
            get { return this._source; }
        }

        /// <summary>
        /// Formats as source, colon, sequence: source 3 with sequence 17 gives "3:17".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:{1}", this._source, this._sequence);
        }

        void ISerialize.Read(IReader reader)
        {
            this.Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            this.Write(writer);
        }

        /// <summary>
        /// The stream order is sequence, then source, which is the reverse of the constructor's
        /// parameters. Subclasses append their own fields after these two.
        /// </summary>
        protected virtual void Read(IReader reader)
        {
            this._sequence = reader.ReadInt32();
            this._source = reader.ReadInt32();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(this._sequence);
            writer.WriteInt32(this._source);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            this.Write(writer);
        }

        protected virtual void Read(IXmlReader reader)
        {
            this._sequence = reader.ReadInt32("Sequence", this._sequence);
            this._source = reader.ReadInt32("Source", this._source);
        }

        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteInt32("Sequence", this._sequence);
            writer.WriteInt32("Source", this._source);
        }
    }
}
