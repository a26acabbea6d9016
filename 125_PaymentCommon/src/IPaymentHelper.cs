/*
 * Declares payment amount helpers: rounding values and working out a default payment or a
 * deposit-based amount for an order.
 */
using Pos;
using Pos.State;

namespace Payment.Common
{
    public interface IPaymentHelper
    {
        decimal CalculateRoundingAmount(decimal value);
        decimal GetCalculatedPaymentAmount(Order order, bool isFutureDateOrder, int requiredDepositPercent);

        decimal GetDefaultPaymentAmount(Tender tender, Order order);

        decimal RoundValue(decimal value);
    }
}
