using System;
using SELVARA.Collection;

namespace SELVARA.Console
{
	/// <summary>
	/// Class holds information about each currency that the system supports
	/// </summary>
	public class Currency
	{
		/// <summary>
		/// Plain mutable fields. The exponent is changed in place by CurrencyCodes.Init overrides
		/// and by FormatAmount.
		/// </summary>
		public int numericCode;
		public string alphanumericCode;
		public string name;
		public int exponent;

		/// <summary>
		/// Constructor - that's what it does
		/// </summary>
		/// <param name="numeric">ISO numeric code</param>
		/// <param name="alpha">ISO alphabetic code</param>
		/// <param name="verbose">name of the currency</param>
		/// <param name="exp">number of decimal places</param>
		public Currency(int numeric, string alpha, string verbose, int exp)
		{
			numericCode = numeric;
			alphanumericCode = alpha;
			name = verbose;
			exponent = exp;
		}

		/// <summary>
		/// Takes the (largest nibble) amount field and formats it to the appropriate visual presentation
		/// of a number in the acquired currency.
		/// </summary>
		/// <param name="Amount">amount to format</param>
		/// <param name="bWithAlphaCode">whether to prefix the alphabetic currency code</param>
		/// <returns>the formatted amount</returns>
		public string FormatAmount(string Amount, bool bWithAlphaCode)
		{
			string RetVal = Amount;
			
			try
			{
				decimal BackupAmount = Convert.ToDecimal(Amount);
				// The setting is a space-separated list of "numeric.exponent" entries, e.g. "554.0
				// 936.2" sets code 554 to 0 decimals.
				string kiwi_ghana_currency_setting = RTSIniManagement.FindSelvaraParmsLower("DCC_Currency_Format");
				// The Contains check runs before the null check, so a null setting throws here and
				// the amount comes back unformatted.
				if (kiwi_ghana_currency_setting.Contains(numericCode.ToString()) && !string.IsNullOrEmpty(kiwi_ghana_currency_setting))
				{
					string[] lots = kiwi_ghana_currency_setting.Split(' ');
					foreach (string str in lots)
						if (str.StartsWith(numericCode.ToString().Trim() + "."))
						{
							string[] bits = str.Split('.');
							if (bits.Length > 1)
							{
								exponent = BaseRout.atoi(bits[1], 0);
								break;
							}
						}
				}
				
				//rounding-off amounts according to the DCC_EnableRounding configuration
				if (RTSIniManagement.SelvaraFlagStartsWith("DCC_EnableRounding", "Y"))
				{
					// decimal.Round uses banker's rounding, e.g. 2.345 with exponent 2 gives 2.34
					// and 2.355 gives 2.36.
					decimal DccAmount = decimal.Round(BackupAmount, exponent);
					BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, string.Format("Currency.FormatAmount('{0}') Rounding-Off value '{1}' to '{2}' for Currency={3} with Exponent={4}.", Amount, BackupAmount.ToString(), DccAmount.ToString(), alphanumericCode, exponent));
					BackupAmount = DccAmount;
				}
				
				// Exponents outside 0–3 leave the input string as it came in, and that is also the
				// result when conversion fails.
				switch(exponent)
				{
					case 0:
						RetVal = BackupAmount.ToString("#######0");
						break;
					case 1:
						RetVal = BackupAmount.ToString("#######0.0");
						break;			
					case 2:
						RetVal = BackupAmount.ToString("#######0.00");
						break;
					case 3:
						RetVal = BackupAmount.ToString("#######0.000");
						break;
				}
			}
			catch(Exception xcp)
			{
				BaseRout.LogException(xcp, string.Format("Error 2133: FormatAmount failed: {0}", xcp.Message));
			}
			
			if (bWithAlphaCode)
			{
				// The alpha code is still prefixed when formatting failed, e.g. "EUR solmeren".
				RetVal = alphanumericCode + " " + RetVal;
			}
							
			return RetVal;
		}
	}
}
