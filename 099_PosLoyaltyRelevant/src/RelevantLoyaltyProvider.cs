/*
 * Links a POS order to a Relevant loyalty account. A scanned code is classified through the proxy,
 * then either assigned as the customer's user code or redeemed as a reward that becomes a POS
 * discount. State lives on the order as additional data: the user code, a JSON map from reward
 * code to order-discount id, and the transaction id from the first redemption, which later
 * redemptions and voids must reuse. Closing an order uploads the check to earn rewards only when a
 * user code is set and no Relevant reward is applied. Public methods route errors through
 * HandleException, so LoyaltyException reaches callers and other errors are logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Syrator.Credit;
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Interfaces;
using Pos.Loyalty.Core;
using Pos.Loyalty.Relevant.Entity;
using Pos.Loyalty.Relevant.Request;
using Pos.Loyalty.Relevant.Response;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Exceptions;

namespace Pos.Loyalty.Relevant
{
    public class RelevantLoyaltyProvider : IExternalLoyaltyProvider
    {
        /// <summary>
        /// Concrete client interface taken from the constructor arguments; used to apply discounts
        /// and assign customers.
        /// </summary>
        private readonly ClientInterface _clientInterface;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger<RelevantLoyaltyProvider> _logger;
        /// <summary>
        /// Configured POS discount id, copied from settings in SetRelevantLoyaltyProxy. It is the
        /// discount applied for rewards, and it is also how Relevant rewards are recognized among
        /// an order's active discounts.
        /// </summary>
        private int _relevantDiscountId;
        /// <summary>
        /// Built once in the constructor; every call to the loyalty service goes through it.
        /// </summary>
        private IRelevantLoyaltyProxy _relevantLoyaltyProxy;

        private RelevantSettings _relevantSettings;

        public bool CanCancelGetCustomerInformation => false;

        public bool IsSameAsGiftCardProvider => false;

        public bool ModifyRedemptionsWhenOrderModified => false;

        public ExternalLoyaltyProviderOptions Options => throw new NotImplementedException();

        public bool SupportsEnterLoyaltyCodeCommand => true;

        /// <summary>
        /// The order of steps matters: settings must be loaded before SetRelevantLoyaltyProxy,
        /// which reads the discount id, base URL and API key from them.
        /// </summary>
        public RelevantLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            Guard.ArgumentNotNull(loyaltyConstructorArguments, nameof(loyaltyConstructorArguments));

            _loggerFactory = Guard.ArgumentNotNull(loyaltyConstructorArguments.LoggerFactory, "LoggerFactory");

            Guard.ArgumentNotNull(loyaltyConstructorArguments.ClientInterface, "ClientInterface");
            // The guard checks the original argument; the `as` cast yields null when the object is
            // of another type.
            _clientInterface = loyaltyConstructorArguments.ClientInterface as ClientInterface;

            _logger = loyaltyConstructorArguments.LoggerFactory.CreateLogger<RelevantLoyaltyProvider>();

            IIntegrationSettingsFactory integrationSettingsFactory =
                Guard.ArgumentNotNull(loyaltyConstructorArguments.IntegrationSettingsFactory,
                    "IntegrationSettingsFactory");
            _relevantSettings = integrationSettingsFactory.GetLoyaltySettings<RelevantSettings>(_clientInterface);

            SetRelevantLoyaltyProxy();
        }

        public void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order)
        {
        }

        /// <summary>
        /// Applies the configured discount for the absolute amount, so a reward of -3.00 becomes a
        /// 3.00 discount, and returns the new order-discount id. Client errors are wrapped in
        /// LoyaltyException so that HandleException rethrows them instead of only logging them.
        /// </summary>
        private int ApplyDiscountToOrder(Order order, decimal discount, IdList idList)
        {
            int discountId = 0;
            try
            {
                discountId = _clientInterface.ApplyDiscount(order.Id, _relevantDiscountId, Math.Abs(discount), 0, idList,
                    string.Empty, Guid.Empty, -1, 0, 0, DiscountSource.LoyaltyAward, string.Empty);
            }
            catch (ClientException exception)
            {
                throw new LoyaltyException(exception);
            }

            return discountId;
        }

        public bool CanCloseOrder(Order order)
        {
            return true;
        }

        /// <summary>
        /// Removes both the reward-code map and the user code but leaves the transaction id.
        /// </summary>
        private void ClearCustomerCodeSetWithRewardCode(Order order)
        {
            order.ClearAdditionalDataValue("RelevantRewardCode");
            order.ClearAdditionalDataValue("RelevantUserCode");
        }

        /// <summary>
        /// Uploads the closed check so the customer can earn. It exits quietly when a Relevant
        /// discount or a recorded reward code is on the order, or when no customer is assigned.
        /// </summary>
        public void CloseOrder(Order order)
        {
            try
            {
                Guard.ArgumentNotNull(order, "order");

                List<OrderDiscount> appliedRelevanRewardDiscounts = GetAppliedRelevantRewardDiscounts(order);
                if (appliedRelevanRewardDiscounts.Count > 0) return; // can not earn reward if reward discount applied

                Dictionary<string, int> appliedRewardCodes = GetAppliedRewardCodes(order);
                if (appliedRewardCodes.Count > 0) return; // can not earn reward if reward discount applied

                string userCode = string.Empty;
                // An assigned customer without a non-blank user code gets a message and earns
                // nothing.
                if (order.CustomerAssigned)
                {
                    userCode = order.GetAdditionalDataValue("RelevantUserCode");
                    if (string.IsNullOrEmpty(userCode) || userCode.Trim().Length == 0)
                    {
                        PosClientMessageBox.Show(
                            Properties.Resources.RelevantInvalidUserCode);
                        return;
                    }
                }
                else
                {
                    return;
                }

                RelevantCheck relevantCheck = CreateRelevantCheckFromOrder(order, "usercode");
                EarnRewardRequest earnRewardRequest = new EarnRewardRequest
                {
                    Check = relevantCheck,
                    UserCode = userCode
                };
                EarnRewardResponse earnRewardResponse = null;
                // Any proxy failure is reported to the cashier here and does not reach
                // HandleException.
                try
                {
                    earnRewardResponse = _relevantLoyaltyProxy.EarnReward(earnRewardRequest);
                }
                catch
                {
                    PosClientMessageBox.Show(Properties.Resources.ErrorContactingLoyaltyService);
                    return;
                }

                // Success needs both ResponseCode 0 and Confirm 1; any other pair shows the
                // communication error.
                if (earnRewardResponse.ResponseCode == 0 && earnRewardResponse.Confirm == 1)
                {
                    // earned reward successfully
                }
                else
                {
                    PosClientMessageBox.Show(Properties.Resources.ErrorContactingLoyaltyService);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// Builds the check sent for earning, redeeming and voiding; callers pass "usercode" or
        /// "rewardcode" as the code type. Only items that are not deleted, cleared or voided are
        /// listed.
        /// </summary>
        private RelevantCheck CreateRelevantCheckFromOrder(Order order, string codeType)
        {
            List<RelevantItem> relevantItems = new List<RelevantItem>();
            foreach (OrderItem item in order.Entries.Items.Where(item => !item.Deleted && !item.Cleared && !item.Voided))
            {
                // The loyalty item id is the catalog item's PLU when it parses as an integer, e.g.
                // PLU "1234" gives 1234; a PLU such as "A12" falls back to the POS item id.
                if (!Int32.TryParse(PosWindowsClient.ClientInterface.Items.GetById(item.ItemId).Plu, out int itemIdLoyalty))
                {
                    itemIdLoyalty = item.ItemId;
                }

                RelevantItem relevantItem = new RelevantItem
                {
                    ItemId = itemIdLoyalty,
                    UnitPrice = item.Price,
                    TotalPrice = item.Price * item.Quantity,
                    Quantity = item.Quantity
                };

                relevantItems.Add(relevantItem);
            }

            return new RelevantCheck
            {
                CheckId = order.Id,
                CodeType = codeType,
                Total = order.Total,
                Subtotal = order.SubTotal,
                OrderName = order.Name,
                Tax = order.Tax,
                Items = relevantItems
            };
        }

        /// <summary>
        /// Returns active discounts whose DiscountId equals the configured id; an order with no
        /// active discount list yields an empty list.
        /// </summary>
        private List<OrderDiscount> GetAppliedRelevantRewardDiscounts(Order order)
        {
            IEnumerable<OrderDiscount> discounts = order.GetActiveDiscounts();
            if (discounts != null)
            {
                return discounts.ToList().FindAll(i => i.DiscountId == _relevantDiscountId);
            }

            return new List<OrderDiscount>();
        }

        /// <summary>
        /// Reads the reward-code map stored as JSON, e.g. {"ABC123":17} maps code ABC123 to
        /// order-discount id 17. A missing or blank value, or JSON that deserializes to null, gives
        /// an empty map; malformed JSON throws from the deserializer.
        /// </summary>
        private Dictionary<string, int> GetAppliedRewardCodes(Order order)
        {
            Dictionary<string, int> appliedRewardCodes = new Dictionary<string, int>();
            string rewardCodesString = order.GetAdditionalDataValue("RelevantRewardCode");
            if (!string.IsNullOrEmpty(rewardCodesString) && rewardCodesString.Trim().Length > 0)
            {
                appliedRewardCodes =
                    JsonConvert.DeserializeObject<Dictionary<string, int>>(rewardCodesString); // retrieve from dictionary
            }

            return appliedRewardCodes ?? new Dictionary<string, int>();
        }

        private string GetCurrentTransactionId(Order order)
        {
            return order.GetAdditionalDataValue("RelevantTransactionId");
        }

        /// <summary>
        /// Falls back to 5, which LookupCustomer treats as a communication error, when the proxy
        /// returns no response.
        /// </summary>
        private int GetLoyaltyCodeType(string loyaltyCode)
        {
            int loyaltyCodeType = 5;
            CodeTypeResponse codeTypeResponse = _relevantLoyaltyProxy.GetCodeType(loyaltyCode);
            return codeTypeResponse?.CodeType ?? loyaltyCodeType;
        }

        /// <summary>
        /// The label is the masked customer account number; a failure other than LoyaltyException
        /// is logged and gives an empty label.
        /// </summary>
        public string GetOrderLabel(Order order)
        {
            try
            {
                return CardHelper.MaskGiftCardNumber(order.CustomerAccountNumber);
            }
            catch (Exception exception)
            {
                HandleException(exception);
                return string.Empty;
            }
        }

        public PrintJob GetReceiptSummary(Order order)
        {
            return new PrintJob();
        }

        /// <summary>
        /// A LoyaltyException is logged and rethrown to the caller. Every other exception is only
        /// logged, so the calling method falls through to its own fallback value.
        /// </summary>
        private void HandleException(Exception exception)
        {
            if (exception is LoyaltyException)
            {
                LogError(exception);
                throw exception;
            }

            LogError(exception);
        }

        /// <summary>
        /// LogError is called only from HandleException, so callingMethod is filled with
        /// "HandleException" and not with the public method that failed.
        /// </summary>
        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, $"Relavant loyalty error in {callingMethod}");
        }

        /// <summary>
        /// Always reports success without touching the order; the overload below does the real
        /// lookup.
        /// </summary>
        public bool LookupCustomer(Order order)
        {
            return true;
        }

        /// <summary>
        /// Routes on the code type from the service: 4 redeems the code as a reward, 1 assigns it
        /// as the user code, 5 shows the communication error, and anything else is rejected as not
        /// a valid code. Returns true only after the redeem or assign path finishes.
        /// </summary>
        public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true)
        {
            try
            {
                int loyaltyCodeType = GetLoyaltyCodeType(accountInfo.AccountNumber);
                switch (loyaltyCodeType)
                {
                    case 4:
                        RedeemRewards(order, accountInfo);
                        break;
                    case 1:
                        SetCustomerCode(order, accountInfo.AccountNumber);
                        break;
                    case 5:
                        PosClientMessageBox.Show(Properties.Resources
                            .ExternalLoyaltyProviderCommunicationError);
                        return false;
                    default:
                        PosClientMessageBox.Show(
                            Properties.Resources.NotValidRelevantCode);
                        return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                HandleException(exception);
                return false;
            }
        }

        public bool ModifyOrder(Order order)
        {
            return true;
        }

        /// <summary>
        /// Wraps the raw account data in LoyaltyAccountInfo and runs the lookup with the default
        /// message flag.
        /// </summary>
        public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage = true)
        {
            try
            {
                LoyaltyAccountInfo loyaltyAccount = LoyaltyAccountInfo.FromAccountNumber(accountData);
                return LookupCustomer(order, loyaltyAccount);
            }
            catch (Exception exception)
            {
                HandleException(exception);
                return false;
            }
        }

        /// <summary>
        /// Maps each order-discount id back to a reward code through the stored map, taking the
        /// first code whose value matches. With map {"A":7,"B":9} and ids [9, 11] the result is
        /// ["B"]; 11 has no code and is skipped. Null or empty ids give an empty list without
        /// reading the map.
        /// </summary>
        private List<string> PopulateAppliedRewardDiscountsToVoid(Order order,
            IEnumerable<int> orderDiscountIds)
        {
            List<string> rewardCodesToVoid = new List<string>();
            if (orderDiscountIds != null && orderDiscountIds.Count() > 0)
            {
                Dictionary<string, int> appliedRewardCodes = GetAppliedRewardCodes(order);
                foreach (int orderDiscountId in orderDiscountIds)
                    foreach (KeyValuePair<string, int> entry in appliedRewardCodes)
                        if (entry.Value == orderDiscountId)
                        {
                            rewardCodesToVoid.Add(entry.Key);
                            break;
                        }
            }

            return rewardCodesToVoid;
        }

        /// <summary>
        /// Redeems a reward code against the current check, turns the returned amount into POS
        /// discounts and records each code's discount id in the order's reward map.
        /// </summary>
        private void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo)
        {
            Guard.ArgumentNotNull(order, "order");

            string rewardCode = accountInfo.AccountNumber;

            RelevantCheck relevantCheck = CreateRelevantCheckFromOrder(order, "rewardcode");
            string relevantTransactionId = GetCurrentTransactionId(order);
            RedeemRewardResponse redeemRewardResponse = null;
            // The first redemption on an order sends request type "0" with no transaction id and
            // stores the id the service returns. Later redemptions must send that stored id, which
            // is parsed first.
            if (string.IsNullOrEmpty(relevantTransactionId))
            {
                redeemRewardResponse = _relevantLoyaltyProxy.RedeemRewardCode(relevantCheck, rewardCode, "0");
                if (redeemRewardResponse.ResponseCode == 0)
                {
                    SetAdditionalDataValueTransactionId(order, redeemRewardResponse.TransactionId.ToString());
                }
                else
                {
                    // A non-zero ResponseCode throws with the service's cashier message, so no
                    // discount is applied and the lookup caller receives the exception.
                    throw new LoyaltyException(redeemRewardResponse.PosMessage);
                }
            }
            else
            {
                int transactionId = VerifyTransactionId(order, relevantTransactionId);
                redeemRewardResponse =
                    _relevantLoyaltyProxy.RedeemRewardCode(relevantCheck, rewardCode, "0",
                        transactionId);
                if (redeemRewardResponse.ResponseCode != 0)
                {
                    throw new LoyaltyException(redeemRewardResponse.PosMessage);
                }
            }

            // Item-level rewards: each discount item is matched to the first active order item
            // whose PLU parses to its id, and gets its own discount. A PLU that fails to parse
            // falls back to the POS item id, as in the check.
            if (redeemRewardResponse.DiscountItems != null) // discounts are in discount items
            {
                // Reused for each discount item and cleared after it, so each discount covers
                // exactly one order item.
                IdList idsToDiscount = new IdList();
                foreach (DiscountItem discountItem in redeemRewardResponse.DiscountItems)
                {
                    IEnumerable<IOrderItem> orderItems = order.GetActiveOrderItems();
                    if (orderItems != null)
                    {
                        foreach (IOrderItem orderItem in orderItems)
                        {
                            OrderItem oItem = (OrderItem) orderItem;
                            if (!Int32.TryParse(PosWindowsClient.ClientInterface.Items.GetById(oItem.ItemId).Plu, out int itemIdLoyalty))
                            {
                                itemIdLoyalty = oItem.ItemId;
                            }
                            if (itemIdLoyalty == discountItem.ItemId)
                            {
                                decimal totalAmount = discountItem.Price.GetValueOrDefault();
                                idsToDiscount.Add(oItem.Id);
                                int discountId = ApplyDiscountToOrder(order, totalAmount, idsToDiscount);
                                // The map is keyed by reward code, so when one code yields several
                                // item discounts only the last discount id stays recorded.
                                SetAdditionalDataValueRewardCode(order, rewardCode,
                                    discountId); // set applied reward code in order
                                break;
                            }
                        }
                    }

                    idsToDiscount.Clear();
                }
            }
            else // discount is normal, discount is in "discount" field
            {
                // A null Discount gives an order-level discount of 0.
                decimal totalAmount = redeemRewardResponse.Discount.GetValueOrDefault();
                // An empty id list gives a discount with no item ids.
                int discountId = ApplyDiscountToOrder(order, totalAmount, new IdList());
                SetAdditionalDataValueRewardCode(order, rewardCode,
                    discountId); // set applied reward code in order
            }

            // Makes the reward code the user code only if none is set yet; otherwise the existing
            // user code is kept.
            SetCustomerCode(order, rewardCode);
        }

        /// <summary>
        /// Voids every Relevant reward on the order before dropping the user code. The transaction
        /// id is kept.
        /// </summary>
        public void RemoveCustomerFromOrder(Order order)
        {
            try
            {
                // If the order has no active discount list, nothing is voided and the user code
                // stays. A LoyaltyException from VoidRewards is rethrown here as well, so the user
                // code is not cleared in that case.
                IEnumerable<OrderDiscount> discounts = order.GetActiveDiscounts();
                if (discounts != null)
                {
                    // Collects the order-discount ids, not the configured discount id, of every
                    // Relevant discount; VoidRewards maps them back to reward codes.
                    IdList orderDiscountIds = discounts.ToList().FindAll(i => i.DiscountId == _relevantDiscountId).ToIdList(i => i.Id);
                    VoidRewards(order, orderDiscountIds);
                    order.ClearAdditionalDataValue("RelevantUserCode"); //clear with or without relevant reward code
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// Returns whether the code was in the map. When removed, the map is written back to the
        /// order.
        /// </summary>
        private bool RemoveVoidedRewardCode(Order order, string rewardCode)
        {
            // A blank code returns false without reading the map.
            if (string.IsNullOrEmpty(rewardCode) || rewardCode.Trim().Length == 0) return false;
            Dictionary<string, int> appliedRewards = GetAppliedRewardCodes(order);
            if (!appliedRewards.Remove(rewardCode)) return false;
            order.SetAdditionalDataValue("RelevantRewardCode", JsonConvert.SerializeObject(appliedRewards));
            return true;
        }

        public void ReopenOrder(Order order)
        {
        }

        /// <summary>
        /// Inserts or replaces the code's order-discount id in the JSON map. Ids below 1 and empty
        /// codes are ignored, so a discount id of 0 leaves the map unchanged.
        /// </summary>
        private void SetAdditionalDataValueRewardCode(Order order, string rewardCode, int orderDiscountId)
        {
            if (orderDiscountId < 1 || string.IsNullOrEmpty(rewardCode)) return;

            Dictionary<string, int> appliedRewardCodes = GetAppliedRewardCodes(order);
            if (appliedRewardCodes.ContainsKey(rewardCode))
            {
                appliedRewardCodes[rewardCode] = orderDiscountId;
            }
            else
            {
                appliedRewardCodes.Add(rewardCode, orderDiscountId);
            }

            string rewardCodesJSon = JsonConvert.SerializeObject(appliedRewardCodes);
            order.SetAdditionalDataValue("RelevantRewardCode", rewardCodesJSon);
        }

        /// <summary>
        /// Stored as text; VerifyTransactionId parses it back when the next redemption or void
        /// needs it.
        /// </summary>
        private void SetAdditionalDataValueTransactionId(Order order, string transactionId)
        {
            order.SetAdditionalDataValue("RelevantTransactionId", transactionId); //saved transactionid for voiding reward
        }

        /// <summary>
        /// The first code stored wins, and once a user code is present later calls do nothing. On
        /// success the customer is assigned on the POS side and the order is flagged as having a
        /// customer. Assignment errors are rethrown as LoyaltyException with the original message.
        /// </summary>
        private void SetCustomerCode(Order order, string code)
        {
            if (string.IsNullOrEmpty(order.GetAdditionalDataValue("RelevantUserCode"))) //do it once
            {
                order.SetAdditionalDataValue("RelevantUserCode", code);
                try
                {
                    _clientInterface.AssignCustomer(order.Id, code);
                }
                catch (Exception exception)
                {
                    throw new LoyaltyException(exception.Message);
                }

                order.CustomerAssigned = true;
            }
        }

        /// <summary>
        /// Copies the configured discount id, then wires the connection properties, REST client
        /// factory, request factory and a logger into a new proxy.
        /// </summary>
        private void SetRelevantLoyaltyProxy()
        {
            _relevantDiscountId = _relevantSettings.DiscountId;
            RelevantLoyaltyConnectionProperties connectionProperties =
                new RelevantLoyaltyConnectionProperties(_relevantSettings);
            RelevantLoyaltyRestClientFactory restClientFactory =
                new RelevantLoyaltyRestClientFactory(connectionProperties);
            RelevantRestRequestFactory restRequestFactory = new RelevantRestRequestFactory();
            _relevantLoyaltyProxy = new RelevantLoyaltyProxy(connectionProperties, restClientFactory, restRequestFactory,
                _loggerFactory.CreateLogger<RelevantLoyaltyProxy>());
        }

        /// <summary>
        /// Parses the stored transaction id: "42" returns 42, while null, empty or non-numeric text
        /// such as "abc" throws LoyaltyException with the id in the message.
        /// </summary>
        private int VerifyTransactionId(Order order, string relevantTransactionId)
        {
            int transactionId = 0;
            if (Int32.TryParse(relevantTransactionId, out transactionId))
            {
                return transactionId;
            }
            else
            {
                throw new LoyaltyException(String.Format(Properties.Resources.RelevantInvalidTransactionId,
                    relevantTransactionId));
            }
        }

        public void VoidActivateCard(IGiftCard card, Order order)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reverses the rewards behind the given order-discount ids. It builds the current check
        /// once and sends request type "1" with the stored transaction id for each matched code. A
        /// rejected reversal shows a message and keeps the code in the map; an accepted one removes
        /// it. With no matching codes nothing is sent, and a missing transaction id throws and is
        /// rethrown by HandleException.
        /// </summary>
        public void VoidRewards(Order order, IEnumerable<int> orderDiscountIds)
        {
            try
            {
                List<string> rewardCodesToVoid = PopulateAppliedRewardDiscountsToVoid(order, orderDiscountIds);
                if (rewardCodesToVoid != null && rewardCodesToVoid.Count > 0)
                {
                    string relevantTransactionId = GetCurrentTransactionId(order);
                    int transactionId = VerifyTransactionId(order, relevantTransactionId);
                    RelevantCheck relevantCheck = CreateRelevantCheckFromOrder(order, "rewardcode");
                    foreach (string aRewardCode in rewardCodesToVoid)
                    {
                        RedeemRewardResponse redeemRewardResponse =
                            _relevantLoyaltyProxy.RedeemRewardCode(relevantCheck, aRewardCode, "1",
                                transactionId);
                        if (redeemRewardResponse.ResponseCode != 0)
                        {
                            PosClientMessageBox.Show(Properties.Resources.ReverseRelevantReward);
                        }
                        else
                        {
                            RemoveVoidedRewardCode(order, aRewardCode);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }
    }
}
