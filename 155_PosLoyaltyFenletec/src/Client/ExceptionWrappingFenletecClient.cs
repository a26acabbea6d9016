/*
 * Wraps another IFenletecClient without changing any arguments or results; only the exceptions it
 * lets out differ. Every public method hands a lambda and its own name to the private Call helper.
 * The two void operations reach that helper through an adapter overload, so all operations share
 * one logging and wrapping path.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec.Response;

namespace Pos.Loyalty.Fenletec.Client
{
    /// <summary>
    /// The client FenletecClientFactory hands out: it passes each call on to the raw client, and a failure that is
    /// not already a loyalty error (a timeout, an unreachable service, an error status) is logged and surfaces as a
    /// FenletecLoyaltyException saying the service is unavailable.
    /// </summary>
    public class ExceptionWrappingFenletecClient : IFenletecClient
    {
        private readonly IFenletecClient _client;
        private readonly ILogger _logger;

        public ExceptionWrappingFenletecClient(IFenletecClient client, ILogger logger)
        {
            _client = client;
            _logger = logger;
        }

        /// <summary>
        /// Runs the wrapped call exactly once with no retry; name only labels the log entry.
        /// </summary>
        private T Call<T>(string name, Func<T> call)
        {
            try
            {
                return call();
            }
            catch (LoyaltyException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The full exception goes only to the log, and only when a logger was given. The
                // thrown FenletecLoyaltyException carries just the resource message and no inner
                // exception.
                _logger?.LogError(e, $"Fenletec {name} failed");
                throw new FenletecLoyaltyException(Properties.Resources.Fenletec_Unavailable);
            }
        }

        /// <summary>
        /// Adapts a void call to the generic path by returning null, so StoreReceiptDetails and
        /// VoidRedemption are logged and wrapped the same way.
        /// </summary>
        private void Call(string name, Action call) => Call<object>(name, () => { call(); return null; });

        public CreateCheckInResponse CreateCheckIn(CreateCheckInRequest request, LocalRequestInfo info) =>
            Call(nameof(CreateCheckIn), () => _client.CreateCheckIn(request, info));

        public RedemptionResponse CreateRedemption(CreateRedemptionRequest request, LocalRequestInfo info) =>
            Call(nameof(CreateRedemption), () => _client.CreateRedemption(request, info));

        public UserInfoResponse CreateUser(CreateUserRequest request, LocalRequestInfo info) =>
            Call(nameof(CreateUser), () => _client.CreateUser(request, info));

        public PostPaymentResponse PostPayment(PostPaymentRequest request, LocalRequestInfo info) =>
            Call(nameof(PostPayment), () => _client.PostPayment(request, info));

        public UpdatePaymentResponse UpdatePayment(UpdatePaymentRequest request, string paymentReferenceId, LocalRequestInfo info) =>
            Call(nameof(UpdatePayment), () => _client.UpdatePayment(request, paymentReferenceId, info));

        public GetLocationConfigurationResponse GetLocationConfiguration(LocalRequestInfo info) =>
            Call(nameof(GetLocationConfiguration), () => _client.GetLocationConfiguration(info));

        public GetPaymentStatusResponse GetPaymentStatus(string paymentReferenceId, LocalRequestInfo info) =>
            Call(nameof(GetPaymentStatus), () => _client.GetPaymentStatus(paymentReferenceId, info));

        /// <summary>
        /// Shares the log name GetPaymentStatus with the single-payment overload, so log entries do
        /// not tell the two apart.
        /// </summary>
        public System.Collections.Generic.List<GetPaymentStatusResponse> GetPaymentStatus(DateTime paymentDate, LocalRequestInfo info) =>
            Call(nameof(GetPaymentStatus), () => _client.GetPaymentStatus(paymentDate, info));

        public ProgramMetaInfoResponse GetProgramMetaInfo(LocalRequestInfo info) =>
            Call(nameof(GetProgramMetaInfo), () => _client.GetProgramMetaInfo(info));

        public UserInfoResponse LookupUser(string text, UserLookupMode mode, LocalRequestInfo info) =>
            Call(nameof(LookupUser), () => _client.LookupUser(text, mode, info));

        public UserInfoResponse SignupUser(string text, UserLookupMode mode, LocalRequestInfo info) =>
            Call(nameof(SignupUser), () => _client.SignupUser(text, mode, info));

        public RefundPaymentResponse RefundPayment(string paymentReferenceId, LocalRequestInfo info) =>
            Call(nameof(RefundPayment), () => _client.RefundPayment(paymentReferenceId, info));

        public void StoreReceiptDetails(StoreReceiptDetailsRequest request, LocalRequestInfo info) =>
            Call(nameof(StoreReceiptDetails), () => _client.StoreReceiptDetails(request, info));

        public RedemptionResponse ValidateRedemption(ValidateRedemptionRequest request, LocalRequestInfo info) =>
            Call(nameof(ValidateRedemption), () => _client.ValidateRedemption(request, info));

        public VoidPaymentResponse VoidPayment(string paymentReferenceId, LocalRequestInfo info) =>
            Call(nameof(VoidPayment), () => _client.VoidPayment(paymentReferenceId, info));

        public void VoidRedemption(VoidRedemptionRequest request, LocalRequestInfo info) =>
            Call(nameof(VoidRedemption), () => _client.VoidRedemption(request, info));
    }
}
