/*
 * A request that carries one TerminalStatus after the base request's fields.
 */
using Syrator.Foundation;
using Pos.State.Terminal;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    public class UpdateTerminalStatusRequest : RequestBase
    {
        private TerminalStatus _status;

        /// <summary>
        /// Read-only; only the constructor or Read set it.
        /// </summary>
        public TerminalStatus Status
        {
            get { return _status; }
        }

        public UpdateTerminalStatusRequest()
        {
        }

        /// <summary>
        /// Newtonsoft.Json uses this constructor and fills status from the JSON member of that
        /// name.
        /// </summary>
        [JsonConstructor]
        public UpdateTerminalStatusRequest(TerminalStatus status)
        {
            _status = status;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Comes after base.Read, matching the order Write uses.
            _status = reader.ReadObject<TerminalStatus>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(_status);
        }
    }
}
