/*
 * Declares the loyalty calls a client offers. Balance inquiry, transaction and
 * transaction-complete requests each return balance and promotion data paired with a response
 * status, so a caller can check the status before using the data; voiding returns only a status.
 */
using Pos.Loyalty.FENVIVIA.Constants;
using Pos.Loyalty.FENVIVIA.Request;
using Pos.Loyalty.FENVIVIA.Response;

namespace Pos.Loyalty.FENVIVIA.Client
{
    public interface IFenviviaExternalClient
    {
        (FenviviaBalancePromotionDataResponse balancePromotionDataResponse, FenviviaResponseStatus status)
            GetBalanceInquiry(FenviviaBalanceInquiryRequest msg);

        (FenviviaBalancePromotionDataResponse balancePromotionDataResponse, FenviviaResponseStatus status)
            TransactionRequest(FenviviaTransactionRequest msg);

        (FenviviaBalancePromotionDataResponse balancePromotionDataResponse, FenviviaResponseStatus status)
            TransactionCompleteRequest(FenviviaTransactionCompleteRequest msg);

        FenviviaResponseStatus VoidTransaction(FenviviaVoidTransactionRequest msg);

        /// <summary>
        /// Sets the endpoint that later requests are sent to.
        /// </summary>
        void SetEndpoint(string endpoint);
    }
}
