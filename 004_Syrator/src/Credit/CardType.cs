namespace Syrator.Credit
{
    /// <summary>
    /// The card's issuer. The numbers match Pos.Settings.CardType, which is cast to this type
    /// (SettingsEnumMapper.GetCardType), and are stored as a byte in the saved state. The other
    /// names that callers use stand for the same values.
    /// </summary>
    public enum CardType : byte
    {
        None = 0,
        Unknown = None,
        Undefined = None,
        Unspecified = None,
        NotSpecified = None,
        CreditCardIssuerUnknown = None,
        MasterCard = 1,
        Mastercard = MasterCard,
        Master = MasterCard,
        Visa = 2,
        AmericanExpress = 3,
        Amex = AmericanExpress,
        American = AmericanExpress,
        Diners = 4,
        DinersClub = Diners,
        Discover = 5,
        EnRoute = 6,
        Enroute = EnRoute,
        JCB = 7,
        Jcb = JCB,
        Private = 8,
        CashBenefit = 9,
        FoodBenefit = 10,
        VisaDebit = Visa,
        Check = 11,
        LoyaltyCard = 12,
        SAResident = 13,
        SANonResident = 14,
        InstaPayment = 15,
        // named by 044's PAX driver (the terminal's card type text)
        RevolutionCard = 16,
        FutureOrderDeposit = 17,
        // named by 043's receipt (a card type the device reports)
        MXX,
        // named by 135's card codes (NVC)
        Novus,
        // named by 046's VeriFone driver (the terminal's EBT payment media)
        EBT,
    }
}
