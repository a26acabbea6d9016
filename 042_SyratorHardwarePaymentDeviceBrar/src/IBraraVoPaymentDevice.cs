/*
 * Declares the BraraVo payment device operations on top of the core IPaymentDevice. These cover
 * card sales, pre-authorization, refunds, voids and tip adjustments, gift card activation, reload,
 * cash-out, balance checks and sales, prompting the customer for input, and closing a transaction.
 * Each operation takes its own request type and returns a typed response.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.BraraVo.Request;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// IBraraVoPaymentDevice interface which defines all the operations available in BraraVoDevice
    /// </summary>
    public interface IBraraVoPaymentDevice : IPaymentDevice
    {
        /// <summary>
        /// Gets the logger instance.
        /// </summary>
        ILogger Logger { get; }

        /// <summary>
        /// Tip adjustment returns the same BraraVoTransResponse shape as sales, refunds and voids.
        /// </summary>
        BraraVoTransResponse Adjust(BraraVoAdjustTipRequest adjustTipRequest);

        BraraVoCloseTransactionResponse CloseTransaction(BraraVoCloseTransactionRequest closeTransactionRequest);

        BraraVoGetUserInputResponse GetUserInput(BraraVoGetUserInputRequest getUserInputRequest);

        /// <summary>
        /// Activation takes a BraraVoGiftCardIssueRequest, the issue request type.
        /// </summary>
        BraraVoTransResponse GiftCardActivate(BraraVoGiftCardIssueRequest transRequest);

        BraraVoTransResponse GiftCardCashOut(BraraVoGiftCardCashOutRequest giftCardCashOutRequest);

        BraraVoTransResponse GiftCardCheckBalance(BraraVoGiftCardCheckBalanceRequest giftCardCheckBalanceRequest);

        BraraVoTransResponse GiftCardReload(BraraVoGiftCardReloadRequest giftCardReloadRequest);

        /// <summary>
        /// Gift card sale, card Sale and PreAuth all take the same BraraVoTransRequest type.
        /// </summary>
        BraraVoTransResponse GiftCardSale(BraraVoTransRequest transRequest);

        BraraVoTransResponse Refund(BraraVoRefundRequest refundRequest);

        BraraVoTransResponse Sale(BraraVoTransRequest transRequest);

        BraraVoTransResponse Void(BraraVoVoidRequest voidRequest);

        /// <summary>
        /// Lets a caller block until the previous request has finished; the timeout is in
        /// milliseconds and defaults to -1.
        /// </summary>
        void WaitForLastRequestToClose(int timeoutMilliseconds = -1);

        BraraVoTransResponse PreAuth(BraraVoTransRequest transRequest);
    }
}
