namespace Payment.Common
{
    /// <summary>
    /// The location's gift card options as the integration settings hand them over
    /// (IIntegrationSettingsFactory.GetGiftCardOptionSettings): manual-entry prompts and the
    /// cash-out limit.
    /// </summary>
    public class GiftCardOptionsSettings
    {
        public bool AllowGiftCardMaximumCashout { get; set; }
        public bool DisplayCvvForManualEntry { get; set; }
        public bool PromptForCashoutAmount { get; set; }
        public bool DisplaySecurityCodeForManualEntry { get; set; }
        public decimal GiftCardMaximumCashoutAmount { get; set; }
        public bool RequireCvvForManualEntry { get; set; }
    }
}
