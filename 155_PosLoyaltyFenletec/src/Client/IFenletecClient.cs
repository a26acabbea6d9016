/*
 * Declares the Fenletec operations, each taking a LocalRequestInfo beside its payload. PostPayment
 * takes a full request, while UpdatePayment, GetPaymentStatus, RefundPayment and VoidPayment each
 * identify an existing payment by a reference id string. StoreReceiptDetails and VoidRedemption
 * return nothing, so their outcome is not handed back as a value.
 */
namespace Pos.Loyalty.Fenletec.Client
{
    using Pos.Loyalty.Core;
    using Pos.Loyalty.Fenletec.Response;

    public interface IFenletecClient
    {
        CreateCheckInResponse CreateCheckIn(CreateCheckInRequest request, LocalRequestInfo info);

        RedemptionResponse CreateRedemption(CreateRedemptionRequest request, LocalRequestInfo info);

        UserInfoResponse CreateUser(CreateUserRequest request, LocalRequestInfo info);

        PostPaymentResponse PostPayment(PostPaymentRequest request, LocalRequestInfo info);

        UpdatePaymentResponse UpdatePayment(UpdatePaymentRequest request, string paymentReferenceId, LocalRequestInfo info);

        GetLocationConfigurationResponse GetLocationConfiguration(LocalRequestInfo info);

        GetPaymentStatusResponse GetPaymentStatus(string paymentReferenceId, LocalRequestInfo info);

        /// <summary>
        /// Same name as the lookup above but keyed by date, returning a list of the same status
        /// shape.
        /// </summary>
        System.Collections.Generic.List<GetPaymentStatusResponse> GetPaymentStatus(System.DateTime paymentDate, LocalRequestInfo info);

        ProgramMetaInfoResponse GetProgramMetaInfo(LocalRequestInfo info);

        /// <summary>
        /// LookupUser and SignupUser share a signature: free text read according to a
        /// UserLookupMode.
        /// </summary>
        UserInfoResponse LookupUser(string text, UserLookupMode mode, LocalRequestInfo info);

        UserInfoResponse SignupUser(string text, UserLookupMode mode, LocalRequestInfo info);

        RefundPaymentResponse RefundPayment(string paymentReferenceId, LocalRequestInfo info);

        void StoreReceiptDetails(StoreReceiptDetailsRequest request, LocalRequestInfo info);

        RedemptionResponse ValidateRedemption(ValidateRedemptionRequest request, LocalRequestInfo info);

        VoidPaymentResponse VoidPayment(string paymentReferenceId, LocalRequestInfo info);

        void VoidRedemption(VoidRedemptionRequest request, LocalRequestInfo info);
    }
}
