/*
 * Builds a Beanstalk single-use promotion provider through SingleUsePromotionProcessorFactory,
 * pointed at a local Beanstalk service object, and checks inquire, redeem and void for member
 * offers and serialized coupons, plus the results for unknown codes, wrong credentials, an
 * unreachable service and missing configuration.
 */
using System;
using Pos;
using Pos.Groups;
using Pos.SingleUsePromotions;
using Stubs.Beanstalk;
using Xunit;

namespace Enterprise.Tests.State
{
    /// <summary>
    /// Single-use promotions through the processor factory and the Beanstalk providers, against
    /// the loopback stand-in of the Beanstalk service set in the promotion options.
    /// </summary>
    public class SingleUsePromotionTests : IDisposable
    {
        private readonly BeanstalkLoyaltyService _service = new BeanstalkLoyaltyService("pos", "secret");

        public void Dispose() => _service.Dispose();

        /// <summary>
        /// A new provider for each call; only the password varies, so a test can present rejected
        /// credentials.
        /// </summary>
        private ISingleUsePromotionProvider CreateProvider(string password = "secret")
        {
            var options = new PromotionOptions();
            options.BeanstalkOptions.IsEnabled = true;
            options.BeanstalkOptions.ApiUrl = _service.Url;
            options.BeanstalkOptions.Port = _service.Port;
            options.BeanstalkOptions.Username = "pos";
            options.BeanstalkOptions.Password = password;
            return SingleUsePromotionProcessorFactory.Instance.Create(SingleUsePromotionProcessor.Beanstalk, options);
        }

        [Fact]
        public void MemberOfferIsInquiredRedeemedOnceAndVoided()
        {
            // Code 1234567890 gets external id 77 and promotion id 5, which Inquire returns.
            _service.AddMemberOffer("1234567890", 77, 5);
            var provider = CreateProvider();

            var promotion = provider.Inquire("1234567890");
            Assert.Equal(77, promotion.ExternalId);
            Assert.Equal(5, promotion.PromotionId);

            // The service records check number 4242 as a finalized check; from then on the code
            // counts as redeemed for both Inquire and Redeem until Void releases it.
            provider.Redeem("1234567890", 77, 4242L);
            Assert.Contains("4242", _service.FinalizedChecks);
            Assert.Throws<SingleUsePromotionCodeAlreadyRedeemedException>(() => provider.Inquire("1234567890"));
            Assert.Throws<SingleUsePromotionCodeAlreadyRedeemedException>(() => provider.Redeem("1234567890", 77, 4243L));

            provider.Void("1234567890", 77);
            Assert.Equal(77, provider.Inquire("1234567890").ExternalId);
        }

        [Fact]
        public void SerializedCouponIsRoutedByCodeLength()
        {
            _service.AddCoupon("123456789012", 9);
            var provider = CreateProvider();

            Assert.Equal(9, provider.Inquire("123456789012").PromotionId);
            // The twelve-digit code is handled as a coupon and redeemed with external id 0; an
            // eleven-digit code never added throws not-found rather than returning null.
            provider.Redeem("123456789012", 0, 1L);
            Assert.Throws<SingleUsePromotionCodeAlreadyRedeemedException>(() => provider.Inquire("123456789012"));
            Assert.Throws<SingleUsePromotionCodeNotFoundException>(() => provider.Inquire("12345678901"));
        }

        [Fact]
        public void AVoidOrRedeemTheServiceDoesNotAnswerFindsNothing()
        {
            var provider = CreateProvider();
            _service.Dispose();

            // With the service disposed, Void and Redeem both end in
            // SingleUsePromotionCodeNotFoundException rather than another error.
            Assert.Throws<SingleUsePromotionCodeNotFoundException>(() => provider.Void("1234567890", 77));
            Assert.Throws<SingleUsePromotionCodeNotFoundException>(() => provider.Redeem("123456789012", 0, 1L));
        }

        [Fact]
        public void UnknownCodesAndRejectedCredentialsFindNothing()
        {
            // An unknown ten-digit code, and a known code asked for with the wrong password, both
            // give null rather than an exception.
            Assert.Null(CreateProvider().Inquire("0000000000"));
            _service.AddMemberOffer("1234567890", 77, 5);
            Assert.Null(CreateProvider("wrong").Inquire("1234567890"));
        }

        [Fact]
        public void ProcessorThatIsNotSetOrDisabledIsNotConfigured()
        {
            var options = new PromotionOptions();
            // Default options leave Beanstalk disabled, so asking for it throws just as asking for
            // no processor does.
            Assert.Throws<SingleUsePromotionNotConfiguredException>(() => SingleUsePromotionProcessorFactory.Instance.Create(SingleUsePromotionProcessor.None, options));
            Assert.Throws<SingleUsePromotionNotConfiguredException>(() => SingleUsePromotionProcessorFactory.Instance.Create(SingleUsePromotionProcessor.Beanstalk, options));
        }
    }
}
