/*
 * Reads and writes an old-format external payment: the base payment fields first, then an
 * AdditionalData element of name-value pairs, which OrderPaymentIntercept and
 * PaymentAppliedConverter pass on to the new payment and info types.
 */
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Persistence.Conversion.V15
{
    [SerializeIgnore]
    internal class ExternalPayment : Payment
    {
        [XmlSerializeNative]
        public Syrator.NameValuePairs AdditionalData { get; set; }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            this.AdditionalData = reader.ReadNameValuePairs("AdditionalData", this.AdditionalData);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteNameValuePairs("AdditionalData", this.AdditionalData);
        }
    }
}
