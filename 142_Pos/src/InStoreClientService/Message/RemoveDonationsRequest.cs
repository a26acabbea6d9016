using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Donations sales remove client service request
    /// </summary>
    [XmlSerializeIgnore]
    public class RemoveDonationsRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Gets or sets the list of donation ids to remove to the order
        /// </summary>
        public IdList DonationIds { get; set; }

        /// <summary>
        ///  Gets or sets order id
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Id of the employee that processed the request
        /// </summary>
        public int ApproverEmployeeId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveDonationsRequest"/> class.
        /// </summary>
        public RemoveDonationsRequest()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveDonationsRequest"/> class.
        /// </summary>
        /// <param name="orderId">Id of the order to process</param>
        /// <param name="approverEmployeeId">Id of the employee that processed the request</param>
        /// <param name="donationIds">list of donation ids to remove of the order</param>
        [JsonConstructor]
        public RemoveDonationsRequest(long orderId, int approverEmployeeId, IdList donationIds)
        {
            // ApproverEmployeeId is set here but is not serialized by Read or Write. After the
            // message crosses the wire it is always zero.
            OrderId = orderId;
            ApproverEmployeeId = approverEmployeeId;
            DonationIds = donationIds;
        }

        /// <summary>
        /// Read function for IRemoveDonationsRequest
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The donation ids are read before the order id, mirroring Write. This is the reverse
            // of the order most other remove requests use.
            DonationIds = reader.ReadObject<IdList>();
            OrderId = reader.ReadInt64();
        }

        /// <summary>
        /// Write function for IRemoveDonationsRequest
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // DonationIds must not be null, because the plain WriteObject is used.
            // ApproverEmployeeId is not written.
            writer.WriteObject(DonationIds);
            writer.WriteInt64(OrderId);
        }
    }
}
