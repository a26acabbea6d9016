/*
 * Holds the totals that one drawer count collects, plus two derived figures, TotalCashReceived and
 * CalculatedCash, which are recomputed on every read. GenerateCountDrawerDataTask fills it by
 * adding into the get-only dictionaries and Tips and by setting the scalar totals directly. The
 * constructor creates those dictionaries and Tips, so they are never null.
 */
using System.Collections.Generic;

namespace Pos.Register.Printing.Checkout
{
    internal class CheckoutData
    {
        /// <summary>
        /// Gives the expected cash in the drawer: with 380.00 received, 40.00 paid out, 100.00
        /// skimmed and 10.00 of non-cash change, the result is 230.00.
        /// </summary>
        internal decimal CalculatedCash => TotalCashReceived - PaidOuts - CashSkim - NonCashChange;

        internal decimal CashDepositsAccepted { get; set; }
        internal decimal CashPaymentTotal { get; set; }
        internal CheckoutDataItemDetails Clears { get; set; }

        internal Dictionary<int, CountAndAmount> Discounts { get; } //NOTE: IDs

        internal decimal GiftCardPromotions { get; set; }
        internal decimal GiftCards { get; set; }
        internal decimal GratuityTotal { get; set; }
        internal decimal NonCashChange { get; set; }
        internal int NoSales { get; set; }
        internal decimal PaidIns { get; set; }
        internal decimal PaidOuts { get; set; }
        internal decimal CashSkim { get; set; }

        internal Dictionary<int, CountAndAmount> Payments { get; } //NOTE: IDs

        internal Dictionary<int, CountAndAmount> Promotions { get; } //NOTE: IDs

        internal decimal Refunds { get; set; }
        internal int NoRefunds { get; set; }
        /// <summary>
        /// Keyed by revenue center id. The count task seeds a zero entry for each non-deleted
        /// center and adds sales only to keys that already exist.
        /// </summary>
        internal Dictionary<int, decimal> RevenueCenterSales { get; }

        internal decimal Rounding { get; set; }
        internal decimal Sales { get; set; }

        internal decimal ServiceChargeTotal { get; set; }

        internal Dictionary<int, CountAndAmount> Taxes { get; }

        internal decimal TaxesCollected { get; set; }
        internal decimal TaxesRefunded { get; set; }
        internal CheckoutTips Tips { get; }

        /// <summary>
        /// Sums cash payments, cash deposits, cash tips and paid-ins, e.g. 300.00 + 50.00 + 20.00 +
        /// 10.00 = 380.00.
        /// </summary>
        internal decimal TotalCashReceived => CashPaymentTotal + CashDepositsAccepted + Tips.Received.Cash + PaidIns;

        internal decimal TotalCharities { get; set; }
        internal decimal TotalNoneRevenueItems { get; set; }
        internal decimal TotalPromotions { get; set; }
        internal CheckoutDataItemDetails Voids { get; set; }

        internal CheckoutData()
        {
            Clears = new CheckoutDataItemDetails();
            Discounts = new Dictionary<int, CountAndAmount>();
            Payments = new Dictionary<int, CountAndAmount>();
            Promotions = new Dictionary<int, CountAndAmount>();
            RevenueCenterSales = new Dictionary<int, decimal>();
            Taxes = new Dictionary<int, CountAndAmount>();
            Tips = new CheckoutTips();
            Voids = new CheckoutDataItemDetails();
        }
    }
}
