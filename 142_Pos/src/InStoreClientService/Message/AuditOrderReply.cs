namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.Reports;

    /// <summary>
    /// Message received from Register <see cref="AuditOrder"/> request.
    /// </summary>
    /// <remarks>
    /// <para>Use as the reply from Register <see cref="AuditOrder"/> request.</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the Audit Order Reply object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class AuditOrderReply : ISerialize
    {
        /// <summary>
        /// Details of the order to be audited.
        /// </summary>
        private AuditDetails _details;

        /// <summary>
        /// Gets details of a particular order.
        /// </summary>
        /// <value>Audit details.</value>
        public AuditDetails Details
        {
            get
            {
                return _details;
            }
        }

        /// <inheritdoc />
        public AuditOrderReply() { }

        /// <inheritdoc />
        [JsonConstructor]
        public AuditOrderReply(AuditDetails details)
        {
            _details = details;
        }

        /// <inheritdoc />
        protected virtual void Read(IReader reader)
        {
            // A non-null AuditDetails is read here, so Write must always be given a details
            // object; the parameterless constructor leaves it null.
            _details = reader.ReadObject<AuditDetails>();
        }

        /// <inheritdoc />
        protected virtual void Write(IWriter writer)
        {
            // Paired with ReadObject rather than the Null variant, so no null flag is written and
            // a missing details object is not representable.
            writer.WriteObject(_details);
        }

        /// <inheritdoc />
        void ISerialize.Read(IReader reader)
        {
            // Explicit interface members forward to the virtual pair so a subclass can extend the
            // wire format by overriding Read and Write.
            Read(reader);
        }

        /// <inheritdoc />
        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }
    }
}
