/*
 * Plain holder of a payment's amount, its change and its tip amount, with no behavior.
 */
namespace Pos.Historical
{
    public class HistoricalPaymentTotal
    {
        public decimal Amount { get; set; }
        public decimal Change { get; set; }
        public decimal TipAmount { get; set; }
    }
}
