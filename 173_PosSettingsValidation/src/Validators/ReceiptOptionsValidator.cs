// ReceiptOptionsValidator.cs
namespace Pos.Settings.Validation.Validators
{
    using System.Text.RegularExpressions;
    #region Using Directives

    using System;
    using Messages;
    #endregion

    public class ReceiptOptionsValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Matches an optional http or https scheme, then a host with at least one dot, then at
        /// least one more URL character, ignoring case. A dotless host such as "localhost"
        /// therefore fails.
        /// </summary>
        private string _urlPattern =
      @"^(?:http(s)?:\/\/)?[\w.-]+(?:\.[\w\.-]+)+[\w\-\._~:/?#[\]@!\$&'\(\)\*\+,;=.]+$";

        public ReceiptOptionsValidator(IValidationContext context)
            : base(context)
        {   
        }

        protected override void ValidateCore()
        {
            ReceiptOptions options = (ReceiptOptions)Target;
            // Open-price PLU text is required only when barcodes are printed and open-price PLU is
            // enabled. Whitespace-only text counts as missing.
            if (options.PrintBarCode && options.OpenPricePlu && String.IsNullOrWhiteSpace(options.OpenPricePluText))
            {
                AddSimpleValidationMessage(ValidationMessages.OpenPricePLUIsRequired, ValidationMessageSeverity.Error);
            }

            // The URL is checked only when the QR code is shown. A null or empty URL fails before
            // the regex is tried.
            if (options.ShowQrCode && !IsValidUrl(options.Url))
            {
                AddSimpleValidationMessage(ValidationMessages.InvalidUrlQrCode, ValidationMessageSeverity.Error);
            }
        }

        private bool IsValidUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }
            else
            {
                Regex regex = new Regex(_urlPattern, (RegexOptions.IgnoreCase));
                return (regex.IsMatch(url));
            }
        }
    }
}
