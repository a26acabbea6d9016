namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// Represents a request to replace the card of a customer associated with an order
    /// </summary>
    [XmlSerializeIgnore]
    public class ReplaceCustomerCardRequest : RequestBase
    {
        /// <summary>
        /// Unique id of the subject customer
        /// </summary>
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Account number to be associated with the subject customer
        /// </summary>
        [SerializeNull]
        public string NewAccountNumber { get; set; }

        /// <summary>
        /// Initializes a new instance of the<see cref="ReplaceCustomerCardRequest" /> class.
        /// </summary>
        public ReplaceCustomerCardRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="ReplaceCustomerCardRequest" /> class.
        /// </summary>
        /// <param name="customerId">
        /// Unique id of the subject customer
        /// </param>
        /// <param name="newAccountNumber">
        /// Account number to be associated with the subject customer
        /// </param>
        [JsonConstructor]
        public ReplaceCustomerCardRequest(Guid customerId, string newAccountNumber)
        {
            // CustomerId is a value type. NewAccountNumber may be null, and it is carried as null
            // with the null-aware string calls.
            CustomerId = customerId;
            NewAccountNumber = newAccountNumber;
        }

        /// <summary>
        /// Read the fields from the given reader
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The Guid comes first, then the string that may be null, matching Write.
            CustomerId = reader.ReadGuid();
            NewAccountNumber = reader.ReadStringNull();
        }

        /// <summary>
        /// Write the fields to the sender
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteGuid(CustomerId);
            // The null-aware write keeps a null account number as null, not an empty string, on
            // the receiving side.
            writer.WriteStringNull(NewAccountNumber);
        }
    }
}
