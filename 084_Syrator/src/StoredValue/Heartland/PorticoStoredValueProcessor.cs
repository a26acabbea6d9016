using Syrator.Credit;
using Syrator.Payment.Heartland;
using Syrator.Payment.Heartland.HeartlandWebService;
using Microsoft.Extensions.Logging;
using System;
using System.ServiceModel;
using ErrorMessages = Syrator.Gift.Heartland.StoredValue.ErrorMessages;
namespace Syrator.StoredValue.Heartland
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    /// <summary>
    /// Builds each gift card request as a pair of local functions, one filling the transaction and
    /// one reading the response, and runs both through MakeRequest. Subclasses choose the exception
    /// type through CreateException.
    /// </summary>
    public abstract class PorticoStoredValueProcessor : PorticoBase
    {
        protected abstract Exception CreateException(string message);

        protected PorticoStoredValueProcessor(ILogger logger) : base(logger) { }

        /// <summary>
        /// The Activate function is used to activate a Gift Card and to load it with an initial amount. 
        /// It is required that a non-zero amount be loaded. 
        /// The currency parameter should be omitted to load Gift Cards with currency.
        /// The Points parameter can be used only when the merchant is configured to allow it and from Stored Value Gift cards. 
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <param name="giftCard"></param>
        /// <param name="initialBalance"></param>
        /// <returns></returns>
        protected ActivateGiftCardResult ActivateGiftCard(MerchantAccountType merchantAccountType, HeartlandConnectionProperties connectionProperties, IGiftCard giftCard, decimal initialBalance, bool usePointsCurrency = false)
        {
            void prepareAction(PosRequestVer10Transaction transaction)
            {
                transaction.ItemElementName = ItemChoiceType1.GiftCardActivate;
                transaction.Item = new PosGiftCardActivateReqType
                {
                    Block1 = new GiftCardActivateReqBlock1Type
                    {
                        Amt = initialBalance,
                        Currency = usePointsCurrency ? currencyType.POINTS : currencyType.USD,
                        CardData = CreateCardData(giftCard),
                        CurrencySpecified = true,
                    }
                };
            }

            // Set only inside responseAction, which MakeRequest calls when the gateway code is
            // zero and the response type matches; any other path throws, so a normal return always
            // carries a result.
            ActivateGiftCardResult result = null;

            void responseAction(PosResponse response)
            {
                var rsp = (PosGiftCardActivateRspType)response.Ver10.Transaction.Item;
                // Runs before the result is built, so a card-level failure throws and no partial
                // result is returned.
                CheckForBadResponseCode(rsp.RspCode, rsp.RspText);

                result = new ActivateGiftCardResult
                {
                    AuthorizationCode = rsp.AuthCode,
                    Balance = rsp.BalanceAmtSpecified ? (decimal?)rsp.BalanceAmt : null,
                    GatewayTransactionId = response.Ver10.Header.GatewayTxnId.ToString()
                };
            }

            // The expected response type must match the request type, or MakeRequest throws even
            // when the gateway reports success.
            MakeRequest(merchantAccountType, connectionProperties, prepareAction, ItemChoiceType2.GiftCardActivate, responseAction);
            return result;
        }

        /// <summary>
        /// If responseCode is not 0: Throw an exception with an appropriate message. 
        /// </summary>
        /// <param name="responseCode"></param>
        /// <param name="responseMessage"></param>
        protected void CheckForBadResponseCode(int responseCode, string responseMessage)
        {
            if (responseCode == 0) // success
            {
                return;
            }
            string message;
            // For code 1 the gateway's own text is shown, since it is more specific than the fixed
            // message. If that text is empty, the fixed message for code 1 is used.
            if (responseCode == 1 //Unknown error—gift card system is unable to process the request because the response is deemed to be unsafe or the account is locked. The merchant should verify the request was not processed successfully and retry the transaction only after verification.
                && !string.IsNullOrEmpty(responseMessage)) //when RspCode is 1, RspText will specify a special or backend-specific error message.
            {
                message = responseMessage;
            }
            else
            {
                message = GetErrorMessage(responseCode); 
            }
            // Goes through the virtual overload so that subclasses can keep the response code on
            // the exception.
            throw CreateException(message, responseCode);
        }

        /// <summary>
        /// Create a GiftCardDataType that contains either 1) the layered gift card's numbers, encoded in track data OR 2) the gift card's card number.
        /// </summary>
        /// <param name="giftCard"></param>
        /// <returns></returns>
        protected GiftCardDataType CreateCardData(IGiftCard giftCard)
        {
            var cardData = new GiftCardDataType();
            // Track data takes priority when either track is present. The card number is sent only
            // when both tracks are empty.
            if (!string.IsNullOrEmpty(giftCard.Track1)
                || !string.IsNullOrEmpty(giftCard.Track2))
            {
                cardData.ItemElementName = ItemChoiceType.TrackData;
                // Wraps the tracks in their start and end sentinels. With Track1 "A" and Track2
                // "B" the result is "%A?;B?". An empty track still gets its sentinels.
                cardData.Item = string.Format("%{0}?;{1}?", giftCard.Track1, giftCard.Track2);
            }
            else
            {
                cardData.ItemElementName = ItemChoiceType.CardNbr;
                cardData.Item = giftCard.Number;
            }
            return cardData;
        }

        /// <summary>
        /// Feel free to override this method if you have a specialized exception type for gift card exceptions.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="responseCode"></param>
        /// <returns></returns>
        protected virtual Exception CreateException(string message, int responseCode)
        {
            // By default the response code is dropped and only the message reaches the abstract
            // factory.
            return CreateException(message);
        }

        /// <summary>
        /// The Deactivate request is used to mark the gift card as an invalid gift card, 
        /// and then remove that value from the gift card system.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <param name="giftCard"></param>
        protected void DeactivateGiftCard(MerchantAccountType merchantAccountType, HeartlandConnectionProperties connectionProperties, IGiftCard giftCard)
        {
            void prepareAction(PosRequestVer10Transaction transaction)
            {
                transaction.ItemElementName = ItemChoiceType1.GiftCardDeactivate;
                transaction.Item = new PosGiftCardDeactivateReqType
                {
                    Block1 = new GiftCardDeactivateReqBlock1Type
                    {
                        CardData = CreateCardData(giftCard)
                    }
                };
            }

            void responseAction(PosResponse response)
            {
                var rsp = (PosGiftCardDeactivateRspType)response.Ver10.Transaction.Item;
                CheckForBadResponseCode(rsp.RspCode, rsp.RspText);
            }

            MakeRequest(merchantAccountType, connectionProperties, prepareAction, ItemChoiceType2.GiftCardDeactivate, responseAction);
        }

        /// <summary>
        /// Reverse a partial, split or full GiftCardSale transaction.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <param name="amount"></param>
        /// <param name="gatewayTransactionId"></param>
        /// <remarks>Gift card reversals cancel a previously approved sale</remarks>
        protected void ExecuteGiftCardReversal(MerchantAccountType merchantAccountType, HeartlandConnectionProperties connectionProperties, decimal amount, string gatewayTransactionId)
        {
            void prepareAction(PosRequestVer10Transaction transaction)
            {
                transaction.ItemElementName = ItemChoiceType1.GiftCardReversal;
                transaction.Item = new PosGiftCardReversalReqType
                {
                    Block1 = new GiftCardReversalReqBlock1Type
                    {
                        Amt = amount,
                        ClientTxnIdSpecified = false,
                        GatewayTxnId = int.Parse(gatewayTransactionId),
                        GatewayTxnIdSpecified = true
                    }
                };
            }

            void responseAction(PosResponse response)
            {
                var rsp = (PosGiftCardReversalRspType)response.Ver10.Transaction.Item;
                CheckForBadResponseCode(rsp.RspCode, rsp.RspText);
            }

            MakeRequest(merchantAccountType, connectionProperties, prepareAction, ItemChoiceType2.GiftCardReversal, responseAction);
        }

        /// <summary>
        /// This transaction is used to reward a Gift Card based on a purchase program. 
        /// The merchant can purchase a service that is configured with purchase rewards. 
        /// When a user submits a Gift Card the amount of the purchase is used to calculate the number of points 
        /// awarded based on an earn rate. 
        /// For example, as part of a purchase program, 
        /// the customer could set a 10% bonus on points earned on future purchases. 
        /// If this transaction is used with a $100.00 purchase, 
        /// then the amount is added the rewards card and the customer is given a 10% bonus on $100 
        /// because of their purchasing program. 
        /// If this was done with a Loyalty Rewards Card, the points balance would be $109.00.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <param name="giftCard"></param>
        /// <param name="purchaseAmount"></param>
        /// <returns></returns>
        protected ExecuteGiftCardRewardResult ExecuteGiftCardReward(MerchantAccountType merchantAccountType, HeartlandConnectionProperties connectionProperties, IGiftCard giftCard, decimal purchaseAmount)
        {
            void prepareAction(PosRequestVer10Transaction transaction)
            {
                transaction.ItemElementName = ItemChoiceType1.GiftCardReward;
                transaction.Item = new PosGiftCardRewardReqType
                {
                    Block1 = new GiftCardRewardReqBlock1Type
                    {
                        Amt = (int)Math.Floor(purchaseAmount),
                        CardData = CreateCardData(giftCard),
                        Currency = currencyType.USD,
                        CurrencySpecified = true
                    }
                };
            }

            ExecuteGiftCardRewardResult result = null;

            void responseAction(PosResponse response)
            {
                var rsp = (PosGiftCardRewardRspType)response.Ver10.Transaction.Item;
                CheckForBadResponseCode(rsp.RspCode, rsp.RspText);

                result = new ExecuteGiftCardRewardResult
                {
                    AuthorizationCode = rsp.AuthCode,
                    Balance = rsp.BalanceAmtSpecified ? (decimal?)rsp.BalanceAmt : null,
                    GatewayTransactionId = response.Ver10.Header.GatewayTxnId.ToString(),
                    Notes = rsp.Notes,
                    PointsBalance = rsp.PointsBalanceAmtSpecified ? (decimal?)rsp.PointsBalanceAmt : null,
                    Rewards = rsp.Rewards
                };
            }

            MakeRequest(merchantAccountType, connectionProperties, prepareAction, ItemChoiceType2.GiftCardReward, responseAction);
            return result;
        }

        /// <summary>
        /// This transaction is used to simultaneously process a debit against the gift card and 
        /// perform an awards transaction.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <param name="giftCard"></param>
        /// <param name="saleAmount"></param>
        /// <param name="usePointsCurrency"></param>
        /// <returns></returns>
        protected ExecuteGiftCardSaleResult ExecuteGiftCardSale(MerchantAccountType merchantAccountType, HeartlandConnectionProperties connectionProperties, IGiftCard giftCard, decimal saleAmount, bool usePointsCurrency = false)
        {
            void prepareAction(PosRequestVer10Transaction transaction)
            {
                transaction.ItemElementName = ItemChoiceType1.GiftCardSale;
                transaction.Item = new PosGiftCardSaleReqType
                {
                    Block1 = new GiftCardSaleReqBlock1Type
                    {
                        Amt = saleAmount,
                        CardData = CreateCardData(giftCard),
                        Currency = usePointsCurrency ? currencyType.POINTS : currencyType.USD,
                        CurrencySpecified = true,
                        GratuityAmtInfoSpecified = false, // if true, the next two properties must be set and we'd have to have the amounts coming from the UI
                        TaxAmtInfoSpecified = false
                    }
                };
            }

            ExecuteGiftCardSaleResult result = null;

            void responseAction(PosResponse response)
            {
                var rsp = (PosGiftCardSaleRspType)response.Ver10.Transaction.Item;
                // A partial approval (13) is kept as a success here and goes on to build a result.
                // Every other non-zero code throws through CheckForBadResponseCode.
                if ((rsp.RspCode != 0) // 0: Success
                    && (rsp.RspCode != 13)) // 13: Partial approval
                {
                    CheckForBadResponseCode(rsp.RspCode, rsp.RspText);
                }
                result = new ExecuteGiftCardSaleResult
                {
                    AuthorizationCode = rsp.AuthCode,
                    AuthorizedAmount = saleAmount - rsp.SplitTenderBalanceDueAmt,
                    Balance = rsp.BalanceAmtSpecified ? (decimal?)rsp.BalanceAmt : null,
                    GatewayTransactionId = response.Ver10.Header.GatewayTxnId.ToString()
                };
            }

            MakeRequest(merchantAccountType, connectionProperties, prepareAction, ItemChoiceType2.GiftCardSale, responseAction);
            return result;
        }

        /// <summary>
        /// This transaction is used to reverse a recent transaction.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <param name="gatewayTransactionId"></param>
        protected void ExecuteGiftCardVoid(MerchantAccountType merchantAccountType, HeartlandConnectionProperties connectionProperties, int gatewayTransactionId)
        {
            void prepareAction(PosRequestVer10Transaction transaction)
            {
                transaction.ItemElementName = ItemChoiceType1.GiftCardVoid;
                transaction.Item = new PosGiftCardVoidReqType
                {
                    Block1 = new GiftCardVoidReqBlock1Type
                    {
                        GatewayTxnId = gatewayTransactionId
                    }
                };
            }

            void responseAction(PosResponse response)
            {
                var rsp = (PosGiftCardVoidRspType)response.Ver10.Transaction.Item;
                CheckForBadResponseCode(rsp.RspCode, rsp.RspText);
            }

            MakeRequest(merchantAccountType, connectionProperties, prepareAction, ItemChoiceType2.GiftCardVoid, responseAction);
        }

        /// <summary>
        /// Gets a descriptive string for a given gift card error code.
        /// </summary>
        /// <param name="responseCode"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">Thrown if responseCode is 0. (There is no error message for success.)</exception>
        protected string GetErrorMessage(int responseCode)
        {
            switch (responseCode)
            {
                // Callers must filter out success first; CheckForBadResponseCode returns early on
                // 0, so it never reaches this case.
                case 0:
                    throw new InvalidOperationException();
                case 1:
                    return ErrorMessages.SystemError;
                case 2:
                    return ErrorMessages.SystemUnavailable;
                case 3:
                    return ErrorMessages.InvalidCard;
                case 4:
                    return ErrorMessages.DeactivatedCard;
                case 5:
                    return ErrorMessages.InsufficientFunds;
                case 6:
                    return ErrorMessages.CardAlreadyActive;
                case 7:
                    return ErrorMessages.DuplicateTransaction;
                case 8:
                    return ErrorMessages.InactiveCard;
                case 9:
                    return ErrorMessages.InvalidAmount;
                case 10:
                    return ErrorMessages.CannotVoid;
                case 11:
                    return ErrorMessages.HeartlandUnknownError;
                case 12:
                    return ErrorMessages.DoNotHonor;
                // Any code not listed here, including 13 and negative codes, gets the generic
                // message instead of an exception.
                default:
                    return ErrorMessages.UnknownError;
            }
        }

        /// <summary>
        /// This transaction is used to query the number of points 
        /// that are available on a specific gift card and 
        /// if currency is present on the card, then the currency amount.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <param name="giftCard"></param>
        /// <returns></returns>
        protected GetGiftCardBalanceResult GetGiftCardBalance(MerchantAccountType merchantAccountType, HeartlandConnectionProperties connectionProperties, IGiftCard giftCard)
        {
            void prepareAction(PosRequestVer10Transaction transaction)
            {
                transaction.ItemElementName = ItemChoiceType1.GiftCardBalance;
                transaction.Item = new PosGiftCardBalanceReqType
                {
                    Block1 = new GiftCardBalanceReqBlock1Type
                    {
                        CardData = CreateCardData(giftCard)
                    }
                };
            }

            GetGiftCardBalanceResult result = null;

            void responseAction(PosResponse response)
            {
                var rsp = (PosGiftCardBalanceRspType)response.Ver10.Transaction.Item;
                CheckForBadResponseCode(rsp.RspCode, rsp.RspText);
                result = new GetGiftCardBalanceResult
                {
                    Balance = rsp.BalanceAmtSpecified ? (decimal?)rsp.BalanceAmt : null,
                    PointBalance = rsp.PointsBalanceAmtSpecified ? (decimal?)rsp.PointsBalanceAmt : null
                };
            }

            MakeRequest(merchantAccountType, connectionProperties, prepareAction, ItemChoiceType2.GiftCardBalance, responseAction);
            return result;
        }

        /// <summary>
        /// This method is used to handle response codes other than 0.
        /// </summary>
        /// <param name="posResponse"></param>
        protected void HandleBadGatewayTransactionResponseCode(PosResponse posResponse)
        {
            // Reads the header-level gateway code, not the code inside the transaction.
            // MakeRequest calls this only when that code is non-zero, and every branch throws.
            switch (posResponse.Ver10.Header.GatewayRspCode)
            {
                case 1:
                    throw CreateException("System error—transaction unsuccessful because of an internal system error. Retry transaction. If the error persists, contact Heartland support.");
                case 2:
                    throw CreateException("System unavailable—gift card system is temporarily unavailable. Retry transaction.");
                case 3:
                    throw CreateException("Invalid card—transaction unsuccessful because the card is not a valid gift card.");
                case 4:
                    throw CreateException("Deactivated card—transaction unsuccessful because the gift card is deactivated.");
                case 5:
                    throw CreateException("Insufficient funds—GiftCardSale transaction unsuccessful because the gift card did not have a sufficient balance to complete the sale.");
                case 6:
                    throw CreateException("Card already active—GiftCardActivate transaction unsuccessful because the gift card is already active.");
                case 7:
                    throw CreateException("Duplicate transaction—transaction unsuccessful because a transaction with identical parameters was completed less than 3 minutes ago.");
                case 8:
                    throw CreateException("Inactive card—transaction unsuccessful because the gift card is not active.");
                case 9:
                    throw CreateException("Invalid amount—transaction unsuccessful because an invalid amount was specified.");
                case 10:
                    throw CreateException("Cannot void");
                case 11:
                    throw CreateException("Unknown error");
                case 12:
                    throw CreateException("Do not honor");
                // Code 13 is treated as an error at header level, even though ExecuteGiftCardSale
                // accepts it as a transaction-level code.
                case 13:
                    throw CreateException("Partial approval");
                case -21:
                    throw CreateException("Unauthorized");
                case -1:
                    throw CreateException("POS Gateway error");
                case -2:
                    throw CreateException("Authentication error");
                default:
                    var message = new System.Text.StringBuilder();
                    // With no gateway message the text is "Heartland Error: 42" for code 42.
                    // Otherwise it is the message followed by the code, as in "Bad field (42)".
                    if (string.IsNullOrEmpty(posResponse.Ver10.Header.GatewayRspMsg))
                    {
                        message.Append(string.Format("Heartland Error: {0}", posResponse.Ver10.Header.GatewayRspCode));
                    }
                    else
                    {
                        message.Append(posResponse.Ver10.Header.GatewayRspMsg);
                        message.Append(" (");
                        message.Append(posResponse.Ver10.Header.GatewayRspCode.ToString());
                        message.Append(")");
                    }
                    throw CreateException(message.ToString());
            }
        }

        /// <summary>
        /// This method:  1) creates request, 2) makes request, 3) handles exceptions, 
        /// 4) handles non-0 response codes, and 5) calls onGatewayResponseCodeZero when appropriate.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <param name="preparePosRequestTransaction"></param>
        /// <param name="expectedResponseType"></param>
        /// <param name="onGatewayResponseCodeZero"></param>
        protected void MakeRequest(MerchantAccountType merchantAccountType, HeartlandConnectionProperties connectionProperties, Action<PosRequestVer10Transaction> preparePosRequestTransaction, ItemChoiceType2 expectedResponseType, Action<PosResponse> onGatewayResponseCodeZero)
        {
            try
            {
                var request = GetPosRequest(merchantAccountType, connectionProperties);
                // A fresh transaction is created on every call so that nothing from the base
                // request template is carried over before the prepare action fills it.
                request.Ver10.Transaction = new PosRequestVer10Transaction();
                preparePosRequestTransaction(request.Ver10.Transaction);

                PosResponse response = null;

                // Communication and timeout failures raised here are caught below and rethrown as
                // CardProcessorCommunicationException. Other exceptions, including the ones this
                // class creates, pass through unchanged.
                CardProcessorCommunicationsHelper.HandleNetworkErrors(Logger, () => { response = base.MakeRequest(connectionProperties, request); });

                if (response.Ver10.Header.GatewayRspCode != 0)
                {
                    // The response code is not 0, so we most likely need to handle an error
                    HandleBadGatewayTransactionResponseCode(response);
                    // Not reached in practice, because the handler above always throws.
                    return;
                }
                // Checked only after the gateway code is zero, so that a real gateway error
                // message wins over a type mismatch.
                if (response.Ver10.Transaction.ItemElementName != expectedResponseType)
                {
                    throw CreateException("Received unexpected response from POS Gateway.");
                }

                // The response handler runs inside the try block, so any communication exception
                // it raises is wrapped in the same way.
                onGatewayResponseCodeZero(response);
            }
            catch (CommunicationException cex)
            {
                // The original exception is logged here because the rethrown one carries only its
                // message.
                Logger.LogWarning(cex, "Error processing gift transaction: " + cex.Message);
                throw new CardProcessorCommunicationException(cex.Message);
            }
            catch (TimeoutException tex)
            {
                Logger.LogWarning(tex, "Error processing gift transaction: " + tex.Message);
                throw new CardProcessorCommunicationException(tex.Message);
            }
        }

        /// <summary>
        /// Performs the steps necessary to replace an old gift card with a new one.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <param name="oldGiftCard"></param>
        /// <param name="newGiftCard"></param>
        protected void ReplaceGiftCard(MerchantAccountType merchantAccountType, HeartlandConnectionProperties connectionProperties, IGiftCard oldGiftCard, IGiftCard newGiftCard)
        {
            void prepareAction(PosRequestVer10Transaction transaction)
            {
                // Old and new card data are built separately, so each card may use track data or a
                // card number on its own.
                transaction.ItemElementName = ItemChoiceType1.GiftCardReplace;
                transaction.Item = new PosGiftCardReplaceReqType
                {
                    Block1 = new GiftCardReplaceReqBlock1Type
                    {
                        NewCardData = CreateCardData(newGiftCard),
                        OldCardData = CreateCardData(oldGiftCard)
                    }
                };
            }

            void responseAction(PosResponse response)
            {
                var rsp = (PosGiftCardReplaceRspType)response.Ver10.Transaction.Item;
                // The response holds nothing beyond its code, so a successful return is the only
                // sign that the replacement took place.
                CheckForBadResponseCode(rsp.RspCode, rsp.RspText);
            }

            MakeRequest(merchantAccountType, connectionProperties, prepareAction, ItemChoiceType2.GiftCardReplace, responseAction);
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
