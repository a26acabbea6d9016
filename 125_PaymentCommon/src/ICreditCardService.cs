/*
 * Declares the credit card operations that ordering code calls: setup, tendering, deposits,
 * adjustments, refunds, voids and batch close. Several calls report more than pass or fail.
 * Deposit, Repeat and UnsolicitedCardSwipe return a nullable bool. Other calls hand values back
 * through out parameters. Tender takes the tender by ref, so an implementation can replace the
 * caller's tender as well as return the new payment id.
 */
using Syrator.Credit;
using Pos;
using Pos.State;
using Pos.State.Events.Data;
using Pos.State.Ordering;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Payment.Common
{
    public interface ICreditCardService
    {
        bool AreVoiceApprovalsSupported { get; }
        bool CanAdjustBaseAmount { get; }

        bool IsCreditProcessorInitialized { get; }
        bool IsTrack2Required { get; }
        /// <summary>
        /// The new reference number and terminal transaction number come back through out
        /// parameters next to the bool result.
        /// </summary>
        bool Adjust(CreditCardPayment payment, decimal amount, decimal tip, Order order, out string newReferenceNumber, out short terminalTransactionNumber);

        void CloseCreditCardBatches(bool ignoreCardBatchCloseFailures, out List<BatchCloseCapture> batchCloseCaptures, out MerchantAccountTransactionNumbers merchantAccountTransactionNumbers);

        bool? Deposit(Order order, Tender tender, int tillNumber);

        void Initialize();

        bool? Repeat(Order order, Tender tender, CreditCardPayment creditCardPayment, int tillNumber);

        bool Refund(Order order, Tender tender, Window parentWindow, int tillNumber);

        IPayment RemoveDeposit(Order order, Pos.Client.Ordering.CreditCard card, CreditCardPayment creditCardPayment, decimal paymentAmount, Tender tender, Pos.Windows.ClientInterface client, int tillNumber);

        bool Tender(Order order, Pos.Windows.Interfaces.IOrderingMainView orderingMainView, decimal amount, bool tenderDetermined, int tillNumber, bool determineCreditCardTenderType, ref Tender tender, out int paymentId);

        bool? UnsolicitedCardSwipe(Order order, Tender tender, Pos.Windows.Interfaces.IOrderingMainView orderingMainView, Pos.Windows.Common.IScriptHost scriptHost, int tillNumber, string track1, string track2, bool hasLastFunctionSucceeded);

        bool Void(CreditCardPayment payment, Order order);
    }
}
