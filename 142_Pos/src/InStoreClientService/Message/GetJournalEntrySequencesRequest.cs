/*
 * Requests journal entry sequences for one business date. The date has only a getter, so it comes
 * from the JSON constructor or from Read.
 */
using System;
using Syrator.Foundation;
using Pos.Messages;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class GetJournalEntrySequencesRequest : RequestBase
    {
        private DateTime _businessDate;
        public DateTime BusinessDate
        {
            get { return _businessDate; }
        }

        public GetJournalEntrySequencesRequest() { }

        [Newtonsoft.Json.JsonConstructor]
        public GetJournalEntrySequencesRequest(DateTime businessDate)
        {
            _businessDate = businessDate;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read and Write carry the date as the single value after the base request fields.
            _businessDate = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDateTime(_businessDate);
        }
    }
}
