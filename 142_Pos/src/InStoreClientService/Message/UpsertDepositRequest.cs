/*
 * A request carrying a deposit and a user id. After the base request's fields they are serialized
 * as an object, then a Guid.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using System;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class UpsertDepositRequest : RequestBase
    {
        public Deposit Deposit { get; set; }
        public Guid UserId { get; set; }

        public UpsertDepositRequest()
        {
        }

        /// <summary>
        /// Callers without a user get Guid.Empty, which is still written out as a Guid.
        /// </summary>
        public UpsertDepositRequest(Deposit deposit): this(deposit, Guid.Empty)
        {
        }

        [JsonConstructor]
        public UpsertDepositRequest(Deposit deposit, Guid userId)
        {
            this.Deposit = deposit;
            UserId = userId;
        }

        /// <summary>
        /// Deposit is read before UserId to match the order Write uses.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.Deposit = reader.ReadObject<Deposit>();
            UserId = reader.ReadGuid();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(this.Deposit);
            writer.WriteGuid(UserId);
        }
    }
}
