/*
 * Static helpers shared by loyalty providers. They format an order's id for text output, read a
 * web response body, pretty-print JSON, and check that account info carries the expected
 * identifier kind. Each method stands alone and shares no state beyond the cached newline string.
 */
using System;
using System.IO;
using System.Net;
using Syrator.Credit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pos.Groups;
using Pos.Ordering;
using Pos.State;
using Pos.Utilities;

namespace Pos.Loyalty.Core
{
	public static class LoyaltyProviderHelper
	{
		public static readonly string NL = Environment.NewLine;

		public static string GetOrderIds(Order order)
		{
			if (order == null)
				return string.Empty;

			// The output pairs the raw id with its encoded form, for example order 42 gives
			// [42==<encoded>].
			var orderId = OrderIdHelper.ToString(order.Id, new GroupSettings() { EncodeOrderIds = true });
			return string.Format("[{0}=={1}]", order.Id, orderId);
		}

		public static string ParseResponse(WebResponse response)
		{
			// Any failure, including a null response or a read error, is swallowed and yields the
			// empty string, so callers can't tell an empty body from a failed read.
			var result = string.Empty;
			try
			{
				using (var resultStream = response.GetResponseStream())
				{
					if (resultStream != null)
					{
						using (var streamReader = new StreamReader(resultStream))
						{
							result = streamReader.ReadToEnd();
						}
					}
				}
			}
			catch
			{ }

			return result;
		}

		/// <summary>
		/// Pretty print the given String, ONLY if it is Valid Json and the result is not shorter than the input
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string PrettifyJson(string str)
		{
			if (string.IsNullOrWhiteSpace(str))
				return string.Empty;

			string pretty = str;

			try
			{
				pretty = JToken.Parse(str).ToString(Formatting.Indented, Array.Empty<JsonConverter>());
				// Re-indenting JSON that already carries padding can shrink it, and then the
				// original is kept. A minified {"a":1} grows when indented, so the indented text
				// is returned. Invalid JSON lands in the catch and comes back unchanged.
				return pretty.Length < str.Length ? str : pretty;
			}
			catch
			{
				return str; // wasn't able to make it pretty
			}
		}

		public static void ValidateAccountNumberAccountInfo(LoyaltyAccountInfo accountInfo)
		{
			Guard.ArgumentNotNull(accountInfo, nameof(accountInfo));

			// The identifier type is checked before the account number, so info of any other kind
			// raises NotSupportedException whatever its fields hold.
			if (accountInfo.IdentifierType != LoyaltyAccountIdentifierType.AccountNumber)
				throw new NotSupportedException();

			Guard.ArgumentNotNullOrEmpty(accountInfo.AccountNumber, "accountInfo.AccountNumber");
		}

		public static void ValidateCardDataAccountInfo(LoyaltyAccountInfo accountInfo)
		{
			Guard.ArgumentNotNull(accountInfo, nameof(accountInfo));

			if (accountInfo.IdentifierType != LoyaltyAccountIdentifierType.CardData)
				throw new NotSupportedException();

			Guard.ArgumentNotNull(accountInfo.CardData, "accountInfo.CardData");
		}
	}
}
