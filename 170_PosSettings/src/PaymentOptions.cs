using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// Groups the payment settings. The binary form is the six child objects written in a fixed
    /// order.
    /// </summary>
    [DataContract]
    public class PaymentOptions : ISerialize
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentOptions"/> class.
        /// </summary>
        public PaymentOptions()
        {
            // Every child is created here, so a new instance always has non-null children to
            // write.
            CreditCard = new CreditCardOptions();
            ExternalPayment = new ExternalPaymentOptions();
            GiftCard = new GiftCardOptions();
            PayAtTable = new PayAtTableOptions();
            Rounding = new RoundingOptions();
            TipAndSignature = new TipAndSignatureOptions();
        }

        [DataMember]
        public CreditCardOptions CreditCard { get; set; }

        [DataMember]
        public ExternalPaymentOptions ExternalPayment { get; set; }

        [DataMember]
        public GiftCardOptions GiftCard { get; set; }

        [DataMember]
        public PayAtTableOptions PayAtTable { get; set; }

        [DataMember]
        public RoundingOptions Rounding { get; set; }

        [DataMember]
        public TipAndSignatureOptions TipAndSignature { get; set; }

        /// <summary>
        /// Reads from the reader, updating the state of this instance
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        void ISerialize.Read(IReader reader)
        {
            // The read order must match the write order in Write. Each ReadObject call replaces
            // the child object created by the constructor.
            CreditCard = reader.ReadObject<CreditCardOptions>();
            ExternalPayment = reader.ReadObject<ExternalPaymentOptions>();
            GiftCard = reader.ReadObject<GiftCardOptions>();
            PayAtTable = reader.ReadObject<PayAtTableOptions>();
            Rounding = reader.ReadObject<RoundingOptions>();
            TipAndSignature = reader.ReadObject<TipAndSignatureOptions>();
        }

        /// <summary>
        /// Writes this instance to the writer
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        void ISerialize.Write(IWriter writer)
        {
            // The children are written in the same order that Read expects them.
            writer.WriteObject(CreditCard);
            writer.WriteObject(ExternalPayment);
            writer.WriteObject(GiftCard);
            writer.WriteObject(PayAtTable);
            writer.WriteObject(Rounding);
            writer.WriteObject(TipAndSignature);
        }
    }
}
