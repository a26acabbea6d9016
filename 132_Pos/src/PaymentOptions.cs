using System;
using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// Contains options that influence the application's payment functionality.
    /// </summary>
    [Serializable]
    public class PaymentOptions : ISerialize, IXmlSerialize {
        /// <summary>
        /// Retrieve or assign a class of options which influence the application's credit card behavior.
        /// </summary>
        public CreditCardOptions CreditCard { get; set; }

        /// <summary>
        /// Retrieve or assign a class of options which influence the application's external payment behavior.
        /// </summary>
        public ExternalPaymentOptions ExternalPayment { get; set; }

        /// <summary>
        /// Retrieve or assign a class of options which influence the application's gift card behaviour.
        /// </summary>
        public GiftCardOptions GiftCard { get; set; }

        /// <summary>
        /// Retrieve or assign a class of options which influence the application's rounding behaviour.
        /// </summary>
        public RoundingOptions Rounding { get; set; }

        /// <summary>
        /// Retrieve or assign a class of options which influence the application's tip and signature behavior.
        /// </summary>
        public TipAndSignatureOptions TipAndSignature { get; set; }

        /// <summary>
        /// Retrieve or assign the options that influence the application's pay at table behavior.
        /// </summary>
        public PayAtTableOptions PayAtTable { get; set; }

        /// <summary>
        /// Create a new instance of the Options class and initialize it with default values.
        /// </summary>
        public PaymentOptions() {
            // Every group starts as a fresh instance so XML reads, which fall back to the current
            // value, have an object to keep when an element is absent.
            this.CreditCard = new CreditCardOptions();
            this.ExternalPayment = new ExternalPaymentOptions();
            this.GiftCard = new GiftCardOptions();
            this.Rounding = new RoundingOptions();
            this.TipAndSignature = new TipAndSignatureOptions();
            this.PayAtTable = new PayAtTableOptions();
        }

        #region ISerializable Members
        /// <summary>
        /// Binary order puts PayAtTable before Rounding and TipAndSignature, unlike the property
        /// declarations; Write uses the same order and both must change together.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            this.CreditCard = reader.ReadObject<CreditCardOptions>();
            this.ExternalPayment = reader.ReadObject<ExternalPaymentOptions>();
            this.GiftCard = reader.ReadObject<GiftCardOptions>();
            this.PayAtTable = reader.ReadObject<PayAtTableOptions>();
            this.Rounding = reader.ReadObject<RoundingOptions>();
            this.TipAndSignature = reader.ReadObject<TipAndSignatureOptions>();
        }

        /// <summary>
        /// Must follow the same sequence as ISerialize.Read, with PayAtTable fourth.
        /// </summary>
        void ISerialize.Write(IWriter writer) {
            writer.WriteObject(this.CreditCard);
            writer.WriteObject(this.ExternalPayment);
            writer.WriteObject(this.GiftCard);
            writer.WriteObject(this.PayAtTable);
            writer.WriteObject(this.Rounding);
            writer.WriteObject(this.TipAndSignature);
        }
        #endregion

        #region IXmlSerializable Members
        /// <summary>
        /// Each group passes its current instance as the fallback, so a missing element keeps the
        /// constructor's defaults.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader) {
            this.CreditCard = reader.ReadObject("CreditCard", this.CreditCard);
            this.ExternalPayment = reader.ReadObject("ExternalPayment", this.ExternalPayment);
            this.GiftCard = reader.ReadObject("GiftCard", this.GiftCard);
            this.PayAtTable = reader.ReadObject("PayAtTable", this.PayAtTable);
            this.Rounding = reader.ReadObject("Rounding", this.Rounding);
            this.TipAndSignature = reader.ReadObject("TipAndSignature", this.TipAndSignature);
        }

        /// <summary>
        /// The element order matches the binary order, though XML lookups are by name.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObject("CreditCard", this.CreditCard);
            writer.WriteObject("ExternalPayment", this.ExternalPayment);
            writer.WriteObject("GiftCard", this.GiftCard);
            writer.WriteObject("PayAtTable", this.PayAtTable);
            writer.WriteObject("Rounding", this.Rounding);
            writer.WriteObject("TipAndSignature", this.TipAndSignature);
        }
        #endregion
    }
}
