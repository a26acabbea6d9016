/*
 * Ids tying a signature to its order, payment and payment detail, without the signature bytes.
 */
namespace Pos.Historical
{
    public class OrderPaymentSignatureInfo
    {
        public int Id { get; set; }

        public long OrderId { get; set; }

        public int OrderPaymentDetailId { get; set; }

        public int OrderPaymentId { get; set; }
    }
}
