namespace Pos.CompCard.Paytronix.Handlers.Lookup
{
    using System;
    using System.Collections.Generic;
    using Syrator.Gift.Paytronix;
    using Syrator.Gift.Paytronix.Structures;
    using Microsoft.Extensions.Logging;
    using Pos.CompCard.Paytronix.Handlers.Redeem;
    using Pos.Loyalty.Paytronix;
    using Pos.Windows;
    using Pos.Windows.Common;

    /// <summary>
    /// Provides the Paytronix implementation of the <see cref="ILookupHandler" /> interface.
    /// </summary>
    public class LookupHandler : ILookupHandler
    {
        #region Instance Data
        ILogger _logger;
        IPaytronixConnectionProperties _connectionProperties;
        IClientInterface _clientInterface;
        ILoyaltyPaytronix _paytronixProcessor;
        IMessageBox _messageBox;
        ITransactionRedeem _transactionRedeem;
        #endregion Instance Data

        /// <summary>
        /// Initializes a new instance of the <see cref="LookupHandler" /> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="clientInterface">The core Aloha Order Entry external api <see cref="IClientInterface" /> implementation.</param>
        /// <param name="paytronixProcessor">The paytronix processor <see cref="ILoyaltyPaytronix" /> implementation.</param>
        /// <param name="connectionProperties">The connection properties<see cref="IPaytronixConnectionProperties" />.</param>
        /// <param name="transactionRedeem">The transaction redeem handler that performs the paytronix redeem portion of the logic.</param>
        /// <param name="messageBox">The message box abstraction.</param>
        public LookupHandler(ILogger logger, IClientInterface clientInterface, ILoyaltyPaytronix paytronixProcessor, IPaytronixConnectionProperties connectionProperties, ITransactionRedeem transactionRedeem, IMessageBox messageBox)
        {
            _logger = logger;
            _clientInterface = clientInterface;
            _paytronixProcessor = paytronixProcessor;
            _connectionProperties = connectionProperties;
            _messageBox = messageBox;
            _transactionRedeem = transactionRedeem;
        }

        #region ILookupHandler methods
        /// <summary>
        /// Lookup the account and apply any applicable rewards to a POS order.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="wallets">The wallets.</param>
        public void Lookup(IOrder order, int currentEmployeeId, int currentTerminalId, List<wallet> wallets)
        {
            AccountLookupWindow accountLookupWindow = new AccountLookupWindow(_connectionProperties, null, _paytronixProcessor);
            // Both a cancel (false) and a null dialog result stop here. Only an explicit false
            // returns early.
            if (accountLookupWindow.ShowDialog() == false)
            {
                return;
            }

            AccountBinder accountBinder = accountLookupWindow.SelectedAccount;
            // If the dialog closed without selecting an account, nothing happens and no message is
            // shown.
            if (accountBinder != null)
            {
                try
                {
                    // The printed card number is what is used as the account number for the
                    // redemption.
                    ProcessCompCardRewards(order, accountBinder.PrintedCardNumber, wallets, currentEmployeeId, currentTerminalId);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
        #endregion ILookupHandler methods


        #region Private methods
        /// <summary>
        /// Process Paytronix new reward points and redeem rewards from Paytronix.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="accountNumber">The account number.</param>
        /// <param name="wallets">The wallets.</param>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        private void ProcessCompCardRewards(IOrder order, string accountNumber, List<wallet> wallets, int currentEmployeeId, int currentTerminalId)
        {
            LogMethod(order?.Id.ToString(), "ProcessCompCardRewards");

            //Redeem Paytronix rewards
            _transactionRedeem?.RedeemRewards(order, accountNumber, currentEmployeeId, currentTerminalId, wallets);
        }

        /// <summary>
        /// Helper method to log a message with additional context data available.
        /// </summary>
        /// <param name="orderId">The order identifier associated with the message.</param>
        /// <param name="methodName">The name of the method calling the log.</param>
        /// <param name="orderIdNoLocation">The order identifier stripped of the "[Loc X]" portion available.</param>
        private void LogMethod(string orderId, string methodName, string orderIdNoLocation = "")
        {
            // The logged name is "TransactionRedeem" joined to the method name with no separator.
            // For example, "ProcessCompCardRewards" becomes
            // "TransactionRedeemProcessCompCardRewards".
            string logMsgMethodName = "TransactionRedeem" + methodName;
            // The order id is passed as the message template, and the other values are passed as
            // template arguments.
            _logger?.LogInformation(orderId ?? string.Empty,
                orderIdNoLocation, $"Beginning logic for method: {logMsgMethodName}");
        }
        #endregion Private methods
    }
}
