/*
 * Reassigns a cash drawer on a till from one employee to another, carrying four Int32 values after
 * the base request fields.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class ReassignCashDrawerRequest : RequestBase
    {
        public int CashDrawerId { get; set; }
        public int NewEmployeeId { get; set; }
        public int OriginalEmployeeId { get; set; }
        public int TillNumber { get; set; }

        public ReassignCashDrawerRequest()
        {
        }

        /// <summary>
        /// The argument order (original employee, new employee, drawer, till) differs from the
        /// stream order, so a positional call must follow this signature, not the order used in
        /// Read.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public ReassignCashDrawerRequest(int originalEmployeeId, int newEmployeeId, int cashDrawerId, int tillNumber)
        {
            this.NewEmployeeId = newEmployeeId;
            this.OriginalEmployeeId = originalEmployeeId;
            this.CashDrawerId = cashDrawerId;
            this.TillNumber = tillNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Stream order is drawer, new employee, original employee, till. Since all four are
            // Int32, a mismatch between Read and Write would assign values to the wrong properties
            // rather than fail.
            this.CashDrawerId = reader.ReadInt32();
            this.NewEmployeeId = reader.ReadInt32();
            this.OriginalEmployeeId = reader.ReadInt32();
            this.TillNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(this.CashDrawerId);
            writer.WriteInt32(this.NewEmployeeId);
            writer.WriteInt32(this.OriginalEmployeeId);
            writer.WriteInt32(this.TillNumber);
        }
    }
}
