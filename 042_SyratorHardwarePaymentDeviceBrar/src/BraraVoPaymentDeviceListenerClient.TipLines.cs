using System;
using Syrator.Hardware.PaymentDevice.Core.PaymentDeviceListenerClients;
using Pos;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// Provides access to BraraVo client functionality.
    /// </summary>
    public partial class BraraVoPaymentDeviceListenerClient : PaymentDeviceListenerClient
    {
        /// <summary>
        /// Struct used for suggested tip percent parameters.
        /// </summary>
        private struct SuggestedTipPercentParameters
        {
            /// <summary>
            /// Each of the three values is nullable, so a suggested tip percent can be left unset
            /// independently of the other two.
            /// </summary>
            public short? suggestedTipPercent1;
            public short? suggestedTipPercent2;
            public short? suggestedTipPercent3;
        }

        private const string TotalLine = "                      Total: __________  ";

        /// <summary>
        /// The suggested tips, the tip line and the total line of an untipped sale receipt.
        /// </summary>
        private string AddTipRow(decimal subTotal, dynamic fill, CreditVoucherOptions creditOptions)
        {
            return SuggestedTipLines(subTotal, (string)fill.CurrencyName, creditOptions) +
                   $"{Environment.NewLine}                     + Tip:  __________  <br />{Environment.NewLine}{TotalLine}";
        }

        /// <summary>
        /// The suggested tips and the total line of an untipped sale receipt.
        /// </summary>
        private string SuggestTipsOnly(decimal subTotal, dynamic fill, CreditVoucherOptions creditOptions)
        {
            return SuggestedTipLines(subTotal, (string)fill.CurrencyName, creditOptions) + $"<br />{Environment.NewLine}{TotalLine}";
        }

        /// <summary>
        /// The suggested tips, the additional tip line and the total line of a tipped sale receipt.
        /// </summary>
        private string AddTipOption(decimal subTotal, dynamic fill, CreditVoucherOptions creditOptions)
        {
            return SuggestedTipLines(subTotal, (string)fill.CurrencyName, creditOptions) +
                   $"{Environment.NewLine}          + Additional Tip:  __________  <br />{Environment.NewLine}{TotalLine}";
        }

        /// <summary>
        /// One line for each suggested percent that is set, the tip worked out on the subtotal:
        /// 18% of 40.00 prints "18% Tip = $7.20".
        /// </summary>
        private string SuggestedTipLines(decimal subTotal, string currencyName, CreditVoucherOptions creditOptions)
        {
            var parameters = new SuggestedTipPercentParameters
            {
                suggestedTipPercent1 = creditOptions?.SuggestedTipPercent1,
                suggestedTipPercent2 = creditOptions?.SuggestedTipPercent2,
                suggestedTipPercent3 = creditOptions?.SuggestedTipPercent3
            };
            var lines = string.Empty;
            foreach (var percent in new[] { parameters.suggestedTipPercent1, parameters.suggestedTipPercent2, parameters.suggestedTipPercent3 })
            {
                if (percent > 0)
                {
                    lines += Environment.NewLine + $"{percent}% Tip = {currencyName}{subTotal * percent.Value / 100:F2}".PadLeft(RECEIPT_WIDTH - 2) + "  ";
                }
            }
            return lines;
        }
    }
}
