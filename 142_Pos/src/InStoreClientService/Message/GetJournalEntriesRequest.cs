/*
 * Asks for journal entries for one business date and passes sequence counts alongside it. Both
 * values are read-only once the JSON constructor or Read sets them. After the RequestBase fields
 * the date is written, then the counts as a nested object, and Read consumes them in the same
 * order.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.State.Data;

    [XmlSerializeIgnore]
    public class GetJournalEntriesRequest : RequestBase
    {
        private DateTime _businessDate;

        private StateSourceSequenceCounts _sequences;

        public DateTime BusinessDate
        {
            get { return _businessDate; }
        }

        public StateSourceSequenceCounts Sequences
        {
            get { return _sequences; }
        }

        public GetJournalEntriesRequest()
            : base()
        {
        }

        [JsonConstructor]
        public GetJournalEntriesRequest(DateTime businessDate, StateSourceSequenceCounts sequences)
        {
            _businessDate = businessDate;
            _sequences = sequences;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _businessDate = reader.ReadDateTime();
            // The counts use the plain object methods in both Read and Write. Switching only one
            // side to the Null variants would misalign the stream.
            _sequences = reader.ReadObject<StateSourceSequenceCounts>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDateTime(_businessDate);
            writer.WriteObject(_sequences);
        }
    }
}
