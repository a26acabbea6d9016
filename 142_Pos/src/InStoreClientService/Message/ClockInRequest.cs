namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable ClockIn Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request ClockIn!</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the ClockIn Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class ClockInRequest : RequestBase
    {
        /// <summary>
        /// The employee job Id to be used for this job (ie. Server, Cashier, etc).
        /// </summary>
        public EmployeeJob EmployeeJob { get; set; }

        /// <summary>
        /// To be used to designate what employee to clock in, if this employee is an Admin.
        /// </summary>
        public int RequestedEmployeeId { get; set; }

        /// <summary>
        /// Indicates that the user requests self-banking is enabled for this shift.  Self-banking for a shift is no longer valid
        /// if the user has checked out or a paycycle change boundary is crossed within the lifespan of the shift.
        /// </summary>
        public bool SelfBankingJob { get; set; }

        /// <inheritdoc />
        public ClockInRequest() { }

        /// <inheritdoc />
        [JsonConstructor]
        public ClockInRequest(int requestedEmployeeId, EmployeeJob employeeJob, bool selfBankingJob)
        {
            RequestedEmployeeId = requestedEmployeeId;
            EmployeeJob = employeeJob;
            SelfBankingJob = selfBankingJob;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Requested employee, then an optional job object, then the self-banking flag.
            RequestedEmployeeId = reader.ReadInt32();
            // The employee job may be null; the Null read and write pair keeps a presence marker
            // in the stream.
            EmployeeJob = reader.ReadObjectNull<EmployeeJob>();
            SelfBankingJob = reader.ReadBoolean();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Must mirror Read; the job uses WriteObjectNull so a missing job is allowed.
            base.Write(writer);
            writer.WriteInt32(RequestedEmployeeId);
            writer.WriteObjectNull(EmployeeJob);
            writer.WriteBoolean(SelfBankingJob);
        }
    }
}
