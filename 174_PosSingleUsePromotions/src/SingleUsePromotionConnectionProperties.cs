namespace Pos.SingleUsePromotions
{
	/// <summary>
	/// Base for connection settings. The endpoint properties return null here unless a subclass
	/// overrides them.
	/// </summary>
	public abstract class SingleUsePromotionConnectionProperties : ISingleUsePromotionConnectionProperties
	{
		private string _url;

		/// <summary>
		///     Gets the inquiry url.
		/// </summary>
		/// <value>
		///     The inquiry url.
		/// </value>
		public virtual string InquiryEndpoint { get; }

		/// <summary>
		///     Gets or sets the port.
		/// </summary>
		/// <value>
		///     The port.
		/// </value>
		public virtual int? Port { get; set; }

		/// <summary>
		///     Gets the redeem url.
		/// </summary>
		/// <value>
		///     The redeem url.
		/// </value>
		public virtual string RedeemEndpoint { get; }

		/// <summary>
		///     Gets or sets the URL.
		/// </summary>
		/// <value>
		///     The URL.
		/// </value>
		public virtual string Url
		{
			get
			{
				if (Port.HasValue && Port != 0)
				{
					return $"{_url}:{Port.Value}";
				}

				return _url;
			}
			set => _url = value;
		}

		/// <summary>
		///     Gets the void inquiry url.
		/// </summary>
		/// <value>
		///     The void inquiry url.
		/// </value>
		public virtual string VoidEndpoint { get; }
	}
}
