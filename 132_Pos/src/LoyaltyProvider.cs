namespace Pos
{
    /// <summary>
    /// The loyalty providers.
    /// </summary>
    public enum LoyaltyProvider
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Syrator.
        /// </summary>
        Syrator = 1,

        /// <summary>
        /// Paytronix.
        /// </summary>
        Paytronix = 2,

        /// <summary>
        /// Heartland.
        /// </summary>
        Heartland = 3,

        /// <summary>
        /// Fenletec.
        /// </summary>
        Fenletec = 4,

        /// <summary>
        /// Givex.
        /// </summary>
        Givex = 5,

        /// <summary>
        /// Beanstalk.
        /// </summary>
        Beanstalk = 6,

        /// <summary>
        /// Relevant.
        /// </summary>
        Relevant = 7,

        /// <summary>
        /// Gardatra.
        /// </summary>
        Gardatra = 8,

        /// <summary>
        /// SessionM.
        /// </summary>
        SessionM = 9,

        /// <summary>
        /// Fenvivia.
        /// </summary>
        Fenvivia = 10,

        /// <summary>
        /// Custom: not loaded from a plug-in.
        /// </summary>
        Custom = 11,
        Vouchagraph = 12,
        StoredPaymentFirst = 13,
        StoredPaymentOnly = 14,
        Lps = 15,
        Arrivia = 16,
        CheddarUp = 17,
        External = 18,
        SyratorLoyaltyV2 = 19,
        GiftCard = 20,
        OpiColeman = 21,
        OpiGalaxy = 22,
        // named (in lower case) by 124's gift card handler
        mamapncproxy = 23,
        online = 24,
    }
}
