/*
 * One row of new-customer figures for an employee at a location: orders taken, signups and
 * potential signups. It is serialized as two strings and then three Int32 values in a fixed order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class NewCustomersByEmployeeDetail : ISerialize
    {
        public string LocationName { get; set; }
        public string EmployeeName { get; set; }
        public int OrderCount { get; set; }
        public int SignupCount { get; set; }
        public int PotentialSignups { get; set; }

        /// <summary>
        /// Leaves every field at its default until Read or the setters fill it. The other
        /// constructor only assigns its arguments as given.
        /// </summary>
        public NewCustomersByEmployeeDetail()
        {
        }

        public NewCustomersByEmployeeDetail(string locationName, string employeeName, int orderCount, int signupCount, int potentialSignups)
        {
            LocationName = locationName;
            EmployeeName = employeeName;
            OrderCount = orderCount;
            SignupCount = signupCount;
            PotentialSignups = potentialSignups;
        }

        /// <summary>
        /// Read must match Write field for field: the two names first, then OrderCount, SignupCount
        /// and PotentialSignups.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            LocationName = reader.ReadString();
            EmployeeName = reader.ReadString();
            OrderCount = reader.ReadInt32();
            SignupCount = reader.ReadInt32();
            PotentialSignups = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(LocationName);
            writer.WriteString(EmployeeName);
            writer.WriteInt32(OrderCount);
            writer.WriteInt32(SignupCount);
            writer.WriteInt32(PotentialSignups);
        }
    }
}
