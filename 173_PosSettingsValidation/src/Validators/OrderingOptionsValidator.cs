using System.Linq;
using System.Text;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
    public class OrderingOptionsValidator : NodeSettingsValidator
    {
        private const int Windows1252CodePage = 1252;

        public OrderingOptionsValidator(ValidationContext validationContext) : base(validationContext)
        {
        }

        protected override void ValidateCore()
        {
            OrderingOptions target = (OrderingOptions)Target;
            // Each character of the indicator must map to a Windows-1252 byte from 32 to 255.
            if (!IsPrintableAscii(target.ModifiedItemIndicator))
            {
                AddSimpleValidationMessage(target, string.Format(ValidationMessages.InvalidModifiedItemIndicator, target.ModifiedItemIndicator), ValidationMessageSeverity.Error);
            }

            // Quick substitution only gets a warning, not an error, when the order list disallows
            // modifier selection.
            if (target.EnableModifierQuickSubstitution && AllowModifierSelectionIsNotEnabled())
            {
                AddSimpleValidationMessage(target, ValidationMessages.AllowModifierSelectionIsNotEnabled, ValidationMessageSeverity.Warning);
            }
        }

        /// <summary>
        /// Checks if the given input is within the range of the printable ASCII characters.
        /// Printable ANSI consists of all characters from the decimal code 32 to 255, which includes all uppercase and lowercase letters, numbers, and most punctuation.
        /// </summary>
        /// <param name="input"> The given input. </param>
        private bool IsPrintableAscii(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                // An empty or whitespace indicator is accepted here.
                return true;
            }

            // Characters with no Windows-1252 mapping are encoded as '?' (63) by the default
            // fallback, so they pass; only control characters below 32 fail.
            return Encoding.GetEncoding(Windows1252CodePage).GetBytes(input).All(x => x >= 32 && x <= 255);
        }

        private bool AllowModifierSelectionIsNotEnabled()
        {
            // Takes the first panel holding an order list and its first order list control; with
            // none, nothing is reported.
            OrderList orderList = ValidationContext.NodeSettings.Panels.FirstOrDefault(x => x.Controls.Any(y => y.Type == PanelControlType.OrderList))?.Controls.FirstOrDefault(x => x.Type == PanelControlType.OrderList && x is OrderList) as OrderList;
            return orderList != null && orderList.AllowModifierSelection == false;
        }
    }
}
