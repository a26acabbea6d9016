/*
 * Formats single receipt fields: labelled text, amounts prefixed with the configured currency
 * symbol, and the current date and time. Amount helpers drop a field entirely when its value is
 * blank, unparsable or zero, except tax, which falls back to 0.00.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Models;
using Syrator.Hardware.PaymentDevice.WelvaVio.Utility;
using System;
using System.Globalization;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Utility
{
  internal class PrintUtility
  {
    #region Internal Methods

    /// <summary>
    /// Returns empty for blank values so an absent field leaves no label behind; otherwise key and
    /// value are joined with no separator.
    /// </summary>
    internal static string GetDataForReceipt(string key, string value, bool lineBreakInStartRequired = false)
    {
      if (string.IsNullOrWhiteSpace(value))
      {
        return string.Empty;
      }

      if (lineBreakInStartRequired)
      {
        return $"{Environment.NewLine}{key}{value}";
      }

      return $"{key}{value}";
    }


    internal static string GetDataWithCurrencyForReceipt(string key, string value, bool lineBreakInStartRequired = false, int padding = 0)
    {
      if (!IsNumberValid(value))
      {
        return string.Empty;
      }


      var currency = GetCurrencyName();

      if (lineBreakInStartRequired)
      {
        if (padding > 0)
        {
          // PadRight aligns amounts: key "Tip:" with padding 10 and value "5.00" gives "Tip:
          // $5.00" with the default symbol.
          return $"{Environment.NewLine}{key.PadRight(padding)}{currency}{value}";
        }

        return $"{Environment.NewLine}{key}{currency}{value}";
      }


      if (padding > 0)
      {
        return $"{key.PadRight(padding)}{currency}{value}";
      }

      return $"{key}{currency}{value}";

    }

    internal static string AddCurrencyForReceipt(string value, bool lineBreakInStartRequired = false)
    {
      if (!IsNumberValid(value))
      {
        return string.Empty;
      }

      var currency = GetCurrencyName();

      if (lineBreakInStartRequired)
      {
        return $"{Environment.NewLine}{currency}{value}";
      }

      return $"{currency}{value}";
    }

    internal static string AddTaxWithCurrencyForReceipt(string value)
    {
      if (!IsNumberValid(value))
      {
        // Tax always prints, showing the symbol with 0.00 when the value is missing, unparsable or
        // zero.
        value = "0.00";
      }

      return $"{GetCurrencyName()}{value}";
    }

    internal static string GetCurrency()
    {
      var currency = BraraVoConfig.Instance.GetValue("Print.Currency", "US");

      // The default "US" setting prints no currency line; any other value prints followed by a
      // line break.
      if (currency == "US")
      {
        return string.Empty;
      }

      return $"{currency}{Environment.NewLine}";
    }

    internal static string GetCurrencyName()
    {
      var currencyName = BraraVoConfig.Instance.GetValue("Print.CurrencyName", "$");

      if (string.IsNullOrWhiteSpace(currencyName))
      {
        return "$";
      }

      return currencyName;
    }

    internal static bool IsNumberValid(string num)
    {
      if (string.IsNullOrWhiteSpace(num))
      {
        return false;
      }

      // Uses the current culture's number format; a value parsing to exactly zero, such as "0.00",
      // counts as invalid.
      if (!decimal.TryParse(num, out var convertedValue) || (decimal.TryParse(num, out convertedValue) && convertedValue == decimal.Zero))
      {
        return false;
      }

      return true;
    }

    internal static DateTimeModel GetCurrentDateTime(string dateFormat = "MM/dd/yyyy", string timeFormat = "HH:mm:ss")
    {
      // Formatted with the invariant culture, so separators do not follow the machine's locale.
      return new DateTimeModel
      {
        Date = DateTime.Now.ToString(dateFormat, CultureInfo.InvariantCulture),
        Time = DateTime.Now.ToString(timeFormat, CultureInfo.InvariantCulture)
      };
    }

    #endregion Internal Methods
  }
}
