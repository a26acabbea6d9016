/*
 * Asks for a cash drawer to be unassigned. The message carries the drawer id, the id of the
 * employee the drawer was assigned to, and the till number. Write and Read both use the order
 * drawer, employee, till.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class UnassignCashDrawerRequest : RequestBase
    {

        public int CashDrawerId { get; set; }
        public int OriginalEmployeeId { get; set; }
        public int TillNumber { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public UnassignCashDrawerRequest()
        {
        }
       
        [JsonConstructor]
        public UnassignCashDrawerRequest(int employeeId, int cashDrawerId, int tillNumber)
        {
            // The constructor takes the employee id first, but the wire order puts the drawer id
            // first. The assignments are made by name, so that order does not matter here.
            OriginalEmployeeId = employeeId;
            CashDrawerId = cashDrawerId;
            TillNumber = tillNumber;
        }
        
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            CashDrawerId = reader.ReadInt32();
            OriginalEmployeeId = reader.ReadInt32();
            TillNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(CashDrawerId);
            writer.WriteInt32(OriginalEmployeeId);
            writer.WriteInt32(TillNumber);
        }        
    }
}
