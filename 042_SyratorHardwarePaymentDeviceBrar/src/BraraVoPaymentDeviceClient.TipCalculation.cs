/*
 * Builds plain-text receipt blocks that list three suggested tips, plus a helper that wraps a
 * value in text only when the value is non-blank. Both tip builders read three percentages from
 * the dynamic i object and take each as a share of the approved amount. Each tip line is prefixed
 * with the currency name from a.fill, and the block ends with a blank Total line. The optional
 * variant also adds a write-in Additional Tip line before the total.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;
using Payment.Common.Services.NonCashAdjustment;
using System;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public partial class BraraVoPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient, IAppleVASPaymentDevice, INonCashAdjustmentSettings, IRefundWithoutCardPaymentDevice, IPreAuthorizationSupportedDevice
    {
        #region Tip Calculation

        private static string DetermineAdditionalTipAmount(decimal totalApprovedAmount, ref dynamic a, ref dynamic i)
        {
            // Appending "" turns the dynamic value into a string, so a null becomes empty. If
            // parsing fails, tip1 stays zero and the amount prints 0.00, while the label still
            // shows the raw value.
            decimal.TryParse(i.suggestedTipPercent1 + "", out decimal tip1);
            // Example: 18 percent of 50.00 gives 18 / 100 * 50.00 = 9.00, which "F2" formats with
            // two decimals in the current culture.
            string tip1Amount = (tip1 / 100 * totalApprovedAmount).ToString("F2");

            decimal.TryParse(i.suggestedTipPercent2 + "", out decimal tip2);
            string tip2Amount = (tip2 / 100 * totalApprovedAmount).ToString("F2");

            decimal.TryParse(i.suggestedTipPercent3 + "", out decimal tip3);
            string tip3Amount = (tip3 / 100 * totalApprovedAmount).ToString("F2");

            string printLine;
            // Starts with a line holding one space, which separates the tip block from whatever
            // precedes it on the receipt.
            printLine = Environment.NewLine + " " + Environment.NewLine;

            // No space is placed between the currency name and the amount, so the two print side
            // by side.
            printLine += string.Format("                       {0}% Tip = {1}{2}", i.suggestedTipPercent1, a.fill.CurrencyName, tip1Amount) + Environment.NewLine;
            printLine += string.Format("                       {0}% Tip = {1}{2}", i.suggestedTipPercent2, a.fill.CurrencyName, tip2Amount) + Environment.NewLine;
            printLine += string.Format("                       {0}% Tip = {1}{2}", i.suggestedTipPercent3, a.fill.CurrencyName, tip3Amount) + Environment.NewLine + Environment.NewLine;

            printLine += "                      Total: __________  ";


            return printLine;
        }

        private static string DetermineOptionalAdditionalTipAmount(decimal totalApprovedAmount, ref dynamic a, ref dynamic i)
        {
            decimal.TryParse(i.suggestedTipPercent1 + "", out decimal tip1);
            string tip1Amount = (tip1 / 100 * totalApprovedAmount).ToString("F2");

            decimal.TryParse(i.suggestedTipPercent2 + "", out decimal tip2);
            string tip2Amount = (tip2 / 100 * totalApprovedAmount).ToString("F2");

            decimal.TryParse(i.suggestedTipPercent3 + "", out decimal tip3);
            string tip3Amount = (tip3 / 100 * totalApprovedAmount).ToString("F2");

            string printLine;
            printLine = Environment.NewLine + " " + Environment.NewLine;

            printLine += string.Format("                       {0}% Tip = {1}{2}", i.suggestedTipPercent1, a.fill.CurrencyName, tip1Amount) + Environment.NewLine;
            printLine += string.Format("                       {0}% Tip = {1}{2}", i.suggestedTipPercent2, a.fill.CurrencyName, tip2Amount) + Environment.NewLine;
            printLine += string.Format("                       {0}% Tip = {1}{2}", i.suggestedTipPercent3, a.fill.CurrencyName, tip3Amount) + Environment.NewLine + Environment.NewLine;

            // This write-in line, with its blank line after it, is the only difference from
            // DetermineAdditionalTipAmount.
            printLine += "          + Additional Tip:  __________  " + Environment.NewLine + Environment.NewLine;

            printLine += "                      Total: __________  ";

            return printLine;
        }

        #endregion

        internal static string SafeNewLine(string before, string value, string after = "")
        {
            // A null, empty or whitespace-only value returns "", so before and after are dropped
            // too and no stray line breaks reach the output.
            if (string.IsNullOrWhiteSpace(value) == true) return "";
            return before + value + after;
        }
    }
}
