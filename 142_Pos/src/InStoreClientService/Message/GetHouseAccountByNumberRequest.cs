/*
 * Asks for a house account by its account number, sent with WriteStringNull after the base
 * request's fields and set only at construction or by Read.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request for a house account by its account number.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetHouseAccountByNumberRequest : RequestBase
    {
        public string AccountNumber { get; private set; }

        public GetHouseAccountByNumberRequest()
        {
        }

        [JsonConstructor]
        public GetHouseAccountByNumberRequest(string accountNumber)
        {
            AccountNumber = accountNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read takes the fields in the order Write puts them: base fields, then the account
            // number.
            AccountNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(AccountNumber);
        }
    }
}
