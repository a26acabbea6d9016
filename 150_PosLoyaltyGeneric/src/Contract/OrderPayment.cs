/*
 * One payment applied to the order, with its amount, time and type.
 */
using System;

namespace Pos.Loyalty.Generic.Contract
{
    public class OrderPayment
    {
        public int Id { get; set; }
        public decimal Amount { get; set; }
        public DateTime AppliedDateTime { get; set; }
        public string Type { get; set; }
    }
}
