using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>The data for the loyalty visits by employee report.</summary>
    [XmlSerializeIgnore]
    public class LoyaltyVisitsByEmployeeDetail : ISerialize
    {
        /// <summary>Gets or sets the name of the employee.</summary>
        /// <value>The name of the employee.</value>
        public string EmployeeName { get; set; }

        /// <summary>Gets or sets the customer details.</summary>
        /// <value>The customer details.</value>
        public LoyaltyVisitsByEmployeeCustomerVisitDetails CustomerDetails { get; set; }

        /// <summary>Create a new instance of <see cref="LoyaltyVisitsByEmployeeDetail"/>.</summary>
        public LoyaltyVisitsByEmployeeDetail()
        {
            // The constructor fills CustomerDetails so a new instance never exposes a null
            // collection before anything is read into it.
            CustomerDetails = new LoyaltyVisitsByEmployeeCustomerVisitDetails();
        }

        /// <summary>
        /// Fields are read in exactly the order Write emits them; reordering either method without
        /// the other misaligns every later value in the stream.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            EmployeeName = reader.ReadString();
            // Read replaces the constructor's empty collection with the one built from the stream.
            CustomerDetails = reader.ReadObject<LoyaltyVisitsByEmployeeCustomerVisitDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(EmployeeName);
            writer.WriteObject(CustomerDetails);
        }
    }

    /// <summary>The data for the loyalty visits by employee report.</summary>
    [XmlSerializeIgnore]
    public sealed class LoyaltyVisitsByEmployeeDetails : Dictionary<int, LoyaltyVisitsByEmployeeDetail>, ISerialize
    {
        /// <summary>
        /// Add throws on a duplicate key, so a stream holding the same employee id twice fails the
        /// whole read instead of merging entries.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // A count of zero yields an empty dictionary; the count prefix must match the number
            // of key/value pairs that follow.
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<LoyaltyVisitsByEmployeeDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many key/value pairs to consume; each pair is
            // an Int32 key followed by the detail object.
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
    }

    /// <summary>The data for a single customer within the loyalty visits by employee report.</summary>
    [XmlSerializeIgnore]
    public class LoyaltyVisitsByEmployeeCustomerVisitDetail : ISerialize
    {
        /// <summary>Gets or sets the customer email.</summary>
        /// <value>The customer email.</value>
        public string CustomerEmail { get; set; }

        /// <summary>Gets or sets the name of the customer.</summary>
        /// <value>The name of the customer.</value>
        public string CustomerName { get; set; }

        /// <summary>Gets or sets the total orders.</summary>
        /// <value>The total orders.</value>
        public int TotalOrders { get; set; }

        /// <summary>
        /// The order here (email, name, total orders) must match Write exactly, since the binary
        /// form carries no field names.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            CustomerEmail = reader.ReadString();
            CustomerName = reader.ReadString();
            TotalOrders = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(CustomerEmail);
            writer.WriteString(CustomerName);
            writer.WriteInt32(TotalOrders);
        }
    }

    /// <summary>The customer details list within the loyalty visits by employee report.</summary>
    [XmlSerializeIgnore]
    public sealed class LoyaltyVisitsByEmployeeCustomerVisitDetails : Dictionary<Guid, LoyaltyVisitsByEmployeeCustomerVisitDetail>, ISerialize
    {
        /// <summary>
        /// Keys are Guids read with ReadGuid; a repeated Guid makes Add throw and aborts the read.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadGuid();
                var value = reader.ReadObject<LoyaltyVisitsByEmployeeCustomerVisitDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Each entry is written as a Guid key followed by its object, mirroring the Read loop.
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteGuid(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
    }
}
