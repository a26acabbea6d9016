/*
 * Request to assign a cash drawer to an employee, with a starting bank, a till number and a
 * terminal id for the drawers. After the base fields it sends the employee id, drawer id, starting
 * bank as a decimal, till number and terminal id. Read takes them back in that order.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AssignCashDrawerRequest : RequestBase
    {
        public int NewEmployeeId { get; set; }

        public int CashDrawerId { get; set; }

        public decimal StartingBank { get; set; }

        public int TillNumber { get; set; }

        public int CashDrawersTerminalId { get; set; }

        public AssignCashDrawerRequest()
        {
        }
        /// <summary>
        /// This constructor's parameter order matches the wire order used by Read and Write, which
        /// makes the three easy to keep in line.
        /// </summary>
        [JsonConstructor]
        public AssignCashDrawerRequest(int newEmployeeId, int cashDrawerId, decimal startingBank, int tillNumber, int cashDrawersTerminalId)
        {
            NewEmployeeId = newEmployeeId;
            CashDrawerId = cashDrawerId;
            StartingBank = startingBank;
            TillNumber = tillNumber;
            CashDrawersTerminalId = cashDrawersTerminalId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            NewEmployeeId = reader.ReadInt32();
            CashDrawerId = reader.ReadInt32();
            StartingBank = reader.ReadDecimal();
            TillNumber = reader.ReadInt32();
            CashDrawersTerminalId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(NewEmployeeId);
            writer.WriteInt32(CashDrawerId);
            writer.WriteDecimal(StartingBank);
            writer.WriteInt32(TillNumber);
            writer.WriteInt32(CashDrawersTerminalId);
        }
    }
}
