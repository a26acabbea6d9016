/*
 * Request naming the business date whose journal entry should be checked for unprocessed events.
 * After the base fields, Read and Write move only BusinessDate, as one DateTime through the
 * reader's and writer's DateTime methods.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class CheckJournalEntryForUnprocessedEventsRequest : RequestBase
    {
        public DateTime BusinessDate { get; set; }

        public CheckJournalEntryForUnprocessedEventsRequest()
        {
        }

        [JsonConstructor]
        public CheckJournalEntryForUnprocessedEventsRequest(DateTime businessDate)
        {
            BusinessDate = businessDate;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            BusinessDate = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteDateTime(BusinessDate);
        }
    }
}
