/*
 * Captures one journal event with its status. The constructor serializes the event twice: to XML
 * through StatePersister and to JSON with the caller's serializer settings. Both strings are kept,
 * and the event object itself is not stored.
 */
using Newtonsoft.Json;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.State.Processing;

namespace Pos.Register.Data.Models
{
    public class JournalEventLogModel
    {
        public JournalEventLogModel(EventBase evt, JournalEntryStatus status, JsonSerializerSettings settings)
        {
            Status = status;
            EventXml = StatePersister.WriteEventToXml(evt);
            EventJson = JsonConvert.SerializeObject(evt, settings);
        }

        public JournalEntryStatus Status { get; set; }
        public string EventXml { get; set; }
        public string EventJson { get; set; }
    }
}
