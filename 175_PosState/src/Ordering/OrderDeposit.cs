/*
 * Records one deposit taken against an order: amount, tender, employee, card details and a set of
 * state bits that mark it applied or deleted. The card token and expiration date are encrypted on
 * every write and decrypted on read, so they are plain strings only in memory. Clone copies a
 * deposit by running it through the binary Write and Read pair, encryption included. A deposit
 * with a nonzero OriginalOrderDepositId counts as a reversal of that earlier deposit.
 */
using System;
using System.Xml.Serialization;
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public class OrderDeposit : ObjectBaseInt32
    {
        public decimal Amount { get; set; }

        public DateTime BusinessDateAccepted { get; set; }

        [SerializeNull]
        public string CreditCardToken { get; set; }

        public DateTime DepositTime { get; set; }

        public int EmployeeId { get; set; }

        [SerializeNull]
        public string ExpirationDate { get; set; }

        public int OriginalOrderDepositId { get; set; }

        [SerializeNull, SerializeNative, XmlSerializeNative]
        public IPayment Payment { get; set; }

        /// <summary>
        /// After construction only the Applied and Deleted properties change this value. Each sets
        /// or clears its own bit and leaves the other bits as they are.
        /// </summary>
        public OrderDepositState State { get; private set; }

        public int TenderId { get; set; }        

        public bool Applied
        {
            get { return (State & OrderDepositState.Applied) == OrderDepositState.Applied; }
            set
            {
                if (Applied == value)
                    return;

                // Example: with State holding only Deleted, setting Applied to true ORs in the
                // Applied bit so both are set. Setting it back to false masks out Applied and
                // leaves Deleted.
                if (value)
                    State |= OrderDepositState.Applied;
                else
                    State &= ~OrderDepositState.Applied;
            }
        }

        public bool Deleted
        {
            get { return (State & OrderDepositState.Deleted) == OrderDepositState.Deleted; }
            set
            {
                if (Deleted == value)
                    return;

                if (value)
                    State |= OrderDepositState.Deleted;
                else
                    State &= ~OrderDepositState.Deleted;
            }
        }

        public bool IsReversal
        {
            get { return OriginalOrderDepositId != 0; }
        }
        
        public OrderDeposit()
        {
            State = OrderDepositState.Default;
        }
       
        [JsonConstructor]
        public OrderDeposit(decimal amount,
            DateTime businessDateAccepted,
            string creditCardToken,
            DateTime depositTime,
            int employeeId,
            string expirationDate,
            int originalOrderDepositId,
            IPayment payment,
            OrderDepositState state,
            int tenderId,
            bool applied,
            bool deleted)
        {
            Amount = amount;
            BusinessDateAccepted = businessDateAccepted;
            CreditCardToken = creditCardToken;
            DepositTime = depositTime;
            EmployeeId = employeeId;
            ExpirationDate = expirationDate;
            OriginalOrderDepositId = originalOrderDepositId;
            Payment = payment;
            State = state;
            TenderId = tenderId;
            // These run after State is assigned, so the applied and deleted arguments override
            // whatever those two bits were in the state argument.
            Applied = applied;
            Deleted = deleted;
        }

        public OrderDeposit Clone()
        {
            // Returns a _copy_ of us via serialization.
            return BinarySerializer.Clone(this);
        }

        protected override void Read(IReader reader)
        {
            // Base fields come first on both paths, so the derived fields always follow them in
            // the same order.
            base.Read(reader);

            Amount = reader.ReadDecimal();
            BusinessDateAccepted = reader.ReadDateTime();
            // The token is stored as an encrypted byte array that may be null, and is decrypted
            // here back to a string.
            CreditCardToken = Encryptor.Decrypt(reader.ReadByteArrayNull());
            DepositTime = reader.ReadDateTime();
            EmployeeId = reader.ReadInt32();
            ExpirationDate = Encryptor.Decrypt(reader.ReadByteArrayNull());
            OriginalOrderDepositId = reader.ReadInt32();
            Payment = PaymentSerializer.ReadIPaymentNull(reader);
            // State is stored as a single byte, so all its flag values must fit in eight bits.
            State = (OrderDepositState)reader.ReadByte();
            TenderId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(Amount);
            writer.WriteDateTime(BusinessDateAccepted);
            writer.WriteByteArrayNull(Encryptor.Encrypt(CreditCardToken));
            writer.WriteDateTime(DepositTime);
            writer.WriteInt32(EmployeeId);
            writer.WriteByteArrayNull(Encryptor.Encrypt(ExpirationDate));
            writer.WriteInt32(OriginalOrderDepositId);
            PaymentSerializer.WriteIPaymentNull(writer, Payment);
            writer.WriteByte((byte)State);
            writer.WriteInt32(TenderId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            Amount = reader.ReadDecimal("Amount", Amount);
            BusinessDateAccepted = reader.ReadDateTime("BusinessDateAccepted", BusinessDateAccepted);
            // The element may hold either a plain token or encrypted bytes. A value of 20 or more
            // characters is taken as encrypted and read again as a byte array to decrypt; a
            // shorter value is kept as it stands.
            var creditCardToken = reader.ReadString("CreditCardToken");
            if ((creditCardToken != null) && (creditCardToken.Length >= 20))
            {
                creditCardToken = Encryptor.Decrypt(reader.ReadByteArray("CreditCardToken"));
            }
            CreditCardToken = creditCardToken;
            DepositTime = reader.ReadDateTime("DepositTime", DepositTime);
            EmployeeId = reader.ReadInt32("EmployeeId", EmployeeId);
            var expirationDate = reader.ReadString("ExpirationDate", ExpirationDate);
            // Same test as for the token, but the threshold is more than 4 characters: a
            // four-character value stays as plain text, and a longer one is re-read as bytes and
            // decrypted.
            if ((expirationDate != null) && (expirationDate.Length > 4))
            {
                expirationDate = Encryptor.Decrypt(reader.ReadByteArray("ExpirationDate"));
            }
            ExpirationDate = expirationDate;
            OriginalOrderDepositId = reader.ReadInt32("OriginalOrderDepositId", OriginalOrderDepositId);
            Payment = PaymentSerializer.ReadIPayment(reader, "Payment", Payment);
            State = reader.ReadEnum("State", State);
            TenderId = reader.ReadInt32("TenderId", TenderId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal("Amount", Amount);
            writer.WriteDateTime("BusinessDateAccepted", BusinessDateAccepted);
            // Always writes the encrypted bytes; the XML read tells these apart from plain values
            // only by text length.
            writer.WriteByteArray("CreditCardToken", Encryptor.Encrypt(CreditCardToken));
            writer.WriteDateTime("DepositTime", DepositTime);
            writer.WriteInt32("EmployeeId", EmployeeId);
            writer.WriteByteArray("ExpirationDate", Encryptor.Encrypt(ExpirationDate));
            writer.WriteInt32("OriginalOrderDepositId", OriginalOrderDepositId);
            PaymentSerializer.WriteIPayment(writer, "Payment", Payment);
            writer.WriteEnum("State", State);
            writer.WriteInt32("TenderId", TenderId);
        }
    }
}
