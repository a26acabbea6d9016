using System;

namespace Pos.SingleUsePromotions
{
    /// <summary>
    /// Inquire returns null when the code cannot be resolved. Redeem and Void signal failure by
    /// throwing.
    /// </summary>
    public interface ISingleUsePromotionProvider
    {
        /// <summary>
        ///     Inquires the specified code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns></returns>
        SingleUsePromotionId Inquire(string code);

        /// <summary>
        ///     Redeems the specified code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="externalOfferId">The external offer identifier.</param>
        /// <param name="orderId">The order identifier.</param>
        void Redeem(string code, int externalOfferId, long orderId);

        /// <summary>
        ///     Voids the specified code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="externalOfferId">The external offer identifier.</param>
        void Void(string code, int externalOfferId);
    }
}
