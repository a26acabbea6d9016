/*
 * Packs a till number and a terminal id as two 32-bit ints behind the base request fields. Read
 * rebuilds them in the same order from the stream, and the marked constructor rebuilds them from
 * JSON.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Undoes the checkout of a till on the terminal it was checked out on.
    /// </summary>
    [XmlSerializeIgnore]
    public class UndoCheckoutRequest : RequestBase
    {
        public int TillNumber { get; private set; }

        public int CheckedOutTerminalId { get; private set; }

        public UndoCheckoutRequest()
        {
        }

        [JsonConstructor]
        public UndoCheckoutRequest(int tillNumber, int checkedOutTerminalId)
        {
            TillNumber = tillNumber;
            CheckedOutTerminalId = checkedOutTerminalId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Both values are plain ints, so swapping these two reads would not fail. It would
            // silently exchange the till and the terminal, so keep the order Write uses.
            TillNumber = reader.ReadInt32();
            CheckedOutTerminalId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(TillNumber);
            writer.WriteInt32(CheckedOutTerminalId);
        }
    }
}
