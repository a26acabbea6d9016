/*
 * Request to assign a driver employee to a delivery order. The [JsonConstructor] constructor takes
 * the order id first. After the base fields, however, the wire order is driver employee id then
 * order id, and Read must match Write, not the constructor.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AssignDeliveryOrderRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        public int DriverEmployeeId { get; set; }

        public long OrderId { get; set; }

        public AssignDeliveryOrderRequest()
        {
        }
        
        [JsonConstructor]
        public AssignDeliveryOrderRequest(long orderId, int driverEmployeeId)
        {
            DriverEmployeeId = driverEmployeeId;
            OrderId = orderId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            DriverEmployeeId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(DriverEmployeeId);
            writer.WriteInt64(OrderId);
        }
    }
}
