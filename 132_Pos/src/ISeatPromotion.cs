namespace Pos
{
    /// <summary>
    /// An interface to extend <see cref="IPromotion"/> with features available to Seats.
    /// </summary>
    public interface ISeatPromotion
    {
        /// <summary>
        /// Gets or sets a value indicating whether the promotion is written to allow for the max qualifying items and required item groups to
        /// be spread across multiple seats.
        /// </summary>
        bool CanSpanMultipleSeats { get; set; }
    }
}
