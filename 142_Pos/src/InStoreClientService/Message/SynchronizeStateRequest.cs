/*
 * Bundles journal entries, terminal status records and the signature of the source state, plus a
 * flag about handling unprocessed events, into one request. Write sends the base fields, then the
 * three objects through WriteObjectNull, then the Boolean. Read takes them in the same order, so
 * the flag always comes last and each object keeps its slot.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Persistence;
using Pos.State.Processing;
using Pos.State.Terminal;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sends the terminal's journal entries and terminal statuses, with the signature of the state they
    /// were taken from, so the other side brings its state in step.
    /// </summary>
    [XmlSerializeIgnore]
    public class SynchronizeStateRequest : RequestBase
    {
        public JournalEntryList JournalEntries { get; private set; }

        public TerminalStatusInfos TerminalStatuses { get; private set; }

        public StateSignature SourceStateSignature { get; private set; }

        public bool HandleUnprocessedEvents { get; private set; }

        public SynchronizeStateRequest()
        {
        }

        [JsonConstructor]
        public SynchronizeStateRequest(JournalEntryList journalEntries, TerminalStatusInfos terminalStatuses, StateSignature sourceStateSignature, bool handleUnprocessedEvents)
        {
            JournalEntries = journalEntries;
            TerminalStatuses = terminalStatuses;
            SourceStateSignature = sourceStateSignature;
            HandleUnprocessedEvents = handleUnprocessedEvents;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Each of the three objects is read with ReadObjectNull to match WriteObjectNull.
            // Reading one type in the slot of another would misread the rest of the stream.
            JournalEntries = reader.ReadObjectNull<JournalEntryList>();
            TerminalStatuses = reader.ReadObjectNull<TerminalStatusInfos>();
            SourceStateSignature = reader.ReadObjectNull<StateSignature>();
            HandleUnprocessedEvents = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(JournalEntries);
            writer.WriteObjectNull(TerminalStatuses);
            writer.WriteObjectNull(SourceStateSignature);
            writer.WriteBoolean(HandleUnprocessedEvents);
        }
    }
}
