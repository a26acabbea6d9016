namespace Pos.Loyalty.Paytronix
{
    /// <summary>
    /// Kinds of product a Paytronix wallet reward applies to (the wallet's productType). The
    /// redemption handler names the first four; the provider's accrual and discount paths name the
    /// rest. No file gives the processor's own codes, so the provider's kinds follow in order.
    /// </summary>
    public enum ProductType
    {
        MenuItem = 1,
        MajorGroup = 2,
        MinorGroup = 3,
        WholeCheck = 4,
        Item,
        RegularItemGroup,
        SchemeItemGroup,
        GiftCard,
        GiftCertificateSingleOrMultipleUse,
        Account,
        ActualMonetaryValue,
        CashbackFlatAmount,
        CashbackPercent,
        DeferredMonetaryValue,
        FlexibleActualMonetaryValue,
        FlexibleCashback,
        FlexibleDeferredMonetaryValue,
        FlexibleIndividualScheme
    }
}
