/*
 * Holds one house account's number, name, contact and address details, balance, limit and limit
 * flag, and moves them to and from two formats. The binary path (ISerialize) writes bare values in
 * a fixed sequence with no names, so its Read and Write must visit the same properties in the same
 * order with matching null-aware calls. The XML path (IXmlSerialize) reads and writes each
 * property under an element named after it, and each XML read passes the property's current value
 * as its default argument. FullAddress is computed on demand and is not stored by either path.
 * EnforceLimit is only stored here and is not checked against Balance or Limit in this class.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// An HouseAccount.
    /// </summary>
    [Serializable]
    public class HouseAccount : ISerialize, IXmlSerialize
    {
        #region Properties
        public int Id { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// AccountNumber carries SerializeNull and goes through the null-aware binary calls, while
        /// Name does not. If the attribute changes, the matching ReadStringNull/WriteStringNull
        /// pair must change with it.
        /// </summary>
        [SerializeNull] public string AccountNumber { get; set; }
        public string Name { get; set; }

        // Additional fields
        [SerializeNull] public string FirstName { get; set; }
        [SerializeNull] public string MiddleName { get; set; }
        [SerializeNull] public string LastName { get; set; }
        [SerializeNull] public string Address1 { get; set; }
        [SerializeNull] public string Address2 { get; set; }
        [SerializeNull] public string Address3 { get; set; }
        [SerializeNull] public string Address4 { get; set; }
        [SerializeNull] public string City { get; set; }
        [SerializeNull] public string State { get; set; }
        [SerializeNull] public string Zip { get; set; }
        [SerializeNull] public string PhoneNumber { get; set; }
        [SerializeNull] public string EmailAddress { get; set; }
        public decimal Balance { get; set; }
        public decimal Limit { get; set; }
        public bool EnforceLimit { get; set; }
        /// <summary>
        /// Joins Address1, Address2, City, State and Zip with single spaces and leaves out Address3
        /// and Address4. C# concatenation turns a null part into an empty string, so a missing part
        /// leaves a doubled space. For example, "1 Main", null, "Town", "ST", "12345" gives "1 Main
        /// Town ST 12345".
        /// </summary>
        public string FullAddress { get => Address1 + " " + Address2 + " " + City + " " + State + " " + Zip; }

        #endregion


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="HouseAccount" /> class.
        /// </summary>
        public HouseAccount()
        {
        }

        #endregion


        #region ISerialize Implementation
        /// <summary>
        /// ISerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides sequential deserialization of values written by 'ISerialize.Write'.</param>
        void ISerialize.Read(IReader reader)
        {
            // Positional read: each call consumes the next value written by ISerialize.Write. Any
            // mismatch in order or type shifts every later field.
            Id = reader.ReadInt32();
            Active = reader.ReadBoolean();
            // AccountNumber uses the null-aware read and Name the plain one, mirroring the writer.
            // Swapping either call on one side alone desynchronizes the stream.
            AccountNumber = reader.ReadStringNull();
            Name = reader.ReadString();

            // Additional fields
            FirstName = reader.ReadStringNull();
            MiddleName = reader.ReadStringNull();
            LastName = reader.ReadStringNull();
            Address1 = reader.ReadStringNull();
            Address2 = reader.ReadStringNull();
            Address3 = reader.ReadStringNull();
            Address4 = reader.ReadStringNull();
            City = reader.ReadStringNull();
            State = reader.ReadStringNull();
            Zip = reader.ReadStringNull();
            PhoneNumber = reader.ReadStringNull();
            EmailAddress = reader.ReadStringNull();
            // The two decimals and the final boolean close the record. A field added to the binary
            // format has to take the same position here and in Write.
            Balance = reader.ReadDecimal();
            Limit = reader.ReadDecimal();
            EnforceLimit = reader.ReadBoolean();
        }

        /// <summary>
        /// ISerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides sequential serialization of the values of an 'HouseAccount' object.</param>
        void ISerialize.Write(IWriter writer)
        {
            // Emits fields in exactly the order ISerialize.Read consumes them, using the Null
            // variants for the same string properties.
            writer.WriteInt32(Id);
            writer.WriteBoolean(Active);
            writer.WriteStringNull(AccountNumber);
            writer.WriteString(Name);

            // Additional fields
            writer.WriteStringNull(FirstName);
            writer.WriteStringNull(MiddleName);
            writer.WriteStringNull(LastName);
            writer.WriteStringNull(Address1);
            writer.WriteStringNull(Address2);
            writer.WriteStringNull(Address3);
            writer.WriteStringNull(Address4);
            writer.WriteStringNull(City);
            writer.WriteStringNull(State);
            writer.WriteStringNull(Zip);
            writer.WriteStringNull(PhoneNumber);
            writer.WriteStringNull(EmailAddress);
            writer.WriteDecimal(Balance);
            writer.WriteDecimal(Limit);
            writer.WriteBoolean(EnforceLimit);
        }

        /// <summary>
        /// IXmlSerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides raw Xml access for deserialization.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Values are matched by element name, so order here does not matter, unlike the binary
            // path.
            Id = reader.ReadInt32("Id", Id);
            Active = reader.ReadBoolean("Active", Active);
            // For AccountNumber and the other nullable strings, the XML path uses the plain
            // ReadString, unlike the binary path's ReadStringNull.
            AccountNumber = reader.ReadString("AccountNumber", AccountNumber);
            Name = reader.ReadString("Name", Name);

            // Additional fields
            FirstName = reader.ReadString("FirstName", FirstName);
            MiddleName = reader.ReadString("MiddleName", MiddleName);
            LastName = reader.ReadString("LastName", LastName);
            Address1 = reader.ReadString("Address1", Address1);
            Address2 = reader.ReadString("Address2", Address2);
            Address3 = reader.ReadString("Address3", Address3);
            Address4 = reader.ReadString("Address4", Address4);
            City = reader.ReadString("City", City);
            State = reader.ReadString("State", State);
            Zip = reader.ReadString("Zip", Zip);
            PhoneNumber = reader.ReadString("PhoneNumber", PhoneNumber);
            EmailAddress = reader.ReadString("EmailAddress", EmailAddress);
            Balance = reader.ReadDecimal("Balance", Balance);
            Limit = reader.ReadDecimal("Limit", Limit);
            EnforceLimit = reader.ReadBoolean("EnforceLimit", EnforceLimit);
        }

        /// <summary>
        /// IXmlSerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides raw Xml access for serialization.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // These element names must stay identical to those used in the XML Read, because
            // values are looked up by name there.
            writer.WriteInt32("Id", Id);
            writer.WriteBoolean("Active", Active);
            writer.WriteString("AccountNumber", AccountNumber);
            writer.WriteString("Name", Name);

            // Additional fields
            writer.WriteString("FirstName", FirstName);
            writer.WriteString("MiddleName", MiddleName);
            writer.WriteString("LastName", LastName);
            writer.WriteString("Address1", Address1);
            writer.WriteString("Address2", Address2);
            writer.WriteString("Address3", Address3);
            writer.WriteString("Address4", Address4);
            writer.WriteString("City", City);
            writer.WriteString("State", State);
            writer.WriteString("Zip", Zip);
            writer.WriteString("PhoneNumber", PhoneNumber);
            writer.WriteString("EmailAddress", EmailAddress);
            writer.WriteDecimal("Balance", Balance);
            writer.WriteDecimal("Limit", Limit);
            writer.WriteBoolean("EnforceLimit", EnforceLimit);
        }

        #endregion
    }
}
