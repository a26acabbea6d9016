/*
 * Old-format gift certificate payment that adds nothing to the base Payment fields.
 */
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Persistence.Conversion.V15
{
    internal class GiftCertificatePayment : Payment
    {
        public GiftCertificatePayment()
        {
        }
    }
}
