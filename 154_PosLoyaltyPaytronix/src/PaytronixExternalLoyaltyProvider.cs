/*
 * Connects the point-of-sale loyalty interfaces to a remote loyalty processor. Each call to the
 * processor builds a request with header and card information, sends it through the processor's
 * Process call inside a wait dialog, and checks the response with CheckResult. LoadMap loads a
 * wallet map once and caches it in _wallets. That map drives points earned at close, the turning
 * of rewards into item-level discounts, voids, and receipt number formats. Customer lookup, token
 * and gift card work go to handler objects that the main constructor builds or that the test
 * constructor receives. Communication failures appear as a prefixed message box, and other
 * exceptions go to HandleException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Syrator.Credit;
using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Messages.Guest;
using Syrator.Gift.Paytronix.Structures;
using Syrator.Integration.Settings;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Hardware.Devices;
using Pos.Loyalty.Core;
using Pos.Loyalty.Core.Models;
using Pos.Loyalty.Paytronix.Handlers;
using Pos.Loyalty.Paytronix.Handlers.Accounts;
using Pos.Loyalty.Paytronix.Handlers.Customer;
using Pos.Loyalty.Paytronix.Handlers.GiftCard;
using Pos.Loyalty.Paytronix.Handlers.Redeem;
using Pos.Loyalty.Paytronix.Logger;
using Pos.Loyalty.Paytronix.Messages;
using Pos.Loyalty.Paytronix.Properties;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;

namespace Pos.Loyalty.Paytronix
{
    /// <summary>
    /// One instance serves all four loyalty interfaces. The wallet map cache lives in instance
    /// fields, so each provider instance loads the map from the processor at most once after a
    /// successful load.
    /// </summary>
    public class PaytronixExternalLoyaltyProvider : IExternalLoyaltyProvider, IGiftCardLoyalty, IRewardsRedeemableLoyalty, IAppleVASLoyaltyProvider
    {
        /// <summary>
        /// Put in front of CardProcessorCommunicationException messages before they are shown. The
        /// trailing newline puts the processor's own message on its own line.
        /// </summary>
        private const string ErrorPrefix = "Paytronix is currently unavailable:\n";
        /// <summary>
        /// Fixed in the constructor from the configured gift provider name. Nothing in this class
        /// changes it afterwards.
        /// </summary>
        private readonly bool _isSameAsGiftCardProvider;
        private readonly ClientInterface _clientInterface;
        private readonly PaytronixLoyaltyConnectionProperties _connectionProperties;
        private readonly IPaytronixLogger _logger;
        /// <summary>
        /// LoadMap sets this to true only after it has stored _wallets. Later LoadMap calls then
        /// return true at once and make no request.
        /// </summary>
        private bool _mapLoaded;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private readonly ILoyaltyPaytronix _paytronixProcessor;
        private PaytronixSettings _paytronixSettings;
        /// <summary>
        /// Stays null until LoadMap succeeds. GetAccrualsByWallet, GetWalletScale, RedeemRewards
        /// and VoidRewards read it directly, so their callers run LoadMap first where the map is
        /// needed.
        /// </summary>
        private List<wallet> _wallets;
        /// <summary>
        /// LoadMap and VoidAddRedeem show their wait dialog through this wrapper instead of the
        /// static WindowController. The test constructor can therefore supply a substitute for
        /// those two paths.
        /// </summary>
        private IWindowControllerWrapper _windowControllerWrapper;
        private IPaytronixExternalLoyaltyGuestAccounts _paytronixExternalLoyaltyGuestAccounts;
        private IPaytronixExternalLoyaltyTransactionAccounts _paytronixExternalLoyaltyTransactionAccounts;
        private IPaytronixExternalLoyaltyTransactionRedeem _paytronixExternalLoyaltyTransactionRedeem;
        private IPaytronixLoyaltyCaller _paytronixLoyaltyCaller;
        private IPaytronixLoyaltyWindowController _paytronixLoyaltyWindowController;
        private IPaytronixLoyaltyMessageBox _paytronixLoyaltyMessageBox;
        private IPaytronixExternalLoyaltyGiftCard _paytronixExternalLoyaltyGiftCard;
        private IPaytronixExternalLoyaltyTransactionCustomer _paytronixExternalLoyaltyTransactionCustomer;

        public bool CanCancelGetCustomerInformation => false;
        /// <summary>
        /// Goes through the virtual GetCurrentEmployeeId on every read, so a subclass can supply
        /// the employee id used in request headers.
        /// </summary>
        private int CurrentEmployeeId => GetCurrentEmployeeId();
        private int CurrentTerminalId => _clientInterface.CurrentTerminalId;
        public bool IsSameAsGiftCardProvider => _isSameAsGiftCardProvider;

        /// <summary>
        /// The same ClientInterface instance is used as the location settings source. Item, item
        /// group and discount lookups and the receipt printing options all come from it.
        /// </summary>
        private LocationSettings LocationSettings => _clientInterface;

        public bool ModifyRedemptionsWhenOrderModified => false;

        /// <summary>
        /// Returns a new default options object on every read. Changes made to a returned instance
        /// are not kept.
        /// </summary>
        public ExternalLoyaltyProviderOptions Options => new ExternalLoyaltyProviderOptions();

        public bool SupportsEnterLoyaltyCodeCommand => false;


        public PaytronixExternalLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments)
        {
            // Both the argument object and its ClientInterface are checked before use. A null
            // fails here instead of causing a null dereference partway through building the
            // handlers below.
            Guard.ArgumentNotNull(loyaltyConstructorArguments, nameof(loyaltyConstructorArguments));
            Guard.ArgumentNotNull(loyaltyConstructorArguments.ClientInterface, nameof(loyaltyConstructorArguments.ClientInterface));

            // The "as" cast gives null when the supplied interface is not a ClientInterface. The
            // guard above only checked the uncast value.
            _clientInterface = loyaltyConstructorArguments.ClientInterface as ClientInterface;
            _orderingFunctionHelper = Guard.ArgumentNotNull(loyaltyConstructorArguments.OrderingFunctionHelper, nameof(loyaltyConstructorArguments.OrderingFunctionHelper));
            _logger = new PaytronixLogger(loyaltyConstructorArguments.LoggerFactory.CreateLogger<PaytronixExternalLoyaltyProvider>());
            // This single processor instance is handed to the caller and to several handlers
            // below, so every path sends requests through the same object.
            _paytronixProcessor = new Syrator.Gift.Paytronix.Paytronix(loyaltyConstructorArguments.LoggerFactory);

            var integrationSettingsFactory = Guard.ArgumentNotNull(loyaltyConstructorArguments.IntegrationSettingsFactory, nameof(loyaltyConstructorArguments.IntegrationSettingsFactory));

            var giftProviderName = integrationSettingsFactory.GetGiftProviderName(_clientInterface.Settings);
            // The comparison ignores case, so "Paytronix" or "PAYTRONIX" gives true. A null
            // provider name gives null from the conditional call, which "?? false" turns into
            // false.
            _isSameAsGiftCardProvider = giftProviderName?.Equals("paytronix", StringComparison.InvariantCultureIgnoreCase) ?? false;

            // The settings must be loaded before GetConnectionProperties on the next statement,
            // because that method reads the user name, password, merchant, store code and URL from
            // _paytronixSettings.
            _paytronixSettings = integrationSettingsFactory.GetLoyaltySettings<PaytronixSettings>(LocationSettings);

            _connectionProperties = GetConnectionProperties();
            _paytronixLoyaltyWindowController = new PaytronixLoyaltyWindowController();
            _paytronixLoyaltyMessageBox = new PaytronixLoyaltyMessageBox();

            // The caller joins the connection properties and the processor. The account, redeem
            // and customer handlers take it as a shared dependency.
            _paytronixLoyaltyCaller = new PaytronixLoyaltyCaller(_connectionProperties, _paytronixProcessor);
            _paytronixExternalLoyaltyGuestAccounts = new PaytronixExternalLoyaltyGuestAccounts(_connectionProperties, _logger, _paytronixProcessor, _paytronixLoyaltyWindowController);
            _paytronixExternalLoyaltyTransactionAccounts = new PaytronixExternalLoyaltyTransactionAccounts(_logger, _paytronixLoyaltyCaller, _paytronixLoyaltyWindowController);
            _paytronixExternalLoyaltyTransactionRedeem = new PaytronixExternalLoyaltyTransactionRedeem(_clientInterface, _logger, _paytronixLoyaltyCaller, _paytronixLoyaltyWindowController, _paytronixLoyaltyMessageBox);
            _paytronixExternalLoyaltyGiftCard = new PaytronixExternalLoyaltyGiftCard(_logger, _clientInterface, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IGiftCardService>(), PrinterHelper.Instance);
            // Built last because it takes the redeem, gift card, guest account and transaction
            // account handlers created above, as well as the shared settings and the caller.
            _paytronixExternalLoyaltyTransactionCustomer = new PaytronixExternalLoyaltyTransactionCustomer(_logger, _clientInterface, _paytronixProcessor, _paytronixLoyaltyCaller, _paytronixLoyaltyWindowController, _connectionProperties, _paytronixSettings, _paytronixExternalLoyaltyTransactionRedeem, _paytronixExternalLoyaltyGiftCard, _paytronixExternalLoyaltyGuestAccounts, _paytronixExternalLoyaltyTransactionAccounts);

            _windowControllerWrapper = new WindowControllerWrapper();
        }

        // Unit Test Constructor
        public PaytronixExternalLoyaltyProvider(
            IClientInterface clientInterface,
            IPaytronixConnectionProperties connectionProperties,
            IOrderingFunctionHelper orderingFunctionHelper,
            IPaytronixLogger logger,
            ILoyaltyPaytronix paytronixProcessor,
            IPaytronixLoyaltyWindowController windowController,
            IPaytronixLoyaltyMessageBox messageBox,
            IPaytronixLoyaltyCaller loyaltyCaller,
            IPaytronixExternalLoyaltyGuestAccounts guestAccounts,
            IPaytronixExternalLoyaltyTransactionAccounts transactionAccounts,
            IPaytronixExternalLoyaltyTransactionRedeem transactionRedeem,
            IPaytronixExternalLoyaltyGiftCard giftCard,
            IPaytronixExternalLoyaltyTransactionCustomer transactionCustomer,
            IWindowControllerWrapper windowControllerWrapper)
        {
            // The same "as" casts apply here. A mock that is not the concrete ClientInterface or
            // PaytronixLoyaltyConnectionProperties type arrives as null.
            _clientInterface = clientInterface as ClientInterface;
            _connectionProperties = connectionProperties as PaytronixLoyaltyConnectionProperties;
            _orderingFunctionHelper = orderingFunctionHelper;
            _logger = logger;
            _paytronixProcessor = paytronixProcessor;
            _paytronixLoyaltyWindowController = windowController;
            _paytronixLoyaltyMessageBox = messageBox;
            _paytronixLoyaltyCaller = loyaltyCaller;
            _paytronixExternalLoyaltyGuestAccounts = guestAccounts;
            _paytronixExternalLoyaltyTransactionAccounts = transactionAccounts;
            _paytronixExternalLoyaltyTransactionRedeem = transactionRedeem;
            _paytronixExternalLoyaltyGiftCard = giftCard;
            _paytronixExternalLoyaltyTransactionCustomer = transactionCustomer;

            _windowControllerWrapper = windowControllerWrapper;
        }

        public void ActivateAccount(LoyaltyAccountInfo accountInfo, Order order)
        {
            try
            {
                // order.Id is read without a null check. A null order throws
                // NullReferenceException, which the general catch sends to HandleException. That
                // exception is only logged there, so the call returns quietly.
                var orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);
                LogMethod(order?.Id.ToString(), nameof(ActivateAccount), orderIdNoLocation.ToString());

                // Card data is checked before any request is built, so a failed check never
                // reaches the processor. Its exception goes to the general catch.
                LoyaltyProviderHelper.ValidateCardDataAccountInfo(accountInfo);
                var activateRequest = new ActivateRequest
                {
                    cardInfo = _paytronixProcessor?.GetCardInfo(accountInfo.CardData),
                    headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "PX", CurrentEmployeeId, CurrentTerminalId, orderIdNoLocation.ToString()),
                    storeAndForward = false
                };

                // CheckResult runs inside the wait action, so a response code outside 200–299 is
                // thrown out of PerformWaitAction. That exception then goes to HandleException and
                // is rethrown as a LoyaltyException.
                WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () =>
                {
                    CheckResult(_paytronixProcessor.Process<ActivateRequest, ActivateResponse>(activateRequest, _connectionProperties, "activate", "transaction"));
                });
            }
            catch (CardProcessorCommunicationException ex)
            {
                PosClientMessageBox.Show(ErrorPrefix + ex.Message);
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }
        }

        /// <summary>
        /// Asks the processor for the card's points, rewards, stored value, name and tier, then
        /// shows them in BalanceInquiryWindow. If the operator accepts the window, it moves on to
        /// RedeemRewards for the same card number.
        /// </summary>
        private void BalanceInquiry(LoyaltyAccountInfo accountInfo, Order order)
        {
            // With no order the header carries order id 0, so the inquiry can run without an
            // order.
            var orderId = order?.Id ?? 0;
            LogMethod(order?.Id.ToString(), nameof(BalanceInquiry), orderId.ToString());

            LoyaltyProviderHelper.ValidateCardDataAccountInfo(accountInfo);

            // The wallet map is needed here because _wallets is passed to the balance window. A
            // failed load has already shown its message.
            if (!LoadMap(CurrentEmployeeId, CurrentTerminalId))
            {
                return;
            }

            var balanceInquiryRequest = new BalanceInquiryRequest
            {
                cardInfo = _paytronixProcessor?.GetCardInfo(accountInfo.CardData),
                headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "PX", CurrentEmployeeId, CurrentTerminalId, orderId.ToString())
            };

            // Declared outside the lambda so the response assigned inside PerformWaitAction can be
            // read after the wait action ends.
            BalanceInquiryResponse balanceInquiryResponse = null;

            try
            {
                WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () =>
                {
                    balanceInquiryResponse = _paytronixProcessor.Process<BalanceInquiryRequest, BalanceInquiryResponse>(balanceInquiryRequest, _connectionProperties, "identifyCustomer", "transaction");
                    CheckResult(balanceInquiryResponse);
                });
            }
            catch (CardProcessorCommunicationException ex)
            {
                PosClientMessageBox.Show(ErrorPrefix + ex.Message);
                return;
            }

            // The stored-value balance arrives as a string. A null balance becomes 0, and "12.34"
            // parses to 12.34m. A non-numeric string throws FormatException out of this private
            // method.
            var giftCardBalance = balanceInquiryResponse.svCurrentBalance == null ? decimal.Zero : decimal.Parse(balanceInquiryResponse.svCurrentBalance);

            // The last argument tells the window whether an order exists. That lets it offer
            // redemption only when there is an order to discount.
            var balanceInquiryWindow = new BalanceInquiryWindow(balanceInquiryResponse.rewardPoints, balanceInquiryResponse.balancePoints, giftCardBalance, balanceInquiryResponse.customerName, balanceInquiryResponse.tierName, _wallets, order != null);
            var result = balanceInquiryWindow.ShowDialog();

            // ShowDialog returns a nullable bool, so only an explicit true leads to redemption.
            // Both false and null end the inquiry.
            if (result.HasValue && result.Value)
            {
                RedeemRewards(order, LoyaltyAccountInfo.FromAccountNumber(accountInfo.CardData.Number));
            }
        }

        /// <summary>
        /// Never blocks closing. Loyalty work at close happens in CloseOrder.
        /// </summary>
        public bool CanCloseOrder(Order order)
        {
            LogMethod(order?.Id.ToString(), nameof(CanCloseOrder));
            return true;
        }

        /// <summary>
        /// Turns a processor response code into an exception. Codes 440 and 434 are checked first,
        /// so they raise LoyaltyAccountNotActiveException, which several callers catch separately.
        /// Any other code outside 200–299 raises LoyaltyException; for example, 404 gives the
        /// message text followed by " (404)". Codes from 200 to 299 return normally.
        /// </summary>
        internal static void CheckResult(ResponseBase response)
        {
            switch (response.responseCode)
            {
                case 440:
                case 434:
                    throw new LoyaltyAccountNotActiveException($"{response.responseMessage} ({response.responseCode})");
            }

            if (response.responseCode < 200 || response.responseCode > 299)
            {
                throw new LoyaltyException($"{response.responseMessage} ({response.responseCode})");
            }
        }

        /// <summary>
        /// At close, posts the points earned for every wallet to the customer's account in one
        /// addRedeem request. It then hands back unused loyalty discounts through VoidRewards.
        /// Orders with no customer account number are skipped.
        /// </summary>
        public void CloseOrder(Order order)
        {
            LogMethod(order?.Id.ToString(), nameof(CloseOrder));

            try
            {
                if (string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    return;
                }

                if (!LoadMap(CurrentEmployeeId, CurrentTerminalId))
                {
                    return;
                }

                // Accruals are worked out from the order's contents as they are at close.
                // ReopenOrder runs the same calculation and voids the result.
                var accrualsByWalletCode = GetAccrualsByWallet(order);
                if (accrualsByWalletCode.Count > 0)
                {
                    var addRedeemRequest = new AddRedeemRequest();
                    // Only the stored account number is known here, so expiration and track data
                    // are empty strings.
                    var card = new GiftCard(order.CustomerAccountNumber, string.Empty, string.Empty, string.Empty);
                    var orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);
                    addRedeemRequest.headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "LP", CurrentEmployeeId, CurrentTerminalId, orderIdNoLocation.ToString());
                    addRedeemRequest.cardInfo = _paytronixProcessor?.GetCardInfo(card);
                    // With autoActivateCard set, the request asks the processor to activate an
                    // inactive card while adding points, instead of rejecting it.
                    addRedeemRequest.autoActivateCard = true;
                    addRedeemRequest.storeAndForward = false;
                    // Each wallet code with a nonzero accrual becomes one walletContent in the add
                    // list. A map of {5: 15.00, 7: 2} sends two entries.
                    foreach (var accrual in accrualsByWalletCode)
                    {
                        var walletContent = new walletContent
                        {
                            quantity = accrual.Value,
                            walletCode = accrual.Key
                        };

                        addRedeemRequest.addWalletContents.Add(walletContent);
                    }

                    // A communication failure here shows a message and returns before the discount
                    // voids below, so unused loyalty discounts stay on the order's account side.
                    try
                    {
                        WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () =>
                        {
                            CheckResult(_paytronixProcessor.Process<AddRedeemRequest, AddRedeemResponse>(addRedeemRequest, _connectionProperties, "addRedeem", "transaction"));
                        });
                    }
                    catch (CardProcessorCommunicationException ex)
                    {
                        PosClientMessageBox.Show(ErrorPrefix + ex.Message);
                        return;
                    }
                }

                // Collects loyalty discounts (LoyaltyAwardId not 0) that ended up with no order
                // items or a zero amount. These rewards gave nothing on this order, so they are
                // voided back to the card.
                var discountIds = new IdList();
                foreach (var discount in order.Discounts)
                {
                    if (discount.LoyaltyAwardId != 0)
                    {
                        // Example: a reward discount whose only item was deleted, leaving
                        // OrderItemIds empty, is voided. A discount still worth 3.00 on two items
                        // is kept.
                        if (discount.OrderItemIds.Count == 0 || discount.Amount == 0M)
                        {
                            discountIds.Add(discount.Id);
                        }
                    }
                }

                if (discountIds.Count > 0)
                {
                    VoidRewards(order, discountIds);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }
        }

        /// <summary>
        /// Hands the lookup to the guest accounts handler. A communication failure, or any
        /// exception that HandleException logs without rethrowing, returns null, because the
        /// variable is still null at that point.
        /// </summary>
        private AccountInformationResponse GetAccountInformation(string printedCardNumber, Order order)
        {
            LogMethod(order?.Id.ToString(), nameof(GetAccountInformation));

            AccountInformationResponse accountInformationResponse = null;

            try
            {
                accountInformationResponse = _paytronixExternalLoyaltyGuestAccounts?.GetAccountInformation(printedCardNumber, order?.Id.ToString());

                return accountInformationResponse;
            }
            catch (CardProcessorCommunicationException ex)
            {
                PosClientMessageBox.Show(ErrorPrefix + ex.Message);
                return accountInformationResponse;
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
                return accountInformationResponse;
            }
        }

        /// <summary>
        /// Builds a map from wallet code to the quantity this order earns, using the cached wallet
        /// map. Only wallets of type 2 are considered, and each one counts either order value or
        /// matching items depending on its product type. Requires _wallets to be loaded.
        /// </summary>
        private Dictionary<int, decimal> GetAccrualsByWallet(Order order)
        {
            LogMethod(order?.Id.ToString(), nameof(GetAccrualsByWallet));

            var accrualsByWallet = new Dictionary<int, decimal>();

            foreach (var wallet in _wallets)
            {
                // Wallets of any other type earn nothing from an order here.
                if (wallet.walletType != 2)
                {
                    continue;
                }

                var qty = 0M;

                // The wallet's numeric product type is cast to ProductType, and that decides what
                // is counted. Values without a case add nothing.
                switch ((ProductType)wallet.productType)
                {
                    case ProductType.GiftCard:
                        {
                            var giftCardTotal = 0M;

                            // Gift card sales are taken out of the value-based accrual. Example:
                            // subtotal 25.00 with a 10.00 gift card item gives 15.00, rounded to
                            // the wallet's scale. A deleted gift card item is not subtracted.
                            foreach (var item in order.Entries.GiftCardItems)
                            {
                                if (item.Deleted)
                                {
                                    continue;
                                }

                                giftCardTotal += item.Price;
                            }

                            qty += Math.Round(order.SubTotal - giftCardTotal, wallet.scale);
                        }

                        break;

                    case ProductType.Item:
                        // The wallet's productId is looked up as a PLU. With no matching item, the
                        // wallet earns nothing.
                        var walletItem = LocationSettings.Items.GetByPLU(wallet.productId);
                        if (walletItem != null)
                        {
                            foreach (var item in order.Entries.Items)
                            {
                                // Cleared, deleted and voided lines don't count toward accruals.
                                // Their modifiers are skipped as well, because the continue
                                // happens before ProcessModifiers.
                                if (item.Cleared || item.Deleted || item.Voided)
                                {
                                    continue;
                                }

                                if (item.ItemId == walletItem.Id)
                                {
                                    qty += Math.Round(1M, wallet.scale);
                                }

                                // Modifiers are counted on every live line, even lines whose own
                                // item doesn't match. Example with scale 0: two matching items
                                // plus one matching modifier on another line gives 3.
                                qty += ProcessModifiers(item.Modifiers, wallet.scale, walletItem);
                            }
                        }

                        break;

                    // Regular and scheme item groups fall through to the same code. The group is
                    // found by matching its ExternalId to the wallet's productId.
                    case ProductType.RegularItemGroup:

                    case ProductType.SchemeItemGroup:
                        var itemGroup = LocationSettings.ItemGroups.Values.FirstOrDefault(i => i.ExternalId == wallet.productId);
                        if (itemGroup != null)
                        {
                            foreach (var item in order.Entries.Items)
                            {
                                if (item.Cleared || item.Deleted || item.Voided)
                                {
                                    continue;
                                }

                                // Each live line whose item is in the group adds one unit, rounded
                                // to the wallet scale, and nested modifiers in the group add
                                // theirs.
                                if (itemGroup.ItemIds.Contains(item.ItemId))
                                {
                                    qty += Math.Round(1M, wallet.scale);
                                }

                                qty += ProcessModifiers(item.Modifiers, wallet.scale, itemGroup);
                            }
                        }

                        break;

                    // Counted the same way as GiftCard: the subtotal minus non-deleted gift card
                    // item prices.
                    case ProductType.GiftCertificateSingleOrMultipleUse:
                        {
                            var giftCardTotal = 0M;

                            foreach (var item in order.Entries.GiftCardItems)
                            {
                                if (item.Deleted)
                                {
                                    continue;
                                }

                                giftCardTotal += item.Price;
                            }

                            qty += Math.Round(order.SubTotal - giftCardTotal, wallet.scale);
                        }

                        break;

                    // These product types are listed only so they are handled explicitly. They
                    // earn nothing, so their wallets stay out of the result.
                    case ProductType.Account:
                    case ProductType.ActualMonetaryValue:
                    case ProductType.CashbackFlatAmount:
                    case ProductType.CashbackPercent:
                    case ProductType.DeferredMonetaryValue:
                    case ProductType.FlexibleActualMonetaryValue:
                    case ProductType.FlexibleCashback:
                    case ProductType.FlexibleDeferredMonetaryValue:
                    case ProductType.FlexibleIndividualScheme:
                        break;
                }

                // Wallets that earn zero are left out, so CloseOrder and ReopenOrder send no empty
                // wallet entries.
                if (qty != 0)
                {
                    accrualsByWallet.Add(wallet.walletCode, qty);
                }
            }

            return accrualsByWallet;
        }
        /// <summary>
        /// Removes the stored customer title. After that, GetOrderLabel falls back to the order
        /// name.
        /// </summary>
        private void ClearCustomerTitle(Order order)
        {
            order?.ClearAdditionalDataValue("Paytronix_CustomerTitle");
        }

        /// <summary>
        /// Returns the customer title stored in the order's additional data when it is present and
        /// not blank, otherwise the order name, otherwise an empty string. A logged exception also
        /// gives an empty string.
        /// </summary>
        public string GetOrderLabel(Order order)
        {
            LogMethod(order?.Id.ToString(), nameof(GetOrderLabel));

            try
            {
                var customerTitle = order?.GetAdditionalDataValue("Paytronix_CustomerTitle");
                if (!string.IsNullOrWhiteSpace(customerTitle))
                {
                    return customerTitle;
                }

                return order?.Name ?? string.Empty;
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds receipt lines. When the setting is on and an account is attached, it fetches a
        /// fresh balance inquiry and prints masked card number, name, tier, points and rewards with
        /// expirations. It adds a QR code when barcode printing is enabled and no customer is
        /// assigned.
        /// </summary>
        public PrintJob GetReceiptSummary(Order order)
        {
            var printJob = new PrintJob();

            try
            {
                var orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);

                LogMethod(order?.Id.ToString(), nameof(GetReceiptSummary), orderIdNoLocation.ToString());

                if (_paytronixSettings.PrintMemberSummaryOnReceipt && !string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    var card = new GiftCard(order.CustomerAccountNumber, string.Empty, string.Empty, string.Empty);

                    var balanceInquiryRequest = new BalanceInquiryRequest
                    {
                        cardInfo = _paytronixProcessor?.GetCardInfo(card),
                        headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "PX", CurrentEmployeeId, CurrentTerminalId, orderIdNoLocation.ToString())
                    };

                    // The map is loaded before sending because the point values below are
                    // formatted with each wallet's scale. A failed load returns an empty print
                    // job.
                    if (!LoadMap(CurrentEmployeeId, CurrentTerminalId))
                    {
                        return printJob;
                    }

                    BalanceInquiryResponse balanceInquiryResponse = null;

                    try
                    {
                        WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () =>
                        {
                            balanceInquiryResponse = _paytronixProcessor.Process<BalanceInquiryRequest, BalanceInquiryResponse>(balanceInquiryRequest, _connectionProperties, "balanceInquiry", "transaction");
                            CheckResult(balanceInquiryResponse);
                        });
                    }
                    catch (LoyaltyException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        return printJob;
                    }
                    catch (CardProcessorCommunicationException ex)
                    {
                        PosClientMessageBox.Show(ErrorPrefix + ex.Message);
                        return printJob;
                    }

                    printJob.AddNewLine();
                    printJob.AddLine("Card #: " + CardHelper.MaskGiftCardNumber(order.CustomerAccountNumber));
                    printJob.AddLine(balanceInquiryResponse.customerName);
                    printJob.AddLine(balanceInquiryResponse.tierName);

                    printJob.AddNewLine();
                    printJob.Bold = true;
                    printJob.AddLine("Loyalty Accruals");
                    printJob.Bold = false;
                    printJob.AddNewLine();
                    // Points earned so far are listed first and rewards available for redemption
                    // after, each as a name on the left and an amount on the right.
                    foreach (var point in balanceInquiryResponse.balancePoints)
                    {
                        var walletScale = GetWalletScale(point.walletCode, _wallets);
                        // The format is built from the wallet scale. Scale 2 gives "F2", so 12.5
                        // prints as "12.50". An unknown wallet gives scale 0 and prints whole
                        // numbers.
                        var format = $"F{walletScale}";
                        printJob.AddLeftAndRightLine(point.pointName, point.points.ToString(format));
                    }

                    printJob.AddNewLine();
                    printJob.Bold = true;
                    printJob.AddLine("Available Rewards");
                    printJob.Bold = false;
                    printJob.AddNewLine();
                    foreach (var point in balanceInquiryResponse.rewardPoints)
                    {
                        var walletScale = GetWalletScale(point.walletCode, _wallets);
                        var format = $"F{walletScale}";
                        printJob.AddLeftAndRightLine(point.pointName, point.points.ToString(format));
                        foreach (var expDate in point.expirationDates)
                        {
                            // DateTime.Parse throws on a date it cannot read. The outer catch logs
                            // that FormatException through HandleException, and the partly built
                            // print job is still returned.
                            var expDateTime = DateTime.Parse(expDate.date);
                            printJob.AddLine($"  {expDate.quantity} expire on {expDateTime.ToShortDateString()}");
                        }
                    }
                }

                if (LocationSettings.Options.Printing.Receipt.PrintBarCode && !order.CustomerAssigned)
                {
                    printJob.AddNewLine();
                    printJob.Center = true;
                    // The QR payload is the full order id, merchant id, store code and the current
                    // date as yyyy-MM-dd, separated by "|" characters.
                    printJob.AddQRCode($"{order.Id}|{_paytronixSettings.MerchantId}|{_paytronixSettings.StoreCode}|{DateTime.Now:yyyy-MM-dd}");
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }

            return printJob;
        }

        /// <summary>
        /// Returns the scale of the first wallet with the given code, or 0 when no wallet matches.
        /// </summary>
        private int GetWalletScale(int walletCode, IEnumerable<wallet> wallets)
        {
            foreach (var wallet in wallets)
            {
                if (wallet.walletCode == walletCode)
                {
                    return wallet.scale;
                }
            }

            return 0;
        }

        /// <summary>
        /// Sorts exceptions into three outcomes. LoyaltyException is logged and rethrown.
        /// CardProcessorCommunicationException and NotSupportedException are wrapped in a new
        /// LoyaltyException, logged and thrown. Anything else is only logged, so the caller goes on
        /// to its own fallback return value.
        /// </summary>
        private void HandleException(Exception exception, string orderId = "")
        {
            if (exception is LoyaltyException)
            {
                LogError(exception, orderId);
                throw exception;
            }

            if (exception is CardProcessorCommunicationException || exception is NotSupportedException)
            {
                var loyaltyException = new LoyaltyException(exception);
                LogError(loyaltyException, orderId);
                throw loyaltyException;
            }

            LogError(exception, orderId);
        }

        /// <summary>
        /// Fetches the wallet map from the processor once and caches it. It returns false only on a
        /// communication failure, after showing the message. An error response code makes
        /// CheckResult throw, and that exception goes to the caller with nothing cached, so the
        /// next call tries again.
        /// </summary>
        private bool LoadMap(int employeeId, int terminalId)
        {
            LogMethod(string.Empty, nameof(LoadMap));

            if (!_mapLoaded)
            {
                var loadMapRequest = new LoadMapRequest();
                // The map request is not tied to an order, so the header carries order id "0".
                loadMapRequest.headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "PX", employeeId, terminalId, "0");
                loadMapRequest.storeAndForward = false;

                LoadMapResponse loadMapResponse = null;

                try
                {
                    _windowControllerWrapper.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () =>
                    {
                        loadMapResponse = _paytronixProcessor.Process<LoadMapRequest, LoadMapResponse>(loadMapRequest, _connectionProperties, "loadMap", "transaction");
                        CheckResult(loadMapResponse);
                    });
                }
                catch (CardProcessorCommunicationException ex)
                {
                    PosClientMessageBox.Show(ErrorPrefix + ex.Message);
                    return false;
                }

                // The response's wallets are copied into a new list, and _mapLoaded is set only
                // after that copy succeeds.
                _wallets = new List<wallet>(loadMapResponse.wallets);
                _mapLoaded = true;
            }

            return true;
        }

        /// <summary>
        /// A null order id is logged as an empty string. The id without location is passed through
        /// as given.
        /// </summary>
        private void LogMethod(string orderId, string methodName, string orderIdNoLocation = "")
        {
            _logger?.LogInformation(orderId ?? string.Empty, orderIdNoLocation, $"Beginning logic for method: {methodName}");
        }

        /// <summary>
        /// CallerMemberName fills in the name of the method that called LogError. When the call
        /// comes through HandleException, the log names HandleException instead of the original
        /// public method.
        /// </summary>
        private void LogError(Exception exception, string orderId = "", [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(orderId, string.Empty, $"Paytronix loyalty error in {callingMethod}", exception);
        }

        /// <summary>
        /// Runs a customer lookup with empty account info, then either shows the balance inquiry or
        /// goes straight to reward redemption, depending on ShowBalanceInquiryWhenAssigned. It
        /// returns false after a completed flow, true when the inner lookup returned false or a
        /// loyalty error was shown, and false after other errors.
        /// </summary>
        public bool LookupCustomer(Order order)
        {
            LogMethod(order?.Id.ToString(), nameof(LookupCustomer));

            try
            {
                // When the inner lookup returns false, this overload returns true and skips both
                // the balance and redemption steps.
                if (!LookupCustomer(order, new LoyaltyAccountInfo()))
                {
                    return true;
                }

                if (_paytronixSettings.ShowBalanceInquiryWhenAssigned)
                {
                    // The customer account number on the order is wrapped as card data with no
                    // expiration or track data, so BalanceInquiry can validate it as card data.
                    var accountInfo = LoyaltyAccountInfo.FromCardData(new GiftCard(order.CustomerAccountNumber, null, null, null));
                    BalanceInquiry(accountInfo, order);
                }
                else
                {
                    RedeemRewards(order, LoyaltyAccountInfo.FromAccountNumber(order.CustomerAccountNumber));
                }
            }
            catch (LoyaltyAccountNotActiveException ex)
            {
                LogError(ex);
                _orderingFunctionHelper.OrderLoyaltyItem(order, _paytronixSettings.DefaultLoyaltyItemId, order.CustomerAccountNumber);
            }
            catch (LoyaltyException ex)
            {
                LogError(ex);
                PosClientMessageBox.Show(ex.Message);
                return true;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Handles a loyalty token from a mobile wallet pass. Success with the account id is
        /// returned only when the token is present, the map loads and the customer handler returns
        /// a response. Every other path reports Abort.
        /// </summary>
        public AppleVasProcessLoyaltyResponse ProcessAppleVasLoyalty(AppleVasLoyaltyData appleVasLoyaltyData, Order order)
        {
            var response = new AppleVasProcessLoyaltyResponse();

            try
            {
                if (!string.IsNullOrEmpty(appleVasLoyaltyData?.LoyaltyToken))
                {
                    if (!LoadMap(CurrentEmployeeId, CurrentTerminalId))
                    {
                        _logger?.LogWarning(order?.Id.ToString(), string.Empty, $"Could not load map in {nameof(ProcessLoyalty)}\nLoyaltyToken: {appleVasLoyaltyData?.LoyaltyToken}");
                        response.Result = ProcessLoyalty.Abort;
                        return response;
                    }

                    // The cached wallets and the current employee and terminal go to the customer
                    // handler. A null handler or a null response both lead to Abort below.
                    var lookupCustomerResponse = _paytronixExternalLoyaltyTransactionCustomer?.LookupCustomerWithLoyaltyToken(order, appleVasLoyaltyData.LoyaltyToken, CurrentEmployeeId, CurrentTerminalId, _wallets);
                    if (lookupCustomerResponse != null)
                    {
                        response.Result = ProcessLoyalty.Success;
                        response.LoyaltyAccountId = lookupCustomerResponse.LoyaltyAccountId;
                    }
                    else
                    {
                        _logger?.LogWarning(order?.Id.ToString(), string.Empty, $"Could not LookupCustomerWithLoyaltyToken due to null response in {nameof(ProcessLoyalty)}\nLoyaltyToken: {appleVasLoyaltyData?.LoyaltyToken}");
                        response.Result = ProcessLoyalty.Abort;
                    }
                }
                else
                {
                    _logger?.LogWarning(order?.Id.ToString(), string.Empty, $"Loyalty Token was null or empty in {nameof(ProcessLoyalty)}\nLoyaltyToken: {appleVasLoyaltyData?.LoyaltyToken}");
                    response.Result = ProcessLoyalty.Abort;
                }

                return response;
            }
            catch (Exception ex)
            {
                // HandleException rethrows loyalty and communication errors, so only other
                // exceptions reach the error log and the Abort result below.
                HandleException(ex);
                _logger?.LogError(order?.Id.ToString(), string.Empty, $"Failed to {nameof(ProcessLoyalty)} in {nameof(ProcessLoyalty)}\nLoyaltyToken: {appleVasLoyaltyData?.LoyaltyToken}\nException Message: {ex.Message}");
                response.Result = ProcessLoyalty.Abort;
                return response;
            }
        }

        /// <summary>
        /// Loads the map and hands the lookup to the customer handler with the cached wallets. It
        /// returns true when the map fails to load or the handler is null, the handler's result
        /// otherwise, and false after an exception that HandleException only logs.
        /// </summary>
        public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, bool showMessage = true)
        {
            try
            {
                LogMethod(order?.Id.ToString(), $"{nameof(LookupCustomer)} Show Message: {showMessage}");

                if (!LoadMap(CurrentEmployeeId, CurrentTerminalId))
                {
                    return true;
                }

                return _paytronixExternalLoyaltyTransactionCustomer?.LookupCustomer(order, accountInfo, CurrentEmployeeId, CurrentTerminalId, _wallets, showMessage) ?? true;
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }

            return false;
        }

        /// <summary>
        /// Asks the transaction accounts handler for an anonymous account token. Any exception is
        /// logged with its message, and an empty string is returned.
        /// </summary>
        public string GetLoyaltyToken(string accountNumber, long orderId)
        {
            try
            {
                return _paytronixExternalLoyaltyTransactionAccounts.GetAnonymousAccountToken(accountNumber, orderId, CurrentEmployeeId, CurrentTerminalId);
            }
            catch (Exception ex)
            {
                _logger?.LogError(orderId.ToString(), string.Empty, $"Failed getting balance.\nException: {ex.Message}");
            }

            return string.Empty;
        }

        /// <summary>
        /// Always accepts the change. ModifyRedemptionsWhenOrderModified is also false, so rewards
        /// are not redone here.
        /// </summary>
        public bool ModifyOrder(Order order)
        {
            return true;
        }

        /// <summary>
        /// Treats the entered data as an account number and runs the lookup. After a successful
        /// lookup it shows the balance or the redemption flow and returns true. An inactive account
        /// orders the default loyalty item and returns that call's result; other outcomes return
        /// false unless HandleException rethrows.
        /// </summary>
        public bool ProcessLoyaltyAccountData(Order order, string accountData, bool showMessage)
        {
            LogMethod(order?.Id.ToString(), nameof(ProcessLoyaltyAccountData));

            try
            {
                var accountInfo = LoyaltyAccountInfo.FromAccountNumber(accountData);

                if (LookupCustomer(order, accountInfo, showMessage))
                {
                    if (_paytronixSettings.ShowBalanceInquiryWhenAssigned)
                    {
                        // BalanceInquiry validates card data, so the same account number is
                        // wrapped again as a GiftCard before the call.
                        var giftCard = new GiftCard(accountData, null, null, null);
                        BalanceInquiry(LoyaltyAccountInfo.FromCardData(giftCard), order);
                    }
                    else
                    {
                        RedeemRewards(order, accountInfo);
                    }

                    return true;
                }
            }
            catch (LoyaltyAccountNotActiveException)
            {
                return _orderingFunctionHelper.OrderLoyaltyItem(order, _paytronixSettings.DefaultLoyaltyItemId, accountData);
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }

            return false;
        }

        /// <summary>
        /// Counts modifiers in the item group at every nesting depth, one rounded unit each.
        /// Example with scale 0: a modifier in the group carrying a nested modifier also in the
        /// group gives 2.
        /// </summary>
        private decimal ProcessModifiers(OrderItemModifiers modifiers, int walletScale, ItemGroup itemGroup)
        {
            // Log only. An empty modifier list gives a null order id, which LogMethod turns into
            // an empty string.
            LogMethod(modifiers.FirstOrDefault()?.OrderId.ToString(), nameof(ProcessModifiers) + " - ItemGroup");

            var qty = 0M;

            foreach (var modifier in modifiers)
            {
                if (itemGroup.ItemIds.Contains(modifier.ItemId))
                {
                    qty += Math.Round(1M, walletScale);
                }

                qty += ProcessModifiers(modifier.Modifiers, walletScale, itemGroup);
            }

            return qty;
        }

        /// <summary>
        /// Same recursive count as the item-group overload, but a modifier matches when its ItemId
        /// equals the wallet item's Id.
        /// </summary>
        private decimal ProcessModifiers(OrderItemModifiers modifiers, int walletScale, Item item)
        {
            LogMethod(modifiers.FirstOrDefault()?.OrderId.ToString(), nameof(ProcessModifiers) + " - Item");

            var qty = 0M;

            foreach (var modifier in modifiers)
            {
                if (modifier.ItemId == item.Id)
                {
                    qty += Math.Round(1M, walletScale);
                }

                qty += ProcessModifiers(modifier.Modifiers, walletScale, item);
            }

            return qty;
        }

        /// <summary>
        /// Gets the card's rewards, lets the operator pick some, and redeems each on the processor.
        /// Each redeemed reward then becomes an item-level loyalty discount on the order. When a
        /// discount cannot be applied, that redemption is voided.
        /// </summary>
        public void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo)
        {
            LogMethod(order?.Id.ToString(), nameof(RedeemRewards));

            try
            {
                LoyaltyProviderHelper.ValidateAccountNumberAccountInfo(accountInfo);

                if (!LoadMap(CurrentEmployeeId, CurrentTerminalId))
                {
                    return;
                }

                // Redemption works from the printed account number alone, so the card info is
                // built directly with swipeFlag false instead of through GetCardInfo.
                var cardInfo = new CardInfo
                {
                    printedCardNumber = accountInfo.AccountNumber,
                    swipeFlag = false
                };

                var orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);

                var balanceInquiryRequest = new BalanceInquiryRequest
                {
                    cardInfo = cardInfo,
                    headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "PX", CurrentEmployeeId, CurrentTerminalId, orderIdNoLocation.ToString())
                };

                BalanceInquiryResponse balanceInquiryResponse = null;

                try
                {
                    WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () =>
                    {
                        balanceInquiryResponse = _paytronixProcessor.Process<BalanceInquiryRequest, BalanceInquiryResponse>(balanceInquiryRequest, _connectionProperties, "balanceInquiry", "transaction");
                        CheckResult(balanceInquiryResponse);
                    });
                }
                catch (CardProcessorCommunicationException ex)
                {
                    PosClientMessageBox.Show(ErrorPrefix + ex.Message);
                    return;
                }

                // Each reward is spread into one RewardBinder per unit that has an expiration
                // date. A reward with no expiration entries becomes a single binder with a null
                // date.
                var rewards = new List<RewardBinder>();

                foreach (var point in balanceInquiryResponse.rewardPoints)
                {
                    var expirationDates = new List<string>();
                    foreach (var expirationDate in point.expirationDates)
                    {
                        expirationDates.Add(expirationDate.date);
                        if (expirationDate.quantity > 1M)
                        {
                            // The first date is added before the loop, and the loop adds more
                            // while i is below the quantity. Quantity 3 gives the date three times
                            // in all, and quantity 2.5 also gives three.
                            for (var i = 1; i < expirationDate.quantity; i++)
                            {
                                expirationDates.Add(expirationDate.date);
                            }
                        }
                    }

                    if (expirationDates.Count > 0)
                    {
                        foreach (var expirationDate in expirationDates)
                        {
                            // A date that cannot be parsed still yields a binder with a null date,
                            // so the reward stays selectable.
                            if (DateTime.TryParse(expirationDate, out var expirationDateTime))
                            {
                                rewards.Add(new RewardBinder(point.pointName, expirationDateTime, point));
                            }
                            else
                            {
                                rewards.Add(new RewardBinder(point.pointName, null, point));
                            }
                        }

                        continue;
                    }

                    rewards.Add(new RewardBinder(point.pointName, null, point));
                }

                if (rewards.Count == 0)
                {
                    PosClientMessageBox.Show(Properties.Resources.NoRewardsOnCard);
                    return;
                }

                var redeemRewardsWindow = new RedeemRewardsWindow()
                {
                    Rewards = rewards
                };

                if (redeemRewardsWindow.ShowDialog() == false)
                {
                    return;
                }

                var selectedRewards = redeemRewardsWindow.SelectedRewards;

                if (selectedRewards.Count == 0)
                {
                    return;
                }

                // Each selected reward gets its own addRedeem request and discount. A validation
                // or communication failure returns at once, and rewards already handled earlier in
                // the loop stay applied.
                foreach (var rewardPoint in selectedRewards)
                {
                    var wallet = _wallets.FirstOrDefault(i => i.walletCode == rewardPoint.walletCode);

                    if (wallet == null)
                    {
                        PosClientMessageBox.Show($"{Properties.Resources.InvalidWalletCode} {rewardPoint.walletCode}");
                        return;
                    }

                    // The wallet's discountObjectNumber is matched as a string against discount
                    // ExternalIds in the location settings. The discount must be item-level,
                    // because it is applied to a list of order items.
                    var discount = LocationSettings.Discounts.Values.FirstOrDefault(i => i.ExternalId == wallet.discountObjectNumber.ToString());
                    if (discount == null)
                    {
                        PosClientMessageBox.Show($"{Properties.Resources.InvalidDiscount2} {wallet.discountObjectNumber}");
                        return;
                    }

                    if (discount.Granularity != DiscountGranularity.Item)
                    {
                        PosClientMessageBox.Show(string.Format(Properties.Resources.NotItemLevelDiscount, discount.Name));
                        return;
                    }

                    var addRedeemRequest = new AddRedeemRequest
                    {
                        headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "LP", CurrentEmployeeId, CurrentTerminalId, orderIdNoLocation.ToString()),
                        cardInfo = cardInfo,
                        storeAndForward = false
                    };

                    // Most rewards redeem a quantity of 1. Open dollar wallets redeem up to the
                    // subtotal instead: 8.00 points on a 5.00 subtotal redeems 5.00, and 3.00
                    // points redeems 3.00.
                    var quantity = 1M;

                    if (wallet.rewardType == WalletRewardType.Open && wallet.valueType == WalletValueType.Dollar)
                    {
                        quantity = rewardPoint.points < order.SubTotal ? rewardPoint.points : order.SubTotal;
                    }

                    var redeemWalletContents = new walletContent
                    {
                        quantity = quantity,
                        walletCode = wallet.walletCode
                    };

                    addRedeemRequest.redeemWalletContents.Add(redeemWalletContents);

                    AddRedeemResponse addRedeemResponse = null;

                    try
                    {
                        WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () =>
                        {
                            addRedeemResponse = _paytronixProcessor.Process<AddRedeemRequest, AddRedeemResponse>(addRedeemRequest, _connectionProperties, "addRedeem", "transaction");
                            CheckResult(addRedeemResponse);
                        });
                    }
                    catch (CardProcessorCommunicationException ex)
                    {
                        PosClientMessageBox.Show(ErrorPrefix + ex.Message);
                        return;
                    }

                    var orderItemIds = new IdList();
                    var amount = 0M;
                    var units = 0M;

                    // The first redeemed wallet content from the response gives the value used
                    // below for fixed rewards and for percent rewards.
                    var redeemedWalletContent = addRedeemResponse.redeemWalletContents.FirstOrDefault();

                    var productType = wallet.productType;
                    var productId = wallet.productId;

                    // A productDefinition of two comma-separated parts overrides the target. For
                    // "3,ABC", productType becomes 3 and productId becomes "ABC". For "3,", with
                    // an empty second part, productType goes back to the wallet's own value.
                    if (!string.IsNullOrEmpty(wallet.productDefinition))
                    {
                        var productDefinitions = wallet.productDefinition.Split(',');
                        if (productDefinitions.Length == 2 && int.TryParse(productDefinitions[0], out productType))
                        {
                            if (string.IsNullOrEmpty(productDefinitions[1]))
                            {
                                productType = wallet.productType;
                            }
                            else
                            {
                                productId = productDefinitions[1];
                            }
                        }
                    }

                    switch ((ProductType)productType)
                    {
                        case ProductType.Item:
                            var unit = 0;
                            // Lines are tried from the highest price down, so the most expensive
                            // matching items get the reward first.
                            foreach (var item in order.Entries.Items.OrderByDescending(i => i.Price))
                            {
                                if (item.Cleared || item.Deleted || item.Voided)
                                {
                                    continue;
                                }

                                var itemValue = LocationSettings.Items.GetByPLU(productId);
                                if (itemValue == null)
                                {
                                    continue;
                                }

                                if (item.ItemId != itemValue.Id)
                                {
                                    continue;
                                }

                                // The flag passed to GetDiscountableValue depends on whether the
                                // discount is an amount type. Lines with nothing left to discount
                                // are skipped.
                                if (item.GetDiscountableValue(discount.Type != DiscountType.Amount) == 0M)
                                {
                                    continue;
                                }

                                orderItemIds.Add(item.Id);
                                // Stops once as many lines as the reward's points have been
                                // chosen. With 2 points, the two highest-priced matching lines are
                                // picked.
                                if (++unit >= rewardPoint.points)
                                {
                                    break;
                                }
                            }

                            break;

                        case ProductType.SchemeItemGroup:
                        case ProductType.RegularItemGroup:
                            var unit2 = 0;
                            var itemGroup = LocationSettings.ItemGroups.Values.FirstOrDefault(i => i.ExternalId == productId);

                            if (itemGroup != null)
                            {
                                foreach (var item in order.Entries.Items.OrderByDescending(i => i.Price))
                                {
                                    if (item.Cleared || item.Deleted || item.Voided)
                                    {
                                        continue;
                                    }

                                    // Lines that already carry this same discount are skipped, so
                                    // the reward is not applied twice to one line.
                                    if (item.Discounts.Any(i => i.DiscountId == discount.Id))
                                    {
                                        continue;
                                    }

                                    if (item.GetDiscountableValue(discount.Type != DiscountType.Amount) == 0M)
                                    {
                                        continue;
                                    }

                                    if (!itemGroup.ItemIds.Contains(item.ItemId))
                                    {
                                        continue;
                                    }

                                    amount += item.GetDiscountableValue(discount.Type != DiscountType.Amount);
                                    orderItemIds.Add(item.Id);
                                    // A fixed reward takes only the single most expensive eligible
                                    // line. Open rewards keep going until they reach the point
                                    // count.
                                    if (wallet.rewardType == WalletRewardType.Fixed)
                                    {
                                        break;
                                    }

                                    if (++unit2 >= rewardPoint.points)
                                    {
                                        break;
                                    }
                                }
                            }

                            break;

                        // An account-level reward covers every live line that has discountable
                        // value, and their values are added together.
                        case ProductType.Account:
                            foreach (var item in order.Entries.Items.OrderByDescending(i => i.Price))
                            {
                                if (item.Cleared || item.Deleted || item.Voided)
                                {
                                    continue;
                                }

                                if (item.GetDiscountableValue(discount.Type != DiscountType.Amount) == 0M)
                                {
                                    continue;
                                }

                                amount += item.GetDiscountableValue(discount.Type != DiscountType.Amount);
                                orderItemIds.Add(item.Id);
                            }

                            break;

                        case ProductType.GiftCard:
                        case ProductType.GiftCertificateSingleOrMultipleUse:
                        case ProductType.ActualMonetaryValue:
                        case ProductType.DeferredMonetaryValue:
                        case ProductType.CashbackPercent:
                        case ProductType.CashbackFlatAmount:
                        case ProductType.FlexibleActualMonetaryValue:
                        case ProductType.FlexibleDeferredMonetaryValue:
                        case ProductType.FlexibleCashback:
                        case ProductType.FlexibleIndividualScheme:
                        default:
                            break;
                    }

                    // The amount or units sent with the discount depend on reward and value type.
                    // Percent wallets send the redeemed value as units. Fixed dollar wallets
                    // replace the summed amount with the redeemed value, and open dollar wallets
                    // use the redeemed quantity.
                    switch (wallet.rewardType)
                    {
                        case WalletRewardType.Fixed:
                            switch (wallet.valueType)
                            {
                                case WalletValueType.Percent:
                                    units = redeemedWalletContent.value;
                                    break;

                                case WalletValueType.Dollar:
                                    amount = redeemedWalletContent.value;
                                    break;
                            }

                            break;

                        case WalletRewardType.Open:
                            switch (wallet.valueType)
                            {
                                case WalletValueType.Percent:
                                    units = redeemedWalletContent.value;
                                    break;

                                case WalletValueType.Dollar:
                                    amount = quantity;
                                    break;
                            }

                            break;
                    }

                    var hasError = false;
                    // Without eligible lines the discount cannot be applied, so this counts as an
                    // error, as a ClientException from ApplyDiscount does.
                    if (orderItemIds.Count == 0)
                    {
                        PosClientMessageBox.Show(Properties.Resources.NoItemEligibleForReward);
                        hasError = true;
                    }
                    else
                    {
                        try
                        {
                            // The discount is marked as a loyalty award and carries the wallet
                            // code and account number. VoidRewards and RemoveCustomerFromOrder
                            // later find it by those values.
                            _clientInterface.ApplyDiscount(order.Id, discount.Id, amount, units, orderItemIds, string.Empty, Guid.Empty, -1, 0, wallet.walletCode, DiscountSource.LoyaltyAward, accountInfo.AccountNumber);
                        }
                        catch (ClientException ex)
                        {
                            PosClientMessageBox.Show(ex.Message);
                            hasError = true;
                        }
                    }

                    // The processor has already redeemed the reward. On error, the same quantity
                    // for this wallet is voided so the card gets it back.
                    if (hasError)
                    {
                        var quantityByWalletCode = new Dictionary<int, decimal>
                        {
                            { wallet.walletCode, quantity }
                        };

                        VoidRedeem(order.Id, accountInfo.AccountNumber, quantityByWalletCode);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }
        }

        /// <summary>
        /// Voids every non-deleted loyalty award discount on the order back to its card, then
        /// clears the stored customer title. If no such discount exists, the title is left as it
        /// is.
        /// </summary>
        public void RemoveCustomerFromOrder(Order order)
        {
            LogMethod(order?.Id.ToString(), nameof(RemoveCustomerFromOrder));

            try
            {
                var discountIds = order.Discounts.Where(x => x.Source == DiscountSource.LoyaltyAward && !x.Deleted).Select(x => x.Id).ToList();

                if (discountIds.Count == 0)
                {
                    return;
                }

                VoidRewards(order, discountIds);
                ClearCustomerTitle(order);
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }
        }

        /// <summary>
        /// Reverses the points posted at close by voiding the accruals. The accruals are worked out
        /// again from the order as it is now, so they equal what CloseOrder posted only if the
        /// relevant contents haven't changed since.
        /// </summary>
        public void ReopenOrder(Order order)
        {
            LogMethod(order?.Id.ToString(), nameof(ReopenOrder));

            try
            {
                if (string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    return;
                }

                if (!LoadMap(CurrentEmployeeId, CurrentTerminalId))
                {
                    return;
                }

                var quantityByWalletCode = GetAccrualsByWallet(order);

                VoidAdd(order.Id, order.CustomerAccountNumber, quantityByWalletCode);
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }
        }

        /// <summary>
        /// Sends an exchange request that moves the account from the old card to the new one. A
        /// communication failure shows its message, and other errors go to HandleException.
        /// </summary>
        public void ReplaceCard(IGiftCard oldCard, IGiftCard newCard, Order order)
        {
            LogMethod(order?.Id.ToString(), nameof(ReplaceCard));

            try
            {
                var orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);

                var exchangeCardRequest = new ExchangeCardRequest
                {
                    cardInfo = _paytronixProcessor?.GetCardInfo(oldCard),
                    headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "PX", CurrentEmployeeId, CurrentTerminalId, orderIdNoLocation.ToString()),
                    newCardInfo = _paytronixProcessor?.GetCardInfo(newCard)
                };

                try
                {
                    WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () =>
                    {
                        CheckResult(_paytronixProcessor.Process<ExchangeCardRequest, ExchangeCardResponse>(exchangeCardRequest, _connectionProperties, "exchange", "transaction"));
                    });
                }
                catch (CardProcessorCommunicationException ex)
                {
                    PosClientMessageBox.Show(ErrorPrefix + ex.Message);
                    return;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }
        }

        /// <summary>
        /// Reads the connection settings loaded in the constructor, so it must run after
        /// _paytronixSettings is set.
        /// </summary>
        private PaytronixLoyaltyConnectionProperties GetConnectionProperties()
        {
            LogMethod(string.Empty, nameof(GetConnectionProperties));

            return new PaytronixLoyaltyConnectionProperties(
                _paytronixSettings.Username,
                _paytronixSettings.Password,
                _paytronixSettings.MerchantId,
                _paytronixSettings.StoreCode,
                _paytronixSettings.Url);
        }

        /// <summary>
        /// Virtual so a subclass can supply the employee id. CurrentEmployeeId reads through this
        /// method.
        /// </summary>
        public virtual int GetCurrentEmployeeId()
        {
            return _clientInterface.CurrentEmployeeId;
        }

        // Replace for unit tests
        public virtual void ShowMessage(string message)
        {
            // VoidRewards reports a missing discount through this method, so an override can
            // capture the message.
            PosClientMessageBox.Show(message);
        }

        /// <summary>
        /// Reverses a card activation. The order id without location is sent both in the header and
        /// as the transaction id to void.
        /// </summary>
        public void VoidActivateCard(IGiftCard card, Order order)
        {
            LogMethod(order?.Id.ToString(), nameof(VoidActivateCard));

            try
            {
                var orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);

                var voidActivateRequest = new VoidActivateRequest();
                voidActivateRequest.headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "PX", CurrentEmployeeId, CurrentTerminalId, orderIdNoLocation.ToString());
                voidActivateRequest.cardInfo = _paytronixProcessor?.GetCardInfo(card);
                voidActivateRequest.pxTransactionId = orderIdNoLocation.ToString();
                voidActivateRequest.storeAndForward = false;

                try
                {
                    WindowController.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () =>
                    {
                        CheckResult(_paytronixProcessor.Process<VoidActivateRequest, VoidActivateResponse>(voidActivateRequest, _connectionProperties, "voidActivate", "transaction"));
                    });
                }
                catch (CardProcessorCommunicationException ex)
                {
                    PosClientMessageBox.Show(ErrorPrefix + ex.Message);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }
        }

        /// <summary>
        /// Voids points earned earlier by filling the request's add list.
        /// </summary>
        private void VoidAdd(long orderId, string printedCardNumber, Dictionary<int, decimal> quantityByWalletCode)
        {
            LogMethod(orderId.ToString(), nameof(VoidAdd));

            VoidAddRedeem(orderId, printedCardNumber, quantityByWalletCode, x => x.addWalletContents);
        }

        /// <summary>
        /// Builds one voidAddRedeem request. The selector decides whether the wallet quantities go
        /// into the add list or the redeem list, which lets VoidAdd and VoidRedeem share this code.
        /// A communication failure shows its message. An error response code is thrown to the
        /// caller.
        /// </summary>
        private void VoidAddRedeem(long orderId, string printedCardNumber, Dictionary<int, decimal> quantityByWalletCode, Func<VoidAddRedeemRequest, List<walletContent>> getWalletContent)
        {
            LogMethod(orderId.ToString(), nameof(VoidAddRedeem));

            var voidAddRedeemRequest = new VoidAddRedeemRequest();
            var cardInfo = new CardInfo
            {
                printedCardNumber = printedCardNumber,
                swipeFlag = false
            };

            voidAddRedeemRequest.headerInfo = _paytronixProcessor?.GetHeaderInfo(_connectionProperties, "LP", CurrentEmployeeId, CurrentTerminalId, orderId.ToString());
            voidAddRedeemRequest.cardInfo = cardInfo;
            voidAddRedeemRequest.storeAndForward = false;
            foreach (var accrual in quantityByWalletCode)
            {
                var walletContent = new walletContent
                {
                    quantity = accrual.Value,
                    walletCode = accrual.Key
                };

                // The selector is called once per wallet and returns the list it chose from the
                // request, so all entries go into that one list.
                getWalletContent(voidAddRedeemRequest).Add(walletContent);
            }

            try
            {
                _windowControllerWrapper.PerformWaitAction(Properties.Resources.ContactingLoyaltyProcessor, () =>
                {
                    CheckResult(_paytronixProcessor.Process<VoidAddRedeemRequest, VoidAddRedeemResponse>(voidAddRedeemRequest, _connectionProperties, "voidAddRedeem", "transaction"));
                });
            }
            catch (CardProcessorCommunicationException ex)
            {
                PosClientMessageBox.Show(ErrorPrefix + ex.Message);
            }
        }

        /// <summary>
        /// Gives redeemed rewards back to the card by filling the request's redeem list.
        /// </summary>
        private void VoidRedeem(long orderId, string printedCardNumber, Dictionary<int, decimal> quantityByWalletCode)
        {
            LogMethod(orderId.ToString(), nameof(VoidRedeem));

            VoidAddRedeem(orderId, printedCardNumber, quantityByWalletCode, x => x.redeemWalletContents);
        }

        /// <summary>
        /// Groups the given loyalty discounts by card and wallet, then sends one void-redeem
        /// request per card. An id that isn't found shows a message and stops before any void is
        /// sent. Discounts from other sources are ignored.
        /// </summary>
        public void VoidRewards(Order order, IEnumerable<int> orderDiscountIds)
        {
            LogMethod(order?.Id.ToString(), nameof(VoidRewards));

            try
            {
                var orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);

                var discountsByCard = new Dictionary<string, Dictionary<int, decimal>>();

                foreach (var discountId in orderDiscountIds)
                {
                    var discount = order.Discounts.GetById(discountId);
                    if (discount == null)
                    {
                        ShowMessage(Properties.Resources.InvalidDiscount);
                        return;
                    }

                    if (discount.Source == DiscountSource.LoyaltyAward)
                    {
                        // Example: two cashback discounts of 2.00 and 3.00 on wallet 5 for one
                        // card give {5: 5.00}. Two non-cashback discounts on wallet 7 give {7: 2}.
                        if (!discountsByCard.TryGetValue(discount.ExternalLoyaltyAccount, out var value))
                        {
                            value = new Dictionary<int, decimal>();
                            discountsByCard.Add(discount.ExternalLoyaltyAccount, value);
                        }

                        var walletCode = discount.LoyaltyAwardId;
                        var wallet = _wallets.FirstOrDefault(i => i.walletCode == walletCode);
                        // Cashback means an open dollar wallet, whose redemption was a money
                        // amount, so the discount amount is voided. Other wallets count one unit
                        // per discount. A wallet code missing from the map counts as non-cashback.
                        var isCashback = wallet?.rewardType == WalletRewardType.Open && wallet?.valueType == WalletValueType.Dollar;
                        var qty = 0M;
                        value.TryGetValue(walletCode, out qty);
                        if (isCashback)
                        {
                            qty += discount.Amount;
                        }
                        else
                        {
                            qty += 1M;
                        }

                        value[walletCode] = qty;
                    }
                }

                foreach (var card in discountsByCard)
                {
                    VoidRedeem(orderIdNoLocation, card.Key, card.Value);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }
        }

        /// <summary>
        /// Opens the gift card entry window relabeled for loyalty cards, with amounts hidden, and
        /// then runs a balance inquiry on the entered card. It returns false only when the window
        /// is cancelled, and true otherwise, even after an exception that HandleException only
        /// logs.
        /// </summary>
        public bool CheckGiftCardBalance(Order order, IGiftCardService giftCardService, IOrderingFunctionHelper orderingFunctionHelper, IOrderingValidationHelper orderingValidationHelper, IPaymentDeviceService paymentDeviceService)
        {
            LogMethod(order?.Id.ToString(), nameof(CheckGiftCardBalance));

            try
            {
                IGiftCard giftCard = null;

                var giftCardWindow = new GiftCardWindow(giftCardService, orderingFunctionHelper, orderingValidationHelper, paymentDeviceService, true);
                giftCardWindow.PaymentTypeTextOverride = Loyalty.Core.Properties.Resources.LoyaltyCard;
                giftCardWindow.ShowCardData();
                giftCardWindow.HideAllAmounts();

                // The order's customer account number fills in the card number field, so the
                // operator doesn't have to enter it again.
                if (order != null && !string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    giftCardWindow.CardNumber = order.CustomerAccountNumber;
                }

                if (giftCardWindow.ShowDialog().GetValueOrDefault())
                {
                    // The window's number, expiration and both track values are wrapped as a
                    // GiftCard, so BalanceInquiry gets full card data.
                    giftCard = new GiftCard(giftCardWindow.CardNumber, giftCardWindow.ExpirationDate, giftCardWindow.Track1Data, giftCardWindow.Track2Data);
                }

                if (giftCard == null)
                {
                    return false;
                }

                BalanceInquiry(LoyaltyAccountInfo.FromCardData(giftCard), order);
            }
            catch (Exception ex)
            {
                HandleException(ex, order?.Id.ToString());
            }

            return true;
        }
    }
}
