/*
 * Holds the endpoint, client identifiers and retry settings that the DrameMex request code reads
 * when it builds and sends a transaction, plus a second set of identifiers under ECommerce names.
 * HelperMethods receives the merchant account type together with these properties to resolve each
 * identifier. The constructors differ in whether alternate merchant IDs and retry settings are
 * supplied, and that changes how a communication failure is handled.
 */
namespace Syrator.Payment.DrameMex
{
	using Syrator.Credit;

	public class DrameMexConnectionProperties : ConnectionProperties
	{
		/// <summary>
		/// The service URL that is assigned to the SOAP client before each send.
		/// </summary>
		public string Address1 { get; set; }

		public string ApplicationId { get; set; }

		public string ServiceId { get; set; }

		public string DatawireId { get; set; }

		public string GroupId { get; set; }

		public string MerchantCategoryCode { get; set; }

		public string MerchantId { get; set; }

		public string AlternateMerchantId { get; set; }

		public string TerminalId { get; set; }

		public string TokenType { get; set; }

		/// <summary>
		/// The total number of attempts counted by the retry loop, including the failed original
		/// send, so at most RetryCount minus one reversals run; a value of 0 or 1 means no reversal
		/// runs.
		/// </summary>
		public int RetryCount { get; set; }

		/// <summary>
		/// The number of seconds to wait before each reversal attempt.
		/// </summary>
		public int RetryDelay { get; set; }

		public string ECommerceDatawireId { get; set; }

		public string ECommerceGroupId { get; set; }

		public string ECommerceMerchantCategoryCode { get; set; }

		public string ECommerceMerchantId { get; set; }

		public string ECommerceAlternateMerchantId { get; set; }

		public string ECommerceTerminalId { get; set; }

		public string ECommerceTokenType { get; set; }

		/// <summary>
		/// Leaves both alternate merchant IDs, RetryCount and RetryDelay unset, so with RetryCount
		/// at 0 a communication failure throws without any reversal. In the parameter list,
		/// eCommerceMerchantId comes before eCommerceGroupId, so positional callers must follow
		/// that order.
		/// </summary>
		public DrameMexConnectionProperties(
			string address1,
			string applicationId,
			string datawireId,
			string groupId,
			string merchantCategoryCode,
			string merchantId,
			string serviceId,
			string terminalId,
			string tokenType,
			string eCommerceDatawireId,
			string eCommerceMerchantCategoryCode,
			string eCommerceMerchantId,
			string eCommerceGroupId,
			string eCommerceTerminalId,
			string eCommerceTokenType)
		{
			this.Address1 = address1;
			this.ApplicationId = applicationId;
			this.ServiceId = serviceId;
			this.DatawireId = datawireId;
			this.GroupId = groupId;
			this.MerchantCategoryCode = merchantCategoryCode;
			this.MerchantId = merchantId;
			this.TerminalId = terminalId;
			this.TokenType = tokenType;

			this.ECommerceDatawireId = eCommerceDatawireId;
			this.ECommerceGroupId = eCommerceGroupId;
			this.ECommerceMerchantCategoryCode = eCommerceMerchantCategoryCode;
			this.ECommerceMerchantId = eCommerceMerchantId;
			this.ECommerceTerminalId = eCommerceTerminalId;
			this.ECommerceTokenType = eCommerceTokenType;
		}

		public DrameMexConnectionProperties(
			string address1,
			string applicationId,
			string datawireId,
			string groupId,
			string merchantCategoryCode,
			string merchantId,
			string alternateMerchantId,
			string serviceId,
			string terminalId,
			string tokenType,
			string eCommerceDatawireId,
			string eCommerceMerchantCategoryCode,
			string eCommerceMerchantId,
			string eCommerceAlternateMerchantId,
			string eCommerceGroupId,
			string eCommerceTerminalId,
			string eCommerceTokenType)
		{
			this.Address1 = address1;
			this.ApplicationId = applicationId;
			this.ServiceId = serviceId;
			this.DatawireId = datawireId;
			this.GroupId = groupId;
			this.MerchantCategoryCode = merchantCategoryCode;
			this.MerchantId = merchantId;
			this.AlternateMerchantId = alternateMerchantId;
			this.TerminalId = terminalId;
			this.TokenType = tokenType;
			// By default, one failure can lead to up to two reversals, spaced 35 seconds apart.
			this.RetryCount = 3;
			this.RetryDelay = 35;

			this.ECommerceDatawireId = eCommerceDatawireId;
			this.ECommerceGroupId = eCommerceGroupId;
			this.ECommerceMerchantCategoryCode = eCommerceMerchantCategoryCode;
			this.ECommerceMerchantId = eCommerceMerchantId;
			this.ECommerceAlternateMerchantId = eCommerceAlternateMerchantId;
			this.ECommerceTerminalId = eCommerceTerminalId;
			this.ECommerceTokenType = eCommerceTokenType;
		}

		/// <summary>
		/// Takes the retry settings from the caller and stores them without checks.
		/// </summary>
		public DrameMexConnectionProperties(
			string address1,
			string applicationId,
			string datawireId,
			string groupId,
			string merchantCategoryCode,
			string merchantId,
			string alternateMerchantId,
			string serviceId,
			string terminalId,
			string tokenType,
			string eCommerceDatawireId,
			string eCommerceMerchantCategoryCode,
			string eCommerceMerchantId,
			string eCommerceAlternateMerchantId,
			string eCommerceGroupId,
			string eCommerceTerminalId,
			string eCommerceTokenType,
			int retryCount,
			int retryDelay)
		{
			this.Address1 = address1;
			this.ApplicationId = applicationId;
			this.ServiceId = serviceId;
			this.DatawireId = datawireId;
			this.GroupId = groupId;
			this.MerchantCategoryCode = merchantCategoryCode;
			this.MerchantId = merchantId;
			this.AlternateMerchantId = alternateMerchantId;
			this.TerminalId = terminalId;
			this.TokenType = tokenType;
			this.RetryCount = retryCount;
			this.RetryDelay = retryDelay;

			this.ECommerceDatawireId = eCommerceDatawireId;
			this.ECommerceGroupId = eCommerceGroupId;
			this.ECommerceMerchantCategoryCode = eCommerceMerchantCategoryCode;
			this.ECommerceMerchantId = eCommerceMerchantId;
			this.ECommerceAlternateMerchantId = eCommerceAlternateMerchantId;
			this.ECommerceTerminalId = eCommerceTerminalId;
			this.ECommerceTokenType = eCommerceTokenType;
		}

		/// <summary>
		/// Leaves every string null and both retry settings at 0, for callers that set the
		/// properties afterwards.
		/// </summary>
		public DrameMexConnectionProperties()
		{
		}
	}
}
