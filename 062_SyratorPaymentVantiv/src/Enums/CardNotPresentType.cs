namespace Syrator.Payment.Vantiv.Enums
{
    /// <summary>
    /// Represents the card not present type.
    /// </summary>
    public enum CardNotPresentType
    {
        /// <summary>
        /// Card Present physical terminal (POS)
        /// </summary>
        CardPresent,

        /// <summary>
        /// eCommerce transaction over the Internet.
        /// </summary>
        ECommerce,

        /// <summary>
        /// Mail order or telephone order transaction.
        /// </summary>
        Mail,
    }
}
