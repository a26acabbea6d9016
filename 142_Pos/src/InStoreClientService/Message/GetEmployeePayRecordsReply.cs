/*
 * Returns a location number, location name and pay details, serialized in that order as an int, a
 * string and a nested object. The explicit ISerialize members only forward to the protected
 * virtual Read and Write, so a subclass can extend the format.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class GetEmployeePayRecordsReply : ISerialize
    {
        public int LocationNumber { get; set; }

        public string LocationName { get; set; }

        public EmployeePayDetails Details { get; set; }

        /// <summary>
        /// Unlike the deposit replies, this constructor leaves LocationName and Details null until
        /// the JSON constructor or Read sets them.
        /// </summary>
        public GetEmployeePayRecordsReply()
        {
        }

        [JsonConstructor]
        public GetEmployeePayRecordsReply(int locationNumber, string locationName, EmployeePayDetails details)
        {
            LocationNumber = locationNumber;
            LocationName = locationName;
            Details = details;
        }

        protected virtual void Read(IReader reader)
        {
            LocationNumber = reader.ReadInt32();
            LocationName = reader.ReadString();
            // Details goes through the plain object reader, not a Null variant, and must match
            // WriteObject in Write.
            Details = reader.ReadObject<EmployeePayDetails>();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteInt32(LocationNumber);
            writer.WriteString(LocationName);
            writer.WriteObject(Details);
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }
    }
}
