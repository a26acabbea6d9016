/*
 * Carries a cash drawer paid-in or paid-out request: an amount, a description, a petty account id,
 * a print-chit flag and a till number. Values come in through the constructor or Read and are
 * written back by Write after the base request data, so both methods must keep the same field
 * sequence.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class CashDrawerPaidInOutRequest : RequestBase
    {
        public decimal Amount { get; set; }

        public string Description { get; set; }

        public int PettyAccountId { get; set; }

        public bool PrintChit { get; set; }

        public int TillNumber { get; set; }

        /// <inheritdoc />
        public CashDrawerPaidInOutRequest() { }

        /// <inheritdoc />
        [JsonConstructor]
        public CashDrawerPaidInOutRequest(
            int tillNumber,
            decimal amount,
            int pettyAccountId,
            bool printChit,
            string description)
        {
            Amount = amount;
            Description = description;
            PettyAccountId = pettyAccountId;
            PrintChit = printChit;
            TillNumber = tillNumber;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Amount = reader.ReadDecimal();
            Description = reader.ReadString();
            PettyAccountId = reader.ReadInt32();
            PrintChit = reader.ReadBoolean();
            TillNumber = reader.ReadInt32();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // The wire order is Amount, Description, PettyAccountId, PrintChit, TillNumber. This
            // differs from the constructor's parameter order, and Read follows the wire order, not
            // the constructor's.
            base.Write(writer);
            writer.WriteDecimal(Amount);
            writer.WriteString(Description);
            writer.WriteInt32(PettyAccountId);
            writer.WriteBoolean(PrintChit);
            writer.WriteInt32(TillNumber);
        }
    }
}
