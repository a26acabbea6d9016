/*
 * Carries the terminal statuses in a reply, held as a Pos.State.Terminal.TerminalStatusInfos
 * object. The field is set once, by the JSON constructor or by Read. It moves with ReadObject and
 * WriteObject rather than the Null variants, so both sides must keep that pairing.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reply carrying the status of every terminal at the location.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetTerminalStatusesReply : ISerialize
    {
        private Pos.State.Terminal.TerminalStatusInfos _terminalStatuses;

        public Pos.State.Terminal.TerminalStatusInfos TerminalStatuses
        {
            get { return _terminalStatuses; }
        }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        public GetTerminalStatusesReply()
        {
        }

        [JsonConstructor]
        public GetTerminalStatusesReply(Pos.State.Terminal.TerminalStatusInfos terminalStatuses)
        {
            _terminalStatuses = terminalStatuses;
        }

        void ISerialize.Read(IReader reader)
        {
            // This object is the only thing the reply reads or writes.
            _terminalStatuses = reader.ReadObject<Pos.State.Terminal.TerminalStatusInfos>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(_terminalStatuses);
        }
    }
}
