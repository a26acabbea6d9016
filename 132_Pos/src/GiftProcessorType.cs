namespace Pos
{
    /// <summary>
    /// An enumeration of GiftCard processor titles.
    /// </summary>
    public enum GiftProcessorType
    {
        /// <summary>
        /// The None.
        /// </summary>
        None = 0,

        /// <summary>
        /// The Heartland.
        /// </summary>
        Heartland = 1,

        /// <summary>
        /// The Mercury.
        /// </summary>
        Mercury = 2,

        /// <summary>
        /// The Svs.
        /// </summary>
        Svs = 3,

        /// <summary>
        /// The Worldpay.
        /// </summary>
        WorldPay = 4,

        /// <summary>
        /// The Vantiv.
        /// </summary>
        Vantiv = 5,

        /// <summary>
        /// The Givex.
        /// </summary>
        Givex = 6,

        /// <summary>
        /// The Valutec.
        /// </summary>
        Valutec = 7,

        /// <summary>
        /// The Paytronix.
        /// </summary>
        Paytronix = 8,

        /// <summary>
        /// The Dramemex.
        /// </summary>
        DrameMex = 9,

        /// <summary>
        /// The TCC.
        /// </summary>
        Tcc = 10
    }
}
