namespace Payment.Common
{
    /// <summary>
    /// The location's credit card options as the integration settings hand them over
    /// (IIntegrationSettingsFactory.GetCreditCardOptionSettings): stored cards, signature ceiling,
    /// mismatch rules and the unsolicited-swipe window.
    /// </summary>
    public class CreditCardOptionsSettings
    {
        public bool ApplyCeilingToSwipedCards { get; set; }
        public bool EnableStoredCreditCards { get; set; }
        public bool FailTransactionsOnCvvMismatch { get; set; }
        public bool FailTransactionsOnZipMismatch { get; set; }
        public bool AllowUnsolicitedSwipes { get; set; }
        public bool ShowCardWindowOnUnsolicitedSwipe { get; set; }
        public decimal SignatureRequiredCeiling { get; set; }
    }
}
