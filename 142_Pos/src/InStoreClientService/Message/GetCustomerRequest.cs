/*
 * Asks for one customer, keyed by id, account number or email address. The search constructors
 * fill only the field their search type uses and leave the others at default, while the JSON
 * constructor and Read set all four as given. Write always sends every field, so SearchType is
 * what tells which one holds the key.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Asks for one customer, found by id, account number or email address as SearchType says.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetCustomerRequest : RequestBase
    {
        public CustomerSearchType SearchType { get; private set; }

        public Guid CustomerId { get; private set; }

        public string AccountNumber { get; private set; }

        public string EmailAddress { get; private set; }

        public GetCustomerRequest()
        {
        }

        /// <summary>
        /// Finds the customer by id.
        /// </summary>
        public GetCustomerRequest(Guid customerId)
        {
            // Id searches always use Uid and leave AccountNumber and EmailAddress null.
            SearchType = CustomerSearchType.Uid;
            CustomerId = customerId;
        }

        /// <summary>
        /// Finds the customer by the account number or the email address given in value.
        /// </summary>
        public GetCustomerRequest(CustomerSearchType searchType, string value)
        {
            SearchType = searchType;
            // Any other search type, Uid included, sets neither string, so a request built this
            // way with Uid carries an empty Guid.
            if (searchType == CustomerSearchType.AccountNumber)
                AccountNumber = value;
            else if (searchType == CustomerSearchType.EmailAddress)
                EmailAddress = value;
        }

        [JsonConstructor]
        public GetCustomerRequest(CustomerSearchType searchType, Guid customerId, string accountNumber, string emailAddress)
        {
            SearchType = searchType;
            CustomerId = customerId;
            AccountNumber = accountNumber;
            EmailAddress = emailAddress;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // SearchType travels as one byte, so the cast in Write keeps only the low eight bits
            // of the enum value.
            SearchType = (CustomerSearchType)reader.ReadByte();
            CustomerId = reader.ReadGuid();
            AccountNumber = reader.ReadStringNull();
            EmailAddress = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)SearchType);
            writer.WriteGuid(CustomerId);
            writer.WriteStringNull(AccountNumber);
            writer.WriteStringNull(EmailAddress);
        }
    }
}
