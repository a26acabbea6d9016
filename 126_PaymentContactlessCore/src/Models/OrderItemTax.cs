/*
 * One tax amount on an item or modifier, by tax id.
 */
namespace Payment.Contactless.Core.Models
{
    public class OrderItemTax
    {
        public int Id { get; set; }
        public decimal Amount { get; set; }
        public int TaxId { get; set; }
    }
}
