/*
 * One tax amount on a surcharge, in OrderSurcharge.Taxes, by tax id.
 */
namespace Payment.Contactless.Core.Models
{
    public class OrderSurchargeTax
    {
        public int Id { get; set; }
        public decimal Amount { get; set; }
        public int TaxId { get; set; }
    }
}
