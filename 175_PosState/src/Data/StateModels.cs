/*
 * Holds two state models. The first is a list of per-source sequence numbers that can report which
 * ranges are new when compared with a later snapshot. The second is a check payment variant of
 * ApplyPaymentInfo. The list serializes itself as a count followed by each element. The check
 * payment follows the same base-then-own-fields order as the other payment info types.
 */
namespace Pos.State.Data
{
    using System.Collections.Generic;
    using Serialization = Syrator.Foundation.Serialization;
    using Syrator;
    using Syrator.Foundation;
    using System.Linq;
    using Exceptions;
    using Utility;
    using System.Runtime.CompilerServices;


    /// <summary>
    /// Represents the sequences for a set of sources.
    /// </summary>
    public class StateSourceSequences : List<StateSourceSequence>, ISerialize
    {
        public StateSourceSequences() : base()
        {
        }

        public StateSourceSequences(int capacity) : base(capacity)
        {
        }

        public StateSourceSequences(IEnumerable<StateSourceSequence> sequences) : base(sequences)
        {
        }

        /// <summary>
        /// Returns one entry per source whose sequence in compare is higher, built from the source,
        /// the old sequence plus 1, and the difference. It also returns one entry per source that
        /// only compare has, built from the source, 1, and its sequence. Sources only in this list,
        /// or whose sequence did not grow, give nothing. Example: this holds source 1 at 5, and
        /// compare holds source 1 at 8 and source 2 at 3; the result is (1, 6, 3) and (2, 1, 3).
        /// ToDictionary throws if either list repeats a source.
        /// </summary>
        public StateSourceSequenceCounts GetDifferences(StateSourceSequences compare)
        {
            StateSourceSequenceCounts differences = new StateSourceSequenceCounts();
            Dictionary<int, StateSourceSequence> oldLookup = this.ToDictionary(i => i.Source);
            Dictionary<int, StateSourceSequence> newLookup = compare.ToDictionary(i => i.Source);

            // Find Changes
            foreach (StateSourceSequence oldSequence in this)
            {
                StateSourceSequence newSequence;

                if (newLookup.TryGetValue(oldSequence.Source, out newSequence))
                {
                    // Removing matched sources leaves newLookup holding only sources absent from
                    // this list, which the second loop treats as new.
                    newLookup.Remove(oldSequence.Source);

                    int count = newSequence.Sequence - oldSequence.Sequence;

                    if (count > 0)
                    {
                        StateSourceSequenceCount addDifference = new StateSourceSequenceCount(oldSequence.Source, oldSequence.Sequence + 1, count);
                        differences.Add(addDifference);
                    }
                }
            }

            // Find New Sequences
            foreach (StateSourceSequence newSequence in newLookup.Values)
            {
                StateSourceSequenceCount addDifference = new StateSourceSequenceCount(newSequence.Source, 1, newSequence.Sequence);
                differences.Add(addDifference);
            }

            return differences;
        }

        void ISerialize.Read(IReader reader)
        {
            // The leading Int32 is the element count written by Write. It also presizes the list
            // before the elements are read.
            int capacity = reader.ReadInt32();
            Capacity = capacity;

            for (var i = 0; i < capacity; i++)
            {
                var stateSourceSequence = reader.ReadObject<StateSourceSequence>();
                // Each element is appended after whatever the list already holds.
                Add(stateSourceSequence);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var stateSourceSequence in this)
            {
                writer.WriteObject(stateSourceSequence);
            }
        }
    }

    public class ApplyCheckPaymentInfo : ApplyPaymentInfo
    {
        [SerializeNull]
        private string _checkNumber;

        /// <summary>
        /// A check payment carries only its check number, which may be null in both formats.
        /// </summary>
        public ApplyCheckPaymentInfo() : base(ApplyPaymentInfoType.Check)        
        {
        }

        public ApplyCheckPaymentInfo(string checkNumber) : this()
        {
            _checkNumber = checkNumber;
        }

        public string CheckNumber => _checkNumber;

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _checkNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(_checkNumber);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _checkNumber = reader.ReadString("CheckNumber", _checkNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("CheckNumber", _checkNumber);
        }
    }
}
