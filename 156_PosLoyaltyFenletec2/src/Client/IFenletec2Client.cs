/*
 * Declares the Fenletec operations the POS uses: customer lookup and creation, discount baskets,
 * batch redemptions, payments and receipts. In Fenletec2Client, every method except
 * LocationConfiguration goes through one wrapper. That wrapper logs the call and throws instead of
 * returning a failed answer. Calls that take a request accept status OK or Accepted, while
 * GetMetaData and GetPaymentStatus accept only OK; null data always throws.
 */
using System.Collections.Generic;
using Fenletec.PosLib.Common.Enums;
using Fenletec.PosLib.Common.Models;

namespace Pos.Loyalty.Fenletec2.Client
{
    /// <summary>
    /// The Fenletec loyalty operations used by the POS; implementations throw rather than return
    /// failed responses.
    /// </summary>
    public interface IFenletec2Client
    {
        /// <summary>
        /// Fenletec2Client starts this as false and changes it only in SetAutoRedeemFlag. When it
        /// is true, DiscountLookup first calls the auto-select basket API and logs its redemption
        /// ref.
        /// </summary>
        bool IsAutoRedeem { get; }

        /// <summary>
        /// Sets IsAutoRedeem from the metadata's AutoRedemption, defaulting to false. A failed
        /// metadata call throws and leaves the flag unchanged.
        /// </summary>
        void SetAutoRedeemFlag();

        FenletecResponse<LocationConfigResponse> LocationConfiguration();

        FenletecResponse<ProgramMetaResponse> GetMetaData();

        /// <summary>
        /// Null data throws UserNotFoundException, which comes before the 404 and 422 checks that
        /// raise Fenletec2Exception.
        /// </summary>
        FenletecResponse<UserFindResponse> UserFind(UserFindRequest lookupRequest);

        FenletecResponse<UserLookupResponse> UserLookup(UserLookupRequest lookupRequest);

        /// <summary>
        /// Null data throws NoActiveBasketException, and so do all three DiscountBasketResponse
        /// methods below.
        /// </summary>
        FenletecResponse<UnlockBasketResponse> UnlockLockBasket(UnlockBasketRequest unlockBasketRequest);

        FenletecResponse<DiscountLookupResponse> DiscountLookup(DiscountLookupRequest discountLookupRequest);

        FenletecResponse<DiscountBasketResponse> AddDiscountsToBasket(AddItemsToDiscountBasketRequest addItemsToDiscountBasketRequest);

        FenletecResponse<DiscountBasketResponse> RemoveDiscountsFromBasket(RemoveItemsFromDiscountBasketRequest removeItemsFromDiscountBasketRequest);

        FenletecResponse<DiscountBasketResponse> GetActiveDiscountBasket(ActiveDiscountBasketRequest activeDiscountBasketRequest);

        FenletecResponse<CheckinResponse> Checkin(CheckinRequest requestModel);

        FenletecResponse<ProcessBatchRedemptionsResponse> BatchRedemptionDiscountsPossible(ProcessBatchRedemptionsRequest batchRedemptionsRequest);

        FenletecResponse<ProcessBatchRedemptionsResponse> ProcessBatchRedemptions(ProcessBatchRedemptionsRequest batchRedemptionsRequest);

        FenletecResponse<PaymentResponse> CreatePayment(PaymentCreateRequest paymentCreateRequest);

        FenletecResponse<PaymentResponse> RefundPayment(PaymentRequest paymentRefundRequest);

        FenletecResponse<PaymentResponse> UpdatePayment(PaymentUpdateRequest paymentUpdateRequest);

        FenletecResponse<PaymentResponse> VoidPayment(PaymentRequest paymentVoidRequest);

        FenletecResponse<List<PaymentResponse>> GetPaymentStatus(Dictionary<PaymentLookupParameter, string> requestParameters);

        /// <summary>
        /// Fenletec2Client also passes the request's RedemptionRef to the library as a separate
        /// argument.
        /// </summary>
        FenletecResponse<bool> VoidBatchRedemptions(VoidBatchRedemptionRequest voidBatchRedemptionsRequest);

        FenletecResponse<string> ReceiptDataSink(ReceiptDetailRequest requestModel);

        FenletecResponse<UserCreateResponse> CreateUser(UserCreateRequest userCreateRequest);
    }
}
