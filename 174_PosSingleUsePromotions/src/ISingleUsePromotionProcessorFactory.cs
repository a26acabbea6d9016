namespace Pos.SingleUsePromotions
{
    /// <summary>
    /// Maps the configured processor to a provider, or throws when the processor is absent,
    /// disabled or unknown.
    /// </summary>
    public interface ISingleUsePromotionProcessorFactory
    {
        /// <summary>
        ///     Creates the specified single use promotions service.
        /// </summary>
        /// <param name="processor">Name of the single use promotions service.</param>
        /// <param name="options">The options.</param>
        /// <returns></returns>
        /// <exception cref="Pos.Groups.SingleUsePromotionNotConfiguredException"></exception>
        /// <exception cref="System.NotSupportedException"></exception>
        ISingleUsePromotionProvider Create(SingleUsePromotionProcessor processor, IPromotionOptions options);
    }
}
