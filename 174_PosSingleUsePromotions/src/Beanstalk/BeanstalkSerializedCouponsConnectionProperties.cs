namespace Pos.SingleUsePromotions.Beanstalk
{
    /// <summary>
    /// Endpoint paths are relative to Url. They are kept separate from the member-offer paths, but
    /// both share the finalize path.
    /// </summary>
    public class BeanstalkSerializedCouponsConnectionProperties : Pos.SingleUsePromotions.SingleUsePromotionConnectionProperties
    {
        #region Properties

        /// <summary>
        ///     Gets the finalize check url.
        /// </summary>
        /// <value>
        ///     The uri.
        /// </value>
        public string FinalizeCheckEndpoint => "/checkfinalization";

        /// <summary>
        ///     Gets the inquiry url.
        /// </summary>
        /// <value>
        ///     The inquiry url.
        /// </value>
        public override string InquiryEndpoint => "/serializedcoupons";

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }

        /// <summary>
        ///     Gets the redeem url.
        /// </summary>
        /// <value>
        ///     The redeem url.
        /// </value>
        public override string RedeemEndpoint => "/serializedcoupons/redeemed";

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string Username { get; set; }

        /// <summary>
        ///     Gets the void url.
        /// </summary>
        /// <value>
        ///     The void url.
        /// </value>
        public override string VoidEndpoint => "/serializedcoupons/unredeem";

        #endregion Properties
    }
}
