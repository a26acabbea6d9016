using Syrator.Credit;

namespace Syrator.Payment.Vantiv
{
	/// <summary>
	/// Holds two sets of IDs: the ECommerce set is chosen by the GetBankId, GetMerchantId and
	/// GetTerminalId helpers when the account type is ECommerce, and the plain set otherwise.
	/// </summary>
	public class VantivConnectionProperties : ConnectionProperties
	{
	    /// <summary>
	    /// Gets or sets the bank id.
	    /// </summary>
	    public string BankId { get; set; }

	    /// <summary>
	    /// Gets or sets the merchant id.
	    /// </summary>
	    public string MerchantId { get; set; }

	    /// <summary>
	    /// Gets or sets the terminal id.
	    /// </summary>
	    public string TerminalId { get; set; }

	    /// <summary>
	    /// Gets or sets the eCommerce bank id.
	    /// </summary>
	    public string ECommerceBankId { get; set; }

	    /// <summary>
	    /// Gets or sets the eCommerce merchant id.
	    /// </summary>
	    public string ECommerceMerchantId { get; set; }

	    /// <summary>
	    /// Gets or sets the eCommerce terminal id.
	    /// </summary>
	    public string ECommerceTerminalId { get; set; }

	    /// <summary>
	    /// Gets or sets the username for the basic authentication.
	    /// </summary>
	    public string Username { get; set; }

	    /// <summary>
	    /// Gets or sets the password for the basic authentication.
	    /// </summary>
	    public string Password { get; set; }

	    /// <summary>
	    /// Gets or sets the url.
	    /// </summary>
	    public string Url { get; set; }

	    /// <summary>
	    /// Create a new class.
	    /// </summary>
	    /// <param name="bankId">The bank id.</param>
	    /// <param name="merchantId">The merchant id.</param>
	    /// <param name="terminalId">The terminal id.</param>
	    /// <param name="eCommerceBankId">The eCommerce bank id.</param>
	    /// <param name="eCommerceMerchantId">The eCommerce merchant id.</param>
	    /// <param name="eCommerceTerminalId">The eCommerce terminal id.</param>
	    /// <param name="url">The url.</param>
	    /// <param name="username">The username.</param>
	    /// <param name="password">The password.</param>
	    public VantivConnectionProperties(string bankId, string merchantId, string terminalId, string eCommerceBankId, string eCommerceMerchantId, string eCommerceTerminalId, string url, string username, string password)
	    {
	        // Note that the constructor's parameter order puts url before username and password,
	        // unlike the property order. Callers must pass the arguments by that position.
	        BankId = bankId;
	        MerchantId = merchantId;
	        TerminalId = terminalId;
	        ECommerceBankId = eCommerceBankId;
	        ECommerceMerchantId = eCommerceMerchantId;
	        ECommerceTerminalId = eCommerceTerminalId;
	        Username = username;
	        Password = password;
	        Url = url;
	    }

	    /// <summary>
	    /// Create a new class.
	    /// </summary>
	    public VantivConnectionProperties()
	    {

	    }
	}
}
