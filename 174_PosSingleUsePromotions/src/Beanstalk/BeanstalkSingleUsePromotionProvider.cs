/*
 * Routes every promotion call to one of two providers by the length of the code: 10 characters go
 * to the member-offers provider and 12 to the serialized-coupons provider. A null or empty code,
 * or one of any other length, throws not-found before either provider is called. The class keeps
 * no state beyond the two providers, and both must be non-null at construction.
 */
using System;
using Pos.Utilities;

namespace Pos.SingleUsePromotions.Beanstalk
{
    public class BeanstalkSingleUsePromotionProvider : ISingleUsePromotionProvider
    {
        #region Constructor(s)

        public BeanstalkSingleUsePromotionProvider(ISingleUsePromotionProvider memberOffersProvider, ISingleUsePromotionProvider serializedCouponsProvider)
        {
            this._memberOffersProvider = Guard.ArgumentNotNull(memberOffersProvider, nameof(memberOffersProvider));
            this._serializedCouponsProvider = Guard.ArgumentNotNull(serializedCouponsProvider, nameof(serializedCouponsProvider));
        }

        #endregion

        #region ISingleUsePromotionProvider

        public SingleUsePromotionId Inquire(string code)
        {
            if (string.IsNullOrEmpty(code))
                throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();

            // For example, "1234567890" (10 characters) goes to member offers and "123456789012"
            // (12 characters) to serialized coupons, while an 11-character code falls through to
            // not-found.
            if (code.Length == 10)
                return this._memberOffersProvider.Inquire(code);
            else if(code.Length == 12)
                return this._serializedCouponsProvider.Inquire(code);

            throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();
        }

        public void Redeem(string code, int externalOfferId, long orderId)
        {
            if (string.IsNullOrEmpty(code))
                throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();

            // Redeem and Void repeat the same length rule, so a code reaches the same backend for
            // Inquire, Redeem and Void only if its length stays the same.
            if (code.Length == 10)
                this._memberOffersProvider.Redeem(code, externalOfferId, orderId);
            else if (code.Length == 12)
                this._serializedCouponsProvider.Redeem(code, externalOfferId, orderId);
            else
                throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();
        }

        public void Void(string code, int externalOfferId)
        {
            if (string.IsNullOrEmpty(code))
                throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();

            if (code.Length == 10)
                this._memberOffersProvider.Void(code, externalOfferId);
            else if (code.Length == 12)
                this._serializedCouponsProvider.Void(code, externalOfferId);
            else
                throw new Pos.Groups.SingleUsePromotionCodeNotFoundException();
        }

        #endregion ISingleUsePromotionProvider

        #region Fields

        private readonly ISingleUsePromotionProvider _memberOffersProvider;
        private readonly ISingleUsePromotionProvider _serializedCouponsProvider;

        #endregion Fields
    }
}
