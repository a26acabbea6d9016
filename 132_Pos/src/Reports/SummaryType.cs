namespace Pos.Reports
{
    /// <summary>
    /// The values run from 0 up to Last. Last looks meant as a count, such as an array size of 29,
    /// so new totals must go just before Last and Last must be renumbered to stay last.
    /// </summary>
    public enum SummaryType
    {
        TotalSales                  = 0,
        GiftCards                   = 1,
        GiftCardPromotions          = 2,
        Refunds                     = 3,
        Gross                       = 4,
        Voids                       = 5,
        Taxes                       = 6,
        Discounts                   = 7,
        Donations                   = 8,
        Promotions                  = 9,
        NetSales                    = 10,
        AdjustedGross               = 11,
        Payments                    = 12,
        Tips                        = 13,
        CashBack                    = 14,
        CashBalance                 = 15,
        PaidIn                      = 16,
        PaidOut                     = 17,
        Surcharges                  = 18,
        CashDepositsTaken           = 19,
        DepositsRedeemed            = 20,
        OrderCount                  = 21,
        GuestCount                  = 22,
        OrderAverage                = 23,
        Gratuities                  = 24,
        ServiceCharges              = 25,
        CashTips                    = 26,
        Rounding                    = 27,
        NonRevenueItems             = 28,
        Last                        = 29,
    }
}
