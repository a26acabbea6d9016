/*
 * Filters deposits by an optional business-date range and a deposit identifier. After the
 * RequestBase fields it writes the range as a nullable object, then the id as a 32-bit integer.
 * Every constructor chains down to base(), so each form runs the same base setup.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class GetDepositsRequest : RequestBase
    {
        [SerializeNull]
        public DateRange BusinessDateRange { get; set; }

        public int DepositId { get; set; }

        public GetDepositsRequest()
            : base()
        {
        }

        /// <summary>
        /// Only the range is set, so DepositId stays 0. The id-only constructor below likewise
        /// leaves BusinessDateRange null.
        /// </summary>
        public GetDepositsRequest(DateRange businessDateRange)
            : this()
        {
            BusinessDateRange = businessDateRange;
        }

        public GetDepositsRequest(int depositId)
            : this()
        {
            DepositId = depositId;
        }

        /// <summary>
        /// Chains through the range constructor and then this(), so base() runs once before the id
        /// is stored. For example, (range, 42) ends with both fields set.
        /// </summary>
        [JsonConstructor]
        public GetDepositsRequest(DateRange businessDateRange, int depositId)
            : this(businessDateRange)
        {
            DepositId = depositId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Both sides use the Null variants, so a request built with only an id can send no
            // range at all.
            BusinessDateRange = reader.ReadObjectNull<DateRange>();
            DepositId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(BusinessDateRange);
            writer.WriteInt32(DepositId);
        }
    }
}
