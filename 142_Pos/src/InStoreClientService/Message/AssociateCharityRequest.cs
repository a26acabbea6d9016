namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable Associate Charity Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to ask the Server to associate a charity to an order.</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the Associate Charity Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class AssociateCharityRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        /// <summary>
        /// Gets or sets the order id.
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Gets or sets the charity id.
        /// </summary>
        public int CharityId { get; set; }

        /// <summary>
        /// Gets or sets the approver employee id.
        /// </summary>
        public int ApproverEmployeeId { get; set; }

        /// <inheritdoc />
        public AssociateCharityRequest()
        {
        }

        /// <summary>
        /// JSON binds these parameter names to the properties, so renaming a parameter drops that
        /// value when the message is built from JSON.
        /// </summary>
        [JsonConstructor]
        public AssociateCharityRequest(long orderId, int charityId, int approverEmployeeId)
        {
            OrderId = orderId;
            CharityId = charityId;
            ApproverEmployeeId = approverEmployeeId;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // The base fields come first; the reader consumes fields strictly in order, so this
            // sequence must match Write exactly.
            base.Read(reader);
            OrderId = reader.ReadInt64();
            CharityId = reader.ReadInt32();
            ApproverEmployeeId = reader.ReadInt32();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Written in the same order Read consumes: base, 8-byte order id, 4-byte charity id,
            // 4-byte approver id.
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(CharityId);
            writer.WriteInt32(ApproverEmployeeId);
        }
    }
}
