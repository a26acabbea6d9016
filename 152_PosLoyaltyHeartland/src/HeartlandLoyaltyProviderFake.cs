/*
 * Stands in for the Heartland loyalty gateway by answering each overridden operation with fixed
 * data and short waits. Card activation, deactivation and replacement block for 400 ms behind a
 * wait dialog, while voiding sleeps for the same time with no dialog. Crediting returns a balance
 * of 10, 99 points and a random ten-digit transaction id, whatever the account or amount. Debiting
 * returns only a random transaction id, and a balance query always reports 10 points.
 */
using Syrator.Credit;
using Syrator.StoredValue.Heartland;
using Microsoft.Extensions.Logging;
using Pos.Loyalty.Core;
using Pos.Loyalty.Heartland.Properties;
using Pos.State;
using Pos.Windows;
using System;
using System.Threading;

namespace Pos.Loyalty.Heartland
{
    public class HeartlandLoyaltyProviderFake : HeartlandLoyaltyProviderBase
    {
        #region Constants

        private const int RequestDelayMilliseconds = 400;
        private const decimal Balance = 10;

        #endregion

        readonly Random _random = new Random();

        #region Constructors

        public HeartlandLoyaltyProviderFake(ILogger logger, ClientInterface clientInterface, PosMainWindow ownerWindow, Syrator.Integration.Settings.IIntegrationSettingsFactory integrationSettingsFactory)
            : base(logger, clientInterface, ownerWindow, integrationSettingsFactory)
        { }

        #endregion

        #region Members

        protected override void ActivateCard(IGiftCard card, Order order)
        {
            // Only the wait is simulated; the card and order are not touched.
            DoFakeWait(true);
        }

        protected override ExecuteGiftCardRewardResult CreditAccount(string accountNumber, decimal pruchaseAmount)
        {
            // Fixed result, so every credit reports 99 points regardless of the purchase amount.
            const decimal PointBalance = 99;

            return new ExecuteGiftCardRewardResult
            {
                AuthorizationCode = null,
                Balance = Balance,
                GatewayTransactionId = GenerateTransactionId(),
                Notes = "Test Notes: You are using a fake.",
                PointsBalance = PointBalance,
                Rewards = "99 points"
            };
        }

        protected override void DeactivateCard(IGiftCard giftCard)
        {
            DoFakeWait(true);
        }

        protected override ExecuteGiftCardSaleResult DebitAccount(string accountNumber, decimal pointValue)
        {
            return new ExecuteGiftCardSaleResult
            {
                GatewayTransactionId = GenerateTransactionId()
            };
        }

        /// <summary>
        /// With showWaitDialog true the sleep runs inside the window controller's wait action with
        /// the "contacting Heartland" message; otherwise it blocks the calling thread directly.
        /// </summary>
        void DoFakeWait(bool showWaitDialog)
        {
            if (showWaitDialog)
            {
                WindowController.PerformWaitAction(Properties.Resources.ContactingHeartland, delegate
                {
                    // Simulate waiting for the heartland terminal.
                    Thread.Sleep(RequestDelayMilliseconds);
                }, false);
            }
            else
            {
                // Simulate waiting for the heartland terminal.
                Thread.Sleep(RequestDelayMilliseconds);
            }
        }

        string GenerateTransactionId()
        {
            // Random.Next returns a non-negative value below int.MaxValue, and the format pads it
            // to ten digits, so 42 becomes "0000000042".
            return _random.Next().ToString("0000000000");
        }

        protected override GetGiftCardBalanceResult GetGiftCardBalance(IGiftCard card)
        {
            // Always 10 points, whichever card is queried.
            return new GetGiftCardBalanceResult
            {
                PointBalance = 10M
            };
        }

        protected override void ReplaceCard(IGiftCard oldCard, IGiftCard newCard)
        {
            DoFakeWait(true);
        }

        protected override void VoidTransaction(int gatewayTransactionId)
        {
            // Voids pass false, so they wait without showing a dialog.
            DoFakeWait(false);
        }

        #endregion
    }
}
