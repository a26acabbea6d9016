/*
 * Describes one surcharge on a ContactlessOrder, listed in its Surcharges, with amount and name;
 * Taxes holds the tax lines on that surcharge.
 */
using System.Collections.Generic;

namespace Payment.Contactless.Core.Models
{
    public class OrderSurcharge
    {
        public int Id { get; set; }
        public int SurchargeId { get; set; }
        public string Name { get; set; }
        public bool IsSystemApplied { get; set; }
        public decimal Amount { get; set; }
        public List<OrderSurchargeTax> Taxes { get; set; }
    }
}
