namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable CheckOut Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request checkingOut!</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the CheckOut Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class CheckoutRequest : RequestBase
    {
        /// <summary>
        /// True if EOD process is checking out on behalf of employee.
        /// </summary>
        public bool EndOfDayTriggered { get; set; }

        /// <summary>
        /// This employee's current till.
        /// </summary>
        public int TillNumber { get; set; }

        /// <summary>
        /// The amount of cash the employee checked out with.
        /// </summary>
        public decimal DeclaredCash { get; set; }

        /// <summary>
        /// The over/short amount of the checkout.
        /// </summary>
        public decimal OverShort { get; set; }

        /// <summary>
        /// Indicates whether the process should also print the report it generates.
        /// </summary>
        public bool PrintReport { get; set; }

        /// <summary>
        /// Approver ID.
        /// </summary>
        public int ApproverEmployeeId { get; set; }

        /// <summary>
        /// Checkout type.
        /// </summary>
        public CheckoutType CheckoutType { get; set; }

        /// <inheritdoc />
        public CheckoutRequest()
        {
            // An employee checkout, the default the checkout event also takes.
            CheckoutType = CheckoutType.Employee;
        }

        /// <inheritdoc />
        [JsonConstructor]
        public CheckoutRequest(int employeeId, int tillNumber, decimal declaredCash, decimal overShort, int approverEmployeeId, bool printReport, CheckoutType checkoutType, bool endOfDayTriggered)
        {
            // EmployeeId belongs to the base class and travels in the base fields rather than in
            // this class's own fields.
            EmployeeId = employeeId;
            TillNumber = tillNumber;
            DeclaredCash = declaredCash;
            OverShort = overShort;
            PrintReport = printReport;
            ApproverEmployeeId = approverEmployeeId;
            CheckoutType = checkoutType;
            EndOfDayTriggered = endOfDayTriggered;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // The base fields, including the employee id, are read first; the remaining order must
            // match Write.
            base.Read(reader);
            EndOfDayTriggered = reader.ReadBoolean();
            TillNumber = reader.ReadInt32();
            DeclaredCash = reader.ReadDecimal();
            OverShort = reader.ReadDecimal();
            PrintReport = reader.ReadBoolean();
            ApproverEmployeeId = reader.ReadInt32();
            // The checkout type travels as one byte, so its values must fit in 0 to 255.
            CheckoutType = (CheckoutType)reader.ReadByte();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Mirror of Read: end-of-day flag, till, declared cash, over/short, print flag,
            // approver, checkout type.
            base.Write(writer);
            writer.WriteBoolean(EndOfDayTriggered);
            writer.WriteInt32(TillNumber);
            writer.WriteDecimal(DeclaredCash);
            writer.WriteDecimal(OverShort);
            writer.WriteBoolean(PrintReport);
            writer.WriteInt32(ApproverEmployeeId);
            writer.WriteByte((byte)CheckoutType);
        }
    }
}
