/*
 * Carries the gift card payment report: base report fields then a GiftCardPaymentDetails list,
 * serialized in that order and read back the same way.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class GiftCardPaymentData : ReportData
    {
        public GiftCardPaymentDetails Details { get; set; }

        public GiftCardPaymentData()
        {
            // Gives Details a non-null empty list before Read.
            Details = new GiftCardPaymentDetails();
        }

        public GiftCardPaymentData(GiftCardPaymentDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<GiftCardPaymentDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
