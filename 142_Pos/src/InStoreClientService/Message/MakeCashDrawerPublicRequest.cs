/*
 * Asks to make a cash drawer public with a starting bank, naming the terminal the drawer belongs
 * to. After the base request's fields it writes the drawer id, the bank as a decimal and the
 * terminal id. Read takes them back in that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Makes a cash drawer public with a starting bank, on the terminal the drawer belongs to.
    /// </summary>
    [XmlSerializeIgnore]
    public class MakeCashDrawerPublicRequest : RequestBase
    {
        public int CashDrawerId { get; private set; }

        /// <summary>
        /// Kept as decimal end to end and moved with WriteDecimal and ReadDecimal.
        /// </summary>
        public decimal StartingBank { get; private set; }

        public int CashDrawersTerminalId { get; private set; }

        public MakeCashDrawerPublicRequest()
        {
        }

        [JsonConstructor]
        public MakeCashDrawerPublicRequest(int cashDrawerId, decimal startingBank, int cashDrawersTerminalId)
        {
            CashDrawerId = cashDrawerId;
            StartingBank = startingBank;
            CashDrawersTerminalId = cashDrawersTerminalId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            CashDrawerId = reader.ReadInt32();
            StartingBank = reader.ReadDecimal();
            // The two Int32 ids sit on either side of the decimal. Swapping their order on one
            // side only would hand the drawer id to the terminal.
            CashDrawersTerminalId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(CashDrawerId);
            writer.WriteDecimal(StartingBank);
            writer.WriteInt32(CashDrawersTerminalId);
        }
    }
}
