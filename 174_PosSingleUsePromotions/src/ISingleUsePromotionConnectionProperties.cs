namespace Pos.SingleUsePromotions
{
	/// <summary>
	/// Endpoint values are paths appended to Url, which already carries any port.
	/// </summary>
	public interface ISingleUsePromotionConnectionProperties
	{
		/// <summary>
		///     Gets the inquiry url.
		/// </summary>
		/// <value>
		///     The inquiry url.
		/// </value>
		string InquiryEndpoint { get; }

		/// <summary>
		///     Gets or sets the port.
		/// </summary>
		/// <value>
		///     The port.
		/// </value>
		int? Port { get; set; }

		/// <summary>
		///     Gets the redeem url.
		/// </summary>
		/// <value>
		///     The redeem url.
		/// </value>
		string RedeemEndpoint { get; }

		/// <summary>
		///     Gets or sets the URL.
		/// </summary>
		/// <value>
		///     The URL.
		/// </value>
		string Url { get; set; }

		/// <summary>
		///     Gets the void inquiry url.
		/// </summary>
		/// <value>
		///     The void inquiry url.
		/// </value>
		string VoidEndpoint { get; }
	}
}
