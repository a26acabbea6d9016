/*
 * One row of new-customer figures for a location, with orders, signups and potential signups. It
 * is written as a string and then three Int32 values.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class NewCustomersByLocationDetail : ISerialize
    {
        public string LocationName { get; set; }
        public int OrderCount { get; set; }
        public int SignupCount { get; set; }
        public int PotentialSignups { get; set; }

        public NewCustomersByLocationDetail()
        {
        }

        /// <summary>
        /// Assigns the four values as given, with no range checks between them.
        /// </summary>
        public NewCustomersByLocationDetail(string locationName, int orderCount, int signupCount, int potentialSignups)
        {
            LocationName = locationName;
            OrderCount = orderCount;
            SignupCount = signupCount;
            PotentialSignups = potentialSignups;
        }

        /// <summary>
        /// Field order here must equal Write's: LocationName, then OrderCount, SignupCount and
        /// PotentialSignups. A mismatch shifts every later value in the stream.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            LocationName = reader.ReadString();
            OrderCount = reader.ReadInt32();
            SignupCount = reader.ReadInt32();
            PotentialSignups = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(LocationName);
            writer.WriteInt32(OrderCount);
            writer.WriteInt32(SignupCount);
            writer.WriteInt32(PotentialSignups);
        }
    }
}
