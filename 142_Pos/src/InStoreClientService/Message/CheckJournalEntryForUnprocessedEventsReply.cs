/*
 * Reply holding one flag for whether a journal entry still has unprocessed events. It implements
 * ISerialize directly, so its binary form is a single boolean with no request header.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class CheckJournalEntryForUnprocessedEventsReply : ISerialize
    {
        public bool HasUnprocessedEvents { get; set; }

        public CheckJournalEntryForUnprocessedEventsReply()
        {
        }

        [JsonConstructor]
        public CheckJournalEntryForUnprocessedEventsReply(bool hasUnprocessedEvents)
        {
            HasUnprocessedEvents = hasUnprocessedEvents;
        }

        void ISerialize.Read(IReader reader)
        {
            HasUnprocessedEvents = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(HasUnprocessedEvents);
        }
    }
}
