/*
 * A deposit taken against an order: amount, tip, tender, till, employee, state flags, optional
 * card details and an optional nested payment. It round-trips through the binary serializer,
 * encrypting the card token on write and decrypting it on read. Several flag properties are
 * computed from State and OriginalOrderDepositId and are never written.
 */
using System;
using Syrator.Credit;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalDeposit : ISerialize
    {
        public int OrderDepositId { get; set; }
        /// <summary>
        /// Payment may be absent, so it uses ReadObjectNull and WriteObjectNull instead of the
        /// plain ReadObject calls the list classes use.
        /// </summary>
        public HistoricalPayment Payment { get; set; }
        public int PaymentId { get; set; }
        public DateTime BusinessDateAccepted { get; set; }
        public decimal Amount { get; set; }
        public int EmployeeId { get; set; }
        public int OriginalOrderDepositId { get; set; }
        public int TenderId { get; set; }
        public int TillNumber { get; set; }
        public OrderDepositState State { get; set; }
        public MerchantAccountType? AccountType { get; set; }
        [SerializeNull]
        public string AuthCode { get; set; }
        [SerializeNull]
        public string CardHolderName { get; set; }
        [SerializeNull]
        public string CardNumber { get; set; }
        public DateTime CreatedTime { get; set; }
        [SerializeNull]
        public string CreditCardToken { get; set; }
        /// <summary>
        /// Each flag test masks one bit of State, so several can be true at once. For example, a
        /// State holding both Applied and Deleted makes IsApplied and IsDeleted both true.
        /// </summary>
        public bool IsApplied
        {
            get { return ((this.State & OrderDepositState.Applied) == OrderDepositState.Applied); }
        }
        public bool IsDeleted
        {
            get { return ((this.State & OrderDepositState.Deleted) == OrderDepositState.Deleted); }
        }
        /// <summary>
        /// A deposit counts as a reversal whenever OriginalOrderDepositId is non-zero; 0 means it
        /// reverses nothing.
        /// </summary>
        public bool IsReversal
        {
            get { return (this.OriginalOrderDepositId != 0); }
        }
        public bool IsSurrendered
        {
            get { return ((this.State & OrderDepositState.Surrendered) == OrderDepositState.Surrendered); }
        }
        public decimal TipAmount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            this.OrderDepositId =  reader.ReadInt32();
            this.Payment = reader.ReadObjectNull<HistoricalPayment>();
            this.PaymentId = reader.ReadInt32();
            this.BusinessDateAccepted = reader.ReadDateTime();
            this.Amount = reader.ReadDecimal();
            this.EmployeeId = reader.ReadInt32();
            this.OriginalOrderDepositId = reader.ReadInt32();
            this.TenderId = reader.ReadInt32();
            this.TillNumber = reader.ReadInt32();
            // State is cast to a single byte and AccountType to a nullable byte, so their enum
            // values have to fit in one byte to survive the round trip.
            this.State = (OrderDepositState)reader.ReadByte();
            this.AccountType = (MerchantAccountType?)reader.ReadByteNull();
            this.AuthCode = reader.ReadStringNull();
            this.CardHolderName = reader.ReadStringNull();
            this.CardNumber = reader.ReadStringNull();
            this.CreatedTime = reader.ReadDateTime();
            // Write turns the token into a nullable byte array with Encryptor.Encrypt. Read must
            // reverse it with Encryptor.Decrypt at this same position in the stream.
            this.CreditCardToken = Encryptor.Decrypt(reader.ReadByteArrayNull());
            this.TipAmount = reader.ReadDecimal();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.OrderDepositId);
            writer.WriteObjectNull(this.Payment);
            writer.WriteInt32(this.PaymentId);
            writer.WriteDateTime(this.BusinessDateAccepted);
            writer.WriteDecimal(this.Amount);
            writer.WriteInt32(this.EmployeeId);
            writer.WriteInt32(this.OriginalOrderDepositId);
            writer.WriteInt32(this.TenderId);
            writer.WriteInt32(this.TillNumber);
            writer.WriteByte((byte)this.State);
            writer.WriteByteNull((byte?)this.AccountType);
            writer.WriteStringNull(this.AuthCode);
            writer.WriteStringNull(this.CardHolderName);
            writer.WriteStringNull(this.CardNumber);
            writer.WriteDateTime(this.CreatedTime);
            writer.WriteByteArrayNull(Encryptor.Encrypt(this.CreditCardToken));
            writer.WriteDecimal(this.TipAmount);
        }
    }
}
