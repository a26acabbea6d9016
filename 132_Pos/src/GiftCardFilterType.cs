using System;

namespace Pos
{
    /// <summary>
    /// Represents filter types for Gift Cards.
    /// </summary>
    [Flags]
    public enum GiftCardFilterType : byte
    {
        /// <summary>
        /// No filter.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Locations allowed.
        /// </summary>
        Locations = 0x1,

        /// <summary>
        /// The date range for which the gift card is valid for.
        /// </summary>
        DateRange = 0x2,
        TenderGiftCard = 4,
        SellGiftCard = 8,
        CustomerName = 16,
        Address = 32,
    }
}
